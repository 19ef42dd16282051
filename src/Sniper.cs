using UnityEngine;
using System.Collections;

[System.Serializable]
public class Sniper : MonoBehaviour {
	public FireMode Mode = FireMode.semi; // The mode of the gun - Semi or Auto
	public AudioClip soundFire, soundReload, soundEmpty, soundDraw; // sounds of gun
	public GameObject weaponAnim; // hand animation of gun
	public GameObject Concrete, Wood, Metal, Dirt, Blood, untagged; // holes on surfaces
	public LayerMask layerMask; // mask layer to rendar on upper layer

	public Renderer muzzleFlash; //muzzle flash of gun

	public Light muzzleLight; // Muzzle flash light

	public int damage = 50;	// damage done by the gun
	public int bulletsPerMag = 50; // the bulltes in the gun after being reloaded
	public int reloadTime = 2; // time taken to reload the gun
	public float drawTime = 1; // time taken to take out the weapon
	
	private int bulletsLeft; // the bullets left in the gun
	/// <summary>
	/// Minimum seconds between shots; fireSniper adds this to nextFireTime for each bullet it
	/// starts.
	/// </summary>
	public float fireRate = 0.1f;
	public float range = 1000; 

	public float force = 500;

	private float baseInaccuracy; // the reduced inaccurate while firing / not firing the sniper
	public float inaccuracyIncreaseOverTime = 0.01f;
	public float inaccuracyDecreaseOverTime = 0.5f;
	private float maximumInaccuracy; // the maxmimum reduce inaccurate while firing / not firing the sniper
	/// <summary>
	/// Spread factor for each shot; Update clamps it between baseInaccuracy and maximumInaccuracy
	/// every frame.
	/// </summary>
	private float triggerTime = 0.05f;
	public float baseInaccuracyAIM = 0.005f;
	public float baseInaccuracyHIP = 1.5f;
	public float maxInaccuracyHIP = 5;
	public float maxInaccuracyAIM = 1;
	public Vector3 hipPosition;
	public Vector3 aimPosition;
	
	private bool aiming;
	private Vector3 curVect;
	public float aimSpeed = 0.25f;
	
	public float scopeTime;
	private bool inScope;
	
	public float zoomSpeed = 0.5f;
	public int FOV = 40;
	
	public GUISkin mySkin;
	private int m_LastFrameShot = -1;
	
	private float nextFireTime;
	
	private bool reloading;
	private bool draw;
	private GameObject weaponCamera; // rendar the sniper on zoom
	private GameObject mainCamera; // rendar the background image on zoom
	private GameObject player; // player
	
	[HideInInspector]
	public bool selected = false; // on selecting the sniper
	private bool isFiring; // on fireing the sniper
	private bool playing; // is sniper rendaring
	
	
	private float adjustMaxCroshairSize = 6; // Crosshair size
	
	//Extra
	
	public GUITexture fire; // fire selector
	
	public int score = 0; // zombie killed score
	public GUIText scoreGUI; // gui to show the score
	
	public GameObject blood; // on getting hit
	
	public AudioClip die;
	public GameObject gameOver;
	public GameObject[]GUIObjects; // selector objects
	
	
	// Sniper UI
	public GameObject sniperScript; // sniper Script
	public GUIText sco; // bullet remaining
	public GUIText lives; // player life
	public GameObject spark; // gun sparking
	public GameObject[]enemy; // Enemy reference
	public string[]Etag = new string[]{"Enemy1", "Enemy2", "Enemy3", "Enemy4", "Enemy5"}; // Enemy tag
	private float frndDistance; // friend killing distance
	public float frndrange = 100; // friend class range
	public GUIText total_bullets; // Bullets left
	public GameObject Win; // win panel
	/// <summary>
	/// Static, so it is shared by every Sniper instance and is not stored with the scene.
	/// </summary>
	[System.NonSerialized] // making static so that it can be easily accesible thourgh static access
	public static int bulletUsed; // total bullets used to kill the zombies
	private int madic_kit;
	[System.NonSerialized] // making static so that it can be easily accesible thourgh static access
	public static int killing1; // total killing stats
	
	// duration counter
	public float timer = 0; // calculate the time to complete stage
	public bool timeCounter = true;

