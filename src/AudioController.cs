/*
 * Central helper for sound playback: it finds the player ship by tag at Start so other components
 * can scale volume by distance to it, and every play, stop and loop request ends in one mode
 * switch. Stopping and looping only act on sources tagged with one of four sound categories, while
 * plain play always runs. The profile and hard-collision helpers derive volume, and sometimes
 * pitch, from a magnitude before playing. Two helpers return a random pitch between two bounds.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public GameObject playerShip;

    public const bool audioEngineSounds = true;
    public const bool audioWindSounds = true;
    public const bool audioCollideSounds = true;
    public const bool audioShootSounds = true;

    void Start()
    {
        // distanceToPlayer depends on this lookup, so it can only be used after Start has found an
        // object with this tag.
        playerShip = GameObject.FindWithTag("PlayerShip");
    }

    public float distanceToPlayer(Transform t)
    {
        return Vector3.Distance(playerShip.transform.position, t.transform.position);
    }

    public void stopAudio(AudioSource a)
    {
        playAudioByMode(a, 0);
    }

    public void playAudio(AudioSource a)
    {
        playAudioByMode(a, 1);
    }

    public void loopAudio(AudioSource a)
    {
        playAudioByMode(a, 2);
    }

    public void playAudio(AudioSource a, float volume, float pitch)
    {
        setAudio(a, volume, pitch);
        playAudioByMode(a, 1);
    }

    void setAudio(AudioSource a, float volume, float pitch)
    {
        a.volume = volume;
        a.pitch = pitch;
    }

    void playAudioByMode(AudioSource a, int mode)
    {

        // Only sources with one of these four tags can be stopped or looped; an untagged source
        // ignores modes 0 and 2.
        bool inList = a.tag == "EngineSound" || a.tag == "WindSound" ||
            a.tag == "CollideSound" || a.tag == "ShootSound";

        switch(mode)
        {
            // Mode 0 stops only a tagged source that is playing, mode 1 always (re)starts, and
            // mode 2 starts only if not already playing, so calling loopAudio every frame does not
            // restart the clip.
            case 0: if(a.isPlaying) { if(inList) a.Stop(); }
                break;
            case 1: a.Play();
                break;
            case 2: if(!a.isPlaying) { if(inList) a.Play(); }
                break;
        }
    }

    public void playAudioProfile(float mag, float mag1, float mag2, AudioSource a1, AudioSource a2, AudioSource a3)
    {
        // The three bands are half-open and do not overlap, so at most one source plays; a
        // negative mag plays none.
        bool c0 = mag >= 0.0f && mag < mag1;
        bool c1 = mag >= mag1 && mag < mag2;
        bool c2 = mag >= mag2;

        if(c0)
        {
            a1.volume = 0.1f + mag * 1f; 
            playAudio(a1);
        }

        if (c1)
        {
            // The offsets 1.5 and 3 in this and the next formula are fixed and do not follow mag1
            // and mag2. Example: mag 2 with mag1 1.5 and mag2 3 lands in this band, giving volume
            // 0.25 + 0.5 × 0.75 = 0.625.
            a2.volume = 0.25f + (mag - 1.5f) * 0.75f;
            playAudio(a2);
        }

        if(c2)
        {
            a3.volume = 0.5f + (mag - 3f) * 0.5f;
            playAudio(a3);
        }
    }

    public void handleExtraHardCollison(AudioSource audio, float mag, float magMin)
    {
        if(mag >= magMin)
        {
            // Volume and pitch grow with the excess over magMin; e.g. mag 3 and magMin 2 give
            // volume 0.7 and pitch 1.1. Below magMin nothing plays.
            audio.volume = (mag - magMin) * 0.5f + 0.2f;
            audio.pitch = (mag - magMin) * 0.5f + 0.6f;
            playAudio(audio);
        }
    }

    /// <summary>
    /// Gets the random pitch linear.
    /// </summary>
    /// <param name="lower">Lower border.</param>
    /// <param name="upper">Upper border.</param>
    /// <returns>Value in the range [lower, upper].</returns>
    public float getRandomPitchLinear(float lower, float upper)
    {
        float pitch = Random.Range(lower, upper);
        return pitch;
    }

    public float getRandomPitchSquared(float lower, float upper)
    {
        // Square root and squaring cancel, so for lower ≤ 2 and upper ≥ 0 the range is again
        // [lower, upper].
        float lowerS = Mathf.Sqrt(2f - lower);
        float upperS = Mathf.Sqrt(upper);
        float lowerS2 = 2f - (lowerS * lowerS);
        float upperS2 = upperS * upperS;
        float pitch = Random.Range(lowerS2, upperS2);
        return pitch;
    }
}
