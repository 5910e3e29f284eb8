/*
 * An on-screen control for the "DunkDog" character. A drag over it runs an action picked by the
 * first letter of the object's name: "F" runs footwork, "B" runs ball actions, "l" moves left and
 * "r" moves right. The footwork or ball action is chosen by a code string given through setCode
 * and setCurCollid. setState, setShortDelay and AddDelayTime disable the button and set
 * disableTime; FixedUpdate re-enables it once that time passes. Texture 0 shows normal, 1 disabled
 * and 2 glowing.
 */
using System;
using UnityEngine;

[Serializable]
public class Button_controller : MonoBehaviour
{
	public bool isActive;
	private bool isGlow;
	private string CurrentCode;
	private Transform curCollider;
	private Transform Character;
	private Transform CharacterS;
	private Transform CharacterS2;
	private Character_controller CharacterCtrl;
	private Transform MainCamera;
	private PackedSprite animatorScript;
	private UVAnimation DribbleAnim;
	private UVAnimation ShootAnim;
	private UVAnimation PassAnim;
	private UVAnimation DunkAnim;
	private UVAnimation FancyAnim;
	private UVAnimation JumpAnim;
	private UVAnimation RunAnim;
	public UVAnimation RecieveAnim;
	public Texture[] textures;
	private float timeDelay;
	private UVAnimation afterDelayAnim;
	private float disableTime;
	private UVAnimation DefaultAnim;
	private float lastFootwork;
	private bool shoot_pass;
	
	public Button_controller()
	{
		CurrentCode = string.Empty;
	}
	
	// Use this for initialization
	public virtual void  Start ()
	{
		// Publishes this instance through a shared static field.
		static_variables.BttnCtrlScrpt = ((Button_controller)transform.GetComponent("Button_controller"));
		Character = GameObject.Find("DunkDog").transform;
		CharacterS = Character.FindChild("body").transform;
		CharacterS2 = Character.FindChild("head").transform;
		CharacterCtrl = ((Character_controller)Character.GetComponent("Character_controller"));
		MainCamera = Camera.main.transform;
		animatorScript = ((PackedSprite)CharacterS.GetComponent(typeof(PackedSprite)));
		DribbleAnim = animatorScript.GetAnim("Dribble");
		PassAnim = animatorScript.GetAnim("Pass");
		DunkAnim = animatorScript.GetAnim("Dunk");
		RunAnim = animatorScript.GetAnim("Run");
		RecieveAnim = animatorScript.GetAnim("Recieve");
		JumpAnim = animatorScript.GetAnim("Jump");
		// Only buttons named with "l" or "r" start active; others wait for setState(true). An
		// empty name would make Substring throw.
		string s = name.Substring(0, 1);
		if (s == "l" || s == "r")
		{
			isActive = true;
		}
	}

	
	public virtual void  FixedUpdate ()
	{
		// A positive timeDelay means an animation is queued. Until it is due, the camera is held
		// in warming-up view. When it is due, it is zeroed so it fires once, then the character is
		// reactivated and afterDelayAnim plays.
		if (timeDelay > 0)
		{
			if (Time.time >= timeDelay)
			{
				timeDelay = 0;
				CharacterCtrl.CharacterActive = true;
				animatorScript.PlayAnim(afterDelayAnim);
			}
			else
			{
				MainCamera.SendMessage("setGameState", GameState.View_WARMINGUP);
			}
		}
		if (disableTime > 0)
		{
			// setState(true) zeroes disableTime, so re-enabling happens once.
			if (Time.time >= disableTime)
			{
				setState(true);
			}
		}
		if (animatorScript.GetCurAnim() == PassAnim || animatorScript.GetCurAnim() == RecieveAnim)
		{
			MainCamera.SendMessage("setGameState", GameState.View_WARMINGUP);
		}
	}
	
	public virtual void  OnMouseDrag ()
	{
		doClickCode();
	}
	
	public virtual void  doClickCode ()
	{
		Button_controller i = this;
		string s = string.Empty;
		if (isActive == true)
		{
			// "Start" is allowed while the character is inactive, since that code is what
			// activates it.
			if (CharacterCtrl.CharacterActive == true || CurrentCode == "Start")
			{
				if (CurrentCode != string.Empty)
				{
					static_variables.setBumpers(false);
				}
				// The collider last passed to setCurCollid is disabled on each accepted press.
				if (curCollider != null)
				{
					curCollider.collider.isTrigger = false;
					curCollider.collider.enabled = false;
				}
				s = name.Substring(0, 1);

				switch (s)
				{
					case "F":
						i.doCurrentFootCode();
						break;
					case "B":
						i.doCurrentBallCode();
						break;
					case "l":
						// -1 moves left and 1 moves right.
						CharacterCtrl.setMoveHit(-1);
						break;
					case "r":
						CharacterCtrl.setMoveHit(1);
						break;
				}
			}
		}
	}
	
