/*
 * Runs an enemy that turns toward the object tagged PlayerBody1 and fires when an unobstructed
 * line reaches it from two units above the enemy's own position. Update calls Rotate every frame
 * while the player is within safeDistance or after a hit. callRotate, reached from bullet
 * collisions, also starts Rotate repeating every 0.01 seconds. Health falls by 25 per hit. When
 * health is no longer above zero, the die, once and done flags let the death block in Update run
 * once; it counts the kill in Counter.count2 and removes the object four seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyTest2 : MonoBehaviour
{
	[NonSerialized]
	private Transform target;

	public float moveSpeed;

	public float rotationSpeed;

	public Transform ME;

	public object getIntial;

	public float speed;

	private Vector3 dir;

	private float direction;

	public bool hit;

	public bool fire;

	public bool die;

	public bool once;

	public bool ready;

	private float distance;

	public float safeDistance;

	public bool done;

	private float timer;

	public float curHealth;

	public EnemyTest2()
	{
		moveSpeed = 2f;
		rotationSpeed = 1f;
		speed = 10f;
		safeDistance = 20f;
		curHealth = 100f;
	}

	public virtual void Awake()
	{
		ME = transform;
	}

	public virtual void Start()
	{
		// An object tagged PlayerBody1 must exist at Start; otherwise go is null and
		// reading its transform throws.
		GameObject go = GameObject.FindGameObjectWithTag("PlayerBody1");
		target = go.transform;
		Debug.Log("tag" + target.name);
		getIntial = ME.rotation;
		ready = true;
		die = false;
		done = false;
	}

	public virtual void Update()
	{
		distance = Vector3.Distance(transform.position, target.position);
		// hit is never reset here, so a single hit keeps the enemy tracking the player at any
		// distance.
		if (distance <= safeDistance || hit)
		{
			if (!die && !once)
			{
				Rotate();
			}
		}
		// With 100 health and 25 per hit, health reaches 0 on the fourth hit. The negated
		// comparison also treats NaN as dead.
		if (!(curHealth > 0f))
		{
			curHealth = 0f;
			if (!done)
			{
				die = true;
				once = true;
			}
		}
		if (once && die)
		{
			Counter.count2++;
			Debug.Log("count2 =" + Counter.count2);
			EnemyFire enemyFire = (EnemyFire)gameObject.GetComponent(typeof(EnemyFire));
			enemyFire.enabled = false;
			animation.wrapMode = WrapMode.ClampForever;
			animation.Play("Daying_on_belt");
			animation["Daying_on_belt"].speed = 1f;
			getData();
			// Clearing once and setting done means later Updates skip this block, and the health
			// check cannot set die again.
			once = false;
			done = true;
			CancelInvoke("Rotate");
			Destroy(gameObject, 4f);
		}
	}

	public virtual void Rotate()
	{
		// Stops the repeating invocation from turning or firing after death is flagged but before
		// CancelInvoke runs.
		if (die)
		{
			return;
		}
		ME.rotation = Quaternion.Slerp(ME.rotation, Quaternion.LookRotation(target.position - ME.position), rotationSpeed * Time.deltaTime);
		// Raises the linecast start by 2 units on y, so the sight line begins above the object's
		// pivot rather than at it.
		Vector3 startPos = new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z);
		Vector3 endPos = target.position;
		animation.wrapMode = WrapMode.Once;
		// Linecast returns false when nothing blocks the line. In that case Fire_standing plays
		// and EnemyFire is enabled; a blocked line plays IDLE and disables it.
		if (!Physics.Linecast(startPos, endPos))
		{
			Debug.DrawLine(startPos, endPos, Color.red);
			animation.Play("Fire_standing");
			animation["Fire_standing"].speed = 1f;
			EnemyFire enemyFire = (EnemyFire)gameObject.GetComponent(typeof(EnemyFire));
			enemyFire.enabled = true;
		}
		else
		{
			animation.Play("IDLE");
			EnemyFire enemyFire2 = (EnemyFire)gameObject.GetComponent(typeof(EnemyFire));
			enemyFire2.enabled = false;
		}
	}

	public virtual void callRotate()
	{
		hit = true;
		if (!die && !once && !IsInvoking("Rotate"))
		{
			InvokeRepeating("Rotate", 0.01f, 0.01f);
		}
	}

	public virtual void Dest()
	{
		Destroy(gameObject);
	}

	public virtual void hitCount()
	{
		hit = true;
		curHealth -= 25f;
		if (!(curHealth > 0f))
		{
			curHealth = 0f;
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
			// Health is only lowered here; Update performs the zero check on its next call.
			curHealth -= 25f;
			Destroy(col.gameObject);
			callRotate();
		}
	}

	public virtual void getData()
	{
		string loadedLevelName = Application.loadedLevelName;
		Debug.Log("name" + loadedLevelName);
		// Only counterStrike1 records a kill, adding to Sniper.killing1 and saving it to
		// PlayerPrefs under killed.
		switch (loadedLevelName)
		{
		case "counterStrike1":
			Sniper.killing1++;
			Debug.Log("killings" + Sniper.killing1);
			PlayerPrefs.SetInt("killed", Sniper.killing1);
			Debug.Log("killed" + PlayerPrefs.GetInt("killed"));
			break;
		}
	}
}
