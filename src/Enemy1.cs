/*
 * Enemy that turns toward and fires at the object tagged PlayerBody1. When the player comes within
 * safeDistance, or after a hit, Rotate is scheduled to run repeatedly. Rotate slerps the enemy's
 * facing and enables EnemyFire only while nothing blocks the line to the target. Each hitCount
 * call or Bullet collision takes 25 health. At zero, the die and once flags trigger a single death
 * pass in Update: it counts the kill, plays the death clip, records mission kills through getData
 * and destroys the object four seconds later.
 */
using UnityEngine;


[System.Serializable]
public class Enemy1 : MonoBehaviour {
	private Transform target;
	public float moveSpeed = 2;
	public float rotationSpeed = 1;
	public Transform ME;
	
	public object getIntial;
	
	public float speed=10;
	private Vector3 dir;
    private float direction;
	
	public bool hit = false;
	public bool fire=false;
	public bool die= false;
	
	public bool once = false;
	public bool ready = false;
	private float  distance;
	public float safeDistance=20 ;
	public bool done=false;
	private float timer ;
	public float curHealth = 100;
	
	public virtual void Awake (){
		
		ME = transform;
	}
	// Use this for initialization
	public virtual void  Start (){
		
		GameObject TempTarget = GameObject.FindGameObjectWithTag("PlayerBody1");
		target = TempTarget.transform;
		Debug.Log("tag"+target.name);
	
		// Stores the starting rotation, boxed as an object.
		getIntial = ME.rotation;
		ready = true;
		die = false;
		done = false;
		
		
	}

	public virtual void  Update (){
		
		
		distance = Vector3.Distance(transform.position, target.position);
		Debug.Log("dist  =  "+distance);
		
		if(distance <= safeDistance || hit){
		// The IsInvoking check keeps a single repeating schedule, running every 0.05 s.
		if(!die && !once && !IsInvoking("Rotate")){
		InvokeRepeating("Rotate", 0.01f, 0.05f);
		}
		}
		
		
		
		// A Bullet collision lowers health without setting die, so this per-frame check is what
		// turns zero health into death.
		if(curHealth <= 0){
		
		curHealth = 0;
		if (!done){
		die = true;
		once = true;}
		
		}
		
		
		// once is cleared and done is set in the same pass, so this block runs only once per
		// enemy, and later hits cannot set die and once again.
		if(once && die){
			
			Counter.count1+=1;
			Debug.Log("count1 ="+Counter.count1);
			(GetComponent(typeof(EnemyFire)) as EnemyFire).enabled = false;
			
			animation.wrapMode  = WrapMode.ClampForever;
			animation.Play("death");
			animation["death"].speed = 1.0f;
			getData();
			once = false;
			done = true;
			CancelInvoke("Rotate");
			Destroy(gameObject, 4);
		}
		
	


	}
	
	
	public virtual void  Rotate (){
		
		if(!die)
		ME.rotation = Quaternion.Slerp (ME.rotation, Quaternion.LookRotation(target.position - ME.position), rotationSpeed * Time.deltaTime);
		
		
		 	dir = (target.position - transform.position).normalized;
            direction = Vector3.Dot(dir, transform.forward);
			
		// Linecast returns true when any collider lies between the two points. Only a clear line
		// plays the firing clip and enables EnemyFire.
		if(!Physics.Linecast(transform.position, target.position) ){
		
		Debug.DrawLine (transform.position,target.position, Color.red);
		animation.Play("stand_Fshot");
		animation["stand_Fshot"].speed = 0.7f;
		(GetComponent(typeof(EnemyFire)) as EnemyFire).enabled = true;
		}else{
		(GetComponent(typeof(EnemyFire)) as EnemyFire).enabled = false;}
		
	}
	
	public virtual void  callRotate (){
		hit = true;
		if(!die && !once && !IsInvoking("Rotate")){
		// When started from a hit, Rotate repeats every 0.01 s instead of the 0.05 s used from
		// Update.
		InvokeRepeating("Rotate", 0.01f, 0.01f);
		}
	}
	
	
	
	
	public virtual void Dest () {
		Destroy(gameObject);
		   }	
	   
	  public virtual void hitCount(){
		   
		   hit = true;
		   curHealth -= 25;

			if(curHealth <= 0)
			{
				curHealth = 0;
				if (!done){
				die=true;
				once=true;}
			}
	 }
	 

public virtual void OnCollisionEnter (Collision  col ){
	
	
	if (col.gameObject.tag == "Bullet") {
			Debug.Log("Bullet");
			
			// At the default 100 health, four bullets bring health to 0.
			curHealth -= 25;
		Destroy(col.gameObject);
callRotate();

		

		}	

}
		   
		   
	 /////this function is used for getting number of killed in particular mission
	public virtual void  getData (){
		
		string name = Application.loadedLevelName;
		Debug.Log("name"+name);
		    
			// Only the counterStrike1 level counts the kill. It adds one to Sniper.killing1 and
			// saves the total under the PlayerPrefs key "killed".
			switch(name)
			{
				//counterstrike maps for sniper
				
				case "counterStrike1":
					
					Sniper.killing1 = Sniper.killing1+1;
					Debug.Log("killings"+Sniper.killing1);
					PlayerPrefs.SetInt("killed",Sniper.killing1);
					Debug.Log("killed"+PlayerPrefs.GetInt("killed"));
					break;
			}
	}
}
