/*
 * Runs a spinning bone pickup. It is placed once in a random lane and raised to jump height when
 * flagged or when it overlaps an obstacle. It deactivates its parent once DunkDog is more than 4
 * units past it. PickedUp and PickedUpAmt hide it and add to the shared bone and score totals, and
 * sendEnable turns its colliders back on based on visibility and height.
 */
using UnityEngine;
using System;

[Serializable()]
public class Pickup_controller : MonoBehaviour {

    //bools
    public bool LargeSize;
    public bool JumpSpot;

    //gameobjects and transforms
    public Material[] boneMaterials;
    private Transform boneDisp;
    private float rotationRate = 15.0f;
    private Vector3 rotationAxis = new Vector3(0, 0, 1);
    private Transform MainParticle;
    private Transform DDobj;
    public bool placed;
    private int LanePointer = 4;
    public Collider jumpSpot;
    private Transform parentT;

    //private variables
    private Transform myTransform;

    // Use this for initialization
    public new virtual void Start()
    {
        myTransform = transform;
        boneDisp = myTransform.FindChild("Plane").transform;
        parentT = myTransform.parent.transform;
        MainParticle = myTransform.FindChild("Particle System") as Transform;
        // LargeSize is read here, so setLarge changes scale and material only if called before
        // Start. Large bones grow by 0.3 on each axis and use the second material.
        if (LargeSize)
        {
            myTransform.localScale += new Vector3(.3f, .3f, .3f);
            boneDisp.renderer.sharedMaterial = boneMaterials[1];
        }

        DDobj = GameObject.Find("DunkDog").transform;
        if (JumpSpot)
        {
            float tmpValY = 2.5f;
            Vector3 tmpVec = myTransform.localPosition;
            tmpVec.y = tmpValY;
            myTransform.localPosition = tmpVec;
        }
    }

    // Update is called once per frame
    public new virtual void FixedUpdate()
    {

        myTransform.Rotate(rotationAxis, rotationRate * Time.deltaTime, Space.World);
        //check the DISTANCE from the main body for destroy purposes
        float mDist = (DDobj.position.z - myTransform.position.z);
        if (mDist > 4)
        {
            static_variables.DestroyGO(parentT.gameObject);
        }

        //check if we're placed or not
        if (!placed)
        {
            // Every lane is equally likely here. The whole parent is moved, keeping its z and
            // placed at y 0.
            int pckVal = UnityEngine.Random.Range(0, static_variables.Lanes.length);
            LanePointer = pckVal;
            placed = true;
            GameObject pLane = static_variables.Lanes[LanePointer] as GameObject;
            Vector3 tmpV = new Vector3(pLane.transform.position.x, 0, parentT.position.z);
            parentT.position = tmpV;

        }

    }

    public virtual void PickedUp()
    {
       
        //disable us
        if (collider != null) collider.enabled = false;
        renderer.enabled = false;
        boneDisp.renderer.enabled = false;
        static_variables.sBones++;
        static_variables.BonesPicked++;
        // Score is added only while a collider exists. With the default values, a large bone adds
        // 1 + 4 = 5 bones and 100 + 400 = 500 score.
        if (collider != null)static_variables.sScore += static_variables.pickValue;
        if (LargeSize)
        {
            static_variables.sBones += 4;
            static_variables.BonesPicked += 4;
            if (collider != null) static_variables.sScore += static_variables.LpickValue;
        }
        MainParticle.particleSystem.Play();
    }

    public virtual void PickedUpAmt(int inAMT)
    {
        //melee mode!
        renderer.enabled = false;
        boneDisp.renderer.enabled = false;
        // Unlike PickedUp, this adds only to sBones and leaves BonesPicked and sScore unchanged.
        static_variables.sBones += inAMT;
        MainParticle.particleSystem.Play();
    }
    public virtual void sendEnable()
    {
        // A picked-up bone has its renderer hidden, so its collider stays off.
        if (renderer.enabled)
        {
            collider.enabled = true;
        }

        // The jump spot collider is used only for bones raised above local y 1, such as the 2.5
        // set for jump spots or obstacle overlaps.
        if(myTransform.localPosition.y > 1){
            jumpSpot.enabled = true;
        }else{
            jumpSpot.enabled = false;
        }
    }

    public virtual void setLarge()
    {
        LargeSize = true;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Obstacle")
        {
            float tmpValY = 2.5f;
            Vector3 tmpVec = myTransform.localPosition;
            tmpVec.y = tmpValY;
            myTransform.localPosition = tmpVec;
        }

    }
}