	public GUITexture sit_stand; // sit stand selector
	public Texture2D[]sit_stand_Selectors;
	public bool sit = false; // amIsInSit ?
	public GameObject wall;	
	
	public float bullet_distance = 5; // distance between enemy and points
	private float hitPoint; // storing hitpoint
	public GameObject Ebullet; // enemy bullet
	[System.NonSerialized] // making static so that it can be easily accesible thourgh static access
	public static int life = 3; // PlayerLive
	
	
	public AudioClip wireless; // wireless ground distance
	public AudioClip wireless1; // wireless ground distance
	public bool instruction;
	
	// Back Ground Music
	public GameObject bg_Music;
	public GameObject bg_Music1;
	[System.NonSerialized] // making static so that it can be easily accesible thourgh static access
	public static bool zeroBullet;
	
	
	/// <summary>
	/// Resets the static kill, ammo and life state, because statics keep their values across level
	/// loads.
	/// </summary>
	public virtual void Start () {
		// to assign data to Remaning Bullets
		zeroBullet=false;
		killing1=0;
		sit = false;
		GameObject.Find("FPS Player Mobile").SendMessage("stand_Rot",SendMessageOptions.DontRequireReceiver);
		Ebullet.tag = "EnemyBullet"; 
		
		instruction = true;
		bg_Music.SetActive(true);
		bg_Music1.SetActive(false);
		// "ON" set to 0 means sound is on and 1 means sound is off; any other value leaves the
		// audio as it is.
		if(PlayerPrefs.GetInt("ON") == 0)
		{
			audio.Play();
		}
		else if(PlayerPrefs.GetInt("ON") == 1)
		{
			audio.Stop();
		}
		//  on win 
		PlayerPrefs.SetInt("bulletUsed", 0);
		PlayerPrefs.SetInt("killed", 0);
		
		// geting the main camera
		weaponCamera = GameObject.FindWithTag("WeaponCamera");
		mainCamera = GameObject.FindWithTag("MainCamera");
		player = GameObject.FindWithTag("Player");
		
		// score intial set to zero 
		score = 0;
		
		// intial setting of total bullets
		bulletsLeft = bulletsPerMag;
		total_bullets.text = ""+ bulletsLeft;
		
		// intial setting of used bullets
		bulletUsed = bulletsPerMag;
		
		// geting the stat on aim - say No 
		aiming = false;
		
		// player life we set to 3
		life = 3;
		
	}
	
	
	public virtual void Update () {
		// Clamps ammo at zero and raises the shared zeroBullet flag for other scripts.
		if(bulletsLeft<=0){
				bulletsLeft=0;
				zeroBullet=true;
			}
		// timer/duration counter 
		if(timeCounter)
		 timer += Time.deltaTime;
		 
		if (Application.platform == RuntimePlatform.Android) {  // to return to main menu on main button press
			if( Input.GetKey(KeyCode.Escape) ){
				Application.LoadLevel("MainMenu");
			}
		}
		
		
		// retriving the medic kit count
		madic_kit = PlayerPrefs.GetInt("kitUsed");
		
		// on enemy killed timer will STOP
		if(killing1>=1) // on an enemy killed 
		 {
		 	PlayerPrefs.SetInt("bulletUsed", bulletUsed); //stored to update medic kit count
		 	PlayerPrefs.SetInt("kitUsed", madic_kit); //stored to update medic kit count
		 	stopTimer();
		 	StartCoroutine(Winer()); // calling win
		 	PlayerPrefs.SetInt("counterStrike", 1); // win the level
		 	// Only raises "unlocked" to 1 and never lowers it, so a higher saved unlock value is
		 	// kept.
		 	if (PlayerPrefs.GetInt ("unlocked") <1) 
		 	PlayerPrefs.SetInt ("unlocked", 1); // updating the unlock lock of next level
		}
		
		if(Input.GetButtonDown("Fire"))
			fireSniper();

		//On Andoroid mobile screen 
		if(Input.touchCount > 0)
		{
			foreach(Touch touch in Input.touches)
			{
				if(touch.phase == TouchPhase.Began)
				{
					// Fire is checked first, so a touch over both buttons fires and does not
					// toggle the stance.
					if(fire.HitTest(touch.position)) // Fire button
						fireSniper();
					
					else if(sit_stand.HitTest(touch.position)) // sit_stand button
					{
						     // Sets each axis of the fixed standing post one at a time, which
						     // gives x=161.8, y=376.89, z=-485. The sitting post is x=163,
						     // y=375.29, z=-486.5.
						     if(sit){
		 						sit=false;
		 						sit_stand.texture=sit_stand_Selectors[0];
		 						Vector3 standPosition = player.transform.position;
		 						standPosition.x=161.8f;
		 						player.transform.position=standPosition;
		 						standPosition = player.transform.position;
		 						standPosition.y=376.89f;
		 						player.transform.position=standPosition;
		 						standPosition = player.transform.position;
		 						standPosition.z=-485;
		 						player.transform.position=standPosition;
		 						GameObject.Find("FPS Player Mobile").SendMessage("stand_Rot",SendMessageOptions.DontRequireReceiver);
		 						// The enemy bullet tag changes with the stance, so enemy shots are
		 						// tagged "EnemyBullet" while standing and "Bullet" while sitting.
		 						Ebullet.tag = "EnemyBullet";
		 					}else{
		 						sit=true;
		 						sit_stand.texture=sit_stand_Selectors[1];
		 						Ebullet.tag = "Bullet";
		 						
		 						Vector3 sitPosition = player.transform.position;
		 						sitPosition.x = 163;
		 						player.transform.position = sitPosition;
		 						sitPosition = player.transform.position;
		 						sitPosition.y = 375.29f;
		 						player.transform.position = sitPosition;
		 						sitPosition = player.transform.position;
		 		          		sitPosition.z = -486.5f;
		 		          		player.transform.position = sitPosition;
		 		         		GameObject.Find("FPS Player Mobile").SendMessage("sitRot",SendMessageOptions.DontRequireReceiver);
		 		 
		 					}
					}
				}
			}
		}
		
		// Firing the sniper
		if(Input.GetButton("Fire") && Mode == FireMode.auto)
		{
			fireSniper();
			if(bulletsLeft > 0)
				isFiring = true;
		}
		
		// gun aimig and release
		if(aiming)
		{
			aiming = false;
			inScope = false;
			// Remaining offset to the hip position; the move below covers it in about aimSpeed
			// seconds. With aimSpeed 0.25 that is about a quarter second.
			curVect = hipPosition - transform.localPosition;
			
			Component[] rendes = GetComponentsInChildren(typeof(Renderer));
		    foreach (Renderer r in rendes)
		    {
		      if(r.name != "muzzle_flash")
		      	r.renderer.enabled = true;
		    }
		}
		
		// handing the gun on aim and release
		if(Mathf.Abs(Vector3.Distance(transform.localPosition, hipPosition)) >= (curVect.magnitude / aimSpeed) * Time.deltaTime)
			transform.localPosition = transform.localPosition + (curVect / aimSpeed) * Time.deltaTime;
		else
			transform.localPosition = hipPosition;
		
		// helps in getting the inaccuracy of the gun (less or high)
		if(isFiring)
			triggerTime += inaccuracyIncreaseOverTime;
		
		// maximumInaccuracy and baseInaccuracy are never set here and stay at 0, so this pair of
		// clamps holds triggerTime at 0.
		if(triggerTime >= maximumInaccuracy)
			triggerTime = maximumInaccuracy;
			
		if(triggerTime <= baseInaccuracy)
			triggerTime = baseInaccuracy;
		
		// on releasing the gun set firing to false 
		if(nextFireTime <= Time.time)
			isFiring = false;
	}
	
	
	
	
	// on win
	
