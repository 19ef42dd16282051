using UnityEngine;

/// <summary>
/// The group is spawned only once per trigger instance; first resets only when Start runs again.
/// </summary>
[System.Serializable]
public class Trigger1 : MonoBehaviour {
	
	public GameObject group;
	public bool first;
		
	public virtual void Start () {
		
		// assigning first to false 
		first = false;
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void OnTriggerEnter(Collider col) {
		// check if player has entered into the trigger and instantiate the group
		if((col.gameObject.tag == "Player") && (first == false))
		{
			// Fixed world spawn point. Trigger2 uses the same point.
			Instantiate(group,new Vector3(65.36868f,-197.821f,-64.76327f),Quaternion.identity);
			first = true;
		}
	}	
}
