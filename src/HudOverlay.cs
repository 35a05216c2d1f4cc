/*
 * Holds an overlay id and two flags: enabled says whether the overlay may appear at all, shown
 * whether it is requested; HudControls displays it only when both are true.
 */
using UnityEngine;

public class HudOverlay
{
    public int id;
    public bool enabled;
    public bool shown;

    public HudOverlay()
    {
        // A fresh overlay has id -1 and is disabled and hidden until reset is called again.
        reset(-1, false, false);
    }

    public void reset(int id, bool enabled, bool shown)
    {
        this.id = id;
        this.enabled = enabled;
        this.shown = shown;
    }
}
