/*
 * Per-frame input pipeline in three calls. updateActionsAndStates reads mouse or touch, marks
 * hovered HUD items and places pointers. executeActionsAndStates turns NavigatorControl's button
 * states into view, style, overlay, song and quit actions with feedback sounds, so it must come
 * after the update step. executePlannedEvents counts down one delayed event. Desktop and tablet
 * input are mutually exclusive, set at Start by setInputMode.
 */
using UnityEngine;

// events to come
public class InputEvents
{
    public const int iNothing = -1, iQuitApplication = 0;
}

public class InputController : MonoBehaviour {

    public bool inputsTablet;
    public bool inputsDesktop;
    public HudControls hud;
    public TouchControl toucher;
    public NavigatorControl navi;
    public MouseControl mouse = new MouseControl();
    public AudioController aucon;
    public AudioSource soundClick;
    public AudioSource soundBling;
    public AudioSource[] songs;
    public CameraController camcon;

    /// <summary>
    /// One pending event: eventTime counts down, eventTime0 holds the previous frame's value, and
    /// eventAction is true in the frame the countdown crosses zero.
    /// </summary>
    private int eventID;
    private float eventTime;
    private float eventTime0;
    private bool eventAction;


    // Startup
    void Start ()
    {
        setInputMode(InputModes.iDetermineBySystem);
    }

    public void adaptScreenLayout()
    {
        hud.layout.applyToResolution(Screen.width, Screen.height);
    }

    // GameEvents First
    public void updateActionsAndStates()
    {
        // Hover marks and pointers are cleared first, so only this frame's input shows.
        hud.clearMarkOvers();
        hud.hidePointers();

        // Desktop
        if(inputsDesktop)
        {
            mouse.updateStates();
            // Writes the HUD index under the cursor into mouse.iOver.
            hud.hitCastColliders(mouse.pos, out mouse.iOver);

            navi.importMouseStates(mouse);
            navi.importKeyActions();

            // The pointer sprite follows the mouse only while the navigator is offline.
            if (!navi.isOnline()) hud.setPointer(1, mouse.pos);
        }

        // Tablet
        if(inputsTablet)
        {
            toucher.updateActions();

            navi.importTouchActions(toucher);
            navi.importKeyActions();

            // Each of up to two touches gets its own pointer sprite.
            if (toucher.actionCount >= 1) hud.setPointer(1, toucher.actions[0].pos);
            if (toucher.actionCount >= 2) hud.setPointer(2, toucher.actions[1].pos);
        }

        hud.applyMarkings();
    }

