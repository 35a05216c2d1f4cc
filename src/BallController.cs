/*
 * Plays a bump sound on each collision of the ball, louder the nearer it is to the player ship.
 */
using UnityEngine;

public class BallController : MonoBehaviour {

    public AudioSource soundBump;
    public AudioController aucon;

    void OnCollisionEnter(Collision c)
    {
        float distance = aucon.distanceToPlayer(transform);
        // Full volume within 2.8 units; at 5.6 units it is 0.5.
        float volume = Mathf.Clamp(2.8f / distance, 0f, 1f);
        aucon.playAudio(soundBump, volume, 1f);
    }
}
