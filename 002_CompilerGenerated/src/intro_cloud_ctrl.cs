/*
 * Moves the object right by moveSpeed world units each physics step and wraps it back to x = -90
 * once x reaches 90, leaving y and z unchanged.
 */
using UnityEngine;

public class intro_cloud_ctrl : MonoBehaviour {

	private float killPosition = 90.0f;
	public float moveSpeed = 0.3f;

	private Transform myTransform;

	public void Start () {
		myTransform = transform;
	}

	public void FixedUpdate () {
		Vector3 position = myTransform.position;
		position.x = myTransform.position.x + moveSpeed ;
		myTransform.position = position;

		if(myTransform.position.x >= killPosition){
			position = myTransform.position;
			position.x = -90;
			myTransform.position = position;
		}
	}
}