	void  doCurrentFootCode ()
	{
		// Cleared so an animation plays only for cases that set one.
		DefaultAnim = null;

		switch (CurrentCode)
		{
			case "Start":
				MainCamera.SendMessage("killTip");
				Character.SendMessage("setCharacterActive", true);
				break;
			case "Jump":
				CharacterCtrl.performJump();
				DefaultAnim = JumpAnim;
				break;
			case "Fancy":
				Debug.Log("Fancy:" + Time.time + " " + lastFootwork);
				int randey;
				// Runs when the footwork cooldown has passed or the character is above 0.05.
				// Random.Range(0, 6) yields 0 to 5, so values 0 to 3 give fancy footwork, a 4-in-6
				// chance. Airborne or inactive forces fancy footwork instead of a jump. Score is
				// added either way.
				if (Time.time > lastFootwork || Character.position.y > 0.05f)
				{
					randey = UnityEngine.Random.Range(0, 6);
					static_variables.sScore += static_variables.fancyValue;
					if (randey < 4 || Character.position.y > 0 || !CharacterCtrl.CharacterActive)
					{
						CharacterCtrl.performFancyFootwork();
						DefaultAnim = FancyAnim;
					}
					else
					{
						CharacterCtrl.performJump();
						DefaultAnim = JumpAnim;
					}
				}
				else
				{
					CharacterCtrl.neutralFootwork();
				}
				break;
			case "StartDunk":
				CharacterCtrl.performDunkP1();
				DefaultAnim = JumpAnim;
				break;
			case "":
				CharacterCtrl.neutralFootwork();
				break;
		}
		// The cooldown restarts after every footwork press. For example, at time 10 with
		// FootworkDelay 0.5, a grounded Fancy press before 10.5 only does neutral footwork.
		lastFootwork = Time.time + static_variables.FootworkDelay;
		if (DefaultAnim != null)
		{
			animatorScript.PlayAnim(DefaultAnim);
		}
		// Start, StartDunk, empty code, or being airborne clear the glow and give a static view;
		// otherwise tip instructions show.
		if (CurrentCode == "Start" || CurrentCode == "StartDunk" || CurrentCode == "" || Character.position.y > 0)
		{
			isGlow = false;
			MainCamera.SendMessage("setGameState", GameState.View_STATIC);
		}
		else
		{
			MainCamera.SendMessage("setGameState", GameState.View_TIPINSTRUCTIONS);
		}
	}
	
	void  doCurrentBallCode ()
	{
		Button_controller w = this;
		DefaultAnim = null;
		switch (CurrentCode)
		{
			case "Shoot":
				// Shooting happens only with the character exactly on the ground. Passing null
				// only turns the sprite toward the shoot target and queues nothing.
				if (Character.position.y == 0)
				{
					w.SetSpriteRotation(null);
					if (static_variables.CurrentInteractiveS != null)
					{
						CharacterCtrl.ShootBasket(true);
					}
					else
					{
						CharacterCtrl.ShootBasket(false);
					}
				}
				break;
			case "Pass":
				if (Character.position.y == 0 && !CharacterCtrl.doNeutral)
				{
					// Faces the pass target and freezes the character; RunAnim plays 0.25 s later
					// through FixedUpdate.
					w.SetSpriteRotation(RunAnim);
					CharacterCtrl.PassBall();
					DefaultAnim = PassAnim;
				}
				break;
			case "Dunk":

				Character.SendMessage("performDunkP2");
				DefaultAnim = DunkAnim;
				break;
			case "":
				Character.SendMessage("ShootBasket", false);
				break;
		}
		if (DefaultAnim != null)
		{
			animatorScript.PlayAnim(DefaultAnim);
		}
		// Every ball action except Shoot switches the camera to the look-down view.
		if (CurrentCode != "Shoot")
		{
			MainCamera.SendMessage("setGameState", GameState.View_LOOKDOWN);
		}
	}
	
	public virtual void  setGlow (bool inState)
	{
		isGlow = inState;
		if (isActive)
		{
			if (isGlow)
			{
				this.renderer.material.mainTexture = textures[2];
			}
			else
			{
				this.renderer.material.mainTexture = textures[0];
			}
		}
	}
	
