/*
 * Flies this object around a horizontal circle of radius 8 about the world origin, keeping its
 * current height. It advances 0.4 radians per second, so a lap takes about 15.7 seconds. It faces
 * along the tangent, then gets a fixed extra rotation and scale each physics step.
 */
using UnityEngine;

public class WaypointController: MonoBehaviour
{
	public float flyRadius, flyAngleY, flyAngleDelta;
	private Vector3 fixedRotation, fixedScale;

	void Start()
	{
		// Start overwrites whatever values these public fields held.
		flyRadius = 8.0f;
		flyAngleY = Mathf.PI;
		flyAngleDelta = 0.4f;

		fixedRotation = new Vector3(0, 0, 198);
		fixedScale    = new Vector3(1.4f, 0.8f, 2.0f);
	}

	
	void FixedUpdate()
	{
		Transform t = transform;

		//----   local position   ----

		Vector3 pos = transform.position, z = transform.position;
		float a = flyAngleY, r = flyRadius;

		pos.x = Mathf.Cos(a) * r;
		pos.z = Mathf.Sin(a) * r;

		// The direction a quarter turn ahead of the position angle is the circle's tangent, used
		// as the facing direction.
		z.x = Mathf.Cos(a + Mathf.PI/2.0f);  z.y = 0.0f;
		z.z = Mathf.Sin(a + Mathf.PI/2.0f);

		flyAngleY += flyAngleDelta*Time.deltaTime;

		t.position = pos;
		t.LookAt(pos + z);

		//----   fine tuning   ----
		t.Rotate(fixedRotation);

		t.localScale = fixedScale;
	}

}
