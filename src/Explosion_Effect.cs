/*
 * Spawns particals_system at spot and applies an explosion force, centred on this object, to every
 * rigidbody in objects. It then destroys this object. It runs on Start and again on a collision
 * with an object tagged launcher.
 */
using UnityEngine;
[System.Serializable]
public class Explosion_Effect : MonoBehaviour {
	public float power;
	public float radius;
	public float upModifier;
	public Transform particals_system;
	private Transform theClonedExplosion;
	public Transform spot;
	public GameObject[] objects;

	// Use this for initialization
	public virtual void Start () {
		add_explosion();
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	public virtual void add_explosion () {
			// The explosion centre is this object's position, while the particles appear at spot.
			Vector3 position=transform.position;
	   theClonedExplosion = (Transform)(Instantiate (particals_system, spot.transform.position,spot.transform.rotation));
	   for (var i = 0; i < objects.Length; i++) {
	    	// AddExplosionForce falls off with distance and pushes nothing beyond radius.
	    	// upModifier raises the force's origin so bodies are thrown upward.
	    	objects[i].rigidbody.AddExplosionForce (power, position, radius, upModifier);
	    }
	   Destroy(gameObject);
	}
	public virtual void OnCollisionEnter (Collision col){
	     if (col.gameObject.tag == "launcher") {
	add_explosion();
	 }

		   }	
}
