using UnityEngine;


[System.Serializable]
public class AnimationController1 : MonoBehaviour {
	// The animation object to apply moving animation.
	public Animation animationTarget;
	// Adjust the maximum forward speed.
	public float maxForwardSpeed = 6;
	// Adjust the maximum backward speed.
	public float maxBackwardSpeed = 3;
	// Adjust the maximum right or left speed.
	public float maxSidestepSpeed = 4;
	// Reference to the character controller attached with the character.
	private CharacterController character;
	// Reference to the transform of the character.
	private Transform thisTransform;
	// Used to indentifying the falling state of the character.
	private bool jumping;
	// Only apply the jumping animation when the upward speed is greater than a certain value.
	private int minUpwardSpeed = 2;
	/// <summary>
	/// Static so other scripts can read the stance; Start resets both flags for each new scene.
	/// </summary>
	[System.NonSerialized]
	public static bool is_aim=false;
	[System.NonSerialized]
	public static bool is_sit=false;
	public GameObject cam1;
	public GameObject cam2;
	public GUITexture aim;
	public GUITexture sit;
	public GUITexture crossHair;
	public Texture2D[] sit_stand_Selectors;
	
	
	// Use this for initialization.
	public virtual void  Start (){
		is_aim = false;
		is_sit=false;
		// Grab the characer controller component from the object.
		character = (CharacterController)GetComponent(typeof(CharacterController));
		thisTransform = transform;
		// Set all animations to loop.
		animationTarget.wrapMode = WrapMode.Loop;
		animationTarget["Jump_Up"].wrapMode = WrapMode.Loop;
		animationTarget["Jump_Land"].wrapMode = WrapMode.Loop;
		animationTarget["Run_Backward_Weapon"].wrapMode = WrapMode.Loop;
		crossHair.active=true;
		
	}
	
	public virtual void  OnEndGame (){
		this.enabled = false;
		
	}
	
	
	
	// Update is called once per frame.
	public virtual void  Update (){
		if(!is_sit){
		if(!EnemyFire.is_game_over)
			aim_In();
		}
		if(is_sit){
			if(!EnemyFire.is_game_over)
				sit_In();
		}
		
		// The sit button toggles stance. Crouching lowers the speed caps (6/3/4 to 3/2/3), which
		// raises the playback ratio for the same ground speed.
		if(Input.GetMouseButtonDown(0) && sit.HitTest(Input.mousePosition)){
	
		// sit to stand
			if(is_sit){
				is_sit=false;
				maxForwardSpeed = 6;
				maxBackwardSpeed = 3;
				maxSidestepSpeed = 4;
				sit.texture = sit_stand_Selectors[1];
			}
		// stand to sit
			else{
				is_sit=true;
				maxForwardSpeed = 3;
				maxBackwardSpeed = 2;
				maxSidestepSpeed = 3;
				Debug.Log(is_sit);
				
				sit.texture = sit_stand_Selectors[0];
			}
		}
			
	}
	
		
	
