/*
 * Fires one shot: it spawns a visual bullet and decides hits separately with a 300-unit raycast.
 * It then calls Hit on a living zombie with the tag of the collider that was struck, plays sound
 * and a light flash, and shakes the camera.
 */
using UnityEngine;
using System.Collections;

public class Rifle : MonoBehaviour {

	public GameObject bullet;
	public float force = 100;
	public float flashTime = 0.1f;

	private CameraShake cs;

	public event System.Action Kill;
	public event System.Action MissHit;
	public AudioClip head;

	void Start () {
		cs = GetComponentInParent<CameraShake> ();	
	}

	public void OnDrawGizmosSelected(){
		Gizmos.color = Color.red;
		Gizmos.DrawLine (transform.position, transform.position + transform.forward * 300);
	}
	public void Fire(){
		GameObject b =(GameObject)Instantiate (this.bullet, transform.position, transform.rotation);	
		// Force is a speed in units per second: it is set directly, not applied as a physics
		// force.
		b.rigidbody.velocity = transform.forward * force;

		RaycastHit hit;
		if (Physics.Raycast (transform.position, transform.forward, out hit, 300)) {	//hit
			Zombie zombie = hit.collider.GetComponentInParent<Zombie> ();
			if (zombie && !zombie.isDead) {
				zombie.Hit (hit.collider.tag);
				// Only a collider tagged Head raises Kill; a hit on any other part of a living
				// zombie raises MissHit, and hits on dead zombies raise neither.
				if (hit.collider.tag == "Head") {
					if(Kill != null){
						Kill();
					}
				} else {
					if(MissHit != null){
						MissHit();
					}
				}
			}

		}

		audio.Play ();
		StartCoroutine (Flash ());
		cs.Shake ();
		// The bullet is visual only and is removed after 2 seconds whether or not it hit.
		Destroy (b, 2);
	}

	IEnumerator Flash(){
		light.enabled = true;
		yield return new WaitForSeconds (flashTime);
		light.enabled = false;
	}
}
