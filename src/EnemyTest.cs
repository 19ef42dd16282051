/*
 * Enemy behaviour that finds the object tagged PlayerBody1 at Start and, each frame it is within
 * safeDistance or has been hit, turns toward that target. It fires only when a line to the target
 * is clear. Bullet collisions and hitCount cut health by 25. When health reaches zero, the die and
 * once flags start a one-time death sequence in Update. That sequence bumps the counters, disables
 * EnemyFire, plays the death animation and destroys the object after 4 seconds.
 */
using UnityEngine;

[System.Serializable]
public class EnemyTest : MonoBehaviour
{
    public float moveSpeed;
    public float rotationSpeed;
    public Transform ME;
    public object getIntial;
    public virtual void Awake()
    {
        ME = transform;
    }
    public float speed;
    private Transform target;
    private Vector3 dir;
    private float direction;
    public bool hit;
    public bool fire;
    public bool die;
    public bool once;
    public bool ready;
    public virtual void Start()
    {
        GameObject go = GameObject.FindGameObjectWithTag("PlayerBody1");
        target = go.transform;
        Debug.Log("tag" + target.name);
        getIntial = ME.rotation;
        ready = true;
        die = false;
        done = false;
    }
    private float distance;
    public float safeDistance;
    public bool done;
    public virtual void Update()
    {
        distance = Vector3.Distance(transform.position, target.position);
        // Once hit is set, the enemy keeps aiming every frame regardless of distance.
        if ((distance <= safeDistance) || hit)
            if (!die && !once)
                Rotate();
        // Catches zero and negative health alike, so a collision hit that only lowered curHealth
        // is turned into death here on the next frame.
        if (!(curHealth > 0))
        {
            curHealth = 0;
            // done blocks re-arming the death flags after the death sequence has already run.
            if (!done)
            {
                die = true;
                once = true;
            }
        }
        // Clearing once and setting done below makes this block run a single time per enemy.
        if (once && die)
        {
            Counter.count1++;
            Debug.Log("count1 =" + Counter.count1);
            ((EnemyFire)gameObject.GetComponent(typeof(EnemyFire))).enabled = false;
            animation.wrapMode = WrapMode.ClampForever;
            animation.Play("Daying_on_belt");
            animation["Daying_on_belt"].speed = 1;
            getData();
            once = false;
            done = true;
            // Stops the repeating Rotate started by callRotate so it no longer aims after death.
            CancelInvoke("Rotate");
            Destroy(gameObject, 4);
        }
    }
    private float timer;
    public float curHealth;
    /// <summary>
    /// Sets defaults: full health of 100 takes four 25-point hits to reach 0.
    /// </summary>
    public EnemyTest()
    {
        moveSpeed = 2;
        rotationSpeed = 1;
        speed = 10;
        safeDistance = 20;
        curHealth = 100;
    }
    private Vector3 firepos;
    public virtual void Rotate()
    {
        if (die)
            return;
        ME.rotation = Quaternion.Slerp(ME.rotation, Quaternion.LookRotation(target.position - ME.position), rotationSpeed * Time.deltaTime);
        // Raised 2 units so the sight line starts above the enemy's base.
        Vector3 startPos = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
        Vector3 endPos = target.position;
        animation.wrapMode = WrapMode.Once;
        // Linecast returns false when nothing lies between the points, meaning a clear shot.
        if (!Physics.Linecast(startPos, endPos))
        {
            Debug.DrawLine(startPos, endPos, Color.red);
            animation.Play("Fire_standing");
            animation["Fire_standing"].speed = 1;
            ((EnemyFire)gameObject.GetComponent(typeof(EnemyFire))).enabled = true;
        }
        else
        {
            animation.Play("IDLE");
            ((EnemyFire)gameObject.GetComponent(typeof(EnemyFire))).enabled = false;
        }
    }
    public virtual void callRotate()
    {
        hit = true;
        // The IsInvoking check keeps repeated hits from stacking extra repeating Rotate calls.
        if (!die && !once && !IsInvoking("Rotate"))
            InvokeRepeating("Rotate", 0.01f, 0.01f);
    }
    public virtual void Dest()
    {
        Destroy(gameObject);
    }
    public virtual void hitCount()
    {
        hit = true;
        curHealth -= 25;
        if (!(curHealth > 0))
        {
            curHealth = 0;
            if (!done)
            {
                die = true;
                once = true;
            }
        }
    }
    public virtual void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Bullet")
        {
            Debug.Log("Bullet");
            curHealth -= 25;
            Destroy(col.gameObject);
            callRotate();
        }
    }
    public virtual void getData()
    {
        string name = Application.loadedLevelName;
        Debug.Log("name" + name);
        // Kills are only tallied and saved when the counterStrike1 level is loaded.
        if (name == "counterStrike1")
        {
            Sniper.killing1++;
            Debug.Log("killings" + Sniper.killing1);
            PlayerPrefs.SetInt("killed", Sniper.killing1);
            Debug.Log("killed" + PlayerPrefs.GetInt("killed"));
        }
    }
}
