using UnityEngine;

[System.Serializable]
public class MIX_Anim : MonoBehaviour {
	public AnimationClip[] clips;
	public int i;
	// Use this for initialization
	public virtual void Start () {
	
	}
	/// <summary>
	/// Each left click advances to the next clip and loops it, going back to clips[0] after the
	/// last; i is incremented before use, so the first click plays the clip after clips[i].
	/// </summary>
	public virtual void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			i = (i + 1) % clips.Length;
			animation[clips[i].name].wrapMode = WrapMode.Loop;
			transform.animation.Play(clips[i].name);
		}
	}
}