    // GameEvents MiddleTime
    public void executeActionsAndStates()
    {
        NavigatorControl nav = navi;
        int keyOver = nav.keymap.over;
        bool keyDown = nav.keymap.down;

        if (nav.help.enter)
        {
            hud.showOverlay(HudOverlays.iHelper, 1);
            playSound(10);
        }
        if (nav.help.leave) hud.showOverlay(HudOverlays.iHelper, 0);
        if (nav.view.down)
        {
            camcon.toggleViewMode();
            playSound(20);
        }
        if(nav.style.down)
        {
            camcon.toggleStyleMode();
            playSound(10);
        }

        if (nav.quit.down)
        {
            // Quitting is delayed 1 second after the button press.
            planEvent(InputEvents.iQuitApplication, 1f);
            playSound(22);
        }
        if(nav.navi.down)
        {
            // Toggles online mode, and the -1 visibility toggles the navigator overlay with it.
            navi.setOnline(!navi.isOnline());
            hud.showOverlay(HudOverlays.iNavigator, -1);
            playSound(20);
        }
        if(nav.escape.down)
        {
            // Escape first takes the navigator offline; escape while offline schedules a quit.
            if(navi.isOnline())
            {
                navi.setOnline(false); 
                hud.showOverlay(HudOverlays.iNavigator, 1);
                playSound(10);
            }
            else
            {
                planEvent(InputEvents.iQuitApplication, 1f);
                playSound(22);
            }
        }
        // Thrust or sight while offline brings the navigator online.
        if((nav.thrust.down || nav.sight.down) && !navi.isOnline())
        {
            navi.setOnline(true);
            hud.showOverlay(HudOverlays.iNavigator, 1);
            playSound(20);
        }

        if(nav.keys.down)
        {
            hud.showOverlay(HudOverlays.iKeymapper, -1);
            playSound(21);
        }

        if(keyDown && keyOver == HudItems.iKeymapBack)
        {
            hud.showOverlay(HudOverlays.iKeymapper, 0);
            playSound(22);
        }

        // A digit key or its keymap entry: 0 stops all songs, 1 to 9 start songs 0 to 8 alone.
        if(Input.GetKeyDown(KeyCode.Alpha0) || (keyDown && keyOver == HudItems.iKeymap0)) stopAllSongs();
        if (Input.GetKeyDown(KeyCode.Alpha1) || (keyDown && keyOver == HudItems.iKeymap1)) startSoleSong(0);
        if (Input.GetKeyDown(KeyCode.Alpha2) || (keyDown && keyOver == HudItems.iKeymap2)) startSoleSong(1);
        if (Input.GetKeyDown(KeyCode.Alpha3) || (keyDown && keyOver == HudItems.iKeymap3)) startSoleSong(2);
        if (Input.GetKeyDown(KeyCode.Alpha4) || (keyDown && keyOver == HudItems.iKeymap4)) startSoleSong(3);
        if (Input.GetKeyDown(KeyCode.Alpha5) || (keyDown && keyOver == HudItems.iKeymap5)) startSoleSong(4);
        if (Input.GetKeyDown(KeyCode.Alpha6) || (keyDown && keyOver == HudItems.iKeymap6)) startSoleSong(5);
        if (Input.GetKeyDown(KeyCode.Alpha7) || (keyDown && keyOver == HudItems.iKeymap7)) startSoleSong(6);
        if (Input.GetKeyDown(KeyCode.Alpha8) || (keyDown && keyOver == HudItems.iKeymap8)) startSoleSong(7);
        if (Input.GetKeyDown(KeyCode.Alpha9) || (keyDown && keyOver == HudItems.iKeymap9)) startSoleSong(8);

        bool h;
        // The thrust button is highlighted only while held and online; fire is highlighted on
        // press or hold.
        h = nav.thrust.hold && navi.isOnline();
        hud.setMarkSelected(HudItems.iThrustButton, h);
        h = nav.fire.hold || nav.fire.down;
        hud.setMarkSelected(HudItems.iFireButton, h);
        
    }

    public void executePlannedEvents()
    {
        // Example: with a delay of 1, once frame times add past 1, eventTime drops to zero or
        // below while eventTime0 is still positive, so the action fires in exactly one frame.
        if (eventTime > 0f) eventTime -= Time.deltaTime;
        eventAction = (eventTime <= 0f && eventTime0 > 0);
        eventTime0 = eventTime;

        if (eventAction && eventID == InputEvents.iQuitApplication)
        {
            Application.Quit();
            playSound(11);
        }
    }

    private void planEvent(int inputEventID, float delay)
    {
        eventID = inputEventID;
        eventTime = delay;
        eventTime0 = delay;
        eventAction = false;
    }

    private void playSound(int i)
    {
        // Codes 10 and 11 are low and high clicks; 20, 21 and 22 are blings at pitches 1.2, 0.8
        // and 1.6.
        if(i==10) aucon.playAudio(soundClick, 1f, 0.6f);
        if(i==11) aucon.playAudio(soundClick, 1f, 1.2f);
        if(i==20) aucon.playAudio(soundBling, 0.75f, 1.2f);
        if(i==21) aucon.playAudio(soundBling, 0.75f, 0.8f);
        if(i==22) aucon.playAudio(soundBling, 0.75f, 1.6f);
    }

    public void setInputMode(int inputMode)
    { 
        // Remember: Tablet has not input events from the mouse!
        bool t = false;
        switch(inputMode)
        {
            // Handheld devices get tablet input and all others desktop input.
            case InputModes.iDetermineBySystem: t = SystemInfo.deviceType == DeviceType.Handheld;
                break;
            case InputModes.iChooseDesktopControl: t = false;
                break;
            case InputModes.iChooseTabletControl: t = true;
                break;

        }

        // Exactly one of the two input flags is set.
        inputsTablet = t;
        inputsDesktop = !t;
    }

    private void startSoleSong(int i)
    {
        playSound(11);
        // Stopping every song first leaves only the chosen one playing.
        stopAllSongs();
        songs[i].Play();
    }

    private void stopAllSongs()
    {
        for (int i = 0; i < songs.Length; i++)
        {
            songs[i].Stop();
        }
    }
}
