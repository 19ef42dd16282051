/*
 * Runs a first-person rifle. Update polls the on-screen fire and reload buttons. Fire limits the
 * rate of shots and spawns a muzzle flash, fireBullet spends a round and raycasts from the main
 * camera to place impact effects by tag, and the reload coroutine tops the magazine up from the
 * reserve. State is shared through statics on other classes: player_Health1.get_Meg adds 60
 * reserve rounds, the Counter counts spawn enemy groups or start the win screen, and
 * EnemyFire.is_game_over blocks firing. is_Playing is set before reload starts and cleared at its
 * end, so Update won't fire or reload again until then.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerController: MonoBehaviour
{
    // field 
    public float speed = 6.0F;
    public float JumpSpeed = 8.0F;
    public float gravity = 20.0F;
    public float frndrange = 100;
    public float bullet_distance=5;
    public float range = 70000;
    public float fireRate = 0.2f;
    /// <summary>
    /// Earliest Time.time at which Fire may shoot again. Fire sets it to Time.time + fireRate, so
    /// with 0.2 at most five shots a second while the button is held.
    /// </summary>
    public float nextShot = 0.01f;



    public int bulletsPerMag = 30;
    public int total_Magzines = 4;
    /// <summary>
    /// Set from total_Magzines in Start and only displayed.
    /// </summary>
    public int meg_Left;
    /// <summary>
    /// Reserve rounds outside the magazine. Start displays it but doesn't set it, so it begins at
    /// the inspector value.
    /// </summary>
    public int total_Bullets;

    private int cur_bullets_Left;
    private int bullets_to_add;
    private int total_Bullets_left;

    // material
    public Material [] materials ;

    // vector
    public Vector3 velocity;

    // float
    private float hitPoint;
    private float frndDistance;


    /// <summary>
    /// Static, set true when reload begins and false again at the bolt-pull sound.
    /// </summary>
    public static bool is_Reload_Bomb ;
    public  bool is_Playing;
    // GUI
    public GUITexture relaod;
    public GUITexture  fire ;
    public Texture2D[] relaodSelectors;
    public Texture2D[] fireSelectors;

    // bullet 
    public GameObject metal;
    public GameObject glass;
    public GameObject ground;
    public GameObject blood;

    public GameObject gameWin;

    // Group
    public GameObject group1;
    public GameObject group2;
    public GameObject group3;
    public GameObject group4;
    public GameObject group5;

    // field effect
    public GameObject muzzleFlashPrefab;
    public GameObject muzzle_Spot;
    public GameObject gun_Magzine;
    public GameObject magzine_Holder;

    // _GUI_Text
    public GUIText total__Megs_Bullets;
    public GUIText totat_Meg;
    public GUIText cur_Bullets_In_Meg;

    // variable 
    float triggerTime= 0.05F;

    Vector3 moveDirection = Vector3.forward;

    // Sounds
    public AudioClip fireSound;
    public AudioClip Empty_Sound;
    public AudioClip meg_Out;
    public AudioClip meg_In;
    public AudioClip bolt_Pull;

    public AnimationClip[] animationsclip;

    //Bool
    public bool done;



    // method 

    public virtual void Start()
    {
        is_Reload_Bomb = false;
        cur_bullets_Left = bulletsPerMag;
        // The magazine starts full, at bulletsPerMag rounds.
        cur_Bullets_In_Meg.text ="" + cur_bullets_Left;
        total__Megs_Bullets.text ="/   " + total_Bullets;
        meg_Left = total_Magzines;
        totat_Meg.text ="" + meg_Left;

        done = false;
        gameWin.active= false;

        gun_Magzine.active= true;
        magzine_Holder.active= false;

    }

    public virtual void Update()
    {

        // On Android, Escape is the back button, which loads the MainMenu scene.
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
                Application.LoadLevel("MainMenu");
        }

        // meg_Update clears this flag as it adds rounds, so each pickup adds 60 rounds only once.
        if(player_Health1.get_Meg)
   {
        Debug.Log(PlayerRelativeControl.get_Meg);
        meg_Update();
     }

      // Runs every frame: clamps the ammo counts and checks the enemy-group counters.
      getData();

        // When the player is dead and the game is over, the deactivate animation plays unless
        // one_time is set. Clearing death stops this from repeating next frame.
        if (player_Health1.death)
        {
            if (EnemyFire.is_game_over)
            {
                if (!player_Health1.one_time)
                {
                    animation.wrapMode = WrapMode.Once;
                    animation.Play("M16_deactivate");
                    animation["M16_deactivate"].speed = 0.7f;
                }

                player_Health1.death = false;
            }

        }

        // Uses the held-button check, so Fire is called every frame while pressed; nextShot limits
        // the actual rate. No shots are fired while a reload is running.
        if (Input.GetMouseButton(0) && fire.HitTest(Input.mousePosition))
        {
            fire.texture = fireSelectors[1];
            if (!is_Playing)
                Fire();
        }

        // Uses the press-down check, so one tap starts at most one reload, and only when reserve
        // rounds remain.
        if (Input.GetMouseButtonDown(0) && relaod.HitTest(Input.mousePosition))
        {
            if (!is_Playing && total_Bullets > 0)
            {
                is_Playing = true;
                StartCoroutine(reload());
            }
            relaod.texture = relaodSelectors[1];
        }

        // Any release resets both buttons to their idle textures.
        if (Input.GetMouseButtonUp(0))
        {
            fire.texture = fireSelectors[0];
            relaod.texture = relaodSelectors[0];
        }
    }
    /// <summary>
    /// The timings give 0.9 s until the magazine comes out, 1.25 s until it goes back in, and 1.3 s
    /// until the bolt pull, 3.45 s in all. Toggling gun_Magzine and magzine_Holder shows the
    /// magazine out of the gun in between.
    /// </summary>
    public  virtual IEnumerator reload()
    {
        magzine_Holder.active = false;
        is_Reload_Bomb = true;
        animation.wrapMode = WrapMode.Once;
        animation.Play("M16_reload");
        yield return new WaitForSeconds(0.9f);
        audio.PlayOneShot(meg_Out);
        gun_Magzine.active = false;
        magzine_Holder.active = true;
        yield return new WaitForSeconds(1.25f);
        audio.PlayOneShot(meg_In);
        magzine_Holder.active = false;
        gun_Magzine.active = true;
        yield return new WaitForSeconds(1.3f);
        audio.PlayOneShot(bolt_Pull);
        is_Reload_Bomb = false;

        // The reload tops the magazine up from the reserve rather than replacing it. For example,
        // with 30 per magazine, 12 left and 100 in reserve, it adds 18 and leaves 82 in reserve.
        bullets_to_add = Mathf.Min(bulletsPerMag - cur_bullets_Left, total_Bullets);

        Debug.Log(bullets_to_add);

        total_Bullets_left = total_Bullets - bullets_to_add;
        Debug.Log("tt" + total_Bullets_left);


        cur_bullets_Left += bullets_to_add;
        cur_Bullets_In_Meg.text = "" + cur_bullets_Left;
        // The reserve is replaced by what remains after the top-up.
        total_Bullets = total_Bullets_left;
        total__Megs_Bullets.text = "/ " + total_Bullets;
        Debug.Log("tb" + total_Bullets);

        // Clearing this lets Update fire and reload again.
        is_Playing = false;
    }

    /// <summary>
    /// Returns silently once the game is over. With an empty magazine it plays the empty sound
    /// instead of firing.
    /// </summary>
    public  virtual void Fire()
    {
        if (EnemyFire.is_game_over == true) return;
        if (cur_bullets_Left > 0)
        {
            if ((Time.time < nextShot))
                return;

            // animation
            animation.wrapMode = WrapMode.Once;
            animation.Play("M16_fire");
            GameObject m_flash =
                ((GameObject)Instantiate(muzzleFlashPrefab, muzzle_Spot.transform.position, muzzle_Spot.transform.rotation));
            // change the flash
            int i = Mathf.RoundToInt(UnityEngine.Random.Range(0, materials.Length));
            m_flash.renderer.material = materials[i];
            // attach the flash to the gun
            m_flash.transform.parent = transform;

            fireBullet();
            audio.PlayOneShot(fireSound);

            nextShot = Time.time + fireRate;
        }
        else
            //  play sound empty
            audio.PlayOneShot(Empty_Sound);

    }

    public virtual void getData()
    {
        // Clamps negative counts to zero and refreshes the label.
        if (cur_bullets_Left <= 0)
        {
            cur_bullets_Left = 0;
            cur_Bullets_In_Meg.text = "" + cur_bullets_Left;
        }

        if (total_Bullets <= 0)
        {
            total_Bullets = 0;
            total__Megs_Bullets.text = "/ " + total_Bullets;
        }

        // Each time count1 reaches 2, group2 spawns at a fixed point and the count resets.
        if (Counter.count1 >= 2)
        {
            Instantiate(group2, new Vector3(85.92416f, -194.7105f, -42.9434f), Quaternion.identity);
            Counter.count1  = 0;
        }

        // Each time count2 reaches 3, group3 spawns and the count resets.
        if (Counter.count2 >= 3)
        {
            Instantiate(group3, new Vector3(65.36868f, -197.821f, -64.76327f), Quaternion.identity);
            Counter.count2 = 0;
        }

        // When count3 reaches 3, the count is reset and the win screen is shown after a delay.
        if (Counter.count3 >= 3)
        {
            Counter.count3 = 0;
            // starting gamewin
            StartCoroutine("GameWin");
        }

        if (Counter.count4 >= 3)
            Counter.count4 = 0;

    }

    /// <summary>
    /// Waits one second, then activates the win object.
    /// </summary>
    public  virtual IEnumerator GameWin()
    {
        yield return   new WaitForSeconds(1);
        gameWin.active = true;

    }

     
    public virtual void jump()
    {

 
    }

    /// <summary>
    /// The round is spent before the raycast, so a miss still costs ammo. The ray runs straight
    /// along the camera's forward axis for up to range units.
    /// </summary>
    public virtual void fireBullet()
    {
        cur_bullets_Left--;
        cur_Bullets_In_Meg.text = "" + cur_bullets_Left;

        var direction = Camera.main.transform.TransformDirection(new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f) * triggerTime / 3, UnityEngine.Random.Range(-0.05f, 0.05f) * triggerTime / 3, 1.0f));
        RaycastHit hit=new RaycastHit();

        Vector3 direct = transform.parent.position;
       
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, range))
        {
            Debug.Log("hit" + hit.transform.gameObject);
            Vector3 p = hit.point;

            // Turns the effect's up axis onto the surface normal so it sits flat on the hit
            // surface.
            Quaternion s = Quaternion.FromToRotation((Vector3.up), hit.normal);
         
            Debug.DrawRay(Camera.main.transform.position, p, Color.green);
            if (hit.transform.tag == "Metal")
            {
                GameObject mm = (GameObject)Instantiate(metal, p, s);
                // Parenting to the hit object makes the mark move with it.
                mm.transform.parent = hit.transform;
            }

            if (hit.transform.tag == "glass")
            {
                GameObject gg = (GameObject)Instantiate(glass, p, s);
                gg.transform.parent = hit.transform;
            }

            if (hit.transform.tag == "ground")
            {
                GameObject gg = (GameObject)Instantiate(ground, p, s);
                gg.transform.parent = hit.transform;
            }

            if (hit.transform.tag == "Enemy")
            {
                // DontRequireReceiver avoids an error if the enemy has no hitCount method. The
                // blood effect is not parented to the enemy.
                hit.transform.SendMessage("hitCount", SendMessageOptions.DontRequireReceiver);
                GameObject gg = (GameObject)Instantiate(blood, p, s);

            }

            // Hitting a barrel enables its Explosion_Effect component.
            if (hit.transform.tag == "Barrel")
            {
                (hit.transform.GetComponent(typeof(Explosion_Effect)) as Explosion_Effect).enabled = true;
            }
        }
    }

    /// <summary>
    /// Clears the pickup flag first, then adds 60 rounds to the reserve and refreshes the label.
    /// </summary>
    public virtual void meg_Update()
    {
        player_Health1.get_Meg = false;
        Debug.Log("d");
        total_Bullets = total_Bullets + 60;
        total__Megs_Bullets.text = "/ " + total_Bullets;
        Debug.Log("ddd" + PlayerRelativeControl.get_Meg);

    }
}
