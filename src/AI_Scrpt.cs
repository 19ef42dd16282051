/*
 * Drives an AI car along a chain of WayPoint objects. Each physics step, FixedUpdate asks the
 * active waypoint for a target point, and UpdateWithTargetPosition pushes the car forward, but
 * only if a collision in the previous step reported contact. Entering the active waypoint's
 * trigger moves on to the next waypoint and arms a reset. After that, Update starts ResetCar
 * whenever speed drops below 4, and ResetCar realigns the car's rotation after three seconds.
 * Start resets the static race-wide values, and FinishTime copies the elapsed-time counter into
 * RaceFinishTime.
 */
using UnityEngine;
using System.Collections;	
[System.Serializable]
public class AI_Scrpt : MonoBehaviour {
	public GameObject PlayerCar;		
	public float wheelForce = 120;
	private bool hasWheelContact = false;
	private float steerMaxAngle = 25;
	private WayPoint activeWayPoint;
	private Transform TempPosition;
	private bool gameFinished = false;
    public static int carPosition;
	public static int position=0;
	private bool collion = false;
	private float _originalRotX = 0;
	private float _originalRotZ = 0;
	private bool bol1=false;
	private bool reset = false;
	private int path = 0;
	private int route = 1;
	private bool slow = false;
	[HideInInspector]
	public int layerMask = 1 << 8;
	
	public static float RaceFinishTime=0;
	private int time = 0;
	private float timeCount;


	public virtual void Start () {
		RaceFinishTime=0;
		position=0;
		activeWayPoint = WayPoint.start;
	}

	public virtual void UpdateWithTargetPosition (Vector3 target) {
		Vector3 localTarget = transform.InverseTransformPoint(target);
		// Atan2 of the local x and z gives the bearing to the target, with 0 straight ahead. For
		// example, a local target at (5, 0, 5) gives 45°, which is then clamped to 25°. The
		// clamped angle feeds only the drag check below.
		float steer = Mathf.Atan2(localTarget.x, localTarget.z);
		steer = steer*Mathf.Rad2Deg;
		steer = Mathf.Clamp(steer, -steerMaxAngle, steerMaxAngle);
		// Drag is reset to 0 on every call, so the braking drag below lasts for only one step.
		rigidbody.drag = 0;
			if (hasWheelContact) {
				rigidbody.AddRelativeForce(0, 0, wheelForce);
					// In a sharp turn (more than 18°) above speed 10, drag 4 slows the car for
					// this step.
					if (Mathf.Abs(steer)>18 && rigidbody.velocity.magnitude >10) {
						rigidbody.drag = 4;
					}
			}
		Debug.DrawLine(transform.position, target); 
		// Contact is cleared each physics step, so force is only applied while OnCollisionStay
		// sets it true again before the next step.
		hasWheelContact = false;
	}
	public virtual void FixedUpdate () {
		// time stays 0 in this class, so this is the seconds since load minus one.
		timeCount=Time.time-time-1;
        Vector3 target = activeWayPoint.CalculateTargetPosition(transform.position);
		route = 1;
		UpdateWithTargetPosition(target);
	}
	public virtual void OnTriggerEnter (Collider triggerWaypoint) {
		// Only the collider of the currently active waypoint counts, so triggers from other
		// waypoints are ignored.
		if (activeWayPoint.collider==triggerWaypoint && gameFinished==false) {
			reset=true;
			activeWayPoint = activeWayPoint.next;
			path = 0;
		}
	}
	public virtual void Update () {
		// This runs every frame, so each slow frame starts another ResetCar coroutine, and each
		// one waits on its own.
		if(rigidbody.velocity.magnitude < 4) {
		    StartCoroutine( ResetCar());
		}
	}
	public virtual void OnCollisionStay( Collision  collision  ){
		hasWheelContact = true;
	}

	public virtual void OnCollisionEnter (Collision  collision  ){
		// Pushes the player car sideways, away from this car. It gets +8 on x if it is at or right
		// of this car and -10 otherwise, its y speed becomes 0, and its z speed gains 5. The two
		// conditions are exclusive.
		if (collision.collider.name=="FL_Collider") {
		
			if(PlayerCar.rigidbody.position.x>=rigidbody.position.x)
			{
			 PlayerCar.rigidbody.velocity = new Vector3(8,0,(PlayerCar.rigidbody.velocity.z+5));
			}
			if(PlayerCar.rigidbody.position.x<rigidbody.position.x)
			{
			 PlayerCar.rigidbody.velocity = new Vector3(-10,0,(PlayerCar.rigidbody.velocity.z+5));
			}
		}
	}

    public virtual  IEnumerator  ResetCar ()
	{
		if (reset) {
			// Within 10 units of the active waypoint, CalculateTargetRotation2 is used; otherwise
			// CalculateTargetRotation. route is set to 1 on every FixedUpdate, so the inner checks
			// pass.
			if ((Vector3.Distance(transform.position, activeWayPoint.transform.position) < 10)) {
				yield return new WaitForSeconds (3);
				if (route == 1) {
					rigidbody.MoveRotation (activeWayPoint.CalculateTargetRotation2 (transform.position));
				}
			} else {
				yield return new WaitForSeconds (3);
				if (route == 1) {
					rigidbody.MoveRotation (activeWayPoint.CalculateTargetRotation (transform.position));
				}
			}
		}
	}
	public virtual void  FinishTime ()
	{
		RaceFinishTime=timeCount;
	}

	/// <summary>
	/// Zeroes velocity and turns gravity off, which leaves the car where it is.
	/// </summary>
	public virtual void stopCar()
	{
		rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.useGravity = false;
	}

	public virtual void getPlayerCar(GameObject playerSelectedCar)
	{
		PlayerCar=playerSelectedCar;
	}
}
