/*
 * Keeps a pool of 24 shot objects made once in Start and reused. spawnShotAt takes the next free
 * slot in round-robin order and places the shot at an offset in the given transform's axes. It
 * then pushes the shot forward. Each frame, every active shot is turned along its velocity, its
 * first child is spun, and its energy counts down. A shot is deactivated once it is more than 100
 * units from the player. A slot counts as free when its energy reaches zero, even if its object is
 * still active.
 */
using UnityEngine;

public class ShotsController: MonoBehaviour
{	 
	public class MyShot
	{
		public int index;
		public GameObject gob;
		public Rigidbody body;
		public Transform tform;
		public float energy;
		public bool active;


		public MyShot(int index)
		{
			this.index = index;
		}


		public void reset(bool active, float energy)
		{
			this.active = active;
			this.energy = energy;
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
			gob.SetActive(active);
		}

	}

	public GameObject shotOne;

	private const int shotsMax = 24;
	/// <summary>
	/// Starting energy, reduced by deltaTime each frame, so a slot becomes reusable after about 4
	/// seconds.
	/// </summary>
	private float shotsEnergyStart = 4;
	private MyShot[] shots;
	private GameObject shotsGob;
	/// <summary>
	/// Index where the next free-slot search begins.
	/// </summary>
	private int shotSearchStart;
	private float shotsDistanceMax = 100;
	private Vector3 shotsRotation = new Vector3(0,0,5);
	
	public AudioController aucon;


	void Start()
	{
		shots = new MyShot[shotsMax];
		shotsGob = GameObject.FindWithTag("ShotsGob");

		//---  sequence start pos   ---
		Vector3 vec = new Vector3(0, 0, 0);

		//---  model one shot  ---
		MyShot s=null;

		for(int a=0; a<shots.Length; a++)
		{
			// Lines the pooled shots up along x, centred on the parent: 24/2 - 0.5 = 11.5, so
			// offsets run from -11.5 to 11.5.
			vec.x = 1.0f*(a-(shots.Length/2-0.5f));
	
			s = new MyShot(a);
			
			s.gob = (GameObject) Object.Instantiate(shotOne,
										   shotsGob.transform.position + vec,
										   shotsGob.transform.rotation);

			s.body = s.gob.GetComponent<Rigidbody>();
			// The first child is the part spun each frame.
			s.tform = s.gob.transform.GetChild(0);

			s.reset(false, 0);
			
			shots[a] = s;
		}
	}


	void Update()
	{
		updateShots();
	}


	/**************************************************************
	 * 
	 *************************************************************/
	private MyShot shotSearch_findNextFree()
	{
		int i=0, n=shots.Length;
		// Checks up to n slots from shotSearchStart and takes the first with no energy. Starting
		// at 5 with slot 5 busy and slot 6 free, it returns slot 6 and the next search starts at
		// 7. With every slot busy it returns null.
		int j0=shotSearchStart%n, j=j0;

		for(i=n; i>0; i--)
		{
			j = (j0+1) % n;
	
			if(shots[j0].energy <= 0.0f) break;
			
			j0 = j;
		}

		if(i>0) {shotSearchStart = j; return shots[j0];}
		else return null;
	}


	/************************************************************
	 *  externally invoked to trigger new shots
	 * ***********************************************************/
	public bool spawnShotAt(Transform t, Vector3 velocity, Vector3 offset, float relativeSpeed)
	{
		MyShot s = shotSearch_findNextFree();

		if(s != null)
		{
			// Clears any leftover velocity and gives the shot full energy.
			s.reset(true, shotsEnergyStart);

			// The offset is applied along the transform's own right, up and forward axes.
			s.gob.transform.position = t.position 
				+ t.right * offset.x + t.up * offset.y + t.forward * offset.z;

			s.gob.transform.rotation = t.rotation;
			s.gob.transform.localScale = t.localScale;

			float speeds = velocity.magnitude;

			// The push goes along forward with magnitude speed plus relativeSpeed, whatever
			// velocity's direction; speed 10 plus 5.5 gives 15.5.
			s.body.AddForce(t.forward * (speeds + relativeSpeed));

			return true;
		}
		else return false;
	}


	/************************************************************
	 *  update all shots 
	 * **********************************************************/
	public void updateShots()
	{
		float dt = Time.deltaTime;

		for(int i=0; i<shots.Length; i++)
		{
			MyShot s = shots[i];

			// Energy running out does not deactivate a shot; only the range check does.
			if(s.active)
			{
				//----   rotate towards direction   ----
				s.gob.transform.LookAt(s.gob.transform.position + s.body.velocity);
				s.tform.Rotate(shotsRotation);

				//----   age   ----
				s.energy -= dt;

				//----   out of range   ----
				if(aucon.distanceToPlayer(s.gob.transform) > shotsDistanceMax) s.reset(false, 0);
			}
		}
	}
}
