/*
 * On start, picks one of the objects tagged PlayerBody1 or PlayerBody2 at random, and if it picked
 * PlayerBody1, takes 5 from player_Health1.curHealth.
 */
using UnityEngine;


[System.Serializable]
public class EnemyBullet : MonoBehaviour {
	
	public float speed = 1;
	public GameObject target;
	private Vector3 pos;
	private GameObject player;
	public GameObject[] find;
	
	// Use this for initialization
	public virtual void  Start (){
	
		for (int i=0;i<=1;i++){
		
		if (GameObject.FindGameObjectWithTag("PlayerBody"+(i+1))!=null)
		find[i] = GameObject.FindGameObjectWithTag("PlayerBody"+(i+1));
		}
			
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to
		// find.Length - 1.
		player = find[Random.Range(0, find.Length)];
		Debug.Log("player"+player);
		

		if(player.tag == "PlayerBody1")
		{
			player_Health1.curHealth -= 5;
			Debug.Log(player.tag);
			
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {}
}
