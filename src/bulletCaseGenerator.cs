using UnityEngine;

/*	Simple script that spawns the bullet casing on its own location and rotation.
	Let's face it, without this script, the bullet casings would stay in one place as if they had never moved.
	Tacking this script onto the weapon should produce a stream of bullet casings similar to Counter-Strike games.
*/

[System.Serializable]
public class bulletCaseGenerator : MonoBehaviour {
	public GameObject bulletCasePrefab;
	public float rate = 8;
	public Vector3 velocity;
	public bool on = true;
	private float nextbulletCaseTime = 0.0f;
	/// <summary>
	/// Spawns one casing per 1/rate seconds while on is true; at rate 8 that is one every 0.125 s.
	/// A rate of zero makes the interval infinite.
	/// </summary>
	public virtual void Update () {
		if ((Time.time > nextbulletCaseTime) && (on)){
			nextbulletCaseTime = Time.time + (1 / rate);
			//Spawn a bullet casing on a specific location and rotation.
			GameObject myObject = (GameObject)Instantiate(bulletCasePrefab, transform.position, transform.rotation);
			//The object gets the main script bulletCase and sends it the variables.
			bulletCase myObjectChild = (bulletCase)myObject.GetComponent(typeof(bulletCase));
			//Set the velocity of the casing and adds random bullet casing angle.
			myObjectChild.velocity = transform.TransformDirection(velocity) + Random.insideUnitSphere * 0.3f;
		}
	}
}
