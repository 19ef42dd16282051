using UnityEngine;

/*	This script is the actual bullet case. There's minimal random rotation build into the script itself, and the rest
	of the rotation and movement is controlled by the bulletCaseGenerator.
*/
[System.Serializable]
public class bulletCase : MonoBehaviour {
	public float life = 0.5f;
	private float destroyTime;
	public Vector3 velocity;
	private float gravity = 9.8f;
	private float turnSpeed;
	private float turnAngle;
	
	// Use this for initialization
	public virtual void Start () {
		// Sets the time at which this should be destroyed.
		destroyTime = Time.time + life;	
		
		//Rotates the object randomly
		turnAngle = Random.value * 360;
		// Spin rate is in degrees per second, either direction, up to one full turn per second.
		turnSpeed = Random.Range(-360f, 360f);
	}
	
	// Update is called once per frame
	public virtual void Update () {
		//Destroys the casing after destroyTime has passed.
		if(Time.time > destroyTime)
			Destroy(gameObject);
		//Turns the object to always face the camera 
		transform.LookAt(Camera.main.transform.position);
		// turnAngle accumulates, and LookAt resets the rotation each frame, so the z roll is
		// reapplied from the fresh facing every time.
		turnAngle += turnSpeed * Time.deltaTime;
		Quaternion localRotation = transform.localRotation;
		Vector3 eulerAngles = localRotation.eulerAngles;
		eulerAngles.z += turnAngle;
		localRotation.eulerAngles = eulerAngles;
		transform.localRotation = localRotation;
		
		//Gravity
		velocity.y -= gravity * Time.deltaTime;
		
		//Translates and Shrinks the Bullet Case
		transform.position += velocity * Time.deltaTime;
		// The shrink factor scales with life: at life 0.5 the casing closes the gap to zero by
		// about one times deltaTime per frame.
		transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * life * 2);
	}
}
