using UnityEngine;

/*	This script generates the muzzleFlash and sets it on a location according to the GameObject the script is attached to.
	This script is meant to generate a muzzleflash based on the rate.
*/
[System.Serializable]
public class muzzleFlashGenerator : MonoBehaviour {
	public GameObject muzzleFlashPrefab;
	public Material[] materials;
	public float rate = 8;
	/// <summary>
	/// Static, so one flag switches every generator in the scene at once.
	/// </summary>
	public static bool on;
	private float nextMuzzleFlashTime = 0.0f;
	public virtual void Update () {
		if ((Time.time > nextMuzzleFlashTime) && (on)){
			nextMuzzleFlashTime = Time.time + (1 / rate);
			//Now instantiates a muzzleflash object in a certain spot and creates a variable used to set attributes to the child.
			GameObject myObject = (GameObject)Instantiate(muzzleFlashPrefab, transform.position, transform.rotation);
			//Picks a random material and applies it to the flash.
			int materialSelector = Mathf.RoundToInt(Random.Range(0, materials.Length));
			myObject.renderer.material = materials[materialSelector];
			//The muzzleflashes are then set as CHILDREN of the gun, so they actually follow the gun around as if they werent spawned from anywhere.
			myObject.transform.parent = transform;
		}
	}
}
