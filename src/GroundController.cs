/*
 * Counts collisions with this object in a private counter.
 */
using UnityEngine;

public class GroundController : MonoBehaviour {
    int hits;
	void Start () {
		
	}
	void OnCollisionEnter (Collision collision) {
        hits++;
    }
}
