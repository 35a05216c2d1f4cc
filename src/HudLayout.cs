/*
 * Positions HUD buttons for the screen's aspect ratio and converts screen pixels into HUD-local
 * coordinates. The constructor computes positions for a 960 × 600 (16:10) reference screen without
 * moving any object. applyToResolution recomputes the stretch, shifts the edge buttons outward and
 * writes positions to the first eight objects.
 */
using UnityEngine;

public class HudLayout
{
    private struct HudButton
    {
        public Vector2 pos;
    };

    private HudButton[] buttons;

    private float sscaleX, sscaleY;
    private float ratio, stretch;
    public GameObject[] gobs;



    public HudLayout(GameObject[] gameObjects)
    {
        gobs = gameObjects;
        buttons = new HudButton[gobs.Length];
        for(int i=0;i<buttons.Length;i++)
        {
            buttons[i].pos = Vector2.zero;
        }

        resetResolution(960f, 600f);

        relocateButtons();
    }

    public void applyToResolution(int width, int height)
    {
        resetResolution(width, height);
        relocateButtons();
        applyOnButtons();
    }

    private void resetResolution(float width, float height)
    {
        ratio = width / height;
        // stretch is 1 at 16:10; at 1920 × 1080 the ratio is about 1.778, stretch about 1.111 and
        // sscaleX about 8.89.
        stretch = ratio / 1.6f;

        // The HUD spans ±8 × stretch units horizontally and a fixed ±5 vertically.
        sscaleX = (HudRanges.iLastButton + 1) * stretch;
        sscaleY = 5f;

        // debug only
        float ww = 16f;
        float hh = 16f * height / width;
        Debug.Log("applyToScreen(): found screen res. (" +
            width + " : " + height + ") - ratio (" + 
            ww + " : " + hh + ")");
    }

    private void relocateButtons()
    {
        // Extra width from a wider screen: at 16:9 about 0.89, so the left-side buttons move
        // further left and the quit button further right.
        float distH = (HudRanges.iLastButton + 1) * (stretch - 1f);
        // Nearly WIDTH(16 : HEIGHT(10 : 0
        relocateButton(HudItems.iNaviButton, -7.1f - distH, 4.36f);
        relocateButton(HudItems.iHelpButton, -5.21f - distH, 4.45f);
        relocateButton(HudItems.iKeysButton, -3.2f - distH, 4.45f);
        relocateButton(HudItems.iViewButton, -1.27f - distH, 4.45f);
        relocateButton(HudItems.iStyleButton, 0.57f - distH, 4.45f);
        relocateButton(HudItems.iQuitButton, 6.88f + distH, 4.45f);
        relocateButton(HudItems.iFireButton, -7.14f - distH, -3.12f);
        relocateButton(HudItems.iThrustButton, -6.94f - distH, -4.34f);
    }

    private void relocateButton(int i, float x, float y)
    {
        buttons[i].pos.Set(x, y);
    }

    private void applyOnButtons()
    {
        for(int i=0;i<=HudRanges.iLastButton;i++)
        {
            gobs[i].transform.localPosition = buttons[i].pos;
        }
    }

    public void getHudPoint(Vector2 screenPoint, out float x, out float y)
    {
        // The screen center maps to (0, 0) and the right and top edges to (sscaleX, sscaleY).
        x = (screenPoint.x / Screen.width - 0.5f) * sscaleX * 2f;
        y = (screenPoint.y / Screen.height - 0.5f) * sscaleY * 2f;
    }
}
