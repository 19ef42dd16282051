using UnityEngine;

[System.Serializable]
public class MIX_Anim : MonoBehaviour {
	public AnimationClip[] clips;
	public int i;
	// Use this for initialization
	public virtual void Start () {
	
	}
	/// <summary>
	/// Each left click advances to the next clip and loops it; i is incremented before use, so
	/// clips[0] is only played if i starts at -1.
	/// </summary>
	public virtual void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			i = (i + 1);
			animation[clips[i].name].wrapMode = WrapMode.Loop;
			transform.animation.Play(clips[i].name);
		}
	}
}
