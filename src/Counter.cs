using UnityEngine;


/// <summary>
/// Static kill counters shared by all enemies; values survive scene loads until a Counter starts.
/// </summary>
[System.Serializable]
public class Counter : MonoBehaviour {
	
	//Used in Map
	public static int count1;
	public static int count2;
	
	
	//Used in Map2
	public static int count3;
	public static int count4;
	public static int count5;
	
	// Use this for initialization
	public virtual void Start () {
		
		// Every Counter Start zeroes all maps' counters together.
		count1=0;
		count2=0;
		count3=0;
		count4=0;
		count5=0;
	}
	
	// Update is called once per frame
	public virtual void Update () {}
}
