/*
 * Drives a stationary enemy that turns toward the object tagged PlayerBody1 and fires while it has
 * line of sight. Update measures the distance every frame. Once the player is within safeDistance
 * or the enemy has been hit, Rotate is scheduled to repeat every 0.01 seconds; it turns the enemy
 * and switches its EnemyFire component on or off based on a linecast. Damage arrives through
 * OnCollisionEnter or hitCount at 25 points each. The die, once and done flags let the death
 * sequence in Update run a single time before the object is destroyed four seconds later.
 */
using System;
using UnityEngine;

[Serializable]
public class Enemy5 : MonoBehaviour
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

	public Enemy5()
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
		// The hit flag keeps the enemy engaged after the player leaves range, and nothing in this
		// class clears it.
		if (distance <= safeDistance || hit)
		{
			// IsInvoking stops a second repeating schedule from being stacked on every frame while
			// one is already running.
			if (!die && !once && !IsInvoking("Rotate"))
			{
				InvokeRepeating("Rotate", 0.01f, 0.01f);
			}
		}
		// Because the test is written as not-greater-than-zero, NaN health also counts as dead.
		// Checking done stops die from being set again after the death sequence has run.
		if (!(curHealth > 0f))
		{
			curHealth = 0f;
			if (!done)
			{
				die = true;
				once = true;
			}
		}
		// Starting at 100 health and losing 25 per hit, the fourth hit reaches 0 and this block
		// runs on the next Update. Clearing once and setting done keeps it from running again.
		if (once && die)
		{
			Counter.count5++;
			Debug.Log("count5 =" + Counter.count5);
			EnemyFire enemyFire = (EnemyFire)gameObject.GetComponent(typeof(EnemyFire));
			enemyFire.enabled = false;
			animation.wrapMode = WrapMode.ClampForever;
			animation.Play("death");
			animation["death"].speed = 1f;
			getData();
			once = false;
			done = true;
			// Cancels the repeating Rotate so it no longer re-enables EnemyFire during the death
			// animation.
			CancelInvoke("Rotate");
			Destroy(gameObject, 4f);
		}
	}

	public virtual void Rotate()
	{
		// Only the turn is skipped after death; the line-of-sight check below still runs until
		// CancelInvoke stops the schedule.
		if (!die)
		{
			ME.rotation = Quaternion.Slerp(ME.rotation, Quaternion.LookRotation(target.position - ME.position), rotationSpeed * Time.deltaTime);
		}
		dir = (target.position - transform.position).normalized;
		direction = Vector3.Dot(dir, transform.forward);
		// Linecast returns false when no collider lies between the two points. A clear line plays
		// the firing clip and enables EnemyFire; a blocked line switches firing off.
		if (!Physics.Linecast(transform.position, target.position))
		{
			Debug.DrawLine(transform.position, target.position, Color.red);
			animation.Play("stand_Fshot");
			animation["stand_Fshot"].speed = 0.7f;
			EnemyFire enemyFire = (EnemyFire)gameObject.GetComponent(typeof(EnemyFire));
			enemyFire.enabled = true;
		}
		else
		{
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
			// Health is only reduced here; the zero check and the death sequence happen in the
			// next Update.
			curHealth -= 25f;
			Destroy(col.gameObject);
			callRotate();
		}
	}

	public virtual void getData()
	{
		string loadedLevelName = Application.loadedLevelName;
		Debug.Log("name" + loadedLevelName);
		// Only the counterStrike1 level records kills. The running total in Sniper.killing1 is
		// saved to PlayerPrefs under killed.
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
