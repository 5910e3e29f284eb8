/*
 * Drives one level's game-flow UI: the power-up shop, the in-game score, bone and foul counters,
 * the touch and keyboard controls, and the end-of-level and retry buttons. Start resets the shared
 * tuning values in static_variables and picks the shop offers, and FixedUpdate then dispatches on
 * the currDisplay string. Buying in the shop sets flags in PowerBttnA, which GUIstartbttn turns
 * into applied powers through fillAppliedPlist, doPower and printPower before switching to "Game".
 * During play, other objects queue one-shot button commands with setGameState, and runGameCode
 * applies them on the next fixed step.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class Game_UI : MonoBehaviour
{

	public	GUISkin 	customSkin;
	/// <summary>
	/// After Start, holds the "buttons"-tagged objects in a fixed order: slot 0 for a name starting
	/// with "F", 1 for "B", 2 for "l" and 3 for "r".
	/// </summary>
	public	Array bttnArray = new Array();

	public	Texture	BGcover;
	public	Texture	BGpowerUPs;
	public	Texture[] 	powerUPt;
	public	Texture[] 	powerUPit;
	public	Texture[] 	powerBTTNt;
	public	Texture[] 	BG_levelEnds;
	public 	Texture GameOverlay;
	public	Texture failBGoverlay;

	public	GUIStyle customAltGuiStyle;

	public	GUIStyle Jersey18blackC;
	public	GUIStyle Jersey18whiteC;
	public	GUIStyle Jersey24blackL;
	public	GUIStyle Jersey24blackR;
	public	GUIStyle Jersey18whiteL;
	public	GUIStyle Jersey18whiteR;
	public	GUIStyle Jersey18yellowR;
	public	GUIStyle Jersey24whiteL;
	public	GUIStyle Jersey24whiteR;
	public	GUIStyle Jersey24yellowR;
	public	GUIStyle Jersey54black;
	public	GUIStyle Jersey54blue;
	public	GUIStyle PowerInfoBTTN;

	public	Transform	GUI_control;

	private	float 	m_fScore 		= 0;
	/// <summary>
	/// Eased on-screen value that trails m_fScore; printScore moves it toward the real score a
	/// little each call.
	/// </summary>
	private	float 	m_fDisplayScore = 0;
	private	float 	m_fBones 		= 0;
	/// <summary>
	/// Eased on-screen bone count that trails m_fBones, updated the same way as m_fDisplayScore.
	/// </summary>
	private	float 	m_fDisplayBones	= 0;
	public 	int 	m_fFouls		= 0;

	private	Array 	appliedPower		= new Array();
	private	Array 	availablePowerUps	= new Array();

	public			int 	CurrentLevel = 0;
	/// <summary>
	/// Drives the dispatch in FixedUpdate; values set in this class include "Game", "PowerUPS",
	/// "Redo", "EndDiff", "LoadingNext" and "null".
	/// </summary>
	public			String 	currDisplay		= "EndDiff";
	/// <summary>
	/// Stops FixedUpdate from adding the level-1 starting bones more than once; bttnDone clears it.
	/// </summary>
	private 		bool 	GivenBones		= false;
	private 		bool 	DebugMode		= false;
	public 			bool 	showTip			= true;
	public			Texture TipTexture;

	private 	float	timeStart;

	//use int to run code (safer than using functions from Game_UI);
	private		int GameState 	= (-1);

	/// <summary>
	/// Parallel to availablePowerUps: entry i is true once offer i has been bought, or when a Pass
	/// offer is marked as taken in printPowerTogs.
	/// </summary>
	private		Array PowerBttnA = new Array();
	/// <summary>
	/// X coordinate of each shop column, filled by RandomizeList in offer order.
	/// </summary>
	private		Array PowerXplace = new Array();
	private		int PowerUpScale = 194;

	public		Texture[] 	GuestLoginMsg;

	private		Vector2 		HoldTouch = new Vector2(0,0);					

	//new for TestingLevel
	private		TextMesh BoneUItm;
	private  	TextMesh ScoreUItm;
	private		TextMesh FoulUItm;
	private		TextMesh AllowedFoulUItm;

	public		TextMesh BonusUItm;

    // Power   
    public      Transform instPowerUP;
    public      Material[] powerMaterials;//2 foul cancel
    

	//endless mode variables.
	private	 Transform 	myTransform;
	public 	Transform 	Character;
	private	Transform 	MainCamera;
	public	float		CenterX = 0;
	public	float		CenterY = 0;

	public	float		yTime = 0;
	public	int			curStep = (-1);

	public	Font[]		altFonts;

	private Rect		ScaledRect;

	/// <summary>
	/// Found by name in Start; its SaveGame is called when a difficulty is finished in bttnDone.
	/// </summary>
	public	xml_link	xml_link;
	public	sfx_controller sfxPlayer;

	public	int		NumAllowedPasses =0;
	
	private	GameObject tmpOBJ;

	private	int display = 0;
	private float FlashDelay = 0;

	/// <summary>
	/// Set when a Teammates offer is bought and cleared when it is returned; Pass offers can only
	/// be bought while it is true.
	/// </summary>
	private bool isTeamateActive = false;

	public	bool displayPowerInfo;
	public	Texture curDisplayPower;

	/// <summary>
	/// Set to half a second after an info button press in printPowerTogs; not read here.
	/// </summary>
	public	float   delayClickZone;


	public virtual void Start() {
		// Start looks up scene objects by name, so each of these must exist when the level loads
		// or the cast and lookup fail.
		sfxPlayer = (sfx_controller)GameObject.Find("sfx_Player").GetComponent(typeof(sfx_controller));

		xml_link = (xml_link)GameObject.Find ("xml_link").GetComponent("xml_link");
		
		var altID = static_variables.getFontScale(54);
		// Maps the font scale for size 54 to a valid index into altFonts before the skin's button
		// font is replaced.
		altID = static_variables.getPlaceInArray(altID, altFonts.Length);

		customSkin.button.font =  altFonts[altID];
		
		myTransform = transform;
		// static_variables.CurrentLevel counts from zero, while this local copy counts from one,
		// which is why the level-1 bone bonus checks CurrentLevel == 1.
		CurrentLevel = static_variables.CurrentLevel+1;
		
		availablePowerUps = static_variables.GetPowerList();

		// RandomizeList also builds PowerBttnA and PowerXplace, so with an empty list the shop
		// draws nothing and fillAppliedPlist applies nothing.
		if(availablePowerUps.length > 0)
			RandomizeList();
 
		bttnArray = new Array(GameObject.FindGameObjectsWithTag("buttons"));
		
		sortBttnArray();

		//wipe bonus from last level
		static_variables.DefaultSpeed = 300;
		static_variables.sideSpeed = 0.2f;
		static_variables.shotDist = 3;
		static_variables.dunkDist = 1;
		static_variables.passDist = 5;
		static_variables.FoulCancelAMT = 2;
		static_variables.shotMulti = static_variables.dunkMulti = static_variables.passMulti = 1;

		BoneUItm = (TextMesh)GameObject.Find("Bone_ui").GetComponent("TextMesh");
		ScoreUItm = (TextMesh)GameObject.Find("Score_ui").GetComponent("TextMesh");
		FoulUItm = (TextMesh)GameObject.Find("Foul_ui").GetComponent("TextMesh");
		AllowedFoulUItm = (TextMesh)GameObject.Find("Fouls_ui").GetComponent("TextMesh");
		BonusUItm = (TextMesh)GameObject.Find("Bonus_ui").GetComponent("TextMesh");

		// Start the eased counters at the stored totals so they do not count up from zero when a
		// level loads.
		m_fDisplayScore = static_variables.sScore;
		m_fDisplayBones = static_variables.sBones;

		Character = GameObject.Find("DunkDog").transform;
		MainCamera = Camera.main.transform;

		// Integer division gives a 512 x 384 centre on the 1024 x 768 layout that ScaleBTTN
		// scales.
		CenterX = 1024 / 2;
		CenterY = 768 / 2;

		NumAllowedPasses = static_variables.PassAmtAllowed;
	}

	/// <summary>
	/// Orders the tagged buttons by the first letter of their names. Two buttons with the same
	/// letter end in one slot, with the later one kept. A name whose letter matches no case reuses
	/// the slot chosen for the previous button, because i is not reset on each pass.
	/// </summary>
	public virtual void sortBttnArray() {
		var wordSt = "";
		var i = 0;
		var sortA = new Array(bttnArray.length);

		for(var z = 0; z < bttnArray.length; z++) {
		    tmpOBJ = bttnArray[z] as GameObject;
		    wordSt = tmpOBJ.name.Substring(0,1);

		    switch (wordSt) {
			    case "F":
			        i = 0;
			        break;
			    case "B":
			        i = 1;
			        break;
			    case "l":
			        i = 2;
			        break;
			    case "r":
			        i = 3;
			        break;
		    }
		    sortA[i] = tmpOBJ;
		}

		bttnArray = sortA;
	}

	public virtual void FixedUpdate() {
		// With no passes allowed, every TeamMate receives "deActivate" on every fixed step, not
		// only once.
		if(NumAllowedPasses == 0) {
			var tmpArray		= GameObject.FindGameObjectsWithTag("TeamMate");
			var numP	= tmpArray.Length;
			
			for(var i = 0; i < numP; i++) {
				tmpOBJ			= tmpArray[i] as GameObject;

				tmpOBJ.transform.SendMessage("deActivate");
			}
		}

		// Mirror the shared totals each step; the print methods ease the display values toward
		// these copies.
		m_fBones = static_variables.sBones;
		m_fScore = static_variables.sScore;

		if(CurrentLevel == 1) {
			if(!GivenBones) {
				GivenBones = true;
				static_variables.sBones += static_variables.StartBones;
			}
		}
		
		doAltDisplay();

		//For keyboard movement
		if (currDisplay == "Game") {
			// Up on the vertical axis presses slot 0 (the "F" button) and down presses slot 1 (the
			// "B" button); because this runs each fixed step, holding a key sends a click every
			// step.
			if(Input.GetAxisRaw("Vertical") > 0) {
					tmpOBJ = bttnArray[0] as GameObject;

					tmpOBJ.transform.SendMessage("doClickCode");
			}

			if(Input.GetAxisRaw("Vertical") < 0) {
					tmpOBJ = bttnArray[1] as GameObject;


					tmpOBJ.transform.SendMessage("doClickCode");
			}
		}

		// Only the first two touches are checked. Each is cast as a ray from the main camera up to
		// 100 units, and a hit on a "buttons"-tagged object receives "doClickCode".
		if(Input.touchCount > 0 ) {
			var touch = Input.touches[0];
			Touch touch2 = new Touch();

			if(Input.touchCount > 1)
				touch2 = Input.touches[1];

			HoldTouch = new Vector2(0,0);

			switch(currDisplay) {
				case "Game":
					var ray	 = Camera.main.camera.ScreenPointToRay(touch.position);
					var hit	 = new RaycastHit();

					if (Physics.Raycast(ray, out hit,  100)) {
						var BttnHit = hit.transform;

						if(BttnHit.tag == "buttons")
							BttnHit.SendMessage("doClickCode");
					}

					if(Input.touchCount > 1) {
						ray	 = Camera.main.camera.ScreenPointToRay(touch2.position);
						hit	 = new RaycastHit();

						if (Physics.Raycast(ray, out hit,  100)) {
							var BttnHit = hit.transform;

							if(BttnHit.tag == "buttons")
								BttnHit.SendMessage("doClickCode");
						}
					}
				break;
			}
		}

		// "PowerUPS" passes true so the counters redraw every step even after the eased values
		// have caught up.
		switch(currDisplay) {
			case "Game":
				runGameCode();
			
				printBones(false);
				printScore(false);
				printFouls();
			break;
			case "PowerUPS":
				printBones(true);
				printScore(true);
				printFouls();
			break;
		}
	}

   public virtual void setTimeStart() {
		// Only the first call records a time; later calls leave timeStart unchanged.
		if(timeStart == 0)
			timeStart = Time.time;
   }

   public virtual void doAltDisplay() {
   }

   /// <summary>
   /// Restarts the current level from the checkpoint totals in hScore and hBones and clears this
   /// level's counters before reloading.
   /// </summary>
   public virtual void bttnRetry() {
		static_variables.BonesSpent = static_variables.BonesPicked = 0;
		static_variables.sBones = static_variables.hBones;
		static_variables.sScore = static_variables.hScore;

		static_variables.ShotsMade = static_variables.ShotsMissed = static_variables.ObstaclesHit = static_variables.PassesMade = 0;
		static_variables.ShotsD = static_variables.ShotsS = 0;

		currDisplay = "LoadingNext";

		static_variables.loadLevel();
   }

   public virtual void ShowSafety() {
   }

   /// <summary>
   /// Clears every shared total and the level index, then makes the main menu the only entry in the
   /// load order so loadLevel opens it.
   /// </summary>
   public virtual void bttnQuit() {
		currDisplay = "null";

		static_variables.sScore = static_variables.hScore = 0;
		static_variables.sBones = static_variables.hBones = 0;
		static_variables.BonesSpent = static_variables.BonesPicked = 0;
		static_variables.CurrentLevel = 0;

		static_variables.ShotsMade = static_variables.ShotsMissed = static_variables.ObstaclesHit = static_variables.PassesMade = 0;
		static_variables.ShotsD = static_variables.ShotsS = 0;

		static_variables.LevelLoadOrder = new Array(new object[] { "Main_menu" });
		static_variables.loadLevel();
   }

   public virtual void setDisplay(string inState) {
		currDisplay = inState;
   }

   public virtual void printFouls() {
			// The allowed-foul count for the current difficulty is turned into text and parsed
			// back, so it must be stored as something whose text is an integer.
			var prnfoul	= "" + static_variables.AllowedFouls[static_variables.CurrentDiffLVL];

			var ai_FDisInt	= Int32.Parse(prnfoul);

			FoulUItm.text = "" + m_fFouls;
			AllowedFoulUItm.text = "" + ai_FDisInt;
   }

   /// <summary>
   /// Draws the eased score and the top score for Identity.currentScoreView, but only on calls
   /// where the eased score still differs from the real one.
   /// </summary>
   public virtual void printScoreGUI() {
		if(m_fScore != m_fDisplayScore) {
			float mDelta = m_fScore - m_fDisplayScore;
			float incSec = mDelta * Time.deltaTime;

			m_fDisplayScore += incSec;

			display= (int) Mathf.Round (m_fDisplayScore);

			ScaledRect = static_variables.ScaleBTTN(new Rect(160, 482, 160, 45), false);
			
			GUI.Label (ScaledRect, static_variables.prettyNumbers(display));

			ScaledRect = static_variables.ScaleBTTN(new Rect(391, 482, 160, 45), false);

			GUI.Label (ScaledRect, static_variables.prettyNumbers(Int32.Parse(Identity.TopScores[Identity.currentScoreView] as string)));
		}
   }

   public virtual void printBonesGUI() {
   }

   public virtual void printFoulsGUI() {
   }

   /// <summary>
   /// Each call closes the gap by the fraction Time.deltaTime. For example, with score 100, display
   /// 0 and deltaTime 0.02 the display becomes 2, then 3.96, so it slows as it nears the target.
   /// </summary>
   public virtual void printScore(bool inDisPlay) {
		if(m_fScore != m_fDisplayScore || inDisPlay) {
			float mDelta = m_fScore - m_fDisplayScore;
			float incSec = mDelta * Time.deltaTime;

			m_fDisplayScore += incSec;

			display= (int) Mathf.Round (m_fDisplayScore);
			
			ScoreUItm.text = "" + display;
		}
   }

   /// <summary>
   /// Shows the true score truncated to an int, not the eased value, and with inShowHigh also the
   /// stored high score and the Identity top score for the current difficulty.
   /// </summary>
   public virtual void printEndScore(bool inShowHigh) {
		float mDelta = m_fScore - m_fDisplayScore;
		float incSec = mDelta * Time.deltaTime;

		var tmpOffset = 0;

		m_fDisplayScore += incSec;

		display= (int) m_fScore;

		if(inShowHigh) {
			ScaledRect = static_variables.ScaleBTTN(new Rect(160, 482, 160, 45), false);
			GUI.Label (ScaledRect, static_variables.prettyNumbers(display), GUI_tmp.blackGUIStyle);

			display = Int32.Parse("" + static_variables.HighScore[static_variables.CurrentDiffLVL]);

			ScaledRect = static_variables.ScaleBTTN(new Rect(391, 482, 160, 45), false);
			GUI.Label (ScaledRect, static_variables.prettyNumbers(display), GUI_tmp.blackGUIStyle);

			display = Int32.Parse("" + Identity.TopScores[static_variables.CurrentDiffLVL]);

			ScaledRect = static_variables.ScaleBTTN(new Rect(644, 482, 160, 45), false);
			GUI.Label (ScaledRect, static_variables.prettyNumbers(display), GUI_tmp.blackGUIStyle);
		}
   }

   /// <summary>
   /// Puts one power-up icon on the "UI" child for each applied power; GUIstartbttn calls it after
   /// fillAppliedPlist, which fills appliedPower.
   /// </summary>
   public virtual void printPower() {
		// Four x slots, so appliedPower must hold at most four entries; RandomizeList never offers
		// more than four.
		float[] tmpA 		= new float[]{-0.48f, -0.32f, 0.32f, 0.48f};
		
		Transform clone;
		Vector3 tmpV;
			
		String mBTTN;
		int ID;

		for(var i = 0; i < appliedPower.length; i++) {
			tmpV = new Vector3(tmpA[i], 0.64f, 1.25f);
			
			clone = (Transform)Instantiate(instPowerUP, myTransform.position, Quaternion.identity);
			clone.parent = myTransform.FindChild("UI").transform;
			clone.localPosition = tmpV;
			
			clone.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			
			var frontpower = clone.FindChild("power_up").transform;

			mBTTN = ""+ appliedPower[i];

			ID = Int32.Parse("" + mBTTN);

			// The power ID picks its material, so powerMaterials needs an entry for each ID in
			// use.
			frontpower.renderer.sharedMaterial = powerMaterials[ID];//As per ID

			//2 if Foul Cancel
			if(ID == 2) {
				// The foul-cancel icon is handed to the character, which receives it through
				// "holdFoulCancelINST".
				Character.SendMessage("holdFoulCancelINST", frontpower);
			}

		}
   }

   public virtual void printSBones() {
		float mDelta = m_fBones - m_fDisplayBones;
		float incSec = mDelta * Time.deltaTime;

		m_fDisplayBones += incSec;

		display= (int) Mathf.Round (m_fDisplayBones);

		ScaledRect = static_variables.ScaleBTTN(new Rect(160, 150, 69, 20), false);

		GUI.Label (ScaledRect, display + "", Jersey18whiteC);
   }

   public virtual void printBones(bool inDisPlay) {
		if(m_fDisplayBones != m_fBones  || inDisPlay) {
			float mDelta = m_fBones - m_fDisplayBones;
			float incSec = mDelta * Time.deltaTime;

			m_fDisplayBones += incSec;

			display= (int) Mathf.Round (m_fDisplayBones);

			BoneUItm.text = "" +  display;
		}
   }

   /// <summary>
   /// Ends the difficulty run. It clears the level index, unlocks the next difficulty when this was
   /// the highest reached, records a higher score with a pending flag, then zeroes the scores,
   /// saves and returns to the menu.
   /// </summary>
   public virtual void bttnDone( ) {
		currDisplay = "null";
		GivenBones = false;

		static_variables.CurrentLevel = -1;

		// Only unlocks when the run was on the highest difficulty reached so far, so replaying an
		// earlier one unlocks nothing.
		if(static_variables.HighestLevelReached == static_variables.CurrentDiffLVL)
			static_variables.HighestLevelReached = static_variables.HighestLevelReached + 1;
		
		//enter high scores

		display = Int32.Parse("" + static_variables.HighScore[static_variables.CurrentDiffLVL]);
						
		if(static_variables.sScore > display) {
			static_variables.HighScore[static_variables.CurrentDiffLVL] = static_variables.sScore;
			static_variables.HighScorePending[static_variables.CurrentDiffLVL] = 1;
							
			Debug.Log("PendingResults Pending Writing to network");
		}

		static_variables.hScore = static_variables.sScore = 0;
		
		xml_link.SaveGame();

		static_variables.loadMenu();
   }

   public virtual void placeTallyBttn() {
		// CurrentLevel equal to the length of the load order marks the last level of the run.
		if(static_variables.CurrentLevel == static_variables.LevelLoadOrder.length) {
			ScaledRect = static_variables.ScaleBTTN(new Rect(CenterX - 179, (767-180), (358), (100)), true);

			if (GUI.Button (ScaledRect, "NEXT")) {
				static_variables.playClickSnd(sfxPlayer);

				// The first press only moves curStep up to 36; once curStep is 36 or more, a press
				// saves the score and shows "EndDiff".
				if(curStep < 36)
					curStep = 36;
				else {
					StartCoroutine(Identity.instance.saveHighScore(static_variables.CurrentDiffLVL, (int)m_fScore));
					currDisplay = "EndDiff";
				}
			}
		} else {
			ScaledRect = static_variables.ScaleBTTN(new Rect(CenterX - 179, (767-180), (358), (100)), true);

			if (GUI.Button (ScaledRect, "NEXT LEVEL")) {
				static_variables.playClickSnd(sfxPlayer);

				if(curStep < 36)
					curStep = 36;
				else {
					// Going on to the next level keeps the score and bones but clears the
					// per-level pickup, shot, obstacle and pass counters.
					static_variables.BonesSpent = static_variables.BonesPicked = 0;

					static_variables.ShotsMade = static_variables.ShotsMissed = static_variables.ObstaclesHit = static_variables.PassesMade = 0;
					static_variables.ShotsD = static_variables.ShotsS = 0;

					currDisplay = "LoadingNext";

					static_variables.loadLevel();
				}
			}
		}
   }

   public virtual void placeEndBttn() {
		if(static_variables.CurrentLevel == static_variables.LevelLoadOrder.length) {
			ScaledRect = static_variables.ScaleBTTN(new Rect(CenterX - 157, (723 - 164), (314), (100)), true);

			if (GUI.Button (ScaledRect, "MAIN MENU")) {
				static_variables.playClickSnd(sfxPlayer);
				bttnDone();
			}

			//Check for endless high score

			display = Int32.Parse("" + static_variables.HighScore[static_variables.CurrentDiffLVL]);
						
			// Flashes "NEW HIGH SCORE!" while the run beats the stored high score. FlashDelay
			// starts 0.2 s ahead; the label shows once that time is reached, and one second later
			// FlashDelay moves one second ahead, hiding it. With the first draw at t=0 it shows
			// from 0.2 to 1.2 s, hides until 2.2 s, and repeats.
			if(static_variables.sScore > display) {
				if(FlashDelay == 0)
					FlashDelay = Time.time + 0.2f;

				if(Time.time >= FlashDelay) {
					ScaledRect = static_variables.ScaleBTTN(new Rect(175, 593-75, 436, 40), false);
					GUI.Label (ScaledRect, "NEW HIGH SCORE!", Jersey54black);

					if(Time.time >= (FlashDelay + 1)) {//spend 1 second not displaying
						FlashDelay = Time.time + 1;
					}
				}
			}
		} else {
			ScaledRect = static_variables.ScaleBTTN(new Rect(CenterX - 179, (767-208), (358), (100)), true);

			if (GUI.Button (ScaledRect, "NEXT LEVEL")) {
				static_variables.playClickSnd(sfxPlayer);

				currDisplay = "LoadingNext";

				static_variables.loadLevel();
			}
		}
   }

   /// <summary>
   /// Titles the redo screen; reaching exactly the allowed foul count means fouled out, and any
   /// other case counts as a missed dunk.
   /// </summary>
   public virtual string GetRedoTitle() {
		String strRet = "DUNK MISSED";

		var prnfoul	= "" + static_variables.AllowedFouls[static_variables.CurrentDiffLVL];

		var ai_FDisInt	= Int32.Parse(prnfoul);

		if(m_fFouls == ai_FDisInt)//int parse
			strRet = "FOULED OUT";

		return strRet;
   }

   public virtual void incFouls() {
		m_fFouls++;

		var prnfoul	= "" + static_variables.AllowedFouls[static_variables.CurrentDiffLVL];

		var ai_FDisInt	= Int32.Parse(prnfoul);

		// Equality means only the foul that reaches the limit switches to "Redo" and stops the
		// character; later increments do not fire it again.
		if(m_fFouls == ai_FDisInt) {
			currDisplay = "Redo";
			Character.SendMessage("setCharacterActive", false);
		}
   }

   /// <summary>
   /// Turns purchases into effects. Each offer string has the form name~price_ID: the text after
   /// "_" is the power ID, and the digit right after a "+" in the name is its strength. For "Shot
   /// Distance+3~40_3" the ID is "3" and the offset is 3, so doPower adds 3 to shotDist.
   /// </summary>
   public virtual void fillAppliedPlist() {
		appliedPower	= new Array();

		Game_UI mSelf	= this;

		static_variables.DefaultFrameRate = 30;

		// PowerBttnA and availablePowerUps have the same length after RandomizeList, so index i
		// addresses the same offer in both.
		for(var i = 0; i < PowerBttnA.length; i++) {
			var ai_bttnIsMe = true.Equals(PowerBttnA[i]);

			var tmpStr = "" + availablePowerUps[i];
			// With no "_", IndexOf gives -1 and the whole string becomes the ID.
			var tmpLETTER = tmpStr.Substring(tmpStr.IndexOf("_") + 1);

			var powerOffSet = 0;
			
			if(tmpStr.IndexOf("+") != -1) {
				powerOffSet = Int32.Parse(tmpStr.Substring(tmpStr.IndexOf("+") + 1, 1));
			}

			if(ai_bttnIsMe) {
				appliedPower.Add( tmpLETTER );
				
				mSelf.doPower(tmpLETTER, powerOffSet);
			}
		}
   }

   /// <summary>
   /// Draws the shop card for each offer with its info button and either a buy, return or
   /// "Teammates Required" control, and moves bones between sBones and BonesSpent as items are
   /// bought or returned.
   /// </summary>
   public virtual void printPowerTogs() {
		Game_UI mSelf	= this;
		var ai_Index  = 0;
		var H_Split = 1;

		var Y_axis = new int[2] {170, 230};
	
		for(var i = 0; i < availablePowerUps.length; i++) {
				// RandomizeList leaves at most four offers, so i never reaches 5 and every card
				// uses the row at Y_axis[1] = 230.
				if(i == 5) {
					ai_Index = 0;
					H_Split++;
				}


				var ai_bttnIsMe = true.Equals(PowerBttnA[i]);
	
				var currStr		= ""  + availablePowerUps[i];

				var spartStr	= currStr.Substring(currStr.IndexOf("~") + 1);

				// The price is the text between "~" and the first "_" that follows it.
				int PriceOfPower	= Int32.Parse("" + spartStr.Substring(0, spartStr.IndexOf("_")));
			
				var xPos			= Single.Parse("" + PowerXplace[ai_Index]);
				var yPos			= Single.Parse("" + Y_axis[H_Split]);

				var powerName = currStr.Substring(0, currStr.IndexOf("~"));

				// A Pass offer is treated as taken while no teammates are bought, which hides its
				// buy button and sends it to the branch below.
				if(powerName.IndexOf("Pass") != -1 && !isTeamateActive)
					ai_bttnIsMe = true;

				var whichBG = mSelf.GetBGNum(powerName);

				ScaledRect = static_variables.ScaleBTTN(new Rect(xPos, yPos, PowerUpScale, PowerUpScale), false);
				GUI.DrawTexture(ScaledRect, powerUPt[whichBG], ScaleMode.StretchToFill);

				ScaledRect = static_variables.ScaleBTTN(new Rect(xPos + 60, yPos + PowerUpScale - 40, 60, 60), false);

				if(GUI.Button(ScaledRect, "", PowerInfoBTTN)) {
					static_variables.playClickSnd(sfxPlayer);

					delayClickZone = Time.time + 0.5f;

					displayPowerInfo = true;

					curDisplayPower = powerUPit[whichBG];								
				}


				if(!ai_bttnIsMe) {
					ScaledRect = static_variables.ScaleBTTN(new Rect(xPos, yPos + PowerUpScale + 20, 183, 81), false);
					
					// Affordability uses m_fBones, the copy taken from sBones in FixedUpdate, so a
					// purchase is reflected in it on the next fixed step.
					if(PriceOfPower <= m_fBones) {
						GUI.DrawTexture(ScaledRect, powerBTTNt[0], ScaleMode.StretchToFill);

						if (GUI.Button (ScaledRect, "", customAltGuiStyle)) {
							static_variables.playClickSnd(sfxPlayer);

							if(powerName.IndexOf("Teammates") != -1)
								isTeamateActive = true;

							static_variables.sBones -= PriceOfPower;
							static_variables.BonesSpent += PriceOfPower;
							PowerBttnA[i] = true;//set display
						}
					} else
						GUI.DrawTexture(ScaledRect, powerBTTNt[1], ScaleMode.StretchToFill);
						
					ScaledRect = static_variables.ScaleBTTN(new Rect(xPos + 10, yPos + PowerUpScale + 61, 61, 20), false);

					GUI.Label (ScaledRect, PriceOfPower + "", Jersey18whiteC);
				} else {
					// A Pass offer bought before the Teammates offer was returned is refunded here
					// and shown as unavailable.
					if(!isTeamateActive && powerName.IndexOf("Pass") != -1) {


							if((bool)PowerBttnA[i	]) {
								static_variables.sBones += PriceOfPower;
								static_variables.BonesSpent -= PriceOfPower;
								PowerBttnA[i] = false;//set display
							}
							
						ScaledRect = static_variables.ScaleBTTN(new Rect(xPos - 25, yPos + PowerUpScale + 25, PowerUpScale + 40, 40), false);
						GUI.Label (ScaledRect, "Teammates Required", Jersey18blackC);
					} else {
						ScaledRect = static_variables.ScaleBTTN(new Rect(xPos, yPos + PowerUpScale + 20, 183, 81), false);
	
						if (GUI.Button (ScaledRect, "RETURN")) {
							static_variables.playClickSnd(sfxPlayer);							
							static_variables.sBones += PriceOfPower;
							static_variables.BonesSpent -= PriceOfPower;
							PowerBttnA[i] = false;//set display

							if(powerName.IndexOf("Teammates") != -1)
								isTeamateActive = false;
						}
					}
				}

				ai_Index++;
		}
   }
   
   // place 5 options sort by BONES,Shots,DUNK,PASS,STAR
   public virtual void RandomizeList() {
		// Picks numDisplayed - 1 offers: three when bones are 31 or more, otherwise two or three.
		// Slots 0 and 1 take the first two list entries, slot 2 a random entry from index 2 up,
		// and slot 3 a random entry from index 5 up when more than five remain. Each random pick
		// is removed before the next, and Random.Range excludes its upper bound.
		var numDisplayed = 5;
		var mArray = new Array();
		var tmpString = "";
		var tmpInt = 0;

		if(static_variables.sBones < 21)
			numDisplayed = 3;
		else if(static_variables.sBones < 31)
			numDisplayed = 4;

		for(var i = 0; i < (numDisplayed-1); i++) {
		
			tmpString = "" +availablePowerUps[i];

			if(i == 2) {
				if(availablePowerUps.length > 5)
					tmpInt = UnityEngine.Random.Range(2, availablePowerUps.length - 3);
				else
					tmpInt = UnityEngine.Random.Range(2, availablePowerUps.length);

				tmpString = "" + availablePowerUps[tmpInt];
				availablePowerUps.Splice(tmpInt, 1);
			}

			if(i == 3) {
				if(availablePowerUps.length > 5)
					tmpInt = UnityEngine.Random.Range(5, availablePowerUps.length);
				else
					tmpInt = UnityEngine.Random.Range(2, availablePowerUps.length);

				tmpString = "" + availablePowerUps[tmpInt];
				availablePowerUps.Splice(tmpInt, 1);
			}

			mArray.Add(tmpString);
		}

		availablePowerUps = mArray;

		//get placement for buttons
		
		float xtem	= 1024 - 80;//fill some space
		float xPlace 	= 0;
		
		//now fill array
		PowerBttnA = new Array();

		for(var i = 0; i < availablePowerUps.length; i++)
			PowerBttnA.Add(false);

		var numPlaceB4drawing = availablePowerUps.length;

		// Columns are spaced as if numDisplayed cards were shown. With numDisplayed 5, the spacing
		// is 944 / 5 = 188.8 and the first x is 40 - 97 + 188.8 = 131.8.
		xtem = xtem / numDisplayed;
		
		xPlace = ((40 - PowerUpScale / 2) + xtem);

		// PowerXplace is appended to, not cleared, so the positions are right only on the first
		// call, which is the one from Start.
		for(var i = 0; i < numPlaceB4drawing; i++)
			PowerXplace.Add(xPlace + xtem * i);
   }

   public virtual void setGameState(int inState) {
		GameState = inState;
   }

   /// <summary>
   /// Applies one queued command to the two main buttons: slot 0 as currB and slot 1 as currA. Most
   /// states reset to -1 once applied, so each command runs once. State 1 moves to 2 so the glow on
   /// currB follows on the next fixed step.
   /// </summary>
   public virtual void runGameCode() {
		tmpOBJ = bttnArray[0] as GameObject;

		Button_controller currB;
		Button_controller currA;

		currB =(Button_controller) tmpOBJ.GetComponent(typeof(Button_controller));

		tmpOBJ = bttnArray[1] as GameObject;

		currA =(Button_controller) tmpOBJ.GetComponent(typeof(Button_controller));

		switch (GameState) {
			case -1:
				return;
			case 0:
				currB.setCode("");
				currB.setShortDelay(0.3f);

				currA.setCode("");
				currA.setShortDelay(0.3f);

				GameState = -1;
			break;
			case 1:
				currB.setCode("Start");
				currB.setState(true);

				GameState = 2;
			break;
			case 2:
				currB.setGlow(true);

				GameState = -1;
			break;
			case 3:
				currA.setGlow(true);

				GameState = -1;
			break;
			case 4:
				currB.setCode("");
				currB.setState(false);

				currA.checkGlow();
				
				GameState = -1;
			break;
			case 5:
				currA.setCode("");
				currA.setState(false);

				GameState = -1;
			break;
			case 6:
				currB.setGlow(false);

				GameState = -1;
			break;
			case 7:
				currA.setGlow(false);

				GameState = -1;
			break;
			case 8:
				currB.setCode("");
				currB.setState(false);

				currB.AddDelayTime(20);

				currA.setCode("");
				currA.setState(false);

				currA.AddDelayTime(20);

				GameState = -1;
			break;
			case 9:
				currB.setCode("");
				currB.setShortDelay(1.10f);

				currA.setCode("");
				currA.setShortDelay(0.2f);

				GameState = -1;
			break;
			case 10:
				currB.setCode("");
				currB.setShortDelay(0.2f);

				currA.setCode("");
				currA.setShortDelay(1.1f);

				GameState = -1;
			break;
			case 11:
				currB.setCode("");
				currB.AddDelayTime(0.0551f);

				currA.setCode("");
				currA.AddDelayTime(0.0551f);
				
				GameState = -1;
			break;
		}

   }

   /// <summary>
   /// Applies one bought power on top of the base values set in Start. Speed drops DefaultSpeed
   /// from 300 to 150. Pass with offset 2 adds 4 to passDist (5 to 9) and sets passMulti to 3. Shot
   /// and dunk add the offset itself and set their multiplier to offset + 1.
   /// </summary>
   private void doPower(String inPowerStr, int inPowerOffset) {
		switch (inPowerStr) {
			case "0":
				static_variables.DefaultSpeed = static_variables.DefaultSpeed - 150;
				static_variables.sideSpeed = 0.3f;
				Character.SendMessage("speedActive");				
			break;
			case "1":
				var tmpArray		= GameObject.FindGameObjectsWithTag("TeamMate");
				var numP	= tmpArray.Length;
				
				for(var i = 0; i < numP; i++) {
					tmpOBJ			= tmpArray[i] as GameObject;
					
					tmpOBJ.transform.SendMessage("activate");
				}
			break;
			case "2":
				Character.SendMessage("setFoulImmune");
			break;
			case "3":
				static_variables.shotDist = static_variables.shotDist + inPowerOffset;
				static_variables.shotMulti = inPowerOffset+1;
			break;
			case "4":
				static_variables.passDist = static_variables.passDist + (inPowerOffset * 2);
				static_variables.passMulti = inPowerOffset+1;
			break;
			case "5":
				static_variables.dunkDist = static_variables.dunkDist + inPowerOffset;
				static_variables.dunkMulti = inPowerOffset+1;
			break;
		}
   }

   /// <summary>
   /// fillAppliedPlist must run before printPower, because printPower draws from the appliedPower
   /// list it fills; setting GameState to 0 gives the first command for runGameCode.
   /// </summary>
   public virtual void GUIstartbttn() {
		static_variables.soundToggle = false;

		fillAppliedPlist();

		currDisplay = "Game";
		GameState = 0;//fires gameplay startup

		printPower();
   }
   
   public virtual void killTip() {
		showTip = false;
   }

   public virtual void setTime(float inTime) {
   		yTime = inTime;
   }

   /// <summary>
   /// Maps a power name to its index in powerUPt and powerUPit; any name not listed uses index 1.
   /// </summary>
   private int GetBGNum(String inName) {
		var returnNum = 1;

		switch (inName) {
			case "Speed":
				returnNum = 0;
			break;
			case "Teammates":
				returnNum = 1;
			break;
			case "Foul Cancel":
				returnNum = 2;
			break;
			case "Shot Distance+3":
				returnNum = 3;
			break;
			case "Pass Distance+1":
				returnNum = 4;
			break;
			case "Dunk Range+1":
				returnNum = 5;
			break;
			case "Shot Distance+5":
				returnNum = 6;
			break;
			case "Pass Distance+2":
				returnNum = 7;
			break;
			case "Dunk Range+2":
				returnNum = 8;
			break;
		}

		return returnNum;
   }

}
