/*
 * Turns navigator input into impulses on the player's rigidbody and tracks flight values for the
 * audio code. updateStates has to run first each frame, because it sets the time scale that
 * addImpulse multiplies into every impulse. It also updates the speed and rotation maxima and sets
 * two wind-noise loops. applyAllManeuverForces then applies steering and thrust while the
 * navigator is online, or zeroes thrust when it is offline. In both cases it applies the roll
 * correction torque. The ship and body come from the AircraftController passed to reset.
 */
using UnityEngine;

public class FlightManeuverControl: MonoBehaviour
{
	public const bool UseThrustBlock = true;

	public class MyPlayer
	{
		public float velocity, thrust;

		/// <summary>
		/// Running maximum of measured speed, raised in updateStates and never lowered;
		/// SonicCollisionControl divides by it to get a 0..1 speed level.
		/// </summary>
		public float velocityMax = 6.0f;

		public float thrustMin = -3.3f, thrustMax = 10.0f;
		/// <summary>
		/// While set, the thrust clamp's lower bound is 0 instead of thrustMin, so reverse thrust
		/// is unavailable.
		/// </summary>
		public bool thrustBlock = UseThrustBlock;

		public float rollSpeed  =1.5f, pitchSpeed = 1.5f,
					 thrustSpeed=8.0f, thrustChanges=0.35f, pitchSpeedDynamic=2.0f,
					 yawSpeedDynamic=4.0f, slipSpeedDynamic=6.0f;

		/// <summary>
		/// Running maxima of roll and pitch rate, starting at 1 so the derived levels stay in 0..1.
		/// </summary>
		public float vRollMax = 1.0f, vPitchMax = 1.0f;
	}

	public MyPlayer player = new MyPlayer();

	public AudioController aucon;
	public AudioSource windNoise1, windNoise2;
	public float playerRollLevel, playerPitchLevel;

	private AircraftController ac;
	/// <summary>
	/// Set to deltaTime * 15 in updateStates; at 60 frames per second this is about 0.25.
	/// </summary>
	private float impulseTimeScale;

	private enum IMP {none, Force, ForceRelative, Torque, TorqueRelative};

	
	public void reset(AircraftController ac)
	{
		this.ac = ac;

		// Resets speed and thrust state but not the roll and pitch maxima.
		player.velocity = 0;   player.velocityMax = 6.0f;
		player.thrust   = 0;   player.thrustBlock = UseThrustBlock;
	}


	public void updateStates()
	{
		impulseTimeScale = Time.deltaTime * 15.0f;


		//----   velocity ----

		player.velocity = ac.playerShip.transform.rigidbody.velocity.magnitude;

		player.velocityMax = Mathf.Max(player.velocity, player.velocityMax);


		//----   angular velocities  ----

		Vector3 vRotation = ac.playerBody.angularVelocity;
		float vRoll, vPitch;

		// Projecting angular velocity on the forward axis gives the roll rate and on the right
		// axis the pitch rate; magnitude drops the direction.
		Vector3 prFR = Vector3.Project(vRotation, ac.playerBody.transform.forward),
				prUD = Vector3.Project(vRotation, ac.playerBody.transform.right);

		vRoll =  prFR.magnitude;
		vPitch = prUD.magnitude;

		player.vRollMax = Mathf.Max(vRoll,  player.vRollMax);
		player.vPitchMax= Mathf.Max(vPitch, player.vPitchMax);

		// Each level is the rate over its running maximum, so it lies in 0..1; roll rate 0.5
		// against maximum 1 gives 0.5 and a wind volume of 0.4.
		playerRollLevel =  vRoll  / player.vRollMax;
		playerPitchLevel = vPitch / player.vPitchMax;


		//----  play wind noise   -----

		float blevel1, blevel2;

		aucon.loopAudio(windNoise1);

		blevel1 = 0.0f;
		blevel1 += playerRollLevel * 0.8f;

		windNoise1.volume = blevel1;
		windNoise1.pitch = 1.0f;


		aucon.loopAudio(windNoise2);

		blevel2 = 0.0f;
		blevel2 += playerPitchLevel*0.8f;

		windNoise2.volume = blevel2;
		windNoise2.pitch =  0.5f;
	}


	public void applyAllManeuverForces(NavigatorControl nav)
	{
		if(nav.isOnline())
		{
			applyControlForces(nav);
		}
		else {
			// Offline, thrust is zeroed but the roll correction below still applies.
			player.thrust=0;
		}


		applyDymanicForces_ADFMethod12();
	}



