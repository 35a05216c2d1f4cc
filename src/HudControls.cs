/*
 * Integer tables name HUD index ranges, touch actions, input modes, button states and overlays.
 * HudControls keeps hover, select and enable markings per HUD object and turns them into sprite
 * colors. It casts screen positions into the scene to find the HUD item under a pointer, places up
 * to two pointer sprites, and decides which of the helper, keymapper and navigator overlays is
 * visible. InputController drives it each frame: clear hover marks, update pointers and hits, then
 * applyMarkings. HudItems constants index into gobs, and getIndex maps collider tags to them.
 */
using UnityEngine;

public class HudRanges
{
    /// <summary>
    /// Indices 0 to 7 are the buttons that get color markings and layout positions; 12 to 28 are
    /// the keymap entries shown together with the keymapper overlay.
    /// </summary>
    public const int iFirstButton = 0, iLastButton = 7;
    public const int iFirstKey = 12, iLastKey = 28;
}

public class TouchActions
{
    public const int iNothing = -1, iEnter = 0, iStay = 1, iLeave = 2;

    public const int iNavigation = 10;   // NavigatorControl
    public const int iSelection  = 11;   // NavigatorControl
}

public class InputModes
{
    public const int iNothing = -1, iDetermineBySystem = 0, iChooseDesktopControl = 1, iChooseTabletControl = 2;
}

public class HudButtonStates
{
    public const int iNothing = -1, iUp = 0, iDown = 1, iOver = 2, iHold = 3;
}

public class HudOverlays
{
    public const int iNothing = -1, iHelper = 0, iKeymapper = 1, iNavigator = 2;
}


public class HudControls : MonoBehaviour
{
    #region data policy

    /// <summary>
    /// applyMarkings adds an over color and a select color per channel; e.g. hovered and selected
    /// gives alpha 0.75 + 0.4 = 1.15.
    /// </summary>
    private class GobColors
    {
        public Color disabled = new Color(1, 1, 1, 0.25f);
        public Color overNo = new Color(1, 1, 1, 0.45f);
        public Color overYes = new Color(1, 1, 1, 0.75f);
        public Color selectNo = new Color(0, 0, 0, 0);
        public Color selectYes = new Color(1, 1, 1, 0.4f);
    };

    /// <summary>
    /// Per-object marking state, kept parallel to gobs by index.
    /// </summary>
    private struct GameObjectDescriptor
    {
        public SpriteRenderer renders;
        public bool overed;
        public bool selected;
        public bool enabled;
    };

    private struct MyPointer
    {
        public GameObject gob;
        public Vector2 pos;
    };

    #endregion


    public Camera cam;
    public GameObject[] gobs;
    public HudLayout layout;

    private GameObjectDescriptor[] gods;
    private GobColors color = new GobColors();

    /// <summary>
    /// Screen position used to park pointer sprites when no pointer is active.
    /// </summary>
    private Vector2 hidden = new Vector2(-999f, -999f);
    private MyPointer[] pointers;

    public NavigatorControl navi;

    private Ray ray1 = new Ray();

    private HudOverlay helper = new HudOverlay();
    private HudOverlay keymapper = new HudOverlay();
    private HudOverlay navigator = new HudOverlay();



	void Start ()
    {
        gods = new GameObjectDescriptor[gobs.Length];
        for(int i=0;i<gobs.Length;i++)
        {
            gods[i].renders = gobs[i].GetComponent<SpriteRenderer>();
            gods[i].overed = false;
            gods[i].selected = false;
            gods[i].enabled = true;
        }

        // Slot 0 is never set up; setPointer clamps to slots 1 and 2.
        pointers = new MyPointer[3];
        pointers[1].gob = GameObject.FindWithTag("Pointer1");
        pointers[2].gob = GameObject.FindWithTag("Pointer2");
        pointers[1].pos = Vector2.zero;
        pointers[2].pos = Vector2.zero;

        // The layout gets the same gobs array, so its button indices match the markings.
        layout = new HudLayout(gobs);
        resetOverlays();
    }

    public void hidePointers()
    {
        pointers[1].pos = hidden;
        updatePointer(1);
        pointers[2].pos = hidden;
        updatePointer(2);
    }

