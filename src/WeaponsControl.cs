/*
 * Fires one shot per fire press. updateStates latches a press, and applyWeaponActions clears the
 * latch. It then flips the cannon offset to the other side and requests a shot from the
 * ShotsController. Sounds play only if a pooled shot was free.
 */
using UnityEngine;

public class WeaponsControl: MonoBehaviour
{
	public struct Cannon
	{
		public bool oneShot;
		public int side;
		public Vector3 offset;
	}

	private AircraftController ac;
	private ShotsController sc;
	private Cannon cannon;

	public AudioController aucon;
	public AudioSource soundBump, soundLaser;



	public void reset(AircraftController ac)
	{
		this.ac = ac;
		this.sc = Object.FindObjectOfType<ShotsController>();


		//----   shots   ----

		cannon.oneShot = false;
		cannon.side = 1;
		cannon.offset = new Vector3(0, 0, 0);
		// Flipped before each shot, so shots alternate between x = -0.5 and x = 0.5, starting with
		// -0.5.
		cannon.offset.Set(0.5f, -0.2f, 1.0f);
    }


	public void updateStates(NavigatorControl nav)
	{
		if(nav.fire.down) cannon.oneShot = true;
	}


	public void applyWeaponActions()
	{
		if(cannon.oneShot)
		{
			//----   shoot   ----

			cannon.oneShot = false;

			cannon.offset.x = -cannon.offset.x;
			// Speed 5.5 is added to the ship's speed for the shot's push.
			bool b = sc.spawnShotAt(ac.playerShip.transform, ac.playerBody.velocity, cannon.offset, 5.5f);

			if(b)
			{
				aucon.playAudio(soundBump, 0.55f, 1.0f);
				aucon.playAudio(soundLaser, 0.7f, 1.0f);
			}
		}
	}

}
