/*
 * Moves this object toward the target's x and y each frame with damped smoothing, leaving z
 * unchanged.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SmoothFollow2D : MonoBehaviour
{
	public Transform target;
	public float smoothTime = 0.3F;
	private Transform thisTransform;
	private Vector2 velocity;

	public virtual void Start()
	{
		thisTransform = transform;
	}

    public virtual void Update()
    {
		// Each axis keeps its own velocity component in the field between frames, which SmoothDamp
		// needs in order to ease smoothly.
		float x = Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref velocity.x, smoothTime);
		thisTransform.position = new Vector3(x, thisTransform.position.y, thisTransform.position.z);
        float y = Mathf.SmoothDamp(thisTransform.position.y, target.position.y ,ref velocity.y, smoothTime);
        thisTransform.position = new Vector3(thisTransform.position.x, y, thisTransform.position.z);
    }
}
