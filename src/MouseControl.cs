/*
 * Takes a snapshot of mouse position, axis deltas and button states on each updateStates call,
 * keeping the previous position in last.
 */
using UnityEngine;

public class MouseControl
{
    public Vector2 pos = Vector2.zero;  // Mouse.position
    public Vector2 last = Vector2.zero;
    public Vector2 delta = Vector2.zero;
    private const float deltaScale = 1f;

    public bool b1hold, b2hold;
    public bool b1down, b2down;
    public bool b1up, b2up;

    public bool stay;   // mouse is resting
    public bool moved;  // mouse has moved

    /// <summary>
    /// Filled by HudControls.hitCastColliders with the HUD index under the cursor.
    /// </summary>
    public int iOver = HudItems.iNothing;


    public void updateStates()
    {
        last.x = pos.x;
        last.y = pos.y;
        pos.x = Input.mousePosition.x;
        pos.y = Input.mousePosition.y;

        // Movement comes from the Mouse X and Mouse Y input axes, not from the difference between
        // pos and last.
        delta.x = Input.GetAxis("Mouse X") * deltaScale;
        delta.y = Input.GetAxis("Mouse Y") * deltaScale;

        b1hold = Input.GetMouseButton(0);
        b2hold = Input.GetMouseButton(1);
        b1down = Input.GetMouseButtonDown(0);
        b2down = Input.GetMouseButtonDown(1);
        b1up = Input.GetMouseButtonUp(0);
        b2up = Input.GetMouseButtonUp(1);

        // stay and moved are always opposites.
        stay = (delta.x == 0) && (delta.y == 0);
        moved = (delta.x != 0) || (delta.y != 0);       
    }
}
