using UnityEngine;
using System.Collections;
/*	This script plays a random sound from the bulletSounds array. After ten seconds, the object is destroyed. */
[System.Serializable]
public class RandomSound1 : MonoBehaviour {
	public AudioClip[] bulletSounds;
	public float audioRicochetteLength = 0.2f;
	
	public virtual void Start () {
		StartCoroutine(PlaySounds());
	}
	public virtual IEnumerator PlaySounds () {
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
		// picked; an empty array would throw here.
		audio.clip = bulletSounds[Random.Range(0,bulletSounds.Length)];
		audio.Play();
		yield return new WaitForSeconds(10);
		// The object lives ten seconds so the clip can finish before it is removed.
		Destroy(gameObject);
		yield break;
	}
}
