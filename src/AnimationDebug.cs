/*
 * In the editor only, shows an on-screen label with the character's horizontal speed and the most
 * heavily weighted state of the sibling AnimationController1's animation target. Outside the
 * editor the component destroys itself in Start. Start caches both sibling components, and OnGUI
 * reads them on every GUI event.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AnimationController1))]
public class AnimationDebug : MonoBehaviour
{
    AnimationController1 animationController;

    CharacterController character;

    public virtual void Start()
    {
        character = (CharacterController) GetComponent(typeof(CharacterController));
        animationController = (AnimationController1) GetComponent(typeof(AnimationController1));

        if (!Application.isEditor)
            GameObject.Destroy(this);
    }

    public virtual void OnGUI()
    {
        GUI.skin.font = null;

        var highestWeight = 0f;
        AnimationState highestAnimation = null;
        // Keeps the state with the largest weight. Ties keep the first one found, and if every
        // weight is 0 none is chosen and no label is drawn.
        foreach (AnimationState animationState in animationController.animationTarget)
        {
            if (animationState.weight > highestWeight)
            {
                highestWeight = animationState.weight;
                highestAnimation = animationState;
            }
        }
            
        Vector3 velocity = character.velocity;
        // Vector3 is a struct, so zeroing y leaves velocity intact. The speed is horizontal only.
        Vector3 groundVelocity = velocity;
        groundVelocity.y = 0;
        var speed = groundVelocity.magnitude;
        // The implicit Unity object-to-bool check is false when no state was chosen. {5} prints
        // the full velocity including y, beside the horizontal {0}.
        if (highestAnimation)
            GUI.Label(new Rect(10, 70, 400, 60), string.Format("Vel: {5}  Speed: {0:0.000}\nAnimation: {1}\n  * weight {2:0.00}  speed {3:0.00} time {4:0.00}", speed, highestAnimation.name, highestAnimation.weight, highestAnimation.speed, highestAnimation.normalizedTime, velocity));
    }
}
