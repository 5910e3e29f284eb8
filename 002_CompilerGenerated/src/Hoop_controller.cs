/*
 * Runs a basketball hoop: it takes a ball, moves it along shot and landing points, scores the hit
 * and gives control back to the DunkDog object. TakeBall (or TakeDunker for dunks) picks the first
 * target, and FixedUpdate then interpolates the ball and the main camera toward it. When the ball
 * arrives, FixedUpdate works out which point it reached and picks the next one, calling DoShotHit
 * at the hoop and resetDD at the end. Between shots it removes the parent object once DunkDog has
 * passed it by 22 units. It also resizes the shot and dunk indicators whenever the global
 * distances change.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class Hoop_controller : MonoBehaviour
{
	/// <summary>
	/// Holds the shot point transforms collected in Start. TakeBall uses them to find the point
	/// nearest the ball.
	/// </summary>
	private UnityScript.Lang.Array ShotSpot = new UnityScript.Lang.Array(3);
	private Transform TargetPT;
	private Transform BallObj;
	private bool isDunker;
	private bool shotActive;
	private float StartTime;
	private float StartDelay;
	/// <summary>
	/// The position of DunkDog's receive spot when the shot began, which is where the ball goes
	/// back to.
	/// </summary>
	private Vector3 StartPT;
	private Quaternion CameraTargetRot;
	private Quaternion CameraDefaultRot;
	private Transform DDobj;
	private Transform MainParticle;
	private Transform myTransform;
	public Transform BoneT;
	private Transform tmpTRANS;
	/// <summary>
	/// The last distances applied to the indicators. FixedUpdate compares them with the globals to
	/// get the change to apply.
	/// </summary>
	private int curShotDist = 1;
	private int curDunkDist = 1;
	public Transform ShotInd;
	public Transform DunkInd;
	private float updateStep;
	private bool DoSlerp;
	private float timeToSlerp;
	private float tmpDist;
	private float holdDist;
	private float speedMod;
	
	public virtual void  Start (  )
	{
		myTransform = transform;
		for ( int iRPTR = 1; iRPTR <= ShotSpot.length; iRPTR++ )
		{
			// Looks up each child named P_ followed by the 1-based slot number under ShotPoints.
			tmpTRANS = ( ( Transform ) ( ( Component ) ( ( Component ) myTransform.FindChild( "ShotPoints" ) ).transform.FindChild( RuntimeServices.op_Addition( "P_" , iRPTR ) ) ).transform );
			ShotSpot[ ( iRPTR - 1 ) ] = ( ( object ) tmpTRANS );
		}
		DDobj = GameObject.Find( "DunkDog" ).transform;
		MainParticle = myTransform.FindChild( "Particle System" );
		curShotDist = static_variables.shotDist;
		curDunkDist = static_variables.dunkDist;
		// At a difficulty above 0 the dunk and shot zone planes are hidden from the start.
		if ( static_variables.CurrentDiffLVL > 0 )
		{
			( ( Component ) DunkInd.FindChild( "dunk_Plane" ) ).renderer.enabled = false;
		}
		if ( static_variables.CurrentDiffLVL > 0 )
		{
			( ( Component ) ShotInd.FindChild( "shot_Plane" ) ).renderer.enabled = false;
		}
	}
	
	public virtual void  FixedUpdate (  )
	{
		// StartDelay holds the ball in place at the start of a shot and after a dunk scores. While
		// waiting, the else branch below runs instead.
		if ( shotActive && Time.time >= StartDelay )
		{
			updateStep = Time.time;
			DoSlerp = false;
			// Only X and Y are checked, so the ball counts as arrived once it is within 0.1 of the
			// target on both axes, whatever its Z.
			if ( ( BallObj.position.x < TargetPT.position.x - 0.1f || BallObj.position.x > TargetPT.position.x + 0.1f ) )
			{
				DoSlerp = true;
			}
			if ( ( BallObj.position.y < TargetPT.position.y - 0.1f || BallObj.position.y > TargetPT.position.y + 0.1f ) )
			{
				DoSlerp = true;
			}
			if ( DoSlerp )
			{
				// The fraction is the global speed less speedMod, plus the time since the current
				// leg began. For example, gSpeed 0.5 on a dunk (speedMod 0.4) starts at 0.1 and
				// grows each step until it passes 1.
				timeToSlerp = ( ( static_variables.gSpeed - speedMod ) + ( updateStep - StartTime ) );
				BallObj.position = Vector3.Slerp( BallObj.position , TargetPT.position , timeToSlerp );
				( ( Component ) Camera.main ).transform.rotation = Quaternion.Slerp( ( ( Component ) Camera.main ).transform.rotation , CameraTargetRot , timeToSlerp );
			}
			else
			{
				// Dunk sequence: DunkP scores once, then after 0.15 s the target becomes LandP,
				// and reaching LandP hands the ball back.
				if ( isDunker )
				{
					tmpTRANS = ( ( Transform ) ( ( Component ) ( ( Component ) myTransform.FindChild( "ShotPoints" ) ).transform.FindChild( "LandP" ) ).transform );
					if ( tmpTRANS.position == TargetPT.position )
					{
						resetDD();
					}
					else
					{
						// StartDelay is 0 for a dunk, because TakeBall clears it on that path, so a
						// dunk scores once here.
						if ( StartDelay == 0 )
						{
							StartDelay = ( Time.time + 0.15f );
							DoShotHit( 1 );
						}
						if ( Time.time > StartDelay )
						{
							CameraTargetRot = CameraDefaultRot;
							TargetPT = ( ( Transform ) ( ( Component ) ( ( Component ) myTransform.FindChild( "ShotPoints" ) ).transform.FindChild( "LandP" ) ).transform );
						}
					}
				}
				else
				{
					// Shot sequence: the nearest shot point, then HoopP (which scores), then
					// LandP, then StartPT. Each point is recognised by comparing positions.
					tmpTRANS = ( ( Transform ) ( ( Component ) ( ( Component ) myTransform.FindChild( "ShotPoints" ) ).transform.FindChild( "HoopP" ) ).transform );
					if ( tmpTRANS.position == TargetPT.position )
					{
						DoShotHit( 0 );
						TargetPT = ( ( Transform ) ( ( Component ) ( ( Component ) myTransform.FindChild( "ShotPoints" ) ).transform.FindChild( "LandP" ) ).transform );
					}
					else
					{
						tmpTRANS = ( ( Transform ) ( ( Component ) ( ( Component ) myTransform.FindChild( "ShotPoints" ) ).transform.FindChild( "LandP" ) ).transform );
						if ( tmpTRANS.position == TargetPT.position )
						{
							if ( TargetPT.position == StartPT )
							{
								resetDD();
							}
							// This moves the LandP child itself onto StartPT. On the next arrival
							// LandP equals StartPT, and the ball is handed back.
							TargetPT.position = StartPT;
							CameraTargetRot = CameraDefaultRot;
						}
						else
						{
							TargetPT = ( ( Transform ) ( ( Component ) ( ( Component ) myTransform.FindChild( "ShotPoints" ) ).transform.FindChild( "HoopP" ) ).transform );
						}
					}
				}
				// Restarts the interpolation clock for the next leg.
				StartTime = Time.time;
			}
		}
		else
		{
			// Removes the whole parent object once DunkDog is more than 22 units past it along Z.
			tmpDist = ( DDobj.position.z - ( ( Component ) myTransform.parent ).transform.position.z );
			if ( tmpDist > 22 )
			{
				static_variables.DestroyGO( ( ( Component ) myTransform.parent ).gameObject );
			}
		}
		float newDistMod;
		Vector3 tmpSCALE;
		float newX;
		Vector3 tmpPOSE;
		if ( curDunkDist != static_variables.dunkDist )
        {
			// The dunk zone grows by the change from the last value, as the shot zone below does.
			newDistMod = ( ( float ) static_variables.dunkDist - curDunkDist );
			// Half the change moves the indicator, so one edge stays fixed while the other grows.
			// For example, going from 1 to 3 widens it by 2 and shifts it by 1.
			newDistMod /= 2f;
			newX = ( DunkInd.localScale.x + ( ( float ) static_variables.dunkDist - curDunkDist ) );
			tmpSCALE = DunkInd.localScale;
			tmpSCALE.x = newX;
			DunkInd.localScale = tmpSCALE;
			newX = ( DunkInd.localPosition.x + newDistMod );
			tmpPOSE = DunkInd.localPosition;
			tmpPOSE.x = newX;
			DunkInd.localPosition = tmpPOSE;
			curDunkDist = static_variables.dunkDist;
		}
		if ( curShotDist != static_variables.shotDist )
		{
			newDistMod = ( ( float ) static_variables.shotDist - curShotDist );
			newDistMod /= 2f;
			newX = ( ShotInd.localScale.x + ( ( float ) static_variables.shotDist - curShotDist ) );
			tmpSCALE = ShotInd.localScale;
			tmpSCALE.x = newX;
			ShotInd.localScale = tmpSCALE;
			newX = ( ShotInd.localPosition.x + newDistMod );
			tmpPOSE = ShotInd.localPosition;
			tmpPOSE.x = newX;
			ShotInd.localPosition = tmpPOSE;
			curShotDist = static_variables.shotDist;
		}
	}
	
	/// <summary>
	/// A dunk (1) scores (shotValue + sDunkValue) × dunkMulti and 2 × dunkMulti pickups. For
	/// example, 10, 5 and 2 give 30 points and 4 pickups. A shot (0) scores shotValue × shotMulti
	/// and shotMulti pickups.
	/// </summary>
	private void  DoShotHit ( int inINT )
	{
		int newValue = static_variables.shotValue;
		int numPickUps = 1;
		MainParticle.particleSystem.Play();
		( ( Component ) DDobj ).SendMessage( "playSwish", inINT );
		if ( inINT == 1 )
		{
			newValue += static_variables.sDunkValue;
			static_variables.ShotsD ++;
			numPickUps ++;
			numPickUps *= static_variables.dunkMulti;
			newValue *= static_variables.dunkMulti;
		}
		else
		{
			static_variables.ShotsS ++;
			numPickUps *= static_variables.shotMulti;
			newValue *= static_variables.shotMulti;
		}
		( ( Component ) BoneT ).SendMessage( "PickedUpAmt" , numPickUps );
		static_variables.sScore += newValue;
	}
	
	private void  resetDD (  )
	{
		Debug.Log( "DD has ball again" );
		shotActive = false;
		( ( Component ) DDobj ).SendMessage( "setCharacterActive" , true );
	}
	
	public virtual void  TakeBall ( Transform inTrans )
	{
		BallObj = inTrans;
		// Parenting the ball to the hoop keeps it with the hoop while the shot plays.
		BallObj.parent = myTransform;
		tmpDist = 0;
		holdDist = 0;
		// A dunk goes straight to DunkP with no delay and a 0.4 lower speed. A StartDelay of 0 is
		// the marker FixedUpdate uses to score the dunk.
		if ( isDunker )
		{
				speedMod = 0.4f;
				StartDelay = 0;
				TargetPT = ( ( Transform ) ( ( Component ) ( ( Component ) myTransform.FindChild( "ShotPoints" ) ).transform.FindChild( "DunkP" ) ).transform );
		}
		else
		{
			speedMod = 0;
			for ( int iR = 0; iR < ShotSpot.length; iR ++ )
			{
				tmpTRANS = ( Transform ) ShotSpot[ iR ];
				tmpDist = Vector3.Distance( tmpTRANS.position , BallObj.position );
				// A holdDist of 0 means no point has been measured yet, so the first shot point is
				// always taken and nearer ones replace it.
				if ( tmpDist < holdDist || holdDist == 0 )
				{
					holdDist = tmpDist;
					TargetPT = tmpTRANS;
					StartPT = DDobj.FindChild( "body" ).FindChild( "recieveSpot" ).transform.position;
				}
			}
			StartDelay = Time.time + 0.25f;
		}
		// Aims the camera at the target only to record that rotation, then puts it back, so
		// FixedUpdate can turn toward it smoothly.
		CameraDefaultRot = ( ( Component ) Camera.main ).transform.rotation;
		( ( Component ) Camera.main ).transform.LookAt( TargetPT );
		CameraTargetRot = ( ( Component ) Camera.main ).transform.rotation;
		( ( Component ) Camera.main ).transform.rotation = CameraDefaultRot;
		StartTime = Time.time;
		shotActive = true;
	}
	
	public virtual void  TakeDunker ( Transform inTrans )
	{
		// Sets the flag before TakeBall so that TakeBall and FixedUpdate follow the dunk path.
		isDunker = true;
		TakeBall( inTrans );
	}
	
	public virtual void  KillNotificationArea (  )
	{
        ( ( Component ) DunkInd.FindChild("dunk_Plane") ).renderer.enabled = false;
        ( ( Component ) ShotInd.FindChild("shot_Plane") ).renderer.enabled = false;
	}
	
	public virtual void  Main (  )
	{
	}
	
	
}