	public virtual void  setState (bool inState)
	{
		isActive = inState;
		if (isActive == true)
		{
			disableTime = 0;
			if (isGlow)
			{
				this.renderer.material.mainTexture = textures[2];
			}
			else
			{
				this.renderer.material.mainTexture = textures[0];
			}
		}
		else
		{
			// Disabling drops the glow and schedules re-enabling one second later.
			if (isGlow)
			{
				isGlow = false;
			}
			this.renderer.material.mainTexture = textures[1];
			disableTime = Time.time + 1;
		}
	}
	
	/// <summary>
	/// Like setState(false) but with a given delay, replacing any pending time.
	/// </summary>
	public virtual void  setShortDelay (float inDelay)
	{
		isActive = false;
		if (isGlow)
		{
			isGlow = false;
		}
		this.renderer.material.mainTexture = textures[1];
		disableTime = Time.time + inDelay;
	}
	
	public virtual void  AddDelayTime (float inDelay)
	{
		isActive = false;
		if (isGlow)
		{
			isGlow = false;
		}
		this.renderer.material.mainTexture = textures[1];
		// Extends the pending time rather than replacing it. With disableTime 12 at time 11, a
		// delay of 0.5 gives 12.5. With disableTime 0 at time 11, it gives 11.5.
		if (disableTime < Time.time)
		{
			disableTime = Time.time;
		}
		disableTime += inDelay;
	}
	
	public virtual void  setCode (string inCode)
	{
		// shoot_pass becomes true when switching between Pass and Shoot in either direction. A
		// change involving Pass but not Shoot clears it; changes without Pass leave it as it was.
		if (inCode == "Pass" || CurrentCode == "Pass")
		{
			if (inCode == "Shoot" || CurrentCode == "Shoot")
			{
				shoot_pass = true;
			}
			else
			{
				shoot_pass = false;
			}
		}
		CurrentCode = inCode;
	}
	
	public virtual void  setCurCollid (Transform inTrans)
	{
		if (shoot_pass)
		{
			// The +10 on both sides cancels, leaving the horizontal distance to the character. For
			// example, with the character at 2, current at 3 and new at 5, the distances are 1 and
			// 3. The current collider is kept and the code reverts to its tag. curCollider must
			// already be set here.
			float checkDist1 = Mathf.Abs(curCollider.position.x + 10 - (Character.position.x + 10));
			float checkDist2 = Mathf.Abs(inTrans.position.x + 10 - (Character.position.x + 10));
			if (checkDist1 < checkDist2)
			{
				CurrentCode = curCollider.collider.tag;
			}
			else
			{
				curCollider = inTrans;
			}
		}
		else
		{
			curCollider = inTrans;
		}
	}
	
	public virtual void  setPlayerRecieve ()
	{
		// The character freezes and plays the receive animation, then dribbles 0.25 s later via
		// FixedUpdate.
		CharacterCtrl.CharacterActive = false;
		animatorScript.PlayAnim(RecieveAnim);
		afterDelayAnim = DribbleAnim;
		timeDelay = Time.time + 0.25f;
	}
	
	public virtual void  checkGlow ()
	{
		// A glowing button loses its glow and its code. Every call then disables the button for
		// 0.6 s.
		if (isGlow)
		{
			isGlow = false;
			setCode(string.Empty);
			this.renderer.material.mainTexture = textures[0];
		}
		setShortDelay(0.6f);
	}

	private void SetSpriteRotation(UVAnimation inAnim)
	{
		Transform checkTrans = null;
		if (inAnim != null)
		{
			checkTrans = static_variables.CurrentInteractiveP;
		}
		else
		{
			checkTrans = static_variables.CurrentInteractiveS;
		}
		// The chosen target and its parent must exist. The parent's x side sets the facing:
		// positive turns body and head 180 degrees about y, otherwise 0.
		checkTrans = checkTrans.parent.transform;
		if (checkTrans.position.x > 0)
		{
			CharacterS.eulerAngles = new Vector3(0, 180, 0);
			CharacterS2.eulerAngles = new Vector3(0, 180, 0);
		}
		else
		{
			CharacterS.eulerAngles = new Vector3(0, 0, 0);
			CharacterS2.eulerAngles = new Vector3(0, 0, 0);
		}
		if (inAnim != null)
		{
			CharacterCtrl.CharacterActive = false;
			afterDelayAnim = inAnim;
			timeDelay = Time.time + 0.25f;
		}
	}
	
	public virtual void  setSpriteRotation2 (int inRot)
	{
		// Sets body and head to the same given y angle.
		CharacterS.eulerAngles = new Vector3(0, inRot, 0);
		CharacterS2.eulerAngles = new Vector3(0, inRot, 0);
	}
	
	public virtual void  Main ()
	{
	}
}
