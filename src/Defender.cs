/*
 * Plays the animator's "hit" state whenever anything collides with this object.
 */
using UnityEngine;

public class Defender : MonoBehaviour {
	public Animator animator;
	
	void OnCollisionEnter(Collision collision) {
		animator.Play("hit");
	}
}
