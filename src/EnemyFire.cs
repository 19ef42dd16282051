/*
 * Fires on a timer while enabled. When Time.time reaches nextShot, the next shot is scheduled
 * fireRate seconds later, find_Player deals damage, and fireSound plays only when the PlayerPrefs
 * value "ON" is 0. The static is_game_over flag stops firing in every instance, and bullet_Hit
 * records that PlayerBody1 was chosen.
 */
using UnityEngine;

[System.Serializable]
public class EnemyFire : MonoBehaviour {
	
	public float fireRate = 0.5f;
	public float nextShot = 0.01f;
	public AudioClip fireSound;
	
	public static bool is_game_over;
	private GameObject player;
	public GameObject[] find;
	
	public static bool bullet_Hit;
	
	// Use this for initialization
	public virtual void  Start (){
	
		is_game_over=false;
	
		var sound = PlayerPrefs.GetInt("ON");
		bullet_Hit=false;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
		if (is_game_over)
			return;
			
		if(Time.time >= nextShot){
			
			// With fireRate 0.5, the component fires twice per second.
			nextShot = Time.time + fireRate;
			find_Player();
			if(PlayerPrefs.GetInt("ON")==0)
				audio.PlayOneShot(fireSound);
			else
				audio.Stop();
					
			
		}
		
	}
	
	public virtual void find_Player(){
		
	for (int i=0;i<=1;i++){
			
		if (GameObject.FindGameObjectWithTag("PlayerBody"+(i+1))!=null)
		find[i] = GameObject.FindGameObjectWithTag("PlayerBody"+(i+1));
		
		}
			
		// A fresh random pick on every shot means only some shots choose PlayerBody1. Only those
		// shots take 5 from player_Health2.curHealth.
		player = find[Random.Range(0, find.Length)];
		Debug.Log("player"+player);
		

		if(player.tag == "PlayerBody1")
		{
			player_Health2.curHealth -= 5;
			Debug.Log(player.tag);
			bullet_Hit=true;
		}
		
		
	}

}
