/*
 * Enemy that advances on PlayerBody1 and then stands and fires. Within safeDistance, takePosition
 * walks toward the target each frame, turns toward it, enables EnemyFire and adds frame time to
 * timeCount. After a hit, or once timeCount exceeds 3, move is set, which ends the advance, and
 * Rotate runs every frame to face the target and play the standing fire clip. Each hit takes 25
 * health. At zero, a single death pass increments Counter.count3, plays the death clip, records
 * mission kills and destroys the object four seconds later.
 */
using UnityEngine;


[System.Serializable]
public class EnemyTrig : MonoBehaviour {
	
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
	public GameObject coverPoint;
	public bool done=false;
	private float timer ;
	public float curHealth =100;
	
	private float distance;
	public float safeDistance=20;
	public bool move=false;
	public float timeCount =0;
	
	
	
	public virtual void Awake (){
		
		ME = transform;
	}
	// Use this for initialization
	public virtual void  Start (){
		
		GameObject TempTarget = GameObject.FindGameObjectWithTag("PlayerBody1");
		target = TempTarget.transform;
		Debug.Log("tag"+target.name);
		
		// Looks up the object named coverP by name.
		coverPoint = GameObject.Find("coverP");
	
		getIntial = ME.rotation;
		ready = true;
		die = false;
		done = false;
		animation.Play("IDLE");
		
		
	}

	public virtual void  Update (){
		
		
		
		
		distance = Vector3.Distance(transform.position, target.position);
		
		// timeCount grows only inside takePosition, so the 3-second switch needs time spent
		// advancing within range.
		if(!move && distance <= safeDistance)
		takePosition();
		

		if(hit || timeCount>3)
		{
		// No method in this class clears move, so once the enemy stands it never resumes the
		// advance.
		move = true;
		
		Debug.Log("count");
		
		if(!die && !once)
		Rotate();
		
		}
		
		
		if(curHealth <= 0){
		
		curHealth = 0;
		if (!done){
		die = true;
		once = true;}
		
		}
		
		
		// once is cleared and done is set together, so the death pass runs only once.
		if(once && die){
			
			Counter.count3+=1;
			Debug.Log("count1 ="+Counter.count2);
			(GetComponent(typeof(EnemyFire)) as EnemyFire).enabled = false;
			
			animation.wrapMode  = WrapMode.ClampForever;
			animation.Play("Daying_on_back");
			animation["Daying_on_back"].speed = 0.6f;
			getData();
			once = false;
			done = true;
			CancelInvoke("Rotate");
			Destroy(gameObject, 4);
		}
		
		
	


	}
	
	public virtual void takePosition() {
		
		// Loop wrap keeps the running clip repeating during the first three seconds of advance.
		if(timeCount<3)
		animation.wrapMode  = WrapMode.Loop;
		
		animation.Play("Fire_Runing");
		animation["Fire_Runing"].speed = 1.0f;
		
		
		// MoveTowards covers at most moveSpeed × deltaTime per frame, which is 2 units per second
		// at the default.
		transform.position = Vector3.MoveTowards(transform.position, target.position, moveSpeed* Time.deltaTime);
		transform.rotation = Quaternion.Slerp(ME.rotation,  Quaternion.LookRotation(target.position - ME.position), rotationSpeed*Time.deltaTime);
		(GetComponent(typeof(EnemyFire)) as EnemyFire).enabled = true;
		
		timeCount+=Time.deltaTime;
		Debug.Log("timeCount"+timeCount);
		
	}
	
	public virtual void  Rotate (){
		
		if(!die)
		ME.rotation = Quaternion.Slerp (ME.rotation, Quaternion.LookRotation(target.position - ME.position), rotationSpeed * Time.deltaTime);
		
	
		Debug.DrawLine (transform.position,target.position, Color.red);
		
	    animation.Play("Fire_standing");
		animation["Fire_standing"].speed = 0.7f;
		(GetComponent(typeof(EnemyFire)) as EnemyFire).enabled = true;
		
	}
	
	public virtual void  callRotate (){
		// Rotate can run both from this repeating schedule and from Update's direct call.
		hit = true;
		if(!die && !once && !IsInvoking("Rotate")){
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
			
			// At 100 health, four bullets bring health to 0, and Update then starts the death
			// pass.
			curHealth -= 25;
		Destroy(col.gameObject);
callRotate();

		

		}	

}
		   
	 /////this function is used for getting number of killed in particular mission
	public virtual void  getData (){
		
		string name = Application.loadedLevelName;
		Debug.Log("name"+name);
		    
			// Only the counterStrike1 level adds to Sniper.killing1 and saves the total under
			// "killed".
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
