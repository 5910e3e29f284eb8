/*
 * Draws the immediate-mode GUI for a game level, choosing one screen per call from the display
 * name held by the parent Game_UI. The screens are the in-game tip with a live time bonus, the
 * power-up and sound menu with a quit confirmation, the retry screen, an animated end-of-round
 * score tally, the end-of-difficulty results with login and high score links, and two loading
 * messages. OnGUI relies on Start having run, since Start caches the level root component and
 * builds the shared style used on the results screen. Most positions are given in a 1024-wide
 * virtual layout and passed through static_variables.ScaleBTTN. Actions are forwarded to RefParent
 * or to static_variables, which also hold the scores and counters the tally reads.
 */
using UnityEngine;

[System.Serializable]
public class GUI_tmp : MonoBehaviour {
	/// <summary>
	/// Parent UI that supplies the current display name, skins, text styles, textures and button
	/// handlers used here; it must be assigned before OnGUI runs.
	/// </summary>
	public Game_UI RefParent;
	public Texture safetyBG;
	/// <summary>
	/// Set by the close button on the power-up screen; while true the quit confirmation is drawn
	/// and the START, close and difficulty-info buttons are not.
	/// </summary>
	private bool showSafety = false;
	/// <summary>
	/// Time before which the EndRound tally does not advance; because it starts at zero, the first
	/// step happens on the first EndRound call.
	/// </summary>
	private float delayTime = 0.0f;
	/// <summary>
	/// Wait applied at the next tally step; it starts at 0.25 s and is then switched between 0.7 s
	/// and 0.1 s.
	/// </summary>
	private float varDTime = 0.25f;
	/// <summary>
	/// Level points left after the shot, level bonus and pass points are taken out and the
	/// penalties are added back; shown as the AGILITY value.
	/// </summary>
	private int bonusScore;
	/// <summary>
	/// Guards the one-time tally calculation; once set, this instance does not recompute the bonus
	/// or add the time bonus to sScore again.
	/// </summary>
	private bool calcdBonus = false;
	/// <summary>
	/// Points for finishing faster than the difficulty's average time, refreshed on every Game call
	/// and fixed when the round ends.
	/// </summary>
	private int timeBonus;
	/// <summary>
	/// Difficulty names indexed by CurrentDiffLVL, so that index must stay within 0 to 2; the same
	/// index selects from LevelInfoTextures.
	/// </summary>
	private string[] LevelIDs = new string[] {"ROOKIE","VETERAN","ALL STAR"};
	/// <summary>
	/// Index 0 is the sound-menu button; 2 and 4 are the music icons (playing, muted) and 1 and 3
	/// the sound-effect icons.
	/// </summary>
	public Texture[] optionTXTR;
	private bool showDiffInfo = false;
	public Texture[] LevelInfoTextures;
    // CACHED GARBAGE COLLECTION REFS
    private Code_built_level rootSCPT;

    /// <summary>
    /// Static, so all instances share one style and each Start replaces it; it draws centered white
    /// text and serves both as the invisible button style and as the name label style on the
    /// EndDiff screen.
    /// </summary>
    [System.NonSerialized]
    public static GUIStyle blackGUIStyle;
    public Texture endDiffBaseBkg;
	
	/// <summary>
	/// Turns off the layout pass for this component's OnGUI, then caches the Code_built_level on
	/// the object named root, which OnGUI and MakeLevelTitle read for IsCloudLevel; if no object
	/// named root exists, GetComponent is called on null and Start throws.
	/// </summary>
	public void Start () {
		useGUILayout=false;
		// Cache Garbage Collection Refs
		rootSCPT = GameObject.Find("root").GetComponent(typeof(Code_built_level)) as Code_built_level;
        blackGUIStyle = new GUIStyle();
        blackGUIStyle.font = FontManager.getFont(static_variables.getFontScale(32));
        blackGUIStyle.alignment = TextAnchor.UpperCenter;
        blackGUIStyle.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
	}
	
