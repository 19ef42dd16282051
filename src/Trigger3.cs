using UnityEngine;

[System.Serializable]
public class Trigger3 : MonoBehaviour {
	
	public GameObject group;
	public bool first;
	[System.NonSerialized] // make count variable public but not in inspector
	public static int count;
	
	public virtual void Start () {		
		first = false;
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnTriggerEnter(Collider col) {
	
		// check if player has entered into the trigger and instantiate the group
		if((col.gameObject.tag == "Player") && (first == false))
		{
			// Fixed world spawn point, which differs from the one used by Trigger1 and Trigger2.
			Instantiate(group,new Vector3(69.36908f,-187.5575f,-81.89259f),Quaternion.identity);
			first = true;
		}
	}	
}
