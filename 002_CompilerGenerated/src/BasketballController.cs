/*
 * Runs a player character forward toward a hoop, with sideways input from keys or tilt, jumps, a
 * two-phase dunk, opponent collisions and pickups, and handing the ball off on a shot or pass.
 * FixedUpdate does the work each step: it places the camera, reads input, pushes the character
 * along z, then runs a stepping block. That block raises CurYplane by TargetYinc up to
 * TargetYplane, lowers it again and resets the jump on landing. The public perform and set methods
 * only set targets and flags that FixedUpdate reads. Start must run first, since it fills the lane
 * list and caches stageParent and PrimaryHoop.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BasketballController : MonoBehaviour {
	
	public Transform MainCamera;
	public Transform Bumper_trailer;
	public Transform CameraTarget;
	public Transform InteractiveBall;
	public Transform Character;
	public Transform Shadow;
	public bool CharacterActive;
	
	/// <summary>
	/// Starts at 4; performDunkP1 resets it to 4 to pick the dunk lane, and performFancyFootwork
	/// uses 4 to choose the side.
	/// </summary>
	private int 			LanePointer 	= 4;
	private Array			Distractors 	= new Array();
	private bool 			KeyDown			= false;
	private float 			TargetYplane		= 0;
	private float			TargetYinc			= 0;
	private float 			CurYplane			= 0;
	private float 			TargetXplane		= 0;
	private float			TargetXinc			= 0;
	/// <summary>
	/// 1000 means no sideways glide is running; FixedUpdate checks for it before starting a glide
	/// and puts it back on landing.
	/// </summary>
	private float 			CurXplane		= 1000;
	private bool			reachedPinacle	  = false;
	private float 			StartTime		= 0;
	private bool 			dunked			= false;
	private bool 			doingFootwork	= false;
	private bool 			altDunkRange    = false;
	/// <summary>
	/// Divides tmpFrameRate into the extra forward step, so a larger value gives a smaller step; it
	/// grows by 200 on each step that KeyDown stays set.
	/// </summary>
	public int 				speedDiv 		= 300;
	private Transform 		stageParent;
	private bool 			FoulImmune		  = false;
	private Transform 		PrimaryHoop;
	private Transform 		CurrentOponent;
	private Array			fancyLanes = new Array();
	private bool 			CameraFollow = false;
	private GameObject		tmpLane;
	/// <summary>
	/// Read once when the component is created, so later changes to CurrentFrameRate do not reach
	/// it.
	/// </summary>
	private float			tmpFrameRate = static_variables.CurrentFrameRate;
	private float			updateStep;
	private float			h;
	private Vector3			dir;
	private float			tmpMoveSpeed;
	private Vector3			targetPosition;
	private Vector3			startPosition;
	private bool			DoSlerp;
	private bool			DoCurveSlerp;
	private float			timeToSlerp;
	private int				tmpP;
	/// <summary>
	/// Base z step per FixedUpdate: 0.18 while KeyDown is set, 0 after a dunk (and it stays 0
	/// there), and back to 0.36 once TargetYinc is 0.
	/// </summary>
	private float			defSpeedInc = 0.36f;
	
	public void Start () {
		static_variables.Lanes = GameObject.FindGameObjectsWithTag("Lane");
		static_variables.Lanes = static_variables.sortLanes(static_variables.Lanes);
		static_variables.Bumpers = GameObject.FindGameObjectsWithTag("bumper");
		Distractors = GameObject.FindGameObjectsWithTag("dParticles"); 
		stageParent = Character.parent;
		MainCamera.LookAt(Character.FindChild("focalPoint").transform);
		PrimaryHoop = GameObject.Find("Hoop_end").transform;
	}

	/// <summary>
	/// Trace with 3 and 1.5: CurYplane is seeded to 1.5, climbs to 3, then the peak is flagged and
	/// it drops 1.5 per step to 0, where the landing reset runs.
	/// </summary>
	public void performJump () {
		TargetYplane 	= 3f;
		TargetYinc   	= 1.5f;
		static_variables.setBumpers(true);
	}
	
	/// <summary>
	/// Climbs 2.5, 5, 7.5 and then hovers, because descent at a 7.5 target only happens once
	/// performDunkP2 sets dunked. Off-centre, the glide to lane 4 is split into thirds, e.g. x=3
	/// toward 0 gives -1 per step.
	/// </summary>
	public void performDunkP1 () {
		CameraFollow	= true;
		static_variables.setBumpers(true);
		static_variables.sScore += 10000;
		speedDiv		= 600;
		static_variables.CurrentFrameRate = static_variables.DefaultFrameRate;
		TargetYinc 		= 2.5f;
		TargetYplane 	= 7.5f;
		if (Character.position.x != 0) {
			LanePointer			= 4;
			tmpLane 			= static_variables.Lanes[LanePointer] as GameObject;
			TargetXplane 		= tmpLane.transform.position.x;
			TargetXinc 			= (TargetXplane - Character.position.x) / 3;
			Debug.Log("TargetXinc:" + TargetXinc + ", TargetXplane:" + TargetXplane);
		}
	}
	
	public void performDunkP2 () {
		static_variables.sScore += 100000;
		dunked 			= true;
		Transform particle = PrimaryHoop.FindChild("Particle System").transform;
		particle.particleSystem.Play();
	}
	
	/// <summary>
	/// The unbraced outer if guards the inner one: the run ends with "Redo" only when not dunked
	/// and either inSky is true or the target is below a dunk's 7.5.
	/// </summary>
	public void performDunkMiss (bool inSky) {
		if (TargetYplane < 2.5f || inSky)
		if (!dunked) {
			CharacterActive = false;
			MainCamera.SendMessage("setDisplay", "Redo");
		}
	}
	
	public void Update () {
		
	}
	
	public void FixedUpdate () {
		// While CameraFollow is set the camera also matches the character's height; otherwise it
		// keeps its own y.
		if (CameraFollow)
			MainCamera.position = new Vector3(Character.position.x, Character.position.y, Character.position.z - 4.1f);
		else 
			MainCamera.position = new Vector3(Character.position.x, MainCamera.position.y, Character.position.z - 4.1f);
		Bumper_trailer.position = new Vector3(Bumper_trailer.position.x, 1.75f , MainCamera.position.z);
		if (CharacterActive) {
			MainCamera.LookAt(Character.FindChild("focalPoint").transform);
			MainCamera.SendMessage("setTimeStart");
			updateStep 		= Time.time;
			h					= Input.GetAxisRaw("Horizontal");
			
			// Tilt uses acceleration.y as the sideways value and replaces the key axis only beyond
			// a 0.15 dead zone.
			if ( Mathf.Abs(Input.acceleration.x) > 0 ) {
				dir 			  = Vector3.zero;
				dir.x 			  = Input.acceleration.y;
				if (dir.sqrMagnitude > 1) dir.Normalize();
				if (Mathf.Abs(dir.x) > 0.15f) h = dir.x;
			}

			// During a jump, sideways input is dropped and KeyDown held, so no lane step happens
			// mid-air.
			if ( TargetYinc > 0 ) {
				if (CurYplane == 0)	CurYplane = TargetYinc;
				KeyDown = true;
				Shadow.renderer.enabled = false;
				h = 0;
			}
			// A lane step needs KeyDown clear; the line below then sets it, so one press gives one
			// step until the stepping block clears it.
			if ( h > 0 && !KeyDown) {
				moveLane(1);
			} 
			if ( h < 0 && !KeyDown) {
				moveLane(-1);
			} 
			if ( Mathf.Abs(h) > 0 ) KeyDown = true;
			if (KeyDown) {
				altDunkRange = false;
				if (defSpeedInc != 0) defSpeedInc = 0.18f;
				speedDiv += 200;
			}
			// For example, a frame rate of 60 with speedDiv 300 adds 0.2 to z on top of
			// defSpeedInc.
			tmpMoveSpeed	= tmpFrameRate / speedDiv;
			if (dunked) {
				tmpMoveSpeed = 0;
				defSpeedInc = 0;
			}
			Character.position = new Vector3(Character.position.x, Character.position.y, Character.position.z + defSpeedInc + tmpMoveSpeed);
			
			// Height comes from CurYplane, so it is only written to the character when KeyDown
			// makes DoSlerp true.
			targetPosition = new Vector3(Character.position.x + h * 0.24f, CurYplane, Character.position.z);
				
			if (TargetXinc != 0 ) {
				// The first glide step moves the character directly and seeds CurXplane from its
				// x.
				if ( CurXplane == 1000) {
					CurXplane = Character.position.x + TargetXinc;
					Vector3 tmpPosition = Character.position;
					tmpPosition.x = CurXplane;
					Character.position = tmpPosition;
				} 
				targetPosition.x = CurXplane; 
			}
			DoSlerp = false;
			
			if (Character.position.y == 0) 
				if (Shadow.renderer.enabled == false) Shadow.renderer.enabled = true;
			if (KeyDown)
				DoSlerp = true;

			if (DoSlerp) {
				Character.position = targetPosition;
			}
			// The step runs after a move too, so a jump climbs, falls and clears KeyDown.
			{
				StartTime = 0;
				if (CurYplane >= TargetYplane && TargetYplane != 0) reachedPinacle = true;
				if (CurXplane != TargetXplane && !reachedPinacle) CurXplane += TargetXinc;
				if (CurYplane > 0 && CurYplane < TargetYplane && !reachedPinacle) 
					CurYplane += TargetYinc;
				else if (reachedPinacle) {
					TargetXinc = 0;
					CurXplane = TargetXplane;
					// Normal jumps always come back down; a dunk jump only does so after the dunk
					// lands.
					if (dunked || TargetYplane < 7.5f) CurYplane -= TargetYinc;
				}
				if (dunked) CameraFollow = false;
				// Landing: clear all jump targets and put the 1000 marker back so a new jump or
				// glide can start.
				if (CurYplane == 0 && TargetYinc > 0) {
					Character.position = targetPosition;
					TargetYplane = 0;
					CurYplane = 0;
					TargetYinc = 0;
					CurXplane = 1000;
					reachedPinacle = false;
				} else {
					// Away from the peak KeyDown is cleared every step, which lets input move
					// again.
					if (!reachedPinacle) KeyDown = false;
				}	
				if (dunked && !KeyDown) {
					CharacterActive = false;
					static_variables.CurrentLevel++;
					MainCamera.SendMessage("setDisplay", "EndRound");
				}
				// One entry left means footwork is done; this clears its flags and restores the
				// bumpers.
				if (fancyLanes.length == 1) {
					fancyLanes = new Array();
					KeyDown = false;
					reachedPinacle = false;
					doingFootwork = false;
					static_variables.setBumpers(true);
				}
				// Once the character passes the opponent in z, only the second lane is kept, so
				// the check above ends footwork on the next step.
				if (fancyLanes.length == 2)
					if (Character.position.z >= CurrentOponent.position.z ){ 
						tmpP = int.Parse(fancyLanes[1] + "");
						fancyLanes = new int[] { tmpP };
					}
				if (TargetYinc == 0) {
					speedDiv = static_variables.DefaultSpeed;
					defSpeedInc = 0.36f;
				}
			}
		}
	}
	
	/// <summary>
	/// Clamps to 0..Lanes.length-1; from 0 a -1 step stays at 0. tmpP keeps the previous value.
	/// </summary>
	private void moveLane (int inDir) {
		tmpP = LanePointer;
		LanePointer += inDir;
		if (LanePointer < 0 ) LanePointer = 0;
		if (LanePointer > static_variables.Lanes.length -1 ) LanePointer = static_variables.Lanes.length -1;
	}
	
	public void setCharacterActive (bool inBool) {
		static_variables.CurrentFrameRate = static_variables.DefaultFrameRate;
		speedDiv = static_variables.DefaultSpeed;
		Character.parent = stageParent;
		CharacterActive = inBool;
		InteractiveBall.position = new Vector3(Character.position.x,Character.position.y, Character.position.z + 0.8f);
		InteractiveBall.parent = Character;
		Shadow.renderer.enabled = true;
		static_variables.setBumpers(true);
	}
	
	/// <summary>
	/// Setting reachedPinacle and KeyDown blocks climbing and lane input. The side lane is +1 below
	/// lane 4, otherwise -1.
	/// </summary>
	public void performFancyFootwork () {
		CurrentOponent.SendMessage("deactivate", true);
		static_variables.CurrentFrameRate = static_variables.DefaultFrameRate;
		speedDiv = static_variables.DefaultSpeed;
		static_variables.sScore += 100;
		reachedPinacle = true;
		KeyDown = true;
		doingFootwork = true;
		tmpP = LanePointer-1;
		if (LanePointer < 4) tmpP = LanePointer+1;
		fancyLanes = new int[] { tmpP, LanePointer };
	}
	
	public void setOponent(Transform inTrans) {
		CurrentOponent  = inTrans;
	}
	
	public void OnTriggerEnter (Collider other) {
		if (other.tag == "Shoot") {
			altDunkRange = true;
		}
		// Hits during footwork are ignored; otherwise, without immunity, they cost 600 points,
		// floored at 0.
		if (other.tag == "Oponent" && !doingFootwork) {
			if (!FoulImmune) {
				Debug.Log("FOUL");
				static_variables.sScore -= 600;
				if (static_variables.sScore < 0) static_variables.sScore = 0;
				MainCamera.SendMessage("incFouls");
			}
			other.transform.SendMessage("deactivate", false);
			reachedPinacle = true;
			KeyDown = true;
		}
		if (other.gameObject.layer == 8) {
			other.transform.SendMessage("PickedUp");
		}
		if (other.tag == "Score_up") static_variables.sScore += 1500;
	}
	/// <summary>
	/// Any exit clears dunk range, whatever the tag.
	/// </summary>
	public void OnTriggerExit (Collider other) {
		if (other.tag == "Oponent") reachedPinacle = false;
		altDunkRange = false;
	}
	
	public void SetInDunkRange () {
		altDunkRange = true;
	}
	
	public void ShootBasket () {
		CharacterActive = false;
		// Dunk range, set by a "Shoot" trigger or SetInDunkRange, chooses a dunk over a free
		// throw.
		if (altDunkRange){
			Debug.Log("do dunk");
			altDunkRange = false;
			Shadow.renderer.enabled = false;
			static_variables.CurrentInteractiveS.gameObject.SendMessage("TakeDunker", Character);
		} else {
			Debug.Log("free throw");
			static_variables.CurrentInteractiveS.gameObject.SendMessage("TakeBall", InteractiveBall);
		}
	}
	
	public void PassBall () {
		Debug.Log("pass to teammate");
		static_variables.CurrentFrameRate = static_variables.DefaultFrameRate;
		static_variables.CurrentInteractiveP.parent.gameObject.SendMessage("setState", "recieving");
	}
	
	public void setFoulImmune () {
		Debug.Log("set foul immune");
		FoulImmune = true;
	}
}
