using UnityEngine;

[System.Serializable]
public class Trigger2 : MonoBehaviour {
	
	public GameObject group;
	public bool first;
		
	public virtual void Start () {
		first = false;
	}
	
	public virtual void Update () {
		
	}
	
	/// <summary>
	/// Only the first entry by an object tagged "Player" spawns the group; later entries are
	/// ignored.
	/// </summary>
	public virtual void OnTriggerEnter(Collider col) {
		// check if player has entered into the trigger and instantiate the group
		if((col.gameObject.tag == "Player") && (first == false))
		{
			Instantiate(group,new Vector3(65.36868f,-197.821f,-64.76327f),Quaternion.identity);
			first = true;
		}
	}	
}
