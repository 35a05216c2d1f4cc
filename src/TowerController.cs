/*
 * Counts collisions starting against this object in a private counter.
 */
using UnityEngine;

public class TowerController: MonoBehaviour
{
	private int hits;

	void Start()
	{
	}

	void OnCollisionEnter(Collision collision)
	{
		hits++;
	}

}
