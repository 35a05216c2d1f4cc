/*
 * Moves two suns tagged Sun1 and Sun2 each frame. Each sun's position comes from cosines of its
 * angle vector and its roll from the w angle. The angles then advance by a delta vector, and the
 * deltas random-walk within bounds.
 */
using UnityEngine;

public class SunController: MonoBehaviour
{
	public class SunWobbler
	{
		public GameObject sun;
		/// <summary>
		/// x, y and z angles drive position and w drives roll, all in radians.
		/// </summary>
		public Vector4 angle = new Vector4(0.0f, 0.5f, 0.0f, 0.0f),
					   delta = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
	}

	public SunWobbler sun1 = new SunWobbler(), sun2 = new SunWobbler();
	
	void Start ()
	{
		sun1.sun = GameObject.FindWithTag("Sun1");
		sun2.sun = GameObject.FindWithTag("Sun2");
	}
	
	
	void Update ()
	{
		updateSunWobble(sun1);
		updateSunWobble(sun2);
	}
	
	
	private void updateSunWobble(SunWobbler sw)
	{
		Vector3 sunPos = sw.sun.transform.localPosition,
				sunAng = sw.sun.transform.localEulerAngles;
		Vector4 ang = sw.angle, ade = sw.delta;
		
		
		//----   apply   ----
		
		sunPos.x = Mathf.Cos(ang.x)  * 1.0f;
		sunPos.y = Mathf.Cos(ang.y)  * 1.0f;
		// Depth swings by 15 units while x and y swing by 1.
		sunPos.z = Mathf.Cos(ang.z)  * 15.0f;
		
		// Radians to degrees for the euler z angle.
		sunAng.z = ang.w * 180.0f / Mathf.PI;
		
		sw.sun.transform.localPosition = sunPos;
		sw.sun.transform.localEulerAngles = sunAng;
		
		
		//----   move   ----
		
		float dt = Time.deltaTime;
		float vcf = 1.0f, vc = 10.0f;
		
		// The pose above used the previous angles, so this advance shows next frame.
		ang += ade * dt;
		
		// x and y deltas move up to ±0.5 per frame within ±5, z up to ±0.25 within ±2.5, and w up
		// to ±8 within ±80.
		ade.x = addClampedRandomRange(ade.x, 0.5f*vcf, 0.5f*vc);
		ade.y = addClampedRandomRange(ade.y, 0.5f*vcf, 0.5f*vc);
		ade.z = addClampedRandomRange(ade.z, 0.25f*vcf, 0.25f*vc);
		ade.w = addClampedRandomRange(ade.w, 1.0f*8*vcf, 1.0f*8*vc);
		
		sw.angle = ang;
		sw.delta = ade;
	}
	
	
	private float addClampedRandomRange(float v, float r1, float r2)
	{
		return Mathf.Clamp(v + Random.Range(-r1, r1), -r2, r2);
	}
}