	public virtual IEnumerator Winer() {
		
		yield return new WaitForSeconds(1);
		Win.SetActive(true); // shows win panel
		bg_Music.SetActive(false);
		bg_Music1.SetActive(false);
	}
	
	public virtual void LateUpdate () {
	}
	
	
	public virtual void OnGUI() {
	}
	
	
	
	public virtual void fireSniper() {
		// if out of bulltes
		if(reloading || bulletsLeft <= 0)
		{
			if(bulletsLeft == 0)						
				StartCoroutine(OutOfAmmo());
			return;
		}
		
		// on fireing add inaccuracy to it
		if(Time.time - fireRate > nextFireTime)
			nextFireTime = Time.time - Time.deltaTime;
		
		// Starts one bullet for every fireRate interval that has passed. With fireRate 0.1 and a
		// 0.25 s lag, that is three bullets.
		while(nextFireTime < Time.time)
		{
			StartCoroutine(fireOneBullet());
			nextFireTime += fireRate;
			Debug.Log(PlayerPrefs.GetInt("ON"));
			if(PlayerPrefs.GetInt("ON") == 0) // tune on of the off sound as per the option
			audio.PlayOneShot(soundFire);
			else
			audio.Stop();
		}
	}
	
	public virtual IEnumerator fireOneBullet() {
		// substaing the sniper bulltes
		bulletsLeft = bulletsLeft - 1; // getting the remaimg bullets
		total_bullets.text = string.Empty + bulletsLeft;
		// Ammo is spent before the delay and the raycast, so the counters change even if the shot
		// hits nothing.
		bulletUsed = bulletsPerMag - bulletsLeft; // getting total bullets used
		// firing animation
		weaponAnim.animation.Play("SniperFireAnim");
		spark.SetActive(true); // gun sparking is on
		// Gives the muzzle spark a short time to show before the shot is traced.
		yield return new WaitForSeconds(0.01f);
		// gun spaking off
		if(spark.activeSelf)
			spark.SetActive(false);


		// Spread grows with triggerTime, up to 0.05*triggerTime/3 on each axis.
		Vector3 direction = Camera.main.transform.TransformDirection(new Vector3(Random.Range(-0.05f,0.05f) * triggerTime/3, Random.Range(-0.05f,0.05f) * triggerTime /3, 1));
			RaycastHit hit;
			
			Vector3 mPosition = transform.parent.position;
			Vector3 has_Hit = Vector3.zero;
			Quaternion hitRotation = Quaternion.identity;
			// getting the point where bullet hit
			if(Physics.Raycast(Camera.main.transform.position, direction, out hit, range)) 
			{
				
				// to get the hit point and correct rotation
				has_Hit = hit.point;
				hitRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				
				// on hiting the wall get the gap between individual enemy and hit point
				// if  hit point and enemy is less then 5 which is our actual Distance set 
				// enemy will rotate and attack the player
				for(int i=0; i<enemy.Length; i++)
				 {
					// Any enemy within bullet_distance of the impact point is told to turn, even
					// if the shot missed it.
					hitPoint = Vector3.Distance(hit.point, enemy[i].transform.position);
					
					if(hitPoint < bullet_distance)
						{
							GameObject.Find("Enemy"+(i+1)).SendMessage("callRotate",SendMessageOptions.DontRequireReceiver);
							// Plays the radio cue once per level while sound is on, in a coroutine of
							// its own so that its waits do not hold back the decal and the hit checks.
							if(instruction == true && PlayerPrefs.GetInt("ON") == 0 ){
								instruction = false;
								StartCoroutine(radioCue());
								}
							IEnumerator radioCue() {
								yield return new WaitForSeconds(2);
								bg_Music1.SetActive(true);
								yield return new WaitForSeconds(3);
								audio.PlayOneShot(wireless);
								yield return new WaitForSeconds(5);
								audio.PlayOneShot(wireless1);
								}
						}
				}
				
				// untagged surface 
				if(hit.transform.tag == "Untagged")
				{
					GameObject impact;		
					impact = Instantiate(untagged, has_Hit, hitRotation) as GameObject;
						impact.transform.parent = hit.transform;
				}

				// wall hit
				if(hit.transform.tag == "Wall") 
				{
								
					GameObject impact = Instantiate(Concrete, has_Hit, hitRotation) as GameObject;
					impact.transform.parent = hit.transform;
				}
			}
			
			// When the ray hits nothing, hit stays default and the enemy checks are skipped.
			if(hit.transform == null)
				yield break;
			
			//enemy hit
			GameObject HitObject = null;
			// The enemy array, the Etag array and the scene names "Enemy1" to "EnemyN" must line
			// up by index. Etag must hold at least enemy.Length entries.
			for(int j=0; j<enemy.Length; j++)
				{
					// if enemy found then kill it and activate its script on death which will lead to
					// activalation of other script to load next enemy 
					if(hit.transform.tag == Etag[j])
					{
						HitObject = enemy[j];
						GameObject.Find("Enemy"+(j+1)).SendMessage("hitCount",SendMessageOptions.DontRequireReceiver);
						// draw Blood
						GameObject blood1;		
						blood1 = Instantiate(Blood, has_Hit, hitRotation) as GameObject;
					}
		
				}			
				
				// alert the enemies near the one that was hit
				if(HitObject != null)
				{
				// The loop includes the enemy that was hit, since its distance to itself is 0.
				for(int k=0; k<enemy.Length; k++)
				{
						frndDistance = Vector3.Distance(HitObject.transform.position, enemy[k].transform.position);
						
						if(frndDistance < frndrange)
						{	
						GameObject.Find("Enemy"+(k+1)).SendMessage("callRotate",SendMessageOptions.DontRequireReceiver);
						}
				}
				}
				
		}
		
	
	
