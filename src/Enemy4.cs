/*
 * A fixed-position enemy that aims at and shoots the object tagged "PlayerBody1" once it is within
 * safeDistance or after being hit. Rotate runs on a repeating invoke, turning the enemy and
 * toggling EnemyFire by line of sight. Bullets subtract 25 health each. At zero, a single death
 * sequence increments Counter.count4, records the kill and destroys the object 4 seconds later.
 */
using UnityEngine;

public class Enemy4 : MonoBehaviour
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
	float distance;
	public float safeDistance = 20;
	public bool done;
	float timer;
	public float curHealth = 100;
	
	void Awake () {
		ME = transform;
	}
	
	void Start () 
	{
		
		GameObject go = GameObject.FindGameObjectWithTag("PlayerBody1");
		target = go.transform;
		Debug.Log("tag"+target.name);
		
		 getIntial =  ME.rotation;
		ready = true;
		die = false;
		done = false;
	
	}
	
	void Update () 
	{
		distance = Vector3.Distance(transform.position, target.position);
		// A hit enemy engages regardless of range. The IsInvoking check keeps exactly one Rotate
		// repeat active.
		if(distance <= safeDistance || hit == true )
		{
			if(die == false && once == false && !IsInvoking("Rotate"))
			InvokeRepeating("Rotate",0.01f, 0.01f);
			
		}
		
		if(curHealth <= 0)
		{
		
		curHealth = 0;
		// Because done is set after the death sequence, zero health cannot trigger the sequence a
		// second time.
		if(done == false)
		{
			die = true;
			once = true;
		}
	}
		
		
		if(once == true && die == true)
		{
			
			Counter.count4++;
			Debug.Log("count3 ="+Counter.count4);
			GetComponent<EnemyFire>().enabled = false;
			animation.wrapMode = WrapMode.ClampForever;
			animation.Play("death");
			animation["death"].speed = 1f;
			getData();
			// With once cleared and done set, this sequence runs only once, and cancelling Rotate
			// stops further turning and firing toggles.
			once = false;
			done = true;
			CancelInvoke("Rotate");
			Destroy(this.gameObject,4);
		}
	}
	
	public void Rotate()
	{
		if(die == false)
		ME.rotation =  Quaternion.Slerp(ME.rotation,  Quaternion.LookRotation(target.position - ME.position), rotationSpeed * Time.deltaTime);
		
		dir = (target.position - transform.position).normalized;
		direction = Vector3.Dot(dir, transform.forward);
	
		// Linecast is true if any collider lies on the segment, so false means a clear shot and
		// enables EnemyFire.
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
			// Four bullets take health from 100 to 0, and callRotate sets hit so the enemy engages
			// from any range.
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
	        // In any level other than this one the kill is not counted. Here Sniper.killing1 is
	        // incremented and saved as "killed".
	        case "counterStrike1":
	       
			Sniper.killing1++;
		
			Debug.Log("killings"+ Sniper.killing1);
			PlayerPrefs.SetInt("killed", Sniper.killing1);
			Debug.Log("killed"+PlayerPrefs.GetInt("killed")); 
		
        break;
        
	    }
				
		
	}

}
