/*
 * Checks what contacts do in the built scene: ship against tower, pipe, ground and ball, shots
 * against scenery, and the audio rules behind them. Most tests set the ship's position and
 * velocity directly between frames, run frames, then read the results back. Results come from the
 * ship controller's thrust, the "sound play" lines printed, audio sources, and each scenery
 * object's private hit count. The last two tests call AudioController directly to check band
 * choice and tag-gated looping.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Contacts through the scene as the example builds it: the ship, its shots and the scenery.
/// </summary>
public class CollisionTests
{
    /// <summary>
    /// Writes the ship's transform and rigidbody velocity between frames, so the next "frames"
    /// command starts from exactly this state. It goes through Play's static scene lookups, so a
    /// Play must already be open.
    /// </summary>
    private static void place(Vector3 position, Vector3 velocity)
    {
        Play.ship.position = position;
        Play.get<Rigidbody>("PlayerShip").velocity = velocity;
    }

    [Fact]
    public void shipIntoTowerStopsThrustWithCollideAndHardSounds()
    {
        using Play p = new Play();
        // Goes online and holds T with the mouse off centre, so the ship has thrust before it is
        // moved; one frame lets the input apply.
        p.run("press N", "hold T", "mouse 480 320", "frames 1");
        place(new Vector3(0f, 3f, 24f), new Vector3(0f, 0f, 5f));
        p.run("frames 40");
        Assert.Equal(0f, Play.get<AircraftController>("PlayerShip").playerThrust);
        string printed = p.printed();
        // The trailing space keeps this from matching sndCollideHard, so each of the two asserts
        // checks a different sound.
        Assert.Contains("sound play sndCollide ", printed);
        Assert.Contains("sound play sndCollideHard ", printed);
        // Exactly one counted hit over 40 frames shows the contact registered once, not once per
        // frame.
        Assert.Equal(1, Play.hits("Tower"));
    }

    [Fact]
    public void shipIntoPipeCutsThrustByTheImpactWithABump()
    {
        using Play p = new Play();
        p.run("press N", "hold T", "mouse 480 310", "frames 1");
        // A much slower approach than the tower test's 5, so the impact only cuts thrust, into
        // 20..30, instead of zeroing it.
        place(new Vector3(0f, 6f, 11.4f), new Vector3(0f, 0f, 0.6f));
        p.run("frames 10");
        float thrust = Play.get<AircraftController>("PlayerShip").playerThrust;
        Assert.InRange(thrust, 20f, 30f);
        Assert.Contains("sound play sndWallBump ", p.printed());
        Assert.Equal(1, Play.hits("Pipe"));
    }

    [Fact]
    public void groundSlideStartsFollowsSpeedAndStopsOnLeaving()
    {
        using Play p = new Play();
        place(new Vector3(0f, 0.4f, 0f), new Vector3(0f, -1f, 3f));
        p.run("frames 15");
        AudioSource slide = Play.get<AudioSource>("sndGroundslide");
        Assert.True(slide.isPlaying);
        float volume = slide.volume;
        // The slide keeps playing, but the test expects its volume to drop as the ship slows along
        // the ground.
        p.run("frames 30");
        Assert.True(slide.isPlaying);
        Assert.True(slide.volume < volume);

        // Keeps the position and sends the ship upward, so leaving the ground must stop the slide
        // loop.
        place(Play.ship.position, new Vector3(0f, 3f, 0f));
        p.run("frames 30");
        Assert.False(slide.isPlaying);
        Assert.Equal(1, Play.hits("Ground"));
    }

    [Fact]
    public void shotHitOnTowerSoundsNearAndIsSilentFarOff()
    {
        using Play p = new Play();
        // Fired from the start position, the shot meets nothing near enough to sound a hit.
        p.run("press F", "frames 200");
        Assert.DoesNotContain("sound play soundHit", p.printed());

        place(new Vector3(0f, 3f, 20f), Vector3.zero);
        p.run("press F", "frames 60");
        Assert.Contains("sound play soundHit", p.printed());
    }

    [Fact]
    public void ballHitPlaysItsBumpByDistance()
    {
        using Play p = new Play();
        place(new Vector3(0f, 1f, 0f), Vector3.zero);
        p.run("press F", "frames 60");
        Assert.InRange(Play.get<AudioSource>("Ball.soundBump").volume, 0.3f, 0.5f);
    }

    [Fact]
    public void softTowerHitPlaysNoHardSound()
    {
        using Play p = new Play();
        // From 26.5 at speed 1 the contact is soft enough for sndCollide but below the hard
        // threshold reached at speed 5.
        place(new Vector3(0f, 3f, 26.5f), new Vector3(0f, 0f, 1f));
        p.run("frames 30");
        string printed = p.printed();
        Assert.Contains("sound play sndCollide ", printed);
        Assert.DoesNotContain("sndCollideHard", printed);
    }

    [Theory]
    [InlineData(-1f, -1)]
    [InlineData(1f, 0)]
    [InlineData(2f, 1)]
    [InlineData(3f, 2)]
    public void wallProfilePlaysOnlyTheSourceOfItsBand(float magnitude, int playing)
    {
        using Play p = new Play();
        AudioSource[] a = { Play.get<AudioSource>("sndWallBump"), Play.get<AudioSource>("sndWallSlam"), Play.get<AudioSource>("sndWallCrash") };
        // With bands 1.2 and 2.4: magnitude 1 plays bump (index 0), 2 plays slam (1), 3 plays
        // crash (2), and -1 plays nothing, because no index equals -1.
        Play.get<AudioController>("Audio").playAudioProfile(magnitude, 1.2f, 2.4f, a[0], a[1], a[2]);
        // Checks all three sources each time, so the chosen one must play and the other two must
        // stay silent.
        for (int i = 0; i < 3; i++) Assert.Equal(i == playing, a[i].isPlaying);
    }

    [Fact]
    public void loopAndStopActOnlyOnTheListedSoundTags()
    {
        using Play p = new Play();
        AudioController aucon = Play.get<AudioController>("Audio");
        AudioSource plain = Play.get<AudioSource>("sndCollide"), tagged = Play.get<AudioSource>("sndGroundslide");
        // sndGroundslide carries a listed tag and sndCollide does not; loopAudio and stopAudio act
        // only on tagged sources.
        aucon.loopAudio(plain);
        aucon.loopAudio(tagged);
        Assert.False(plain.isPlaying);
        Assert.True(tagged.isPlaying);

        // playAudio starts the untagged source anyway, so the stopAudio call after it shows the
        // stop really was skipped.
        aucon.playAudio(plain);
        aucon.stopAudio(plain);
        aucon.stopAudio(tagged);
        Assert.True(plain.isPlaying);
        Assert.False(tagged.isPlaying);
    }
}
