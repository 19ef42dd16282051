/*
 * Drives a touch-controlled shooter player: it keeps ammo counters and their GUI text, fires
 * hitscan shots, reloads, and paces enemy waves. Start resets ammo and HUD, shows the intro
 * banners, then spawns the first group. Update runs every frame: it handles the Android back key,
 * picks up magazine boxes, and starts getData to check wave counters. It also reads touches for
 * the fire and reload buttons. Fire, fireBullet and reload share cur_bullets_Left and
 * total_Bullets, and the is_Playing flag keeps firing and a second reload from running while a
 * reload is in progress.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class PlayerController1 : MonoBehaviour
{
	public float speed = 6f;

	public float JumpSpeed = 8f;

	public float gravity = 20f;

	public float frndrange = 100;

	public float bullet_distance = 5;

	public float range = 70000;

	public float fireRate = 0.2f;

	/// <summary>
	/// The earliest Time.time at which the next shot may fire; Fire moves it fireRate seconds past
	/// each shot.
	/// </summary>
	public float nextShot = 0.01f;

	public int bulletsPerMag = 30;

	public int total_Magzines = 4;

	/// <summary>
	/// Magazine count shown on the HUD; Start sets it from total_Magzines, and nothing shown
	/// changes it afterwards.
	/// </summary>
	public int meg_Left;

	/// <summary>
	/// Reserve ammo outside the loaded magazine; reload draws from it, and each box pickup adds 60.
	/// </summary>
	public int total_Bullets = 0;

	public Material[] materials;

	public Vector3 velocity;

	public AnimationClip[] animationsclip;

	/// <summary>
	/// Rounds in the loaded magazine; Start fills it to bulletsPerMag, and each shot takes one.
	/// </summary>
	private int cur_bullets_Left = 0;

	private int bullets_to_add = 0;

	private int total_Bullets_left = 0;

	private float hitPoint;

	private float frndDistance;

	/// <summary>
	/// Scales the random offsets in fireBullet's direction vector; at 0.05 each axis varies by at
	/// most 0.05 * 0.05 / 3, about 0.00083.
	/// </summary>
	private float triggerTime = 0.05f;

	[NonSerialized]
	public static bool is_Reload = false;

	private Vector3 moveDirection = Vector3.forward;

	public GUITexture relaod;

	public GUITexture fire;

	public GUITexture wave;

	public GUITexture help;

	public GUITexture reloadWarning;

	public Texture2D[] relaodSelectors;

	public Texture2D[] fireSelectors;

	public Texture2D[] waves;

	public GameObject metal;

	public GameObject glass;

	public GameObject ground;

	public GameObject blood;

	public GameObject gameWin;

	public GameObject group1;

	public GameObject group2;

	public GameObject group3;

	public GameObject group4;

	public GameObject group5;

	public GameObject muzzleFlashPrefab;

	public GameObject muzzle_Spot;

	public GUIText total__Megs_Bullets;

	public GUIText totat_Meg;

	public GUIText cur_Bullets_In_Meg;

	public AudioClip fireSound;

	public AudioClip Empty_Sound;

	public AudioClip meg_Out;

	public AudioClip meg_In;

	public AudioClip bolt_Pull;

	public AudioClip boxCollect;

	public bool is_Playing;

	public bool done;

	// Use this for initialization
	public virtual IEnumerator Start()
	{
		is_Reload = false;
		cur_bullets_Left = bulletsPerMag;
		cur_Bullets_In_Meg.text = "" + cur_bullets_Left;
		total__Megs_Bullets.text = "/   " + total_Bullets;
		meg_Left = total_Magzines;
		totat_Meg.text = "" + meg_Left;
		done = false;
		gameWin.active = false;
		reloadWarning.active = false;
		// GetInt returns 0 for a key never set, so the help banner shows only on the first run.
		// Setting the key to 1 keeps it from showing again.
		if (PlayerPrefs.GetInt("PlayFirst") == 0)
		{
			Debug.Log("set");
			PlayerPrefs.SetInt("PlayFirst", 1);
			help.active = true;
			yield return new WaitForSeconds(3);
			help.active = false;
			wave.active = true;
			yield return new WaitForSeconds(3);
			wave.active = false;
		}
		else
		{
			wave.active = true;
			yield return new WaitForSeconds(3);
			wave.active = false;
		}
		Instantiate(group1, new Vector3(55.0853f, -216.3887f, -49.87222f), Quaternion.identity);
	}

	// Update is called once per frame
	public virtual void Update()
	{
		if ((Application.platform == RuntimePlatform.Android) && Input.GetKey(KeyCode.Escape))
			Application.LoadLevel("MainMenu");
		if (PlayerRelativeControl.get_Meg)
			meg_Update();
		// A new getData coroutine starts every frame, so a check that has passed its threshold can
		// still be waiting while later copies run.
		StartCoroutine_Auto(getData());
		// Clearing death after starting the animation keeps Dead_2 from restarting on each
		// following frame.
		if (player_Health2.death && EnemyFire.is_game_over)
		{
			animation.wrapMode = WrapMode.Once;
			animation.Play("Dead_2");
			animation["Dead_2"].speed = 1f;
			player_Health2.death = false;
			Debug.Log("DIEDIE");
		}

		if (Input.touchCount > 0)
		{
			int i = 0;
			Touch[] touches = Input.touches;
			for(; i < touches.Length; i++)
			{
				Touch touch = touches[i];
				// A held finger stays Stationary across frames, so Fire is called every frame, and
				// nextShot limits it to one shot per fireRate.
				if (touch.phase == TouchPhase.Stationary)
				{
					if (fire.HitTest(touch.position))
					{
						fire.texture = fireSelectors[1];
						if (!is_Playing)
							Fire();
					}
				}
				else
				{
					if (touch.phase == TouchPhase.Began)
					{
						if (relaod.HitTest(touch.position))
						{
							if (!is_Playing)
							{
								// A reload only starts when reserve ammo exists. is_Playing is set
								// before the coroutine starts so that Fire and further reload taps
								// are ignored until reload clears it.
								if (total_Bullets > 0)
								{
									is_Playing = true;
									StartCoroutine_Auto(reload());
								}
							}
							relaod.texture = relaodSelectors[1];
						}
					}
					else
					{
						if (touch.phase == TouchPhase.Ended)
						{
							fire.texture = fireSelectors[0];
							relaod.texture = relaodSelectors[0];
						}
					}
				}
			}
		}
	}

	public virtual void movePlayer()
	{
		CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
		if (controller.isGrounded)
		{
			// Input is read only while grounded. In the air, moveDirection keeps its last
			// horizontal value and only y keeps dropping by gravity each frame.
			moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
			if (Input.GetAxis("Vertical") != 0)
			{
				if (Input.GetAxis("Vertical") > 0)
				{
					animation.wrapMode = WrapMode.Loop;
					animation.Play("Run_Forward_Aim");
				}
				else
				{
					animation.wrapMode = WrapMode.Loop;
					animation.Play("Run_Backward_Aim");
				}
			}
			else
			{
				if (Input.GetAxis("Horizontal") != 0)
				{
					if (Input.GetAxis("Horizontal") > 0)
					{
						animation.wrapMode = WrapMode.Loop;
						animation.Play("Run_Left_Aim");
					}
					else
					{
						animation.wrapMode = WrapMode.Loop;
						animation.Play("Run_Right_Aim");
					}
				}
				else
				{
					animation.wrapMode = WrapMode.Loop;
					animation.Play("Standing_Aim_Idle");
				}
			}
			if (Input.GetButton("Jump"))
				moveDirection.y = JumpSpeed;
		}
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);
	}

	public virtual void Fire()
	{
		if (EnemyFire.is_game_over)
			return;
		if (cur_bullets_Left > 0)
		{
			if (!(Time.time < nextShot))
			{
				GameObject muzzleFlash = (GameObject)Instantiate(muzzleFlashPrefab, muzzle_Spot.transform.position, muzzle_Spot.transform.rotation);
				// The int overload of Random.Range excludes the maximum, so i runs from 0 to
				// Length - 1.
				int i = Mathf.RoundToInt(UnityEngine.Random.Range(0, materials.Length));
				muzzleFlash.renderer.material = materials[i];
				muzzleFlash.transform.parent = transform;
				fireBullet();
				// Sounds throughout play only when the "ON" pref is 0.
				if (PlayerPrefs.GetInt("ON") == 0)
					audio.PlayOneShot(fireSound);
				nextShot = Time.time + fireRate;
			}
		}
		else
		{
			if (PlayerPrefs.GetInt("ON") == 0)
				audio.PlayOneShot(Empty_Sound);
		}
	}

	public virtual IEnumerator getData()
	{
		// Clamps a negative count back to 0 and shows the reload warning once the magazine is
		// empty; reload hides the warning again.
		if (cur_bullets_Left <= 0)
		{
			cur_bullets_Left = 0;
			cur_Bullets_In_Meg.text = "" + cur_bullets_Left;
			reloadWarning.active = true;
		}
		if (total_Bullets <= 0)
		{
			total_Bullets = 0;
			total__Megs_Bullets.text = "/ " + total_Bullets;
		}
		if (Counter.count1 >= 2)
		{
			// Each counter is reset before the wait. Coroutines started in the following frames
			// then see it below the threshold and don't spawn the same group again.
			Counter.count1 = 0;
			wave.texture = waves[0];
			wave.active = true;
			yield return new WaitForSeconds(2);
			wave.active = false;
			Instantiate(group2, new Vector3(55.0853f, -216.3887f, -49.87222f), Quaternion.identity);
		}
		if (Counter.count2 >= 3)
		{
			Counter.count2 = 0;
			wave.texture = waves[1];
			wave.active = true;
			yield return new WaitForSeconds(2);
			wave.active = false;
			Instantiate(group3, new Vector3(55.0853f, -216.3887f, -49.87222f), Quaternion.identity);
		}
		if (Counter.count3 >= 4)
		{
			Counter.count3 = 0;
			wave.texture = waves[2];
			wave.active = true;
			yield return new WaitForSeconds(2);
			wave.active = false;
			Instantiate(group4, new Vector3(55.0853f, -216.3887f, -49.87222f), Quaternion.identity);
		}
		if (Counter.count4 >= 4)
		{
			Counter.count4 = 0;
			wave.texture = waves[3];
			wave.active = true;
			yield return new WaitForSeconds(2);
			wave.active = false;
			Instantiate(group5, new Vector3(55.0853f, -216.3887f, -21.39664f), Quaternion.identity);
		}
		// The fifth counter triggers GameWin instead of another group.
		if (Counter.count5 >= 5)
		{
			Counter.count5 = 0;
			StartCoroutine_Auto(GameWin());
		}
	}

	public virtual IEnumerator reload()
	{
		is_Reload = true;
		animation.wrapMode = WrapMode.Once;
		animation.Play("Reload_");
		// The waits line the magazine-out and magazine-in sounds up with the Reload_ animation.
		// Ammo moves only after the full 1.5 seconds.
		yield return new WaitForSeconds(0.3f);
		if (PlayerPrefs.GetInt("ON") == 0)
			audio.PlayOneShot(meg_Out);
		yield return new WaitForSeconds(1.2f);
		if (PlayerPrefs.GetInt("ON") == 0)
			audio.PlayOneShot(meg_In);
		is_Reload = false;
		// Tops the magazine up from reserve. Example: with 30 per magazine, 12 loaded and 50 in
		// reserve, it adds min(18, 50) = 18, leaving 30 loaded and 32 in reserve. With only 10 in
		// reserve it adds 10, leaving 22 loaded and 0 in reserve.
		bullets_to_add = Mathf.Min(bulletsPerMag - cur_bullets_Left, total_Bullets);
		Debug.Log(bullets_to_add);
		total_Bullets_left = total_Bullets - bullets_to_add;
		Debug.Log("tt" + total_Bullets_left);
		cur_bullets_Left += bullets_to_add;
		cur_Bullets_In_Meg.text = "" + cur_bullets_Left;
		total_Bullets = total_Bullets_left;
		total__Megs_Bullets.text = "/ " + total_Bullets;
		Debug.Log("tb" + total_Bullets);
		// Clearing is_Playing here lets Fire and reload taps work again.
		is_Playing = false;
		reloadWarning.active = false;
	}

	public virtual IEnumerator GameWin()
	{
		yield return new WaitForSeconds(1.5f);
		gameWin.active = true;
	}

	public virtual void jump()
	{
	}

	public virtual void fireBullet()
	{
		// Fire calls this only when cur_bullets_Left is above 0, so it does not go below 0 from
		// here.
		cur_bullets_Left--;
		cur_Bullets_In_Meg.text = "" + cur_bullets_Left;
		if (AnimationController1.is_sit)
		{
			animation.wrapMode = WrapMode.Once;
			animation.Play("Crouch_Fire_One_Shot");
			Debug.Log(AnimationController1.is_sit);
		}
		else
		{
			animation.Play("Standing_Fire_One_Shot");
		}
		Vector3 forward = Camera.main.transform.TransformDirection(new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f) * triggerTime / 3, UnityEngine.Random.Range(-0.05f, 0.05f) * triggerTime / 3, 1));
		RaycastHit hit = default(RaycastHit);
		Vector3 player = transform.parent.position;
		// The ray goes straight along the camera's forward axis up to range. Each tag below is
		// checked on its own, and impact effects are parented to the hit object so they move with
		// it.
		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, range))
		{
			Debug.Log("hit" + hit.transform.gameObject);
			Vector3 spawnPos = hit.point;
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
			Debug.DrawRay(Camera.main.transform.position, spawnPos, Color.green);
			if (hit.transform.tag == "Metal")
			{
				GameObject newEffect = (GameObject)Instantiate(metal, spawnPos, rot);
				newEffect.transform.parent = hit.transform;
			}
			if (hit.transform.tag == "glass")
			{
				GameObject newEffect1 = (GameObject)Instantiate(glass, spawnPos, rot);
				newEffect1.transform.parent = hit.transform;
			}
			if (hit.transform.tag == "ground")
			{
				GameObject newEffect2 = (GameObject)Instantiate(ground, spawnPos, rot);
				newEffect2.transform.parent = hit.transform;
			}
			if (hit.transform.tag == "Enemy")
			{
				// DontRequireReceiver lets the shot hit enemy objects that have no hitCount method
				// without raising an error.
				hit.transform.SendMessage("hitCount", SendMessageOptions.DontRequireReceiver);
				GameObject newEffect3 = (GameObject)Instantiate(blood, spawnPos, rot);
			}
			if (hit.transform.tag == "Barrel")
			{
				(hit.transform.GetComponent(typeof(Explosion_Effect)) as Explosion_Effect).enabled = true;
			}
		}
	}

	public virtual void meg_Update()
	{
		// Clearing the flag first consumes the pickup, so Update adds its 60 rounds only once per
		// box.
		PlayerRelativeControl.get_Meg = false;
		Debug.Log("d");
		if (PlayerPrefs.GetInt("ON") == 0)
			audio.PlayOneShot(boxCollect);
		total_Bullets += 60;
		total__Megs_Bullets.text = "/ " + total_Bullets;
		Debug.Log("ddd" + PlayerRelativeControl.get_Meg);
	}
}
