/*
 * Plays a hit sound when this shot collides, at a volume falling with distance to the player. The
 * instance id picks one of three clips.
 */
using UnityEngine;

public class ShotController: MonoBehaviour
{
	public AudioSource soundHit1, soundHit2, soundHit3;
	public AudioController aucon;

	void OnCollisionEnter(Collision c)
	{
		int instanceId = GetInstanceID();
		float distance = aucon.distanceToPlayer(transform);

		// Volume is 2.8 / distance capped at 0.75; distance 5 gives 0.56, and beyond 22.4 it falls
		// below 0.125 and nothing plays.
		float f = Mathf.Clamp(2.8f/distance, 0, 0.75f);
	   
		if(f>0.125f)
		{
			int i = Mathf.Abs(instanceId) % 3;
		
			float pitchtmp = aucon.getRandomPitchSquared(0.66f, 1.48f);
			
			if(i==0) aucon.playAudio(soundHit1, f, pitchtmp);
			if(i==1) aucon.playAudio(soundHit2, f, pitchtmp);
			if(i==2) aucon.playAudio(soundHit3, f, pitchtmp);
		}
	}

}
