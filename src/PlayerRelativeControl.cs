using UnityEngine;

/// <summary>
/// Moves the player's CharacterController from the Horizontal and Vertical axes relative to its
/// facing, and raises get_Meg or get_Medic when the player's trigger meets an ammo box or a medic
/// kit, which is taken from the scene. The weapon and health scripts read and clear the flags.
/// </summary>
[System.Serializable]
public class PlayerRelativeControl : MonoBehaviour {
	public float speed = 6;
	[System.NonSerialized]
	public static bool get_Meg; // ammo box picked up
	[System.NonSerialized]
	public static bool get_Medic; // medic kit picked up
	
	public virtual void Update () {
		CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
		Vector3 move = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
		controller.Move(move * speed * Time.deltaTime);
	}
	
	public virtual void OnTriggerEnter(Collider collision) {
		if(collision.gameObject.tag == "Ammo")
		{
			get_Meg = true;
			Destroy(collision.gameObject);
		}
		if(collision.gameObject.tag == "Madic")
		{
			get_Medic = true;
			Destroy(collision.gameObject);
		}
	}
}
