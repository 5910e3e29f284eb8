/*
 * Moves the ball once it is set loose: each physics step it faces the main camera and drifts by a
 * random step.
 */
using UnityEngine;
using System;

[Serializable()]
public class ball_ctrl : MonoBehaviour {

    //gameobjects and transforms
    private Transform myTransform;
    private bool isLoose = false;
    private Vector3 movement = new Vector3(-0.1f, -0.2f, 0.1f);
    private Transform lookTarget;

    // Use this for initialization
    public new virtual void Start () {
        myTransform = transform;
        lookTarget = Camera.main.transform;
    }
	
	// Update is called once per frame
    public new virtual void FixedUpdate () {


        if (isLoose)
        {
            myTransform.LookAt(lookTarget);
            myTransform.position = new Vector3(myTransform.position.x + movement.x, myTransform.position.y, myTransform.position.z);
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y + movement.y, myTransform.position.z);
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, myTransform.position.z + movement.z);
            // Below y -1 the vertical step is set to 0.18, so from then on the ball rises.
            if (myTransform.position.y < -1f) movement.y = 0.18f;
        }

	}

    /// <summary>
    /// Picks the drift per physics step: x from -0.9 to 0.9, z from 0.1 to 0.2 and y from 0.1 to
    /// 0.3.
    /// </summary>
    public virtual void setLoose()
    {
        isLoose = true;
        movement.x = UnityEngine.Random.Range(-0.9f, 0.9f);
        movement.z = UnityEngine.Random.Range(0.1f, 0.2f);
        movement.y = UnityEngine.Random.Range(0.1f, 0.3f);
    }

}