	public void Update () {

	}
	
	/// <summary>
	/// Scratch rectangle reused for every scaled control in OnGUI and MakeLevelTitle.
	/// </summary>
	private Rect ScaledRect;
	/// <summary>
	/// Draws only the branch whose name equals RefParent.currDisplay, so a name that matches none
	/// draws nothing. Within a branch, later draws sit on top of earlier ones, which is why
	/// overlays come after the controls they cover.
	/// </summary>
	public void OnGUI () {
		static_variables.GUIScale();
		int total = 0;
		bool drawMesg = false;
		string timeD = null;
		GUI.skin = RefParent.customSkin;
		string curToDo = RefParent.currDisplay;
		if (curToDo == "Game") {
			// The tip is itself an invisible full-screen button: any click dismisses it and tells
			// the character to become active.
			if (RefParent.showTip) {
				ScaledRect = static_variables.ScaleBTTN(new Rect(0, 0, 1024, 768), false);
				GUI.DrawTexture(ScaledRect, RefParent.TipTexture);
				ScaledRect = static_variables.ScaleBTTN(new Rect(0, 0, 1024, 768), false);
				if (GUI.Button(ScaledRect, "", RefParent.customAltGuiStyle)) {
					RefParent.killTip();
					RefParent.Character.SendMessage("setCharacterActive", true);
				}
			}
			// Recalculated and shown on every Game call, whether or not the tip is up.
			showTimeBonus();
		} else if (curToDo == "PowerUPS") {
			GUI.DrawTexture(new Rect(0, 0, 1024, 768), RefParent.BGcover, ScaleMode.StretchToFill);
			ScaledRect = static_variables.ScaleBTTN(new Rect(0, 0, 1024, 768), false);
			GUI.DrawTexture(ScaledRect, RefParent.BGpowerUPs, ScaleMode.StretchToFill);
			RefParent.printSBones();
			ScaledRect = static_variables.ScaleBTTN(new Rect(20, 704, 64, 64), false);
			// Opens or closes the sound menu; its state lives in static_variables, and START also
			// closes it.
			if (GUI.Button(ScaledRect, optionTXTR[0], RefParent.customAltGuiStyle)) {
				static_variables.playClickSnd(RefParent.sfxPlayer);
				static_variables.soundToggle = !static_variables.soundToggle;
			}
			if (static_variables.soundToggle) {
				// Music icon is index 2 while music plays and 4 when muted; each toggle is saved
				// at once through xml_link.
				var iconIndex = 4;
				if (!static_variables.musicMute) {
					iconIndex = 2;
				}
				ScaledRect = static_variables.ScaleBTTN(new Rect(20, 640, 64, 64), false);
				if (GUI.Button(ScaledRect, optionTXTR[iconIndex], RefParent.customAltGuiStyle)) {
					static_variables.musicMute = !static_variables.musicMute;
					static_variables.playClickSnd(RefParent.sfxPlayer);
					RefParent.xml_link.SaveGame();
				}
				// Same pattern for sound effects, using icons 1 and 3.
				iconIndex = 3;
				if (!static_variables.sfxMute) {
					iconIndex = 1;
				}
				ScaledRect = static_variables.ScaleBTTN(new Rect(20, 576, 64, 64), false);
				if (GUI.Button(ScaledRect, optionTXTR[iconIndex], RefParent.customAltGuiStyle)) {
					static_variables.sfxMute = !static_variables.sfxMute;
					static_variables.playClickSnd(RefParent.sfxPlayer);
					RefParent.xml_link.SaveGame();
				}
			}
			// The main controls are hidden while the quit dialog or a power-up description is
			// showing, so none of them respond beneath the overlay.
			if (!showSafety && !RefParent.displayPowerInfo) {
				RefParent.printPowerTogs();
				ScaledRect = static_variables.ScaleBTTN(new Rect(RefParent.CenterX - 89, 585, 178, 86), true);
				// START closes the sound menu, hands control to the parent and sends RoundStartSND
				// with whether the level is a cloud level.
				if (GUI.Button(ScaledRect, "START")) {
					static_variables.playClickSnd(RefParent.sfxPlayer);
					static_variables.soundToggle = false;
					RefParent.GUIstartbttn();
					RefParent.Character.SendMessage("RoundStartSND", rootSCPT.IsCloudLevel);
				}
				// Invisible button over the close icon in the background art; it only opens the
				// confirmation, and quitting happens on YES.
				ScaledRect = static_variables.ScaleBTTN(new Rect(868, 63, 66, 66), false);
				if (GUI.Button(ScaledRect, "", RefParent.customAltGuiStyle)) {
					static_variables.playClickSnd(RefParent.sfxPlayer);
					showSafety = true;
				}
				// The difficulty info overlay picks its texture by CurrentDiffLVL and is dismissed
				// by an invisible full-screen button.
				ScaledRect = static_variables.ScaleBTTN(new Rect(222, 622, 60, 60), false);
				if (GUI.Button(ScaledRect, "", RefParent.PowerInfoBTTN)) {
					showDiffInfo = true;
				}
				if (showDiffInfo) {
					ScaledRect = static_variables.ScaleBTTN(new Rect(0, 0, 1024, 1024), false);
					GUI.DrawTexture(ScaledRect, LevelInfoTextures[static_variables.CurrentDiffLVL], ScaleMode.ScaleToFit);
					if (GUI.Button(new Rect(0, 0, 1024, 768), "", RefParent.customAltGuiStyle)) {
						showDiffInfo = false;
					}
				}
			}
			if (RefParent.displayPowerInfo) {
				ScaledRect = static_variables.ScaleBTTN(new Rect(0, 0, 1024, 1024), false);
				GUI.DrawTexture(ScaledRect, RefParent.curDisplayPower, ScaleMode.StretchToFill);
				// GUI.Button is evaluated first, so it still takes the click, but the overlay
				// closes only once Time.time has reached delayClickZone; an earlier click does
				// nothing.
				if (GUI.Button(new Rect(0, 0, 1024, 768), "", RefParent.customAltGuiStyle) && !(Time.time < RefParent.delayClickZone)) {
					static_variables.playClickSnd(RefParent.sfxPlayer);
					RefParent.displayPowerInfo = false;
				}
			}
			// Drawn after the power info overlay but before the quit dialog, so the title shows
			// above the former and below the latter.
			MakeLevelTitle();
			if (showSafety) {
				ScaledRect = static_variables.ScaleBTTN(new Rect((RefParent.CenterX - 256), 128, 512, 512), true);
				GUI.DrawTexture(ScaledRect, safetyBG, ScaleMode.StretchToFill);
				ScaledRect = static_variables.ScaleBTTN(new Rect(302, 394, 200, 100), false);
				// YES quits through the parent; NO and the corner button only hide the dialog.
				if (GUI.Button(ScaledRect, "YES")) {
					static_variables.playClickSnd(RefParent.sfxPlayer);
					RefParent.bttnQuit();
				}
				ScaledRect = static_variables.ScaleBTTN(new Rect(522, 394, 200, 100), false);
				if (GUI.Button(ScaledRect, "NO")) {
					static_variables.playClickSnd(RefParent.sfxPlayer);
					showSafety = false;
				}
				ScaledRect = static_variables.ScaleBTTN(new Rect(701, 130, 70, 70), false);
				if (GUI.Button(ScaledRect, "", RefParent.customAltGuiStyle)) {
					static_variables.playClickSnd(RefParent.sfxPlayer);
					showSafety = false;
				}
				ScaledRect = static_variables.ScaleBTTN(new Rect(222, 622, 60, 60), false);
				if (GUI.Button(ScaledRect, "", RefParent.PowerInfoBTTN)) {
				}
			}
		} else if (curToDo == "Redo") {
			// The parent supplies the title text, drawn as a full-width label above the two
			// buttons: RETRY LEVEL calls bttnRetry and START OVER calls bttnQuit.
			timeD = RefParent.GetRedoTitle();
			GUI.DrawTexture(new Rect(0, 0, 1024, 768), RefParent.BGcover, ScaleMode.StretchToFill);
			ScaledRect = static_variables.ScaleBTTN(new Rect(0, 0, 1024, 1024), false);
			GUI.DrawTexture(ScaledRect, RefParent.failBGoverlay, ScaleMode.StretchToFill);
			ScaledRect = static_variables.ScaleBTTN(new Rect(0, 241, 1024, 40), false);
			GUI.Label(ScaledRect, timeD, RefParent.customAltGuiStyle);
			ScaledRect = static_variables.ScaleBTTN(new Rect(333, 377, 358, 100), false);
			if (GUI.Button(ScaledRect, "RETRY LEVEL")) {
				static_variables.playClickSnd(RefParent.sfxPlayer);
				RefParent.bttnRetry();
			}
			ScaledRect = static_variables.ScaleBTTN(new Rect(333, 559, 358, 100), false);
			if (GUI.Button(ScaledRect, "START OVER")) {
				static_variables.playClickSnd(RefParent.sfxPlayer);
				RefParent.bttnQuit();
			}
		} else if (curToDo == "EndRound") {
			GUI.DrawTexture(new Rect(0, 0, 1024, 768), RefParent.BGcover, ScaleMode.StretchToFill);
			ScaledRect = static_variables.ScaleBTTN(new Rect(0, 0, 1024, 1024), false);
			GUI.DrawTexture(ScaledRect, RefParent.BG_levelEnds[0], ScaleMode.StretchToFill);
			// Each time the delay expires, one more tally row is revealed. The wait set here was
			// chosen on the step before, so every third step (curStep % 3 == 0, the end of a row's
			// label and two values) waits 0.7 s and the others wait 0.1 s. For example, step 3 is
			// followed by 0.7 s, while steps 4 and 5 are each followed by 0.1 s.
			if (!(Time.time < delayTime)) {
				RefParent.curStep++;
				delayTime = Time.time + varDTime;
				if ( (RefParent.curStep % 3) == 2) {
					varDTime = 0.7f;
				} else {
					varDTime = 0.1f;
				}
			}
			// Runs once, on the first EndRound call. bonusScore starts as the points made this
			// level: sScore minus the starting score hScore, or all of sScore when hScore is 0.
			// The shot, level bonus and pass points are then taken out and the miss, obstacle and
			// foul penalties added back, so the point rows sum to LEVEL TOTALS. Example: 900 level
			// points, 500 shot, 200 bonus, 100 pass and 50 of penalties give 900 - 500 - 200 - 100
			// + 50 = 150.
			if ((!calcdBonus)) {
				calcdBonus = true;
				int SummV1 = 0;
				if (static_variables.hScore > 0) {
					SummV1 = (static_variables.sScore - static_variables.hScore);
				} else {
					SummV1 = static_variables.sScore;
				}
				bonusScore = SummV1;
				SummV1 = ((static_variables.ShotsD * (static_variables.shotValue + static_variables.sDunkValue)) * static_variables.dunkMulti);
				SummV1 += ((static_variables.ShotsS * static_variables.shotValue) * static_variables.shotMulti);
				bonusScore -= SummV1;
				SummV1 = ((static_variables.dunkStartVal + (static_variables.endValueOffset * static_variables.CurrentDiffLVL)) + (static_variables.dunkEndVal + (static_variables.endValueOffset * static_variables.CurrentDiffLVL)));
				bonusScore -= SummV1;
				SummV1 = ((static_variables.PassesMade * static_variables.passValue) * static_variables.passMulti);
				bonusScore -= SummV1;
				SummV1 = (static_variables.ShotsMissed * static_variables.missValue);
				bonusScore += SummV1;
				SummV1 = (static_variables.ObstaclesHit * static_variables.tripValue);
				bonusScore += SummV1;
				SummV1 = (RefParent.m_fFouls * static_variables.foulValue);
				bonusScore += SummV1;
				// Takes the difficulty's average time as an int, subtracts yTime and rounds, then
				// multiplies by timeValue; the bonus is zero when the player was not faster.
				// Example: average 60 and yTime 52.4 give round(7.6) = 8, so 8 times timeValue. It
				// is added to sScore after bonusScore is settled, so AGILITY excludes it while the
				// totals include it. showTimeBonus uses the same formula, so change both together.
				SummV1 = System.Convert.ToInt32(static_variables.avrgTimes[static_variables.CurrentDiffLVL]);
				SummV1 = (int)Mathf.Round((SummV1 - RefParent.yTime));
				if (SummV1 > 0) {
					timeBonus = (SummV1 * static_variables.timeValue);
				} else {
					timeBonus = 0;
				}
				static_variables.sScore += timeBonus;
			}
			// Each case draws one cell and then jumps with goto to the case below, so at step N
			// every cell from 0 to N is drawn and the table grows downward from the header. Paired
			// cases such as 31 and 32 share one cell, giving each row that has only one value an
			// idle step, so every row still takes three steps.
			switch(RefParent.curStep) {
				// Step 37 pushes delayTime a second ahead on every call, so the delay check above
				// keeps failing and the finished table stays on screen as long as OnGUI runs again
				// within a second.
				case 37:
					delayTime = Time.time + 1;
					goto case 36;
				case 36:
					total = static_variables.sBones;
					ScaledRect = static_variables.ScaleBTTN(new Rect(672, 535, 40, 26), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey24blackR);
					goto case 35;
				case 35:
					total = static_variables.sScore;
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 535, 100, 26), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey24blackR);
					goto case 34;
				case 34:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 535, 180, 26), false);
					GUI.Label(ScaledRect, (LevelIDs[static_variables.CurrentDiffLVL] + " TOTALS"), RefParent.Jersey24blackL);
					goto case 33;
				case 33:
					total = static_variables.BonesSpent;
					ScaledRect = static_variables.ScaleBTTN(new Rect(672, 491, 40, 26), false);
					// Deductions get a leading minus only when non-zero, so zero reads 0 rather
					// than -0.
					if (total > 0)
						GUI.Label(ScaledRect, ("-" + total), RefParent.Jersey24yellowR);
					else
						GUI.Label(ScaledRect, ("" + total), RefParent.Jersey24yellowR);
					goto case 32;
				case 32:
				case 31:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 491, 180, 26), false);
					GUI.Label(ScaledRect, "POWER UPS", RefParent.Jersey24whiteL);
					goto case 30;
				case 30:
					total = static_variables.hBones;
					// When there is no starting score, the starting bones fall back to StartBones.
					if (static_variables.hScore == 0) total = static_variables.StartBones;
					ScaledRect = static_variables.ScaleBTTN(new Rect(672, 467, 40, 26), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey24whiteR);
					goto case 29;
				case 29:
					total = static_variables.hScore;
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 467, 100, 26), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey24whiteR);
					goto case 28;
				case 28:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 467, 180, 26), false);
					GUI.Label(ScaledRect, "STARTING TOTALS", RefParent.Jersey24whiteL);
					goto case 27;
				case 27:
					// Bones earned this level are current bones minus starting bones (StartBones
					// when hBones is 0), plus BonesSpent so that buying power-ups does not lower
					// the figure. Example: 120 now, 100 at start and 30 spent give 50.
					if (static_variables.hBones > 0) {
						total = static_variables.sBones - static_variables.hBones;
					} else {
						total = (static_variables.sBones - static_variables.StartBones);
					}
					total += static_variables.BonesSpent;
					ScaledRect = static_variables.ScaleBTTN(new Rect(672, 443, 40, 26), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey24whiteR);
					goto case 26;
				case 26:
					if (static_variables.hScore > 0) {
						total = (static_variables.sScore - static_variables.hScore);
					} else {
						total = static_variables.sScore;
					}
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 443, 100, 26), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey24whiteR);
					goto case 25;
				case 25:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 443, 180, 26), false);
					GUI.Label(ScaledRect, "LEVEL TOTALS", RefParent.Jersey24whiteL);
					goto case 24;
				case 24:
					// Foul bones are fouls times PassBones; the points cell next to it uses
					// foulValue.
					total = (RefParent.m_fFouls * static_variables.PassBones);
					ScaledRect = static_variables.ScaleBTTN(new Rect(672, 407, 40, 20), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18yellowR);
					goto case 23;
				case 23:
					total = (RefParent.m_fFouls * static_variables.foulValue);
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 407, 100, 20), false);
					if (total > 0)
						GUI.Label(ScaledRect, ("-" + total), RefParent.Jersey18yellowR);
					else
						GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18yellowR);
					goto case 22;
				case 22:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 407, 180, 20), false);
					GUI.Label(ScaledRect, (RefParent.m_fFouls + " PERSONAL FOULS"), RefParent.Jersey18whiteL);
					goto case 21;
				case 21:
				case 20:
					total = (static_variables.ObstaclesHit * static_variables.tripValue);
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 379, 100, 20), false);
					if (total > 0)
						GUI.Label(ScaledRect, ("-" + total), RefParent.Jersey18yellowR);
					else
						GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18yellowR);
					goto case 19;
				case 19:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 379, 180, 20), false);
					GUI.Label(ScaledRect, (static_variables.ObstaclesHit + " OBSTACLES HIT"), RefParent.Jersey18whiteL);
					goto case 18;
				case 18:
				case 17:
					total = (static_variables.ShotsMissed * static_variables.missValue);
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 351, 100, 20), false);
					if (total > 0)
						GUI.Label(ScaledRect, ("-" + total), RefParent.Jersey18yellowR);
					else
						GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18yellowR);
					goto case 16;
				case 16:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 351, 180, 20), false);
					GUI.Label(ScaledRect, (static_variables.ShotsMissed + " MISSED SHOTS"), RefParent.Jersey18whiteL);
					goto case 15;
				case 15:
				case 14:
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 325, 100, 20), false);
					GUI.Label(ScaledRect, ("" + timeBonus), RefParent.Jersey18whiteR);
					goto case 13;
				case 13:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 325, 180, 20), false);
					GUI.Label(ScaledRect, "TIME BONUS", RefParent.Jersey18whiteL);
					goto case 12;
				case 12:
					ScaledRect = static_variables.ScaleBTTN(new Rect(672, 297, 40, 20), false);
					GUI.Label(ScaledRect, ("" + static_variables.BonesPicked), RefParent.Jersey18whiteR);
					goto case 11;
				case 11:
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 297, 100, 20), false);
					GUI.Label(ScaledRect, ("" + bonusScore), RefParent.Jersey18whiteR);
					goto case 10;
				case 10:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 297, 180, 20), false);
					GUI.Label(ScaledRect, "AGILITY", RefParent.Jersey18whiteL);
					goto case 9;
				case 9:
					total = ((static_variables.PassesMade * static_variables.PassBones) * static_variables.passMulti);
					ScaledRect = static_variables.ScaleBTTN(new Rect(672, 269, 40, 20), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18whiteR);
					goto case 8;
				case 8:
					total = ((static_variables.PassesMade * static_variables.passValue) * static_variables.passMulti);
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 269, 100, 20), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18whiteR);
					goto case 7;
				case 7:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 269, 180, 20), false);
					GUI.Label(ScaledRect, (static_variables.PassesMade + " PASSES"), RefParent.Jersey18whiteL);
					goto case 6;
				case 6:
					// Shot bones are ShotsD times 2 times dunkMulti plus ShotsS times shotMulti.
					total = ((static_variables.ShotsD * 2) * static_variables.dunkMulti);
					total += (static_variables.ShotsS * static_variables.shotMulti);
					ScaledRect = static_variables.ScaleBTTN(new Rect(672, 241, 40, 20), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18whiteR);
					goto case 5;
				case 5:
					// Must match the shot term subtracted in the bonus calculation, or AGILITY no
					// longer balances against LEVEL TOTALS.
					total = ((static_variables.ShotsD * (static_variables.shotValue + static_variables.sDunkValue)) * static_variables.dunkMulti);
					total += ((static_variables.ShotsS * static_variables.shotValue) * static_variables.shotMulti);
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 241, 100, 20), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18whiteR);
					goto case 4;
				case 4:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 241, 180, 20), false);
					GUI.Label(ScaledRect, (static_variables.ShotsMade + " SHOTS MADE"), RefParent.Jersey18whiteL);
					goto case 3;
				case 3:
					// Bones grow by EndBoneOffset for each difficulty level above 0.
					total = (static_variables.EndDunkBones + (static_variables.EndBoneOffset * static_variables.CurrentDiffLVL));
					ScaledRect = static_variables.ScaleBTTN(new Rect(672, 213, 40, 20), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18whiteR);
					goto case 2;
				case 2:
					// Adds endValueOffset per difficulty level to both the start and the end
					// value. Example: at CurrentDiffLVL 2, with 100 start, 100 end and an offset
					// of 25, the result is 150 + 150 = 300.
					total = ((static_variables.dunkStartVal + (static_variables.endValueOffset * static_variables.CurrentDiffLVL)) + (static_variables.dunkEndVal + (static_variables.endValueOffset * static_variables.CurrentDiffLVL)));
					ScaledRect = static_variables.ScaleBTTN(new Rect(468, 213, 100, 20), false);
					GUI.Label(ScaledRect, ("" + total), RefParent.Jersey18whiteR);
					goto case 1;
				case 1:
					ScaledRect = static_variables.ScaleBTTN(new Rect(257, 213, 180, 20), false);
					GUI.Label(ScaledRect, "LEVEL BONUS", RefParent.Jersey18whiteL);
					goto case 0;
				case 0:
					ScaledRect = static_variables.ScaleBTTN(new Rect(520, 185, 80, 25), false);
					GUI.Label(ScaledRect, "POINTS", RefParent.Jersey24blackL);
					ScaledRect = static_variables.ScaleBTTN(new Rect(673, 185, 80, 25), false);
					GUI.Label(ScaledRect, "BONES", RefParent.Jersey24blackL);
					// Called at every step from 0 up, so whatever placeTallyBttn draws appears
					// from the first step on.
					RefParent.placeTallyBttn();
					break;
			}
		} else if (curToDo == "EndDiff") {
			GUI.DrawTexture(new Rect(0, 0, 1024, 768), RefParent.BGcover, ScaleMode.StretchToFill);
			ScaledRect = static_variables.ScaleBTTN(new Rect(0, 0, 1024, 1024), false);
			GUI.DrawTexture(ScaledRect, endDiffBaseBkg, ScaleMode.StretchToFill);
			// Index 0 of BG_levelEnds is the round-end background, so each difficulty's overlay
			// sits one place after it.
			GUI.DrawTexture(ScaledRect, RefParent.BG_levelEnds[static_variables.CurrentDiffLVL+1], ScaleMode.StretchToFill);
			// While the login or high score panel is up, the rest of this screen is not drawn, so
			// none of its buttons respond.
			if (Identity.showLogin || Identity.showHighscore) {
				return;
			}
			drawMesg = true;
			RefParent.printEndScore(drawMesg);
			RefParent.placeEndBttn();
			RefParent.printScore(false);
			ScaledRect = static_variables.ScaleBTTN(new Rect(817, 475, 75, 60), false);
			if (GUI.Button(ScaledRect, "", blackGUIStyle)) {
				Debug.Log("High");
				Identity.showHigh(static_variables.CurrentDiffLVL);
			}
			ScaledRect = static_variables.ScaleBTTN(new Rect(764, 191, 150, 55), false);
			// An empty playerID means a guest. For a guest, an invisible button over the login
			// area sets showLogin, which stops this screen's controls from drawing on the next
			// call, and two guest messages plus the name Guest are shown; a signed-in player sees
			// displayName instead.
			if (Identity.playerID == "") {
				if (GUI.Button(ScaledRect, "", blackGUIStyle)) {
					Identity.showLogin = true;
				}
				ScaledRect = static_variables.ScaleBTTN(new Rect(109, 190, 256, 256), false);
				GUI.DrawTexture(ScaledRect, RefParent.GuestLoginMsg[0]);
				ScaledRect = static_variables.ScaleBTTN(new Rect(764, 190, 256, 256), false);
				GUI.DrawTexture(ScaledRect, RefParent.GuestLoginMsg[1]);
				ScaledRect = static_variables.ScaleBTTN(new Rect(300, 190, 420, 50), false);
				GUI.Label(ScaledRect, "Guest", blackGUIStyle);
			} else {
				ScaledRect = static_variables.ScaleBTTN(new Rect(300, 190, 420, 50), false);
				GUI.Label(ScaledRect, Identity.displayName, blackGUIStyle);
			}
		} else if (curToDo == "null") {
			GUI.DrawTexture(new Rect(0, 0, 1024, 768), RefParent.BGcover, ScaleMode.StretchToFill);
			ScaledRect = static_variables.ScaleBTTN(new Rect(0, 364, 1024, 40), false);
			GUI.Label(ScaledRect, "LOADING MAIN MENU", RefParent.customAltGuiStyle);
		} else if (curToDo == "LoadingNext") {
			GUI.DrawTexture(new Rect(0, 0, 1024, 768), RefParent.BGcover, ScaleMode.StretchToFill);
			ScaledRect = static_variables.ScaleBTTN(new Rect(0, 364, 1024, 40), false);
			// CurrentLevel is zero-based, so one is added for display, as in MakeLevelTitle.
			GUI.Label(ScaledRect, "LOADING LEVEL " + (static_variables.CurrentLevel+1), RefParent.customAltGuiStyle);
		}
	}
	/// <summary>
	/// Runs on every Game call, so the field shows what finishing now would earn. It writes the
	/// shared timeBonus field, which the EndRound calculation later overwrites.
	/// </summary>
	private void showTimeBonus() {
		int tmpV = System.Convert.ToInt32(static_variables.avrgTimes[static_variables.CurrentDiffLVL]);
		tmpV = (int)Mathf.Round((tmpV - RefParent.yTime));
		if (tmpV > 0) {
			timeBonus = (tmpV * static_variables.timeValue);
		} else {
			timeBonus = 0;
		}
		RefParent.BonusUItm.text = ("" + timeBonus);
	}
	/// <summary>
	/// Draws the difficulty name, the one-based level number and the stage name (Clouds or Alley,
	/// chosen by IsCloudLevel) at fixed spots on the power-up background; it needs rootSCPT, which
	/// Start sets.
	/// </summary>
	private void MakeLevelTitle() {
		var tmpSTR = "";
		if ((rootSCPT.IsCloudLevel)) {
			tmpSTR += "Clouds ";
		} else {
			tmpSTR += "Alley ";
		}
		ScaledRect = static_variables.ScaleBTTN(new Rect(302, 587, 120, 30), false);
		GUI.Label(ScaledRect, ("" + LevelIDs[static_variables.CurrentDiffLVL]), RefParent.Jersey24whiteL);
		ScaledRect = static_variables.ScaleBTTN(new Rect(832, 587, 25, 30), false);
		GUI.Label(ScaledRect, ("" + (static_variables.CurrentLevel + 1)), RefParent.Jersey24whiteL);
		ScaledRect = static_variables.ScaleBTTN(new Rect(832, 630, 100, 30), false);
		GUI.Label(ScaledRect, tmpSTR, RefParent.Jersey24whiteL);
	}
}
