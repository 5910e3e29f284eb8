/*
 * Plays the referee's foul animation and shows or hides it by enabling the camera on this object.
 */
using UnityEngine;
using System;

[Serializable()]
public class Ref_controller : MonoBehaviour {

	//gameobjects and transforms
    Camera myCamera;
    Transform myAnimator;
    UVAnimation DefaultAnim;
    PackedSprite animatorScript;

	// Use this for initialization
	public new virtual void Start () {
        myCamera = camera;
        myAnimator = transform.FindChild("Ref").transform.FindChild("Ref_animation").transform;
        animatorScript = myAnimator.GetComponent(typeof(PackedSprite)) as PackedSprite ;
	}

	// Update is called once per frame
    public new virtual void Update () {
	
	}

    public virtual void doFoul(bool inShow)
    {
        Debug.Log("doFoul:" + inShow);
        DefaultAnim = animatorScript.GetAnim("issue_foul");
        // The animation is looked up on every call. Hiding only disables the camera and leaves the
        // animation state as it is.
        if (inShow)
        {
            myCamera.enabled = true;
            animatorScript.PlayAnim(DefaultAnim);
        }
        else
        {
            myCamera.enabled = false;
        }
 
    }
}
