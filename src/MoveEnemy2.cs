/*
 * A patrolling enemy that moves between the objects found as "P1" and "P2". It stops patrolling
 * once it is hit, or stops moving while the "PlayerBody1" target is within safeDistance.
 * Engagement schedules Rotate repeatedly; Rotate turns toward the target and switches EnemyFire on
 * or off by line of sight. Bullet collisions cost 25 health. At zero, the death sequence
 * increments Counter.count1, records the kill and destroys the object after 4 seconds.
 */
using UnityEngine;

public class MoveEnemy2 : MonoBehaviour
{
	Transform target;
	public float moveSpeed = 2;
	public float rotationSpeed = 1;
	public Transform ME;
	public object getIntial;
	public float speed = 10;
	Vector3 dir;
	float direction;
	public bool hit;
	public bool fire;
	public bool die;
	public bool once;
	public bool ready;
	public GameObject point1;
	public GameObject point2;
	public bool done;
	float timer;
	public float curHealth = 100;
	float distance;
	public float safeDistance = 15;
	
	void Awake () {
		ME = transform;
	}
	
	void Start () 
	{
		GameObject go = GameObject.FindGameObjectWithTag("PlayerBody1");
		target = go.transform;
		Debug.Log("tag"+target.name);
		
		point1 = GameObject.Find("P1");
		point2 = GameObject.Find("P2");
		
		 getIntial =  ME.rotation;
		ready = true;
		die = false;
		done = false;
	
	}
	
	
	void Update () 
	{
	// Checking health first lets the once flag stop Rotate from being started on the frame the
	// enemy dies.
	if(curHealth <= 0)
	{
		curHealth = 0;
		if(done == false)
		{
			die = true;
			once = true;
		}
	}
	
		distance = Vector3.Distance(transform.position, target.position);
		if((hit == true ) || (distance <= safeDistance))
		{
			if(die == false && once == false && !IsInvoking("Rotate"))
			InvokeRepeating("Rotate",0.01f, 0.01f);
		}
		
		// hit stays true after any bullet, so a hit enemy never resumes patrolling even when the
		// target moves away.
		if(hit == false &&  distance >= safeDistance)
		move();
		
		if(once == true && die == true)
		{
			Counter.count1++;
			Debug.Log("count1 ="+Counter.count1);
			GetComponent<EnemyFire>().enabled = false;
			animation.wrapMode = WrapMode.ClampForever;
			animation.Play("death");
			animation["death"].speed = 0.6f;
			getData();
			// Resetting once while done stays true keeps this death block to one run during the
			// 4-second destroy delay.
			once = false;
			done = true;
			CancelInvoke("Rotate");
			Destroy(this.gameObject,4);
		}
		
	}
	
	void move()
	{
		
		animation.wrapMode = WrapMode.Loop;
		animation.Play("walk");
		animation["walk"].speed = 0.6f;
		
		// The enemy faces the waypoint's own rotation rather than its direction of travel. At
		// moveSpeed 2 it advances 2 units per second.
		if(ready == true)
		{
			ME.rotation = point1.transform.rotation;
			
			transform.position = Vector3.MoveTowards(transform.position, point1.transform.position, moveSpeed * Time.deltaTime);
		
		}
		
		// Arrival is exact because MoveTowards never overshoots. The idle clip overrides the walk
		// started above while the wait timer accumulates.
		if(transform.position == point1.transform.position)
		{
			animation.Play("idle");
			timer += Time.deltaTime;
			if(timer >= 3)
			{
				ready = false;	
				timer = 0;
			}
		}
		
		if(ready == false)
		{
			animation.Play("walk");
			animation["walk"].speed = 0.6f;
			ME.rotation = point2.transform.rotation;
			
			transform.position = Vector3.MoveTowards(transform.position, point2.transform.position, moveSpeed * Time.deltaTime);
		
		}
		
		
		if(transform.position == point2.transform.position)
		{
			animation.Play("idle");
			timer += Time.deltaTime;
			// When 3 seconds have accumulated, ready flips back to true and the timer resets,
			// sending the enemy toward P1 again.
			if(timer >= 3)
			{
				ready = true;	
				timer = 0;
			}
		}
		
	}	
	
	public void Rotate()
	{
		if(die == false)
		ME.rotation =  Quaternion.Slerp(ME.rotation,  Quaternion.LookRotation(target.position - ME.position), rotationSpeed * Time.deltaTime);
		
		dir = (target.position - transform.position).normalized;
		direction = Vector3.Dot(dir, transform.forward);
	
		if(Physics.Linecast(transform.position,target.position) == false)
		{
			Debug.DrawLine(transform.position,target.position, Color.red);	
			animation.Play("stand_Fshot");
			animation["stand_Fshot"].speed = 0.7f;
			
			GetComponent<EnemyFire>().enabled = true;
			
		}
		else 
		GetComponent<EnemyFire>().enabled = false;
	}
		
	
	public void callRotate()
	{
		hit =true;
		
		if(die == false && once == false && !IsInvoking("Rotate"))
		InvokeRepeating("Rotate",0.01f, 0.01f);
	}
	
	public void Dest()
	{
		Destroy(this.gameObject);	
	}
	
	
	public void hitCount()
	{
		hit =true;
		curHealth -= 25;
			
			if(curHealth <= 0)
	{
			curHealth = 0;
			if(done == false)
		{
			die = true;
			once = true;
		}
	}
		
	}
	
	public void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "Bullet")
		{
			Debug.Log("Bullet");
			// From 100 health, the fourth bullet reaches 0. callRotate marks the enemy as hit and
			// starts engaging.
			curHealth -= 25;
			Destroy(col.gameObject);
			callRotate();
		}
		
	}
			
	public void getData()
	{
		string name = Application.loadedLevelName;
		Debug.Log("name"+name);
        switch(name)
        {
	        // The kill is counted and saved under "killed" in PlayerPrefs only when the loaded
	        // level has this name.
	        case "counterStrike1":
	       
			Sniper.killing1++;
		
			Debug.Log("killings"+ Sniper.killing1);
			PlayerPrefs.SetInt("killed", Sniper.killing1);
			Debug.Log("killed"+PlayerPrefs.GetInt("killed")); 
		
        break;
        
	    }
				
		
	}

}