	// out of bulltes
	public virtual IEnumerator OutOfAmmo() {
		// Stops the empty click from stacking while a click is already playing or a reload is
		// running.
		if(reloading || playing)
			yield break;
		// out of bullets sound
		playing = true;
		yield return new WaitForSeconds(0.2f);
		PlayAudioClip(soundEmpty, transform.position, 0.7f);			// plays an audio clip
		yield return new WaitForSeconds(0.2f);
		playing = false;
	}
	
	/// <summary>
	/// Uses its own temporary object so the sound can overlap the gun's AudioSource. The object is
	/// destroyed when the clip ends, and the pitch varies by ±5% on each play.
	/// </summary>
	public virtual AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume) {
	    GameObject go = new GameObject("One shot audio");	// create the temp object
	    go.transform.position = position;						// set its position
	    AudioSource source = go.AddComponent(typeof(AudioSource)) as AudioSource;	// add an audio source
	    source.clip = clip;										// define the clip
	    source.volume = volume;									// set other audio sourc properties here, if desired
	    source.pitch = Random.Range(0.95f,1.05f);
	    source.Play();													// start the sound
	    Destroy(go, clip.length);											// destroy object after clip duration
	    return source;													// return the AudioSource reference
	}
	
	// reload out of frame work 
	public virtual void Reload() {
		if(reloading)
			return;
		reloading = true;
		bulletsLeft = bulletsPerMag;
		reloading = false;
	}
	
	public virtual void DrawWeapon() {
		
	}
	
	public virtual void KickBack() {
		
	}
	
	public virtual void Deselect() {
	}
	
	public virtual IEnumerator Over() {
		// Runs once for each hit the player takes. At zero lives the weapon object is moved to
		// z=-500 and its script object is turned off.
		life--; // wsubstain in plyaer life once the player is killed
		lives.text = "Lives : " + life;
		if(life <= 0) // player dead game restart option
		{
			gameOver.SetActive(true);
			blood.SetActive(true);
			Vector3 hiddenPosition = transform.position;
			hiddenPosition.z=-500;
			transform.position=hiddenPosition;
			sniperScript.SetActive(false);
			CancelInvoke("AddZombies");
		}
		else // only add blood texture 
		{
			blood.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			blood.SetActive(false);
		}
	}
	
	// to keep the track of zombie kill 
	public virtual IEnumerator AddScore(int sc) {
		sco.text = "+"+sc;
		sco.active = true;
		// score
		score += sc;
		scoreGUI.text = "Score : " + score; // keeping the score
		// The saved best score is updated straight away, so it holds even if the level is never
		// won.
		if(score > PlayerPrefs.GetInt("best")) // storynig the heighst score 
			PlayerPrefs.SetInt("best", score);
		
		yield return new WaitForSeconds(1.5f);
		sco.active = false;
	}
	
    /// <summary>
    /// Saves the elapsed time as whole seconds, dropping the fraction.
    /// </summary>
    public virtual void stopTimer()
	 {
         timeCounter=false;
         audio.Stop();
         PlayerPrefs.SetInt("duration", (int)timer);
     }
}
