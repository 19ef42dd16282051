/*
 * Waypoints form a chain through next, and the one marked isStart puts itself in the static start
 * during Awake so movers can begin walking from there. A mover asks CalculateTargetPosition where
 * to head and moves on to the next node once within 6 units. In the editor, gizmos show each node
 * and its link.
 */
using UnityEngine;

[System.Serializable]
public class WayPoint : MonoBehaviour {
	[System.NonSerialized] // make start a public but not in the inspector
	public static WayPoint start;
	public WayPoint next;
	public bool isStart;
	
	public virtual Vector3 CalculateTargetPosition(Vector3 position) {
		// For example, a position 4 units away returns next's position and one 10 units away
		// returns this node's own position; next must be assigned here.
		return Mathf.Abs(Vector3.Distance(transform.position, position))<6 ? next.transform.position : transform.position;
	}
	
	
	public virtual Quaternion CalculateTargetRotation(Vector3 position) {
		return transform.rotation;
	}
	
	public virtual Quaternion CalculateTargetRotation2(Vector3 position) {
		return next.transform.rotation;
	}
	
	public virtual void Awake() {
		// making start to the gameobject to which this script is attached
		if(isStart)
			start = this;
	}
	

	public virtual void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "Waypoint.tif");
	}

	public virtual void OnDrawGizmosSelected() {
		if(next) {
			Gizmos.color = Color.green;
			Gizmos.DrawLine(transform.position, next.transform.position);
		}
	}
	
	public virtual Vector3 CalculatePosition(Vector3 position){
		return next.transform.position;
	}
	
	public virtual float CalPosition(){
		return transform.position.z;
	}
}
