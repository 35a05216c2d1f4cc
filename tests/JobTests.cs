/*
 * Each test performs one user job through typed key, mouse, touch and frame commands, then reads
 * state back. That state includes online status, cursor lock, the ship controller's thrust,
 * velocity and tilt, audio volumes, printed sound lines, active shot clones and camera distance.
 * Clicks and hovers use the pixel map in the class summary, so moving a HUD element or changing
 * the 960x600 default breaks them. Frame counts are chosen to fall either side of timed effects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, through the scene as the example builds it. Screen pixels at 960x600:
/// ButtonNavi 54 562, ButtonHelp 167 567, ButtonKeys 288 567, ButtonView 404 567, ButtonStyle 514 567,
/// ButtonQuit 893 567, ButtonFire 52 113, ButtonThrust 64 40, sight panel 480 300; key map columns
/// 300 420 540 660, rows 435 345 255 165: 0 1 2 3 / 4 5 6 7 / 8 9 F N / S T V Back.
/// </summary>
public class JobTests
{
    [Fact]
    public void flyShipOnlineWithThrustMovesForwardAndRolls()
    {
        using Play p = new Play();
        Assert.False(Screen.lockCursor);
        // Pressing N goes online and locks the cursor in the same frame.
        p.run("press N", "frames 1");
        Assert.True(Play.online);
        Assert.True(Screen.lockCursor);

        // With T held, the mouse 20 pixels off centre on y is expected to give thrust of exactly
        // 70.
        p.run("hold T", "mouse 480 320", "frames 30");
        AircraftController ac = Play.get<AircraftController>("PlayerShip");
        Assert.Equal(70f, ac.playerThrust);
        Assert.True(ac.playerVelocity > 1f);
        Assert.True(Play.ship.position.z > 1f);
        Assert.True(Play.get<AudioSource>("sndEngine1").volume > 0.4f);
        Assert.True(Play.get<AudioSource>("sndWinds1").volume > 0f);

        // Letting go of T and moving the mouse 60 pixels right should give a negative tilt (roll)
        // and audible wind noise.
        p.run("release T", "mouse 540 320", "frames 10");
        Assert.True(ac.playerTilt < 0f);
        Assert.True(Play.get<AudioSource>("windNoise1").volume > 0f);
    }

    [Fact]
    public void escapeGoesOfflineThenQuitsOneSecondLater()
    {
        using Play p = new Play();
        // The first Escape only goes offline and unlocks the cursor; only a second Escape, while
        // offline, requests quit.
        p.run("press N", "frames 1", "press Escape", "frames 1");
        Assert.False(Play.online);
        Assert.False(Screen.lockCursor);

        // The quit request lands between 55 and 65 frames after the press, so both checks are
        // needed to pin the delay.
        p.run("press Escape", "frames 55");
        Assert.False(Application.quitRequested);
        p.run("frames 10");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void fireShootsOnePerPressFromAlternatingSidesAndParksFarShots()
    {
        using Play p = new Play();
        // Five frames of holding F fire one shot and the fresh press fires a second, so two laser
        // sounds mean one shot per press.
        p.run("hold F", "frames 5", "release F", "press F", "frames 30");
        // Splitting on the sound name and subtracting one counts how many times it occurs.
        Assert.Equal(2, p.printed().Split("sound play soundLaser").Length - 1);
        GameObject[] shots = Engine.objects.Where(o => o.name == "Shot(Clone)" && o.activeSelf).ToArray();
        Assert.Equal(2, shots.Length);
        // Relies on Engine.objects listing the shots in firing order, with the first left of the
        // ship and the second right.
        Assert.True(shots[0].transform.position.x < 0f && shots[1].transform.position.x > 0f);
        Assert.True(shots.All(s => s.transform.position.z > 3f));

        // Moving the ship 200 back leaves both shots far away, and one frame is enough to
        // deactivate them.
        Play.ship.position = new Vector3(0f, 3f, -200f);
        p.run("frames 1");
        Assert.DoesNotContain(Engine.objects, o => o.name == "Shot(Clone)" && o.activeSelf);
    }

    [Fact]
    public void viewCyclesCockpitAndThreeTrailingDistances()
    {
        using Play p = new Play();
        Transform camera = Scene.find("MainCamera").transform;
        foreach (float distance in new[] { 2f, 5f, 12.5f })
        {
            // Each V press moves to the next view; the navi sprite stays hidden in the trailing
            // views.
            p.run("press V", "frames 2");
            Assert.False(Play.active("SpriteNavi"));
            // Moving the ship 40 forward and running 200 frames lets the camera settle at that
            // view's trailing distance.
            Play.ship.position = Play.ship.position + new Vector3(0f, 0f, 40f);
            p.run("frames 200");
            Assert.Equal(distance, Vector3.Distance(camera.position, Play.ship.position), 1);
        }
        // The fourth press wraps back to View0, the cockpit, where the camera sits on the ship.
        p.run("press V", "frames 2");
        Assert.True(Play.active("View0"));
        Assert.True(Play.active("SpriteNavi"));
        Assert.Equal(0f, Vector3.Distance(camera.position, Play.ship.position), 3);
    }

    [Fact]
    public void hudShowsHelpOnHoverAndKeyMapOnClick()
    {
        using Play p = new Play();
        p.run("mouse 167 567", "frames 1");
        Assert.True(Play.active("SpriteHelp"));
        p.run("mouse 480 300", "frames 1");
        Assert.False(Play.active("SpriteHelp"));

        // Opens the key map; 660 165 is its Back entry.
        p.click(288, 567);
        Assert.True(Play.active("KeymapBack"));
        p.click(660, 165);
        Assert.False(Play.active("KeymapBack"));
    }

    [Fact]
    public void digitKeysPlayOneSongAloneAndZeroStopsAll()
    {
        using Play p = new Play();
        // Alpha3 starts song2 and replaces the song Alpha1 started, so only one song plays.
        p.run("press Alpha1", "frames 1", "press Alpha3", "frames 1");
        Assert.True(Play.get<AudioSource>("song2").isPlaying);
        Assert.Single(Enumerable.Range(0, 9), i => Play.get<AudioSource>("song" + i).isPlaying);

        p.run("press Alpha0", "frames 1");
        Assert.DoesNotContain(Enumerable.Range(0, 9), i => Play.get<AudioSource>("song" + i).isPlaying);

        // The key-map entry at 540 435 is "2" and starts song1, the same offset as the digit keys.
        p.click(288, 567).click(540, 435);
        Assert.True(Play.get<AudioSource>("song1").isPlaying);
    }

    [Fact]
    public void touchesPressSteerAndHoldThrustWithTwoAtMost()
    {
        using Play p = new Play(handheld: true);
        p.run("touch 480 300 Began", "frames 1");
        Assert.True(Play.online);

        // The third touch, on the navi button, is ignored, since at most two are read; thrust
        // comes from the stationary touch on the thrust button.
        p.run("touch 480 300 Moved 20 30", "touch 64 40 Stationary", "touch 54 562 Began", "frames 1");
        Assert.Equal(63f, Play.get<AircraftController>("PlayerShip").playerThrust);
        Assert.True(Play.online);
        Assert.Equal(-6.93f, Scene.find("Pointer2").transform.localPosition.x, 2);
    }

    [Fact]
    public void sunsWobbleAndWaypointCirclesTheOrigin()
    {
        using Play p = new Play();
        Vector3 sun1 = Scene.find("Sun1").transform.position, sun2 = Scene.find("Sun2").transform.position;
        Transform waypoint = Scene.find("Waypoint").transform;
        Vector3 start = waypoint.position;

        p.run("frames 30");
        Assert.NotEqual(sun1, Scene.find("Sun1").transform.position);
        Assert.NotEqual(sun2, Scene.find("Sun2").transform.position);
        // The waypoint stays 8 from the vertical axis and moves about 1.6 along its circle in 30
        // frames.
        Assert.Equal(8f, new Vector3(waypoint.position.x, 0f, waypoint.position.z).magnitude, 3);
        Assert.Equal(1.6f, Vector3.Distance(start, waypoint.position), 1);
    }
}