	/************************************************************************
	 * 
	 * *********************************************************************
	 *    ADFMethod12   i.e. Anti Dihedral Anti Falling Method 12
	 *    
	 ************************************************************************/
	private void applyDymanicForces_ADFMethod12()
	{
		float f=0;
		float rollAngle=0;

		//(1)
		float playerRollAngle = ac.playerShip.transform.eulerAngles.z;
		float yawSpeedPlus  = player.yawSpeedDynamic  * 0.5f;
		float pitchSpeedMin = player.pitchSpeedDynamic* 0.25f;


		//(2)
		if((playerRollAngle>=  0)&&(playerRollAngle< 90)) rollAngle = playerRollAngle;
		// Maps the euler z angle in 0..360 to a signed roll in -90..90: 0..90 stays, 90..270
		// mirrors as 180 - angle, 270..360 becomes angle - 360.
		if((playerRollAngle>= 90)&&(playerRollAngle<270)) rollAngle = 180 - playerRollAngle;
		if((playerRollAngle>=270)&&(playerRollAngle<360)) rollAngle = playerRollAngle - 360;

		// Normalised to -1..1; z = 300 gives -60 and then -0.667, and z = 120 gives 60 and then
		// 0.667.
		rollAngle /= 90.0f;   f = Mathf.Abs(rollAngle);


		//(3)
		addImpulse(IMP.Torque, 		 0, 				 -yawSpeedPlus*rollAngle, 0);
		// With the defaults yawSpeedPlus is 2 and pitchSpeedMin 0.5, so roll 0.5 yields yaw -1 in
		// world space. It also adds yaw -1 and pitch -0.25 in the ship's frame, each then scaled
		// by impulseTimeScale.
		addImpulse(IMP.TorqueRelative, -pitchSpeedMin*f, -yawSpeedPlus*rollAngle, 0);


		// Publishes the normalised roll to AircraftController.
		ac.playerTilt = rollAngle;
	}



	/************************************************************************
	 *  update impulses  
	 *  
	 ************************************************************************/	
	private void applyControlForces(NavigatorControl nav)
	{
		bool slipping;
		float rollSpeed;
		float pitchSpeed;

		
		//----   determine direction control change   ----
		
		if(!nav.thrust.hold)
		{
			// Holding the thrust button switches to slipping, where vertical sight input drives
			// thrust instead of pitch and roll uses the faster slipSpeedDynamic.
			slipping = false;
			rollSpeed = player.rollSpeed;
			pitchSpeed = player.pitchSpeed;
		}
		else {
			slipping = true;
			rollSpeed = player.slipSpeedDynamic;
			pitchSpeed = 0;
		}


		//----   thrust fall-off when releasing fire button if moving around a little bit   ----
		//----   thrust stop when velocity is small                                         ----
		
		if(!slipping)
		{
			// The thrust block is released only once the ship is almost stopped.
			if(player.velocity<0.05f) player.thrustBlock = false;
			// Reverse thrust decays by 12% per frame when not slipping, e.g. -3 becomes -2.64;
			// forward thrust is kept.
			if(player.thrust<0.0f) player.thrust *= 0.88f;
		}



		//----   player's thrust control   ----
		
		if(slipping)
		{
			//  forbit overdrive from any drive      * hotfix against engine overload, from 3.6.0f13 on
			if((nav.sight.delta.y>0)&&(player.thrust>player.thrustMax*0.1f))
			{	
				// Pushing up while thrust exceeds 10% of thrustMax (1.0 by default) re-engages the
				// block.
				player.thrustBlock = true;
			}

			//  enable motor thrust backflow	
			float thrustMintmp = !(player.thrustBlock & UseThrustBlock) ? player.thrustMin : 0.0f;

			//  the change in thrust is determined  by tilting the joystick up or down,
			//  limited by the max values possible per handling.
			player.thrust = player.thrust + nav.sight.delta.y * player.thrustChanges;
			// Clamps to thrustMax and to either thrustMin or 0 depending on the block; thrust 9.9
			// plus delta 1 gives 10.25, clamped to 10.
			player.thrust = Mathf.Clamp(player.thrust, thrustMintmp, player.thrustMax);
		}



		//----   apply torque and force   ----
		
		addImpulse(IMP.TorqueRelative, pitchSpeed*nav.sight.delta.y, 0, -rollSpeed*nav.sight.delta.x);
		// Pitch and roll torque come from the sight delta in the ship's frame, then thrust pushes
		// along its local z; negative thrust pushes backward.
		addImpulse(IMP.ForceRelative,  0, 0, player.thrustSpeed * player.thrust);
	}


	
	private void addImpulse(IMP imp, float impX, float impY, float impZ)
	{
		// Every impulse component is scaled by impulseTimeScale; IMP.none matches no case and
		// applies nothing.
		float dX=impX*impulseTimeScale,  dY=impY*impulseTimeScale,  dZ=impZ*impulseTimeScale;

		switch(imp)
		{
		   case IMP.Force: 			ac.playerBody.AddForce(dX,dY,dZ);  break;
		   case IMP.ForceRelative : ac.playerBody.AddRelativeForce(dX,dY,dZ);  break;
		   case IMP.Torque :		ac.playerBody.AddTorque(dX,dY,dZ);  break;
		   case IMP.TorqueRelative: ac.playerBody.AddRelativeTorque(dX,dY,dZ);  break;
		}
	}

}
