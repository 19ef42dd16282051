using System;
using UnityEngine;

[Serializable]
public class PlayerFire : MonoBehaviour
{
	public float speed = 1f;

	public GameObject explossion;

	public int range = 1000;

	/// <summary>
	/// Set by Start to the point its ray hits, as a boxed Vector3; with no hit and no value set,
	/// the cast in Update throws.
	/// </summary>
	public object contact;

	/// <summary>
	/// Set by Start, with contact, to the hit surface's rotation, which OnCollisionEnter casts.
	/// </summary>
	private object rotation;

	private RaycastHit hit = default(RaycastHit);

	public GameObject metal;

	public GameObject glass;

	public GameObject ground;

	// Use this for initialization
	public virtual void Start()
	{
		var startPosition = transform.position;
		if (Physics.Raycast(startPosition, transform.forward, out hit, range))
		{
			contact = hit.point;
			rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
		}
	}

	// Update is called once per frame
	public virtual void Update()
	{
		// speed is the lerp factor. At 1, the object jumps straight to contact every frame.
		transform.position = Vector3.Lerp(transform.position, (Vector3)contact, speed);
	}

	public virtual void OnCollisionEnter(Collision col)
	{
		if (col.transform.tag == "glass")
		{
			GameObject newEffect = (GameObject)Instantiate(glass, (Vector3)contact, (Quaternion)rotation);
			newEffect.transform.parent = hit.transform;
			Destroy(gameObject);
		}
		else
		{
			// Untagged surfaces get the metal effect. Glass and untagged are checked as exclusive
			// cases.
			if (col.transform.tag == "Untagged")
			{
				GameObject newEffect1 = (GameObject)Instantiate(metal, (Vector3)contact, (Quaternion)rotation);
				newEffect1.transform.parent = hit.transform;
				Destroy(gameObject);
			}
		}
		if (col.transform.tag == "ground")
		{
			GameObject newEffect2 = (GameObject)Instantiate(ground, (Vector3)contact, (Quaternion)rotation);
			newEffect2.transform.parent = hit.transform;
			Destroy(gameObject);
		}
	}
}
