/*
 * Runs the player's flight loop each frame. Start finds the ship tagged PlayerShip, the scene's
 * InputController and the maneuver, collision-sound and weapons components on this object, then
 * links them through their reset methods. Update runs input, then collision sounds, maneuver
 * forces and weapons in a fixed order, and finally copies input and flight values into public
 * fields.
 */
using UnityEngine;

public class AircraftController: MonoBehaviour
{
	public GameObject playerShip;
	public Rigidbody playerBody;

	public float mouseDeltaX, mouseDeltaY;
	public float playerThrust;
	public float playerVelocity;
	public float playerTilt;
	public bool playerSlipping, playerThrustBacklock;

	public InputController ic;
	public FlightManeuverControl fmc;
	public SonicCollisionControl scc;
	public WeaponsControl wc;

	/// <summary>
	/// Lets Update run the screen layout step exactly once, on the first frame.
	/// </summary>
	private bool firstUpdate=true;


	public AircraftController()
	{
	}


	void Start ()
	{
		playerShip = GameObject.FindWithTag("PlayerShip");
		playerBody = playerShip.GetComponent<Rigidbody>();

		playerThrust = 0;   playerVelocity = 0;  playerThrustBacklock = true;
		playerTilt = 0;   playerSlipping = false;

		ic  = Object.FindObjectOfType<InputController>();
		fmc = GetComponent<FlightManeuverControl>();
		scc = GetComponent<SonicCollisionControl>();
		wc  = GetComponent<WeaponsControl>();

		// These reset calls give each component the reference it dereferences every frame, so they
		// must run before the first Update reaches them.
		scc.reset(fmc);
		fmc.reset(this);
		wc.reset(this);
	}


	void Update ()
	{
		if(firstUpdate)
		{
			firstUpdate = false;
			// Runs once in the first Update and not in Start, because screen resolution in Start
			// was wrong on some devices, such as the Nexus 7.
			ic.adaptScreenLayout();
		}

		//----------------------------------------------------------
		//  input control

		// (1)
		ic.updateActionsAndStates();
		// (2)
		ic.executeActionsAndStates();
		// (3)
		ic.executePlannedEvents();


		//----------------------------------------------------------
		//  player control

		// (4) 
		scc.handleCollisionsAndSounds();
		// (5) 
		fmc.updateStates();
		// (6)
		fmc.applyAllManeuverForces(ic.navi);
		// (7)
		wc.updateStates(ic.navi);
		// (8)
		wc.applyWeaponActions();
		

		// Read last, so these fields reflect this frame's input and maneuver results.
		mouseDeltaX = ic.mouse.delta.x;   mouseDeltaY =  ic.mouse.delta.y;
		// Thrust as a rounded percentage of thrustMax: with thrust 3.3 and thrustMax 10 this gives
		// 33, and reverse thrust of -3.3 gives -33.
		playerThrust = Mathf.Round(100.0f * fmc.player.thrust / fmc.player.thrustMax);
		playerVelocity = fmc.player.velocity;
		playerThrustBacklock = fmc.player.thrustBlock;
	}

}
