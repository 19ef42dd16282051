using UnityEngine;

/// <summary>
/// Turns its object about the vertical axis as the "Mouse X" axis moves.
/// </summary>
[System.Serializable]
public class MouseLookNew : MonoBehaviour {
	public float sensitivityX = 15;
	
	public virtual void Update () {
		transform.rotation = transform.rotation * Quaternion.Euler(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
	}
}