    public void setPointer(int i, Vector2 screenPos)
    {
        // Any index outside 1..2 is forced into that range.
        i = Mathf.Clamp(i, 1, 2);
        pointers[i].pos = screenPos;
        updatePointer(i);
    }

    private void updatePointer(int i)
    {
        // Keeps the sprite's z and replaces x and y with HUD coordinates; the rotation spins the
        // pointer by 1 degree per update.
        Vector3 pos = pointers[i].gob.transform.localPosition;
        layout.getHudPoint(pointers[i].pos, out pos.x, out pos.y);
        pointers[i].gob.transform.localPosition = pos;
        pointers[i].gob.transform.Rotate(0f, 0f, -1f);
    }

    private void updateRay1(Vector2 screenPos)
    {
        // Two points at the same pixel, on the near plane and 1 unit past it, give a ray from the
        // camera through that pixel.
        Vector3 screen1 = screenPos; screen1.z = cam.nearClipPlane;
        Vector3 screen2 = screenPos; screen2.z = cam.nearClipPlane + 1f;

        Vector3 point1 = cam.ScreenToWorldPoint(screen1);
        Vector3 point2 = cam.ScreenToWorldPoint(screen2);

        ray1.origin = point1;
        ray1.direction = point2 - point1;
    }

    public bool hitCastColliders(Vector2 screenPosition, out int id)
    {
        updateRay1(screenPosition);

        RaycastHit rc1;
        // The 2.5 range limits hits to colliders close to the camera. With no hit the tag is
        // empty, getIndex returns the nothing index, and nothing is marked.
        bool b = Physics.Raycast(ray1, out rc1, 2.5f);
        string tag = b ? rc1.collider.tag : string.Empty;

        id = addMarkOvered(tag);

        return b;
    }

    public void clearMarkOvers()
    {
        // Only buttons 0 to 7 are reset, matching what applyMarkings recolors.
        for (int i = 0; i <= HudRanges.iLastButton; i++)
        {
            gods[i].overed = false;
        }
    }

    public int addMarkOvered(string tag)
    {
        int k = getIndex(tag);
        // A negative index from getIndex marks nothing and is passed back to the caller as is.
        if(k >= 0)
        {
            gods[k].overed = true;
        }
        return k;
    }

    public void setMarkSelected(int id, bool sel)
    {
        if(id >= 0)
        {
            gods[id].selected = sel;
        }
    }

    public void setMarkEnabled(int id, bool enable)
    {
        if(id >= 0)
        {
            gods[id].enabled = enable;
        }
    }
   
    public void applyMarkings()
    {
        for(int i=0;i<=HudRanges.iLastButton;i++)
        {
            Color c = gods[i].renders.color;
            Color over = gods[i].overed ? color.overYes : color.overNo;
            Color select = gods[i].selected ? color.selectYes : color.selectNo;
            // Enabled objects get over plus select per channel; disabled ones get a fixed faint
            // white whatever the hover or selection.
            if (gods[i].enabled)
            {
                c.a = over.a + select.a;
                c.r = over.r + select.r;
                c.g = over.g + select.g;
                c.b = over.b + select.b;
            }
            else
            {
                c = color.disabled;
            }
            gods[i].renders.color = c;
        }
    }

    public bool isActive(int id)
    {
        return gobs[id].activeSelf;
    }



    public void resetOverlays()
    {
        // Helper and keymapper start enabled but hidden; navigator starts enabled and shown.
        helper.reset(HudOverlays.iHelper, true, false);
        keymapper.reset(HudOverlays.iKeymapper, true, false);
        navigator.reset(HudOverlays.iNavigator,true, true);
    }

    public void setOverlayNavigator(bool enabled)
    {
        // The camera calls this with true only in view 0, so the navigator art is hidden in the
        // trailing views.
        navigator.enabled = enabled;
        updateOverlays();
    }

    public void showOverlay(int iHudOverlay, int visibility)
    {
        int i = iHudOverlay;
        // The named overlay gets switchBoolean applied and the other two are hidden.
        helper.shown = (i == HudOverlays.iHelper) ?
            switchBoolean(helper.shown, visibility) : false;

        keymapper.shown = (i == HudOverlays.iKeymapper) ?
            switchBoolean(keymapper.shown, visibility) : false;

        navigator.shown = (i == HudOverlays.iNavigator) ?
            switchBoolean(navigator.shown, visibility) : false;

        // The navigator is the fallback. Example: showOverlay(helper, 0) hides all three, and this
        // line then shows the navigator again.
        if (!(helper.shown || keymapper.shown)) navigator.shown = true;
        
        updateOverlays();
    }

