/*
 * Drives a defender that, while the DunkDog character is active, chases the target's x or wanders
 * between lanes. It is deactivated once it falls more than 4 units behind the target. Jumper
 * defenders also follow the target's height at close range, and after deactivate they sink back to
 * the floor. The target starts as DunkDog, and TeamMate_controller can send setTarget to swap it
 * and deactivate to stop the chase.
 */
using UnityEngine;
using System;

[Serializable()]
public class Oponent_controller : MonoBehaviour {

    //bools
    public Transform Target;
    public bool jumper = false;
    private bool Active = true;
    /// <summary>
    /// Starts at lane 4. Wandering moves it one lane at a time, clamped to the Lanes range.
    /// </summary>
    private int LanePointer = 4;
    private bool DoingSlerp = false;

    //gameobjects and transforms
    private Transform myTransform;
    private Character_controller characterScript;
    private PackedSprite animatorScript;
    private UVAnimation JumpAnim;
    private float speedMod;

    //private stuff
    private float tmpDist;
    private Vector3 TargetPos;
    private int rndDirection;
    private GameObject tmpLane;
    private int tmpX;
    private bool tmpActive;

    public new virtual void Start()
    {
        myTransform = transform;
        if (Target == null) Target = GameObject.Find("DunkDog").transform;
        characterScript = GameObject.Find("DunkDog").GetComponent("Character_controller") as Character_controller;
        animatorScript = myTransform.FindChild("oponent_s").GetComponent(typeof(PackedSprite)) as PackedSprite;
        if (jumper) JumpAnim = animatorScript.GetAnim("Jump");

        float[] tmpMod = {0f, 0.06f, 0.1f};
        // The difficulty level indexes this table, and the result is added to the chase lerp
        // factor, giving 0.16, 0.22 or 0.26 per step.
        speedMod = tmpMod[static_variables.CurrentDiffLVL];
        
    }

    public new virtual void FixedUpdate()
    {
        //Check positioning in association with main body
        tmpDist = (Target.position.z - myTransform.position.z);
        if (tmpDist > 4) static_variables.DestroyGO(gameObject);
              
        //Check the "active" value of the main body
        tmpActive = characterScript.CharacterActive;
        if (Active)
        {
            //if body is active
            if (tmpActive)
            {
                //move to oponent
                tmpDist = myTransform.position.z - Target.position.z;
                // Chasing happens only while the defender is between 1 unit behind and 25 units
                // ahead of the target; outside that window it wanders.
                if (tmpDist < 25 && tmpDist >= -1)
                {
                    if (jumper && tmpDist <= 8)
                    {
                        TargetPos = new Vector3(Target.position.x, Target.position.y, myTransform.position.z);
                        // Only a jumper within 8 units tracks the target's height. When the target
                        // is above 0, it aims 0.4 higher and plays the jump animation.
                        if (Target.position.y > 0)
                        {
                            TargetPos.y += 0.4f;
                            animatorScript.PlayAnim(JumpAnim);
                        }
                    }
                    else
                    {
                        TargetPos = new Vector3(Target.position.x, myTransform.position.y, myTransform.position.z);
                    }
                    myTransform.position = Vector3.Lerp(myTransform.position, TargetPos, 0.16f + speedMod);
                }
                else
                {
                    //wandering time
                    //determine which way to wander
                    if (!DoingSlerp)
                    {
                        // DoingSlerp holds the chosen lane until the defender arrives, so a new
                        // random step of plus or minus one is taken only after that.
                        rndDirection = new int[] {1, -1}[UnityEngine.Random.Range(0, 2)];
                        LanePointer += rndDirection;
                        if (LanePointer < 0) LanePointer = 0;
                        if (LanePointer > static_variables.Lanes.length - 1) LanePointer = static_variables.Lanes.length - 1;

                        //set the state an cancel the update so we don't constantly do this over and over
                        DoingSlerp = true;
                    }
                     tmpLane = static_variables.Lanes[LanePointer] as GameObject;
                    TargetPos = new Vector3(tmpLane.transform.position.x, 0, myTransform.position.z);
                    myTransform.position = Vector3.Lerp(myTransform.position, TargetPos, 0.04f);
                   
                    //check positiong for "DoSlerp"
                    if (myTransform.position.x <= TargetPos.x - 0.1f || myTransform.position.x >= TargetPos.x + 0.1f)
                    {
                        //do nothing atm :) 
                    }
                    else
                    {
                        // Being within 0.1 of the lane's x counts as arriving, which lets the next
                        // step pick another lane.
                        DoingSlerp = false;
                    }

                }

              

            }

        }else{
            //jump recovery
            if(jumper){
                TargetPos = new Vector3(myTransform.position.x, 0, myTransform.position.z);
                myTransform.position = Vector3.Lerp(myTransform.position, TargetPos, 0.08f);
            }
        }



    }

    /// <summary>
    /// KillTrigger true leaves the collider solid and false makes it a trigger. The defender also
    /// snaps to the target's x and stops chasing, since FixedUpdate then only runs a jumper's drop
    /// back to y 0.
    /// </summary>
    public virtual void deactivate(bool KillTrigger)
    {
        Active = false;
        myTransform.collider.isTrigger = !KillTrigger;
        TargetPos = new Vector3(Target.position.x, myTransform.position.y, myTransform.position.z);
        myTransform.position = TargetPos;

    }

    public virtual void setTarget(Transform inTarget)
    {
        Target = inTarget;
    }
    public virtual void setStaticB(bool inBool)
    {
        // stub because we are using the teargetcatch as a target sometimes
    }



}
