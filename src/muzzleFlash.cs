using UnityEngine;

/*	Faces the camera with a random quarter-turn rotation and is destroyed after a short lifetime set using Random.Range
*/
[System.Serializable]
public class muzzleFlash : MonoBehaviour {
	public float minLife = 0.01f;
	public float maxLife = 0.02f;
	private float destroyTime;
	private float angle;
	public virtual void Start () {
		destroyTime = Time.time + Random.Range(minLife, maxLife);
		// Integer Random.Range returns 0, 1 or 2, so the roll is 0, 90 or 180 degrees.
		angle = (90 * Mathf.Round(Random.Range(0,3)));
	}
	public virtual void Update () {
		if(Time.time > destroyTime)
			Destroy(gameObject);
		// LookAt overwrites the rotation each frame, so the stored roll angle is added again after
		// it.
		transform.LookAt(Camera.main.transform.position);
		Quaternion localRotation = transform.localRotation;
		Vector3 eulerAngles = localRotation.eulerAngles;
		eulerAngles.z += angle;
		localRotation.eulerAngles = eulerAngles;
		transform.localRotation = localRotation;
	}
}
