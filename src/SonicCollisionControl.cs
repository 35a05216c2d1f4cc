/*
 * Sorts the player's collision callbacks into ground, building, pipe and other groups by the other
 * collider's tag. The callbacks only record flags and impact speeds. handleCollisionsAndSounds
 * clears each group's enters flag and the ground leaves flag as it handles them, so each event
 * acts once. The same method sets engine and wind sounds from the FlightManeuverControl passed to
 * reset. Pipe hits scale that control's thrust down, and building hits zero it.
 */
using UnityEngine;

public class SonicCollisionControl: MonoBehaviour
{
	private bool UseDebugLog=false;


	public class ColliderGroup
	{
		public int hits = 0;
		public bool enters = false, touching = false, leaves = false;
		public Vector3 relativeVelocity;
		/// <summary>
		/// magnitude1 is the full relative speed, and magnitude2 is the part along the first
		/// contact's normal.
		/// </summary>
		public float magnitude1, magnitude2;
	}

	public ColliderGroup ground   = new ColliderGroup();
	public ColliderGroup building = new ColliderGroup();
	public ColliderGroup pipe     = new ColliderGroup();
	public ColliderGroup unknown  = new ColliderGroup();


	public AudioSource sndCollide, sndCollideHard, sndGroundslide;
	public AudioSource sndEngine1, sndEngine2, sndWinds1, sndWinds2;
	public AudioSource sndWallBump, sndWallSlam, sndWallCrash;

	public AudioController aucon;


	private FlightManeuverControl fms; 


	void Start()
	{
	}
	
	
	public void reset(FlightManeuverControl fms)
	{
		this.fms = fms; 
	}
	
	
	//------------------------------------------------------------------
	//  animate sounds from collisions and thrust control
	//  method remains agnostic about fall damage
	//  player is not supposed to ever die
	//------------------------------------------------------------------
	
	public void handleCollisionsAndSounds()
	{
		//(1)
		float pwMaxLevel = Mathf.Clamp01(Mathf.Abs(fms.player.thrust) / fms.player.thrustMax);
		// Speed is taken as a fraction of the running maximum, and its square drives wind volume;
		// speed 3 of 6 gives 0.5, then 0.25, and a volume of 0.3.
		float velMaxlevel = Mathf.Clamp01(fms.player.velocity / fms.player.velocityMax);
		float velLevel = velMaxlevel * velMaxlevel;
		float magValue = 0;


		//(2)  thrust control engine sound
		sndEngine1.volume = 0.20f + pwMaxLevel * 0.40f;
		sndEngine1.pitch = 0.5f + pwMaxLevel * 0.5f;
		
		sndEngine2.volume = 0.15f + pwMaxLevel * 0.30f;
		sndEngine2.pitch = 0.4f + pwMaxLevel * 0.4f;


		//(3)  wind sound
		sndWinds1.volume = velLevel * 1.2f;
		sndWinds1.pitch = 0.6f + velMaxlevel * 0.8f; 
		
		aucon.loopAudio(sndEngine1);
		aucon.loopAudio(sndEngine2);
		aucon.loopAudio(sndWinds1);



		//----  collision events   ----

		if(pipe.enters)
		{
			pipe.enters = false;

			magValue = pipe.magnitude2;

			// Impact along the normal cuts thrust by (4 - mag) / 4, capped at 0.9. Magnitude 1
			// keeps 75%, a zero impact still keeps only 90%, and 4 or more stops thrust.
			float thrustMaxValue = Mathf.Clamp((4.0f - magValue) / 4.0f, 0.0f, 0.9f);
			fms.player.thrust *= thrustMaxValue;

			aucon.playAudioProfile(magValue, 1.2f, 2.4f, sndWallBump, sndWallSlam, sndWallCrash);
		}

		if(building.enters)
		{
			building.enters = false;

			magValue = building.magnitude2;

			fms.player.thrust = 0;

			// Volume rises with impact; magnitude 2 gives 0.6.
			aucon.playAudio(sndCollide, 0.2f+magValue*0.2f, 1);
			aucon.handleExtraHardCollison(sndCollideHard, magValue, 2.0f);
		}

		if(ground.enters)
		{
			ground.enters = false;

			aucon.loopAudio(sndGroundslide);

			magValue = ground.magnitude2;
			aucon.handleExtraHardCollison(sndCollideHard, magValue, 2.0f);
		}

		if(ground.touching &&
		   sndGroundslide.isPlaying)
		{
			// Ground slide follows the speed level, and its pitch ranges from 0.8 to 1.2.
			sndGroundslide.volume = velMaxlevel;
			sndGroundslide.pitch = sndGroundslide.volume * 0.4f + 0.8f;
		}

		if(ground.leaves) 
		{
			// Ground contact ends here, not in the callback.
			ground.touching = false;   ground.leaves = false;
			aucon.stopAudio(sndGroundslide);
		}
	}



	private void OnCollisionEnter(Collision c)
	{ 
		// The type argument only selects the debug message.
		ColliderGroup cg = getColliderGroup(c.collider.tag, 1);

		cg.enters = true;  cg.hits++;
		cg.relativeVelocity = c.relativeVelocity;
		cg.magnitude1 = c.relativeVelocity.magnitude;
		cg.magnitude2 = Vector3.Project(c.relativeVelocity, c.contacts[0].normal).magnitude;
	}
	
	
	private void OnCollisionStay(Collision c)
	{
		ColliderGroup cg = getColliderGroup(c.collider.tag, 2);
		
		cg.touching = true;
	}
	
	
	private void OnCollisionExit(Collision c)
	{
		ColliderGroup cg = getColliderGroup(c.collider.tag, 3);
		
		cg.leaves = true;
	}
	
	
	
	/**************************************************************************
	 * 
	 *************************************************************************/
	private ColliderGroup getColliderGroup(string tag, int type)
	{
		if(UseDebugLog)
		{
			if(type==1) Debug.Log("(!) Player: I've been hit by " + tag);
			if(type==2) Debug.Log("(!) Player: I'm in contact with " + tag);
			if(type==3) Debug.Log("(!) Player: I've released from " + tag);
		}

		// Tags not listed fall into the unknown group.
		if(tag=="Ground")          return ground;
		if(tag=="Tower" || tag=="Bunker")  return building;
		if(tag=="Pipe" || tag=="Strut")    return pipe;

		return unknown;
	}
}
