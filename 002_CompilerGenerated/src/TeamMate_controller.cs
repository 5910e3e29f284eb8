using UnityEngine;
using System;

[Serializable()]
public class TeamMate_controller : MonoBehaviour {

    string curState = "waiting";
    public Transform Opponent;
    public Transform HoopTarget;
    private Transform InterActiveBall;
    private Transform CurTarget;
    private float StartTime = 0.0f;
    private Transform DDobj;
    Transform DDtarg;

	//gameobjects and transforms
    private Transform sprite;
    private Transform myTransform;
    private PackedSprite animatorScript;
    private UVAnimation catchAnim;

	//private stuffs
    private float updateStep;
    private bool doSlerp;
    private float tmpZdif;
    private float timeToSlerp;


	// Use this for initialization
	public new virtual void Start () {
        myTransform = transform;
        InterActiveBall = GameObject.Find("the_ball").transform;
        DDobj = GameObject.Find("DunkDog").transform;
        DDtarg = DDobj.FindChild("body").FindChild("recieveSpot").transform;
        sprite = myTransform.FindChild("TeamMate_s").transform;
        animatorScript = sprite.GetComponent(typeof(PackedSprite)) as PackedSprite;
        catchAnim = animatorScript.GetAnim("Catch");
	}

	// Update is called once per frame
    public new virtual void FixedUpdate () {

        updateStep = Time.time; 
        doSlerp = false;
        // The state moves from recieving to holding to either the hoop and waiting, or passing and
        // then finishPass and waiting. BLOCKED is only entered from waiting.
        switch (curState) // recieving, holding, throwing, fake1, fake2
        {
            case "recieving":
                doSlerp = true;
                break;
            case "holding":
                //since we "hold" buy Slerping along with the ball, the update mechanic is broken
                //so basically we're here so that the user can fake and get to the final slerp
                //then we can switch over to the point of no retreat :) 
                tmpZdif = CurTarget.position.z - myTransform.position.z;
                // Once the receive spot passes the teammate in z, the play commits to either the
                // shot or the pass.
                if (tmpZdif < 0)
                {
                    StartTime = Time.time;
                    if (HoopTarget != null)
                    {
                        //OldAssHoopCrap
                        curState = "waiting";
                        int lRotVal = 0;
                        // The sprite is rotated 180 when the hoop is to the right.
                        if (HoopTarget.position.x > 0) lRotVal = 180;
                        static_variables.BttnCtrlScrpt.setSpriteRotation2(lRotVal);
                        DDobj.SendMessage("setCharacterActive", false);
                        static_variables.ShotsMade++;
                        HoopTarget.gameObject.SendMessage("TakeBall", InterActiveBall);
                    }
                    else
                    {
                        //planne update for passing animation
                        curState = "passing";
                    }

                    Opponent.SendMessage("deactivate", true);
                }
                break;
            case "passing":
                doSlerp = true;

                break;
            case "finishPass":
                //for toggeling off CAtch animation etc
                DDobj.SendMessage("setCharacterActive", true);
                static_variables.BttnCtrlScrpt.setPlayerRecieve();
                curState = "waiting";
                break;

            case "waiting":
                //do nothing because this is the default for wehn we first make this object
                break;

            case "BLOCKED":
                 //just slerp  down because the ball is now LOOSE
                 Vector3 TargetPos = new Vector3(Opponent.position.x, myTransform.position.y, myTransform.position.z);
                myTransform.position = Vector3.Slerp(myTransform.position, TargetPos, 0.2f);
                break;

            default:
                //do nothing

                break;

        }


        //SLERPtimeaboutit
        if (doSlerp)
        {
            // The lerp factor grows with the time spent in the state, for example 0.5+0.5 s = 1.0,
            // after which the ball snaps onto the target.
            timeToSlerp = static_variables.gSpeed + (updateStep - StartTime);
            InterActiveBall.position = Vector3.Lerp(InterActiveBall.position, CurTarget.position, timeToSlerp);
            // A state only advances once the ball is within 0.1 of the target in x.
            if (InterActiveBall.position.x > CurTarget.position.x -0.1f && InterActiveBall.position.x < CurTarget.position.x + 0.1f )
            {
                if (curState == "recieving")
                {
                    curState = "holding";
                    CurTarget = DDtarg;
                    // The points for a pass are given once, when the catch completes.
                    scoreUp();
                }
                if (curState == "passing")
                {
                    curState = "finishPass";
                }
            }
        }

	}

    /// <summary>
    /// The pass reward is scaled by passMulti: with the defaults that is 600 points and 5 bones.
    /// </summary>
    void scoreUp()
    {
        static_variables.PassesMade++;
        int passVal = static_variables.passValue;
        int passB = static_variables.PassBones;
        passB *= static_variables.passMulti;
        passVal *= static_variables.passMulti;
        static_variables.sBones += passB;
        static_variables.sScore += passVal;
    }


    public virtual void activate() {
        sprite.renderer.enabled = true;
    }

    public virtual void deActivate() {
        // Only an idle teammate can be blocked, so a pass already in progress is never
        // interrupted.
        if (curState == "waiting")
        {
            curState = "BLOCKED";
            Collider tmpCol = myTransform.FindChild("Pass_spot").collider;
            tmpCol.isTrigger = false;
            tmpCol.enabled = false;
        }
    }

    public virtual void setState(string inState) {
        Debug.Log(inState);
        //set things up timewise so we can do SLERP to actual location
        StartTime = Time.time;
        curState = inState;

        //and there are those things that happen at the START of a state...
        doInitial();

    }

    void doInitial()
    {

        switch (curState)
        {
            case "recieving":
                Opponent.SendMessage("setTarget", InterActiveBall);
                // The ball is parented to the teammate, so it moves along with them while it
                // travels to PassTarget.
                InterActiveBall.parent = myTransform;
                CurTarget = myTransform.FindChild("PassTarget").transform;
                animatorScript.PlayAnim(catchAnim);
                break;

            case "passing":
            case "waiting":
            default:
                //do nothing
                break;

        }


    }

    public virtual void setOpponent(GameObject inObject) {
        Opponent = inObject.transform;
    }
    public virtual void setHoop(GameObject inObject) {
        HoopTarget = inObject.transform.FindChild("Shoot_spot").transform;
    }
    public virtual void setHoop(bool inBool) {

    }


}
