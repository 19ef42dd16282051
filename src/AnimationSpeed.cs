/*
 * Sets the playback speed of the target Animation's default clip once at Start, defaulting to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationSpeed : MonoBehaviour
{
    public Animation animationTarget;
    public float speed;

    public AnimationSpeed()
    {
        speed = 1f;
    }

    public virtual void Start()
    {
        animationTarget[animationTarget.clip.name].speed = speed;
    }
}
