/*
 * Animates a missed shot. TakeBall parents the ball here, picks the left or right target set from
 * the character's x position, and records a camera rotation aimed at the first point. After a 0.25
 * second delay, FixedUpdate slerps the ball and camera toward the current target each physics
 * step. Once the ball is within 0.1 of a target on x and y, it moves on from P_0 to P_1, then
 * returns to the character's receive spot while the camera turns back. Finally, resetDD restores
 * the moved point and hands control back to the character.
 */
using System;
using UnityEngine;
[Serializable]
public class miss_shot_ctrl : MonoBehaviour
{
	private Transform TargetPT;
	private Transform TargetSide;
	private Transform BallObj;
	private bool shotActive;
	private float StartTime;
	private float StartDelay;
	private Vector3 StartPT;
	private Quaternion CameraTargetRot;
	private Quaternion CameraDefaultRot;
	private Transform Character;
	private Transform CharacterS;
	private Transform CharacterS2;
	private Transform myTransform;
	private float updateStep;
	private bool DoSlerp;
	private float timeToSlerp;
	private Transform tmpTRANS;
	private Vector3 oldPT;
	public miss_shot_ctrl()
	{
	}
	public virtual void Start()
	{
		myTransform = transform;
		Character = GameObject.Find("DunkDog").transform;
		CharacterS = Character.FindChild("body").transform;
		CharacterS2 = Character.FindChild("head").transform;
	}
	public virtual void FixedUpdate()
	{
		if (!shotActive)
		{
			return;
		}
		if (Time.time < StartDelay)
		{
			return;
		}
		updateStep = Time.time;
		DoSlerp = false;
		// The slerp continues while the ball is more than 0.1 from the target on x or y; z is not
		// checked.
		if (BallObj.position.x < TargetPT.position.x - 0.1f || BallObj.position.x > TargetPT.position.x + 0.1f)
		{
			DoSlerp = true;
		}
		if (BallObj.position.y < TargetPT.position.y - 0.1f || BallObj.position.y > TargetPT.position.y + 0.1f)
		{
			DoSlerp = true;
		}
		if (DoSlerp)
		{
			// The factor grows with seconds since the current leg began, plus gSpeed. For example,
			// gSpeed 0.05 and 0.2 s elapsed give 0.25, and Slerp clamps anything of 1 or more to
			// the target itself.
			timeToSlerp = static_variables.gSpeed + (updateStep - StartTime);
			BallObj.position = Vector3.Slerp(BallObj.position, TargetPT.position, timeToSlerp);
			Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation, CameraTargetRot, timeToSlerp);
		}
		else
		{
			tmpTRANS = TargetSide.FindChild("P_1").transform;
			// The points are matched by name, so this is true only once the current target is the
			// P_1 point.
			if (tmpTRANS.name == TargetPT.name)
			{
				// P_1 was moved onto StartPT for the return leg, so an equal position means the
				// ball is back at the character.
				if (TargetPT.position == StartPT)
				{
					resetDD();
				}
				else
				{
					StartTime = Time.time;
					oldPT = TargetPT.position;
					// The P_1 transform itself becomes the return target; oldPT keeps its position
					// so resetDD can put it back.
					TargetPT.position = StartPT;
					CameraTargetRot = CameraDefaultRot;
				}
			}
			else
			{
				StartTime = Time.time;
				TargetPT = TargetSide.FindChild("P_1").transform;
			}
		}
	}
	private void resetDD()
	{
		Debug.Log("DD has ball again");
		shotActive = false;
		tmpTRANS = null;
		// Puts P_1 back where it was before the return leg moved it.
		TargetPT.position = oldPT;
		Character.SendMessage("setCharacterActive", true);
	}
	public virtual void TakeBall(Transform inTrans)
	{
		BallObj = inTrans;
		BallObj.parent = myTransform;
		StartPT = Character.FindChild("body").FindChild("recieveSpot").transform.position;
		// With int bounds the maximum is excluded, so rndSide is 0 or 1; it matters only when the
		// character is at exactly x 0.
		int rndSide = UnityEngine.Random.Range(0,2);
		if (Character.position.x >= 0)
		{
			if (Character.position.x > 0)
			{
				TargetSide = myTransform.FindChild("right_targs").transform;
			}
			else if (rndSide == 0)
			{
				TargetSide = myTransform.FindChild("right_targs").transform;
			}
			else
			{
				TargetSide = myTransform.FindChild("left_targs").transform;
			}
		}
		else
		{
			TargetSide = myTransform.FindChild("left_targs").transform;
		}
		TargetPT = TargetSide.FindChild("P_0").transform;
		SetSpriteRotation();
		StartDelay = Time.time + 0.25f;
		CameraDefaultRot = Camera.main.transform.rotation;
		// LookAt is applied only to capture the aimed rotation; the camera is set back at once so
		// FixedUpdate can slerp toward it.
		Camera.main.transform.LookAt(TargetPT);
		CameraTargetRot = Camera.main.transform.rotation;
		Camera.main.transform.rotation = CameraDefaultRot;
		StartTime = Time.time;
		shotActive = true;
	}
	private void SetSpriteRotation()
	{
		Transform tmp = TargetPT;
		// Both sprite parts turn 180 degrees on y when the target lies right of x 0.
		if (tmp.position.x <= 0)
		{
			CharacterS.eulerAngles = new Vector3(0, 0, 0);
			CharacterS2.eulerAngles = new Vector3(0, 0, 0);
		}
		else
		{
			CharacterS.eulerAngles = new Vector3(0, 180, 0);
			CharacterS2.eulerAngles = new Vector3(0, 180, 0);
		}
	}
	public virtual void Main()
	{
	}
}
