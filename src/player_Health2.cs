/*
 * Keeps player health in a static value that other scripts share, draws a health bar laid out for
 * 1280x800 and rescaled, and reacts to med kit touches, medic pickups and bullet hits signalled
 * through static flags on EnemyFire and PlayerRelativeControl. Update reads those flags each frame
 * and clamps health. When health reaches zero it starts die, which sets the game-over flag and,
 * after one second, disables the player's movement, animation, look and controller components.
 * Start turns them back on and resets the shared state. Sounds play only while the "ON" preference
 * is 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class player_Health2 : MonoBehaviour{
	public float maxHealth = 100;
	[System.NonSerialized]
	public static float curHealth = 100;
	public GUIStyle bgImage;
    public GUIStyle fgImage;
	private float x, y;
	private Vector2 resolution;	
	public GameObject gameOver;
	public GUITexture blood;
	public GUITexture med_kit;
	public Texture2D[] med_kit_Selectors;
	public int total_kit = 2;
	public GUIText kit_text;
	public int kit_left;
	public AudioClip boxCollect;
	public AudioClip BoxOpen;
	public AudioClip[] hitSound;
	[System.NonSerialized]
	public static bool death;
	public bool done = false;
	public GameObject player;

	
	public virtual void Start () {
		resolution = new Vector2 (Screen.width, Screen.height);
		// These are scale factors for the 1280x800 layout; at 1920x1200 both are 1.5.
		x = Screen.width /1280.0f;
		y = Screen.height /800.0f;
		curHealth = 100;
		kit_left = total_kit;
		kit_text.text = (string.Empty + kit_left);
		
		PlayerPrefs.GetInt("ON");
		EnemyFire.is_game_over=false;
		death = false;
		done = false;
		((PlayerRelativeControl)this.gameObject.GetComponent(typeof(PlayerRelativeControl))).enabled = true;
		((AnimationController1)this.gameObject.GetComponent(typeof(AnimationController1))).enabled = true;
		((MouseLookNew)this.gameObject.GetComponent(typeof(MouseLookNew))).enabled = true;
		((PlayerController1)player.GetComponent(typeof(PlayerController1))).enabled = true; 
		if(PlayerPrefs.GetInt("ON")==0)
			audio.Play();
		else if(PlayerPrefs.GetInt("ON")==1)
			audio.Stop();
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(curHealth <=0){
			curHealth=0;
			// die is started again on every frame that health is zero; once done is set, later
			// calls skip the disable block.
			StartCoroutine(die());
			
			
		}
		if(Input.touchCount!=0){
			
			foreach(Touch touch in Input.touches){
				
				 if(touch.phase == TouchPhase.Began){
					if(med_kit.HitTest(touch.position)){
    				if(!EnemyFire.is_game_over){
						// A kit restores full health only when one is left and health is below
						// 100, so a touch at full health uses no kit.
						if(kit_left>0){
							if(curHealth<100){
							 curHealth = 100;
							 kit_left--;
							 kit_text.text = (string.Empty + kit_left);
							med_kit.texture = med_kit_Selectors[1];
							
							if(PlayerPrefs.GetInt("ON")==0)
								audio.PlayOneShot(BoxOpen);
							}
						}	
					
					}}	}	
				else if(touch.phase == TouchPhase.Ended){
					// Any touch that ends resets the kit button texture, wherever it ended.
					med_kit.texture = med_kit_Selectors[0];
					 
                }
				
			 }
		}
		
				if(PlayerRelativeControl.get_Medic==true){
					// health_Update clears get_Medic, so one pickup adds exactly one kit.
					health_Update();
				}	
				
				if(EnemyFire.bullet_Hit == true){
					// bulletHit clears bullet_Hit at once, so one hit starts one blood flash.
					StartCoroutine(bulletHit());
				}
		
		if(EnemyFire.is_game_over ==true){
			curHealth = 0;
			gameOver.active= true;
		}
		if(curHealth>=100){
			curHealth = 100;
		}
		
		if(Screen.width != resolution.x || Screen.height != resolution.y)
		{
			resolution = new Vector2 (Screen.width, Screen.height);
			x = resolution.x / 1280.0f;
			y = resolution.y /800.0f;
		}
		
		
	}
	
	public virtual IEnumerator die(){
		EnemyFire.is_game_over =true;
		if(!done){
			death=true;
			yield return new WaitForSeconds(1);
			done = true;
			((PlayerRelativeControl)this.gameObject.GetComponent(typeof(PlayerRelativeControl))).enabled = false;
			((AnimationController1)this.gameObject.GetComponent(typeof(AnimationController1))).enabled = false;
			((MouseLookNew)this.gameObject.GetComponent(typeof(MouseLookNew))).enabled = false;
			((PlayerController1)GameObject.Find("marine_trooper_LOD0").GetComponent(typeof(PlayerController1))).enabled = false; 
		}
	}
	
	public virtual void health_Update(){
		PlayerRelativeControl.get_Medic=false;
		

		
		Debug.Log ("d");
					if(PlayerPrefs.GetInt("ON")==0)
							audio.PlayOneShot(boxCollect);
					kit_left++;
					kit_text.text = (string.Empty + kit_left);
					
					Debug.Log ("ddd"+PlayerRelativeControl.get_Medic);
	}
	
	
		
			
	
	public virtual void  OnGUI (){
		if(EnemyFire.is_game_over)
			return;
		
		GUI.Box (new Rect ((450)*x,12*y,390*x,45*y), "",bgImage);
		// The width is 390 times curHealth/maxHealth; at 50 of 100 it is 390/2 = 195 before
		// scaling by x.
		GUI.Box (new Rect ((450)*x,12*y,390/ (maxHealth / curHealth)*x,45*y), (curHealth+"/")+(maxHealth),fgImage);
			
	}
	
	
	
	/// <summary>
	/// Health is capped only at maxHealth; a negative adj can push it below zero, which Update then
	/// clamps and treats as death.
	/// </summary>
	public virtual void  AddjustCurrentHealth ( float adj  ){
		curHealth += adj;
		
		if (curHealth > maxHealth)
			curHealth = maxHealth;
	}
	
	
	
	
	public virtual IEnumerator bulletHit(){
		EnemyFire.bullet_Hit = false;
		blood.active = true;
		yield return new WaitForSeconds(0.3f);
		blood.active = false;
		// The int overload of Random.Range excludes the upper bound, so any clip in the array can
		// be chosen.
		var play= hitSound[Random.Range(0, hitSound.Length)];
		if(PlayerPrefs.GetInt("ON")==0)
				audio.PlayOneShot(play);
		
		
	}

}