	//sitting aim animation
	public virtual void  sit_In(){
		// Vertical velocity is dropped so slopes and jumps do not count as walking speed. While
		// the forward clip is mid-cycle and the player moves, the method returns early so that
		// clip is not restarted.
		var velocity = character.velocity;
		var groundVelocity = velocity;
		groundVelocity.y = 0;
		var groundSpeed = groundVelocity.magnitude;
		var upwardSpeed = Vector3.Dot(thisTransform.up, velocity);
		// jumping latches only when airborne and rising faster than minUpwardSpeed; it is cleared
		// only on touching ground.
		if (!character.isGrounded && upwardSpeed > minUpwardSpeed)
			jumping = true;
			// Check for falling.
		if (animationTarget.IsPlaying("Crouch_Forward_Aim") && animationTarget["Crouch_Forward_Aim"].normalizedTime <1 &&
		groundSpeed > 0)
			return;	
		
		// Check for landing state.
		if (animationTarget.IsPlaying("Jump_Land")) {
			// Idle resumes only after the landing clip has played through once.
			if (animationTarget["Jump_Land"].normalizedTime >= 1)
				animationTarget.Play("Idle_Crouch_Aim");
		}
			// If in the falling state, we make sure the landing animation finishes playing first.
			// Then apply the moving animation.
		else if (jumping) {
			if (character.isGrounded) {
				// Landing while moving skips Jump_Land and goes straight to the forward clip.
				if (groundSpeed > 0)
					animationTarget.Play("Crouch_Forward_Aim");
				else
					animationTarget.Play("Jump_Land");
				jumping = false;
				
			} else {
				
				animationTarget.Play("Jump_Up");
			}
		} else if (groundSpeed > 0) {
			var relativeVelocity = Vector3.zero;
			relativeVelocity.y = 0;
			relativeVelocity.z = Vector3.Dot(thisTransform.forward, groundVelocity);
			relativeVelocity.x = Vector3.Dot(thisTransform.right, groundVelocity);
			var tspeed = 0.0f;
			// The dominant axis picks the clip; an exact tie goes to the sidestep branch.
			if (Mathf.Abs(relativeVelocity.z) > Mathf.Abs(relativeVelocity.x)) {				
				if (relativeVelocity.z > 0) {
					
					// Lerp clamps its t to 0..1, so speed 3 against a cap of 6 gives t 0.5 and
					// playback 0.575, and any speed at or above the cap plays at 1.
					tspeed = Mathf.Clamp(Mathf.Abs(groundSpeed / maxForwardSpeed), 0, maxForwardSpeed);
					animationTarget["Crouch_Forward_Aim"].speed = Mathf.Lerp(0.15f, 1, tspeed);
					
					// Play rather than CrossFade when coming from forward or idle, so no blend
					// delay occurs.
					if (animationTarget.IsPlaying ("Crouch_Forward_Aim") || animationTarget.IsPlaying ("Idle_Crouch_Aim"))
						animationTarget.Play("Crouch_Forward_Aim");
					else
						animationTarget.CrossFade("Crouch_Forward_Aim");
					
					
				}
				else {
					
					tspeed = Mathf.Clamp(Mathf.Abs(groundSpeed / maxBackwardSpeed), 0, maxBackwardSpeed);
					animationTarget["Crouch_Backwad_Aim"].speed = Mathf.Lerp(0.15f, 1, tspeed);
					
					
					animationTarget.CrossFade( "Crouch_Backwad_Aim");
				}
			}
			else {
				tspeed = Mathf.Clamp(Mathf.Abs(groundSpeed / maxSidestepSpeed), 0, maxSidestepSpeed);
				// Positive x means motion along transform.right.
				if (relativeVelocity.x > 0) {
					animationTarget["Crouch_Left_Aim"].speed = Mathf.Lerp(0.15f, 1, tspeed);
					
					animationTarget.CrossFade("Crouch_Left_Aim");
				}
				else {
					animationTarget["Crouch_Right_Weapon"].speed = Mathf.Lerp(0.15f, 1, tspeed);
					
					animationTarget.CrossFade("Crouch_Right_Weapon");
				}
			}
		}
			
			// Fall back to the static state.
		else if (!PlayerController1.is_Reload){
				// Idle is skipped while reloading so it does not override the reload clip.
				animationTarget.CrossFade("Idle_Crouch_Aim");
			
		}
	}
	
	
	//standing aim animation
	public virtual void  aim_In(){
		// Same state logic as sit_In, using the standing clips.
		var velocity = character.velocity;
		var groundVelocity = velocity;
		groundVelocity.y = 0;
		var groundSpeed = groundVelocity.magnitude;
		var upwardSpeed = Vector3.Dot(thisTransform.up, velocity);
		if (!character.isGrounded && upwardSpeed > minUpwardSpeed)
			jumping = true;
			// Check for falling.
		if (animationTarget.IsPlaying("Run_Forward_Aim") && animationTarget["Run_Forward_Aim"].normalizedTime <1 &&
		groundSpeed > 0)
			return;	
		
		// Check for landing state.
		if (animationTarget.IsPlaying("Jump_Land")) {
			if (animationTarget["Jump_Land"].normalizedTime >= 1)
				animationTarget.Play("Standing_Aim_Idle");
		}
			// If in the falling state, we make sure the landing animation finishes playing first.
			// Then apply the moving animation.
		else if (jumping) {
			if (character.isGrounded) {
				if (groundSpeed > 0)
					animationTarget.Play("Run_Forward_Aim");
				else
					animationTarget.Play("Jump_Land");
				jumping = false;
				
			} else {
				
				animationTarget.Play("Jump_Up");
			}
		} else if (groundSpeed > 0) {
			var relativeVelocity = Vector3.zero;
			relativeVelocity.y = 0;
			relativeVelocity.z = Vector3.Dot(thisTransform.forward, groundVelocity);
			relativeVelocity.x = Vector3.Dot(thisTransform.right, groundVelocity);
			var tspeed = 0.0f;
			if (Mathf.Abs(relativeVelocity.z) > Mathf.Abs(relativeVelocity.x)) {				
				if (relativeVelocity.z > 0) {
					
					tspeed = Mathf.Clamp(Mathf.Abs(groundSpeed / maxForwardSpeed), 0, maxForwardSpeed);
					animationTarget["Run_Forward_Aim"].speed = Mathf.Lerp(0.15f, 1, tspeed);
					
					if (animationTarget.IsPlaying ("Run_Forward_Aim") || animationTarget.IsPlaying ("Standing_Aim_Idle"))
						animationTarget.Play("Run_Forward_Aim");
					else
						animationTarget.CrossFade("Run_Forward_Aim");
					
					
				}
				else {
					
					tspeed = Mathf.Clamp(Mathf.Abs(groundSpeed / maxBackwardSpeed), 0, maxBackwardSpeed);
					animationTarget["Run_Backward_Aim"].speed = Mathf.Lerp(0.15f, 1, tspeed);
					
						
					animationTarget.CrossFade( "Run_Backward_Aim");
				}
			}
			else {
				tspeed = Mathf.Clamp(Mathf.Abs(groundSpeed / maxSidestepSpeed), 0, maxSidestepSpeed);
				if (relativeVelocity.x > 0) {
					animationTarget["Run_Left_Aim"].speed = Mathf.Lerp(0.15f, 1, tspeed);
					
					animationTarget.CrossFade("Run_Left_Aim");
				}
				else {
					animationTarget["Run_Right_Aim"].speed = Mathf.Lerp(0.15f, 1, tspeed);
					
					animationTarget.CrossFade("Run_Right_Aim");
				}
			}
		}
			
			// Fall back to the static state.
		else if (!PlayerController1.is_Reload){
				animationTarget.CrossFade("Standing_Aim_Idle");
			
		}
	}
	
	
}
