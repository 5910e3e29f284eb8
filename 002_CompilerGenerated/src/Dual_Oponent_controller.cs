/*
 * Drives an opponent that strafes across static_variables.Lanes while the target character is
 * active, and destroys itself once the target is more than 4 units past it in z. Each second it
 * redraws its direction and a speed from the range for the current difficulty. A static opponent
 * is instead dropped once onto a random inner lane and stays still. ScoreUP credits a score only
 * once per opponent.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Dual_Oponent_controller : MonoBehaviour 
{
	public Transform Target;

	private bool Active = true;

	/// <summary>
	/// Index into static_variables.Lanes. Moves keep it between 1 and Lanes.length - 2.
	/// </summary>
	private int LanePointer = 4;

	private bool DoingSlerp;

	public bool StaticB;

	private Transform myTransform;

	private Character_controller characterScript;

	private int rndDirection;

	private float speedMod = 0.1f;

	private float tmpDist;

	private Vector3 TargetPos;

	private GameObject tmpLane;

	private bool tmpActive;

	private bool ScoreAdded;

	private float speedMODtime;

	public virtual void Start()
	{
		myTransform = transform;
		if ( StaticB )
		{
			Active = false;
		}
		if ( Target == null )
		{
			Target = ( ( Transform )( GameObject.Find("DunkDog").transform ) );
		}
		characterScript = ( object )Target.GetComponent("Character_controller") as Character_controller;
		// Range(0, 2) draws index 0 or 1, so the direction is +1 or -1.
		rndDirection = (new int[] {1, - 1, - 1})[UnityEngine.Random.Range(0, 2)];
	}

	public virtual void FixedUpdate()
	{
		tmpDist = Target.position.z - myTransform.position.z;
		if ( !(tmpDist <= 4) )
		{
			static_variables.DestroyGO(gameObject);
		}
		tmpActive = characterScript.CharacterActive;
		if ( !(Time.time < speedMODtime) )
		{
			// The row is chosen by CurrentDiffLVL, 0 to 2, and holds the minimum and maximum
			// speed. Level 2 moves 0.15 to 0.35 units per fixed step.
			var IO_Array = ( ( UnityScript.Lang.Array )( ( new float[][] {new float[]
				{
					(0.1f),
					(0.1f)
				},new float[]
				{
					(0.1f),
					(0.25f)
				},new float[]
				{
					(0.15f),
					(0.35f)
				}})[static_variables.CurrentDiffLVL] ) );			
			speedMod = UnityEngine.Random.Range(UnityBuiltins.parseFloat(IO_Array[0] + (string.Empty)), UnityBuiltins.parseFloat(IO_Array[1] + (string.Empty)));
			speedMODtime = Time.time + 1;
			rndDirection = (new int[] {1, - 1, - 1})[UnityEngine.Random.Range(0, 2)];
		}
		if ( Active )
		{
			if ( tmpActive )
			{
				if ( !DoingSlerp )
				{
					// Steps one lane per move and reverses at either edge lane, so the opponent
					// sweeps back and forth.
					LanePointer += rndDirection;
					if ( LanePointer < 1 )
					{
						LanePointer = 1;
						rndDirection = 1;
					}
					if ( LanePointer > static_variables.Lanes.length - 2 )
					{
						LanePointer = static_variables.Lanes.length - 2;
						rndDirection = - 1;
					}
					DoingSlerp = true;
				}
				tmpLane = ( ( GameObject )( static_variables.Lanes[LanePointer] ) );
				TargetPos = new Vector3(tmpLane.transform.position.x, myTransform.position.y, myTransform.position.z);
				var tmpPos_ = myTransform.position;
				tmpPos_.x = tmpPos_.x + (rndDirection * speedMod);
				myTransform.position = tmpPos_;
				// The move ends once x crosses the target lane's x in the direction of travel. The
				// next fixed step then picks the next lane.
				if ( rndDirection < 0 && myTransform.position.x - TargetPos.x < 0 || rndDirection > 0 && !(myTransform.position.x - TargetPos.x <= 0) )
				{
					DoingSlerp = false;
				}
			}
		}
		else if ( StaticB )
		{
			// Range excludes its top value, so the lane is 1 to length - 2. Clearing StaticB makes
			// this branch run only once.
			int n = UnityEngine.Random.Range(1, static_variables.Lanes.length - 1);
			LanePointer = n;
			StaticB = false;
			tmpLane = ( ( GameObject )( static_variables.Lanes[LanePointer] ) );
			TargetPos = new Vector3(tmpLane.transform.position.x, myTransform.position.y, myTransform.position.z);
			myTransform.position = TargetPos;
		}
	}

	public virtual void deactivate()
	{
		Active = false;
	}

	public virtual void setTarget( Transform inTarget )
	{
		Target = inTarget;
	}

	public virtual void setStaticB( bool inBool )
	{
		StaticB = inBool;
		if ( inBool )
		{
			Active = false;
		}
		else
		{
			Active = true;
		}
	}

	public virtual void ScoreUP()
	{
		if ( !ScoreAdded )
		{
			ScoreAdded = true;
			// Still opponents add splitDefValS and moving ones add splitDefValL.
			if ( !Active )
			{
				static_variables.sScore += static_variables.splitDefValS;
			}
			else
			{
				static_variables.sScore += static_variables.splitDefValL;
			}
		}
	}

	public virtual void Main()
	{
	}
}