    private void updateOverlays()
    {
        // The sight sprite shows when the navigator is online and the navi sprite when it is
        // offline; both hide unless the overlay is enabled and shown.
        bool enaShow = navigator.enabled && navigator.shown;
        setGobActive(HudItems.iSightSprite, enaShow && navi.isOnline());
        setGobActive(HudItems.iNaviSprite, enaShow && !navi.isOnline());
        setMarkSelected(HudItems.iNaviButton, navi.isOnline());
      
        enaShow = helper.enabled && helper.shown;
        setGobActive(HudItems.iHelpSprite, enaShow);
        setMarkSelected(HudItems.iHelpButton, enaShow);

        enaShow = keymapper.enabled && keymapper.shown;
        setGobActive(HudItems.iKeysLayer, enaShow);
        // Keymap entries 12 to 28 follow the keys layer.
        for (int i=HudRanges.iFirstKey;i<=HudRanges.iLastKey;i++)
        {
            setGobActive(i, enaShow);
        }
        setMarkSelected(HudItems.iKeysButton, enaShow);
    }

    public void setGobActive(int id, bool see)
    {
        gobs[id].SetActive(see);
    }

    private bool switchBoolean(bool value, int visibility)
    {
        // Negative visibility toggles, zero hides, positive shows.
        if (visibility < 0) value = !value;
        if (visibility == 0) value = false;
        if (visibility > 0) value = true;
        return value;
    }

    public int getIndex(string tag)
    {
        // The compared strings are all distinct, so at most one test matches; an unknown or empty
        // tag returns the nothing index.
        int i = HudItems.iNothing;
        if(tag == "ButtonNavi") i = HudItems.iNaviButton;
        if(tag == "ButtonHelp") i = HudItems.iHelpButton;
        if(tag == "ButtonKeys") i = HudItems.iKeysButton;
        if(tag == "ButtonView") i = HudItems.iViewButton;
        if(tag == "ButtonStyle") i = HudItems.iStyleButton;
        if(tag == "ButtonQuit") i = HudItems.iQuitButton;
        if(tag == "ButtonFire") i = HudItems.iFireButton;
        if(tag == "ButtonThrust") i = HudItems.iThrustButton;
        if(tag == "ButtonSight") i = HudItems.iSightPanel;
        if(tag == "SpriteNavi") i = HudItems.iNaviSprite;
        if(tag == "SpriteHelp") i = HudItems.iHelpSprite;
        if(tag == "SpriteSight") i = HudItems.iSightSprite;                        
        if(tag == "KeymapSprite") i = HudItems.iKeymapSprite;
        if(tag == "Keymap0") i = HudItems.iKeymap0;
        if(tag == "Keymap1") i = HudItems.iKeymap1;
        if(tag == "Keymap2") i = HudItems.iKeymap2;
        if(tag == "Keymap3") i = HudItems.iKeymap3;
        if(tag == "Keymap4") i = HudItems.iKeymap4;
        if(tag == "Keymap5") i = HudItems.iKeymap5;
        if(tag == "Keymap6") i = HudItems.iKeymap6;
        if(tag == "Keymap7") i = HudItems.iKeymap7;
        if(tag == "Keymap8") i = HudItems.iKeymap8;
        if(tag == "Keymap9") i = HudItems.iKeymap9;
        if(tag == "KeymapF") i = HudItems.iKeymapF;
        if(tag == "KeymapN") i = HudItems.iKeymapN;
        if(tag =="KeymapT") i = HudItems.iKeymapT;
        if(tag =="KeymapS") i = HudItems.iKeymapS;
        if(tag =="KeymapV") i = HudItems.iKeymapV;
        if(tag == "KeymapBack") i = HudItems.iKeymapBack;
        if(tag == "LayerButtons") i = HudItems.iButtonsLayer;
        if(tag == "LayerKeys") i = HudItems.iKeysLayer;
        return i;
    }
}
