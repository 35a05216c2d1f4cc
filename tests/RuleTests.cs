/*
 * Checks the rules the jobs depend on: HudButton's enter and leave edges, which HUD targets go
 * online, and the quit delay. It also covers keyboard steering, thrust reversal and backlock, the
 * shot pool size, button tint alphas, key-map entries, HUD layout at other screen sizes and
 * style-dependent smoke. Apart from the HudButton test, each test builds its own Play. The
 * assembly attribute below applies to every test class in the assembly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Rules and branches that the jobs rest on; screen pixels as in JobTests.
/// </summary>
public class RuleTests
{
    [Fact]
    public void hudButtonEntersOnFirstFrameOverAndLeavesOnFirstFrameOff()
    {
        // Built on its own without a scene; add and update are called with the same first
        // argument.
        HudButton b = new HudButton();
        b.add(2, true);
        b.update(2);
        Assert.True(b.enter);

        // reset keeps the over state from the last update: after two adds there is still no enter,
        // and nothing leaves either.
        b.reset();
        b.add(2, true);
        b.add(2, true);
        b.update(2);
        Assert.False(b.enter);
        Assert.False(b.leave);

        b.reset();
        // An update with nothing added after reset reports leave only.
        b.update(2);
        Assert.True(b.leave);
        Assert.False(b.enter);
    }

    [Theory]
    [InlineData(54, 562)]
    [InlineData(480, 300)]
    [InlineData(64, 40)]
    public void clickOnNaviSightOrThrustGoesOnline(int x, int y)
    {
        using Play p = new Play();
        p.click(x, y);
        Assert.True(Play.online);
    }

    [Fact]
    public void quitButtonQuitsOneSecondLater()
    {
        using Play p = new Play();
        // The click itself runs two frames, so the quit comes between frames 52 and 67 after the
        // press.
        p.click(893, 567).run("frames 50");
        Assert.False(Application.quitRequested);
        p.run("frames 15");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void arrowAndKeypadKeysSteerAndChangeThrustLikeTheMouse()
    {
        using Play p = new Play();
        // Holding LeftArrow tilts positive, the opposite sign to moving the mouse right.
        p.run("press N", "frames 1", "hold LeftArrow", "frames 20", "release LeftArrow");
        Assert.True(Play.get<AircraftController>("PlayerShip").playerTilt > 0f);

        // With T held, Keypad8 sets thrust the way the mouse does, expected at 35.
        p.run("hold T", "hold Keypad8", "frames 10");
        Assert.Equal(35f, Play.get<AircraftController>("PlayerShip").playerThrust);
    }

    [Fact]
    public void thrustReversesAtStandstillAndFloorsAtZeroOnceBlocked()
    {
        using Play p = new Play();
        AircraftController ac = Play.get<AircraftController>("PlayerShip");
        // At a standstill, the mouse 20 pixels up on y gives reverse thrust of -33.
        p.run("press N", "frames 1", "hold T", "mouse 480 280", "frames 1");
        Assert.Equal(-33f, ac.playerThrust);

        // Pushing to 380 and then 390 reaches full thrust and sets the backlock.
        p.run("mouse 480 380", "frames 1", "mouse 480 390", "frames 1");
        Assert.Equal(100f, ac.playerThrust);
        Assert.True(ac.playerThrustBacklock);

        // Once blocked, the mouse on the reverse side floors thrust at 0 instead of going
        // negative.
        p.run("mouse 480 190", "frames 1");
        Assert.Equal(0f, ac.playerThrust);
    }

    [Fact]
    public void shotPoolRunsOutAfterTwentyFourLiveShots()
    {
        using Play p = new Play();
        // One frame per press keeps every shot alive, so the 25th press finds the pool empty and
        // fires nothing.
        for (int i = 0; i < 25; i++) p.run("press F", "frames 1");
        Assert.Equal(24, p.printed().Split("sound play soundLaser").Length - 1);
        Assert.Equal(24, Engine.objects.Count(o => o.name == "Shot(Clone)" && o.activeSelf));
    }

    [Fact]
    public void buttonsAreTintedWhenHoveredSelectedOrDisabled()
    {
        using Play p = new Play();
        // Expected alphas: hovered ButtonView 0.75, plain ButtonStyle 0.45, and ButtonNavi 0.85
        // once online.
        p.run("mouse 404 567", "press N", "frames 2");
        Assert.Equal(0.75f, Play.get<SpriteRenderer>("ButtonView").color.a, 3);
        Assert.Equal(0.45f, Play.get<SpriteRenderer>("ButtonStyle").color.a, 3);
        Assert.Equal(0.85f, Play.get<SpriteRenderer>("ButtonNavi").color.a, 3);

        // A disabled mark is tinted 0.25 from the next frame on.
        Play.get<HudControls>("Controls").setMarkEnabled(HudItems.iQuitButton, false);
        p.run("frames 1");
        Assert.Equal(0.25f, Play.get<SpriteRenderer>("ButtonQuit").color.a, 3);
    }

    [Theory]
    [InlineData(660, 255, "SpriteSight")]
    [InlineData(420, 165, "SpriteSight")]
    [InlineData(540, 165, "View1")]
    [InlineData(300, 165, "Style1")]
    [InlineData(540, 255, "Shot(Clone)")]
    public void keyMapEntriesNTVSFActLikeTheirKeys(int x, int y, string shown)
    {
        using Play p = new Play();
        p.click(288, 567).click(x, y);
        Assert.True(Play.active(shown));
    }

    [Fact]
    public void hudFollowsTheWiderScreenForButtonsPointersAndHits()
    {
        using Play p = new Play(width: 1280, height: 720);
        Assert.Equal(7.77f, Scene.find("ButtonQuit").transform.localPosition.x, 2);
        Assert.Equal(-7.99f, Scene.find("ButtonNavi").transform.localPosition.x, 2);

        p.run("mouse 1280 720", "frames 1");
        // The mouse in the top-right corner gives (8.89, 5), matching a half-height of 5 and a
        // half-width of 5 × 1280 / 720 ≈ 8.89.
        Assert.Equal(8.89f, Scene.find("Pointer1").transform.localPosition.x, 2);
        Assert.Equal(5f, Scene.find("Pointer1").transform.localPosition.y, 2);

        // This point falls on ButtonQuit at the wider layout, so it gets the hover alpha.
        p.run("mouse 1199 680", "frames 1");
        Assert.Equal(0.75f, Play.get<SpriteRenderer>("ButtonQuit").color.a, 3);
    }

    [Fact]
    public void smokeOnlyInSmokedStyleAndGlowFollowSpeed()
    {
        using Play p = new Play();
        Rigidbody body = Play.get<Rigidbody>("PlayerShip");
        // At speed 5 in the default style there is no smoke, but the exhaust alpha rises above 1.
        body.velocity = new Vector3(0f, 0f, 5f);
        p.run("frames 1");
        Assert.Equal(0f, Play.get<ParticleSystem>("Smoke").emissionRate);
        Assert.True(Play.get<SpriteRenderer>("Exhaust").color.a > 1f);

        // S switches to the smoked style, where the smoke rate follows speed.
        p.run("press S", "frames 2");
        Assert.True(Play.get<ParticleSystem>("Smoke").emissionRate > 3.6f);

        // At zero speed the smoke stops even in the smoked style, and the exhaust drops to 0.35.
        body.velocity = Vector3.zero;
        p.run("frames 1");
        Assert.Equal(0f, Play.get<ParticleSystem>("Smoke").emissionRate);
        Assert.Equal(0.35f, Play.get<SpriteRenderer>("Exhaust").color.a, 3);
    }
}
