/*
 * Tracks player health in a static field shared with other scripts, draws a health bar, and
 * handles med kits, pickups, hit feedback and death. Each frame Update polls flags set elsewhere
 * (EnemyFire.is_game_over, EnemyFire.bullet_Hit, and get_Medic from OnTriggerEnter) and starts
 * coroutines in response. Start resets the shared state and re-enables the control components that
 * die() disables after a one-second delay. Layout scales from a 1280x800 reference to the current
 * screen.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class player_Health1 : MonoBehaviour
{
    public float maxHealth = 100;
    /// <summary>
    /// Static, so all instances and other scripts share one value; Start resets it to 100.
    /// </summary>
    public static float curHealth = 100;
    public GUIStyle bgImage;
    public GUIStyle fgImage;
    float x;
    float y;
    private Vector2 resolution;
    public GameObject gameOver;
    public GUITexture blood;
    public GUITexture med_kit;
    public Texture2D[] med_kit_Selectors;
    public int total_kit = 2;
    public GUIText kit_text;
    public int kit_left;
    public AudioClip[] hitSound;
    public static bool death;
    // Nothing sets it, so the M16 deactivate clip plays at death, once, as death is cleared.
    public static bool one_time;
    public bool done;
    public GameObject player;

    public static bool get_Meg;//get ammo
    public bool get_Medic;
    // Use this for initialization

    void Start()
    {
        resolution = new Vector2(Screen.width, Screen.height);
        // Scale factors against a 1280x800 layout. For example, 1920x1080 gives x=1.5 and y=1.35.
        x = Screen.width / 1280f;
        y = Screen.height / 800f;
        curHealth = 100;
        kit_left = total_kit;
        kit_text.text = string.Empty + kit_left;

        PlayerPrefs.GetInt("ON");
        EnemyFire.is_game_over = false;
        death = false;
        done = false;

        gameObject.GetComponent<PlayerRelativeControl>().enabled = true;
        gameObject.GetComponent<AnimationController1>().enabled = true;
        gameObject.GetComponent<MouseLookNew>().enabled = true;
        player.GetComponent<PlayerController>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // die() starts on every frame while health is 0. Once one coroutine finishes its wait and
        // sets done, later ones skip the disable step.
        if (curHealth <= 0)
        {
            curHealth = 0;
            StartCoroutine(die());
        }

        if (Input.GetMouseButtonDown(0) && med_kit.HitTest(Input.mousePosition))
        {
            // A kit heals fully only while the game is running, a kit is left and health is below
            // 100.
            if ((!EnemyFire.is_game_over) && (kit_left > 0) && (curHealth < 100))
            {
                curHealth = 100;
                kit_left--;
                kit_text.text = string.Empty + kit_left;
                med_kit.texture = med_kit_Selectors[0];
            }

            if (Input.GetMouseButtonUp(0) && med_kit.HitTest(Input.mousePosition))
                med_kit.texture = med_kit_Selectors[0];
        }

        // Each "Madic" pickup adds two kits to the total and refills kit_left to that total.
        if (get_Medic)
            health_Update();

        if (EnemyFire.bullet_Hit)
            StartCoroutine(bulletHit());

        // After game over, health is pinned to 0 every frame, which keeps die() being started.
        if (EnemyFire.is_game_over == true)
        {
            curHealth = 0;
            gameOver.active = true;
        }

        // Clamps to 100, not to maxHealth.
        if (curHealth >= 100)
            curHealth = 100;

        if (Screen.width != resolution.x || Screen.height != resolution.y)
        {
            resolution = new Vector2(Screen.width, Screen.height);
            x = resolution.x / 1280f;
            y = resolution.y / 800f;
        }
    }

    public IEnumerator die()
    {
        EnemyFire.is_game_over = true;
        if (!done)
        {
            death = true;
            yield return new WaitForSeconds(1);
            done = true;
            gameObject.GetComponent<PlayerRelativeControl>().enabled = false;
            gameObject.GetComponent<AnimationController1>().enabled = false;
            gameObject.GetComponent<MouseLookNew>().enabled = false;
            GameObject.Find("FPS_m16_01").GetComponent<PlayerController>().enabled = false;
        }
    }

    public void health_Update()
    {
        get_Medic = false;
        Debug.Log("d");
        total_kit += 2;
        kit_left = total_kit;
        kit_text.text = string.Empty + kit_left;
        Debug.Log("ddd" + PlayerRelativeControl.get_Medic);
    }

    public void OnGUI()
    {
        if (EnemyFire.is_game_over)
            return;

        GUI.Box(new Rect(450 * x, 12 * y, 390 * x, 45 * y), string.Empty, bgImage);
        // The width is 390 scaled by curHealth/maxHealth, so 50 of 100 gives 195*x. At 0,
        // maxHealth/0 is infinity and the width becomes 0.
        GUI.Box(new Rect(450 * x, 12 * y, 390 / (maxHealth / curHealth) * x, 45 * y), curHealth + "/" + maxHealth, fgImage);
    }

    /// <summary>
    /// No lower clamp here; Update handles values at or below 0.
    /// </summary>
    public void AddjustCurrentHealth(float adj)
    {
        curHealth += adj;

        if (curHealth > maxHealth)
            curHealth = maxHealth;
    }

    public IEnumerator bulletHit()
    {
        // Clearing the shared flag first means one hit starts one coroutine.
        EnemyFire.bullet_Hit = false;

        blood.active = true;
        yield return new WaitForSeconds(.3f);
        blood.active = false;

        AudioClip play = hitSound[UnityEngine.Random.Range(0, hitSound.Length)];
        // The sound plays after the 0.3 s blood flash, and only when the "ON" preference is 0.
        if (PlayerPrefs.GetInt("ON") == 0)
            audio.PlayOneShot(play);
    }

    public void OnTriggerEnter(Collider collision)
    {
        // An ammo pickup only sets the static get_Meg for other scripts and removes the pickup.
        if (collision.gameObject.tag == "Ammo")
        {
            Debug.Log("d");
            get_Meg = true;
            Destroy(collision.gameObject);
        }

        if (collision.gameObject.tag == "Madic")
        {
            get_Medic = true;
            Destroy(collision.gameObject);

        }
    }
}
