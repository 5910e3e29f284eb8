/*
 * Runs the front-end menu with Unity's immediate-mode GUI. A string state machine in currentState
 * switches between the main buttons, the paged instructions, the difficulty picker with scores and
 * locks, and a loading cover. Start sets up the shared statics (click sound, scale, GUI styles
 * handed to Identity) and loads the save through xml_link. FixedUpdate drifts the camera, fills
 * the power-up and level tables from XML resources when they are empty, and sets the layout
 * centre. OnGUI rebuilds every control on each GUI event in 1024 by 768 coordinates passed through
 * static_variables.ScaleBTTN, then adds the sound settings and any selected level-info picture.
 */
using UnityEngine;
using System;
using System.Xml;


[System.Serializable]
public class Menu_UI : MonoBehaviour
{   
   public AudioClip ClickClip;
   public GUIStyle customAltGuiStyle;
   public GUIStyle mainGuiStyle;

   /// <summary>
   /// Names the screen OnGUI draws: "Main", "Help", "Difficulty", or empty for the loading cover.
   /// previousState is where the top-right back buttons return to, and it is set only when leaving
   /// Main.
   /// </summary>
   string currentState = "Main";
   string previousState = string.Empty;

   public GUISkin[] customSkin;
   
   public Texture MainBG;
   public Texture DiffBG;
   public Texture BGcover;
   public Texture LockIMG;   
   public Texture[] buttons;

   /// <summary>
   /// Help page index, 0 to 4. It picks the instruction texture and which page buttons are shown.
   /// </summary>
   private int curHelpPage = 0;
   private int totHelpPages = 2;
   private Vector2 HoldTouch = new Vector2(0,0);
   /// <summary>
   /// Layout centre. It stays zero until FixedUpdate first runs, which sets 512 and 384, half of
   /// the 1024 by 768 layout.
   /// </summary>
   private float CenterX;
   private float CenterY;

   private xml_link xml_link;

   private bool doInitialize = true;
   /// <summary>
   /// Turned on by the Jump button and never turned off here. While it is set, the difficulty
   /// screen shows the level-entry field.
   /// </summary>
   private bool DebugMode = false;

   public Texture[] InstructionTXTR;
   public Texture[] PowerInfoTXTR;
   public Texture[] ScoreInfoTXTR;

   public Texture[] optionTXTR;

   private Vector3 menuCameraPos;

   private sfx_controller sfxPlayer;

   public Texture[] LevelInfoTextures;
   /// <summary>
   /// Index of the difficulty row whose level-info picture is shown, or -1 for none. OnGUI draws
   /// the picture only for values 0 to 2.
   /// </summary>
   private int LevelInfoSelected = -1;

   public Font[] altFonts;

   private GUIStyle blackGUIStyle;

   /// <summary>
   /// Looks up the sfx_Player and xml_link objects by name, so both must exist in the scene or the
   /// GetComponent calls throw on null. scaleAMT is forced to 1 only on screens narrower than 1024
   /// or shorter than 750; larger screens keep the value already in static_variables.
   /// </summary>
   public void Start(){
      static_variables.ClickSound = ClickClip;
      sfxPlayer = GameObject.Find("sfx_Player").GetComponent<sfx_controller>();
      static_variables.heightOffset = 0;
      static_variables.widthOffset = 0;
      if(Screen.width < 1024){
         static_variables.scaleAMT = 1.0f;
      }else if(Screen.height < 750){
         static_variables.scaleAMT = 1.0f;
      }

      xml_link = (xml_link)GameObject.Find("xml_link").GetComponent("xml_link");

      // Reads the save once per menu start. The same xml_link object's SaveGame is called whenever
      // a mute toggle changes.
      xml_link.LoadGame();
      static_variables.sBones= 0;
      // Base position for the drift in FixedUpdate, captured once so the offsets never accumulate.
      menuCameraPos = camera.transform.position;

     //Identity Stuff
   
      int pickedFontIndex = static_variables.getFontScale(54);
      // The font index is passed through getPlaceInArray with altFonts.Length before it indexes
      // the array. The chosen font goes into the shared skin's button style, and that skin is also
      // handed to Identity.
      pickedFontIndex = static_variables.getPlaceInArray(pickedFontIndex, altFonts.Length);
      customSkin[0].button.font = altFonts[pickedFontIndex];

      Identity.SkinGUI = customSkin[0];
      Identity.customAltGuiStyle = customAltGuiStyle;
      Identity.mainGuiStyle = mainGuiStyle;

      // Right-aligned white text used for the score labels on the difficulty screen, sized through
      // getFontScale(32).
      blackGUIStyle = new GUIStyle();
      blackGUIStyle.font = FontManager.getFont(static_variables.getFontScale(32));
      blackGUIStyle.alignment = TextAnchor.MiddleRight;
      blackGUIStyle.normal.textColor = new Color(1, 1, 1);
      
   }
   public void FixedUpdate() {
         HoldTouch = new Vector2(0,0);
         // The camera wanders around menuCameraPos on cosine and sine terms at different rates. At
         // Time.time 0 the offset is (1, 0, 4), and z swings between 0 and 4.
         float timeVar = Time.time * .75f;
         Vector3 inPos = menuCameraPos + new Vector3(Mathf.Cos(timeVar * 0.3f), Mathf.Sin(timeVar * 0.7f), 2 +  2 * Mathf.Cos(timeVar * (1.0f) ));
         camera.transform.position =  inPos;


         // Each table is parsed only while its length is 0, so a loaded table is not read again. A
         // resource that yields no rows would be re-read every physics step.
         if(static_variables.XMLpowerups.length == 0){
            static_variables.XMLpowerups = doXMLload("power_ups");
            Debug.Log("doXMLload2");
         }

         if(static_variables.LevelData.length == 0){
            Debug.Log("doXMLload3");
            static_variables.LevelData = doXMLload("level_layouts");
         }

         if(doInitialize){
            doInitialize = false;
            CenterX = 512;
            CenterY = 384;
         }

      if(Input.GetButtonDown("Jump")){
         DebugMode = true;
      }
   }

   public void OnGUI() {
      
      // Scaling is applied before anything is drawn. While Identity shows its login or high-score
      // view, this menu draws nothing and reacts to nothing.
      static_variables.GUIScale();

      if(Identity.showLogin || Identity.showHighscore){
         return;
      }

      GUI.skin = customSkin[0]; 

      GUIStyle usedStyle;
      
      Rect ScaledRect;


      switch (currentState) {
         case "Main":
            usedStyle = mainGuiStyle;
            
            
            // Main buttons are centred on CenterX: 512 - 162 = 350 with width 324 spans 350 to
            // 674. The three rows sit about 98 pixels apart.
            ScaledRect = static_variables.ScaleBTTN(new Rect(CenterX -162 ,444 ,324 , 84 ), true);
            if (GUI.Button(ScaledRect, "PLAY", usedStyle)) {
               static_variables.playClickSnd(sfxPlayer);
               previousState = currentState;
               resetTouch();
               currentState = "Difficulty";
               // Scores are requested as the difficulty screen opens, because that screen shows
               // Identity.TopScores.
               Identity.instance.getAllScores();
            }
            
            
            ScaledRect = static_variables.ScaleBTTN(new Rect(CenterX -162 ,542 ,324 , 84 ), true);
            if (GUI.Button(ScaledRect, "INSTRUCTIONS", usedStyle)) {
               static_variables.playClickSnd(sfxPlayer);
               previousState = currentState;
               resetTouch();
               currentState = "Help";
            }
            
            
            ScaledRect = static_variables.ScaleBTTN(new Rect(CenterX -162 ,639 ,324 , 84 ), true);
            // GUI.Button is evaluated first, so the button is drawn even offline. A click opens
            // the page only when the network is reachable.
            if (GUI.Button(ScaledRect, "STUDIO.EXAMPLE", usedStyle) && Application.internetReachability != NetworkReachability.NotReachable) {
               static_variables.playClickSnd(sfxPlayer);
               Application.OpenURL("http://studio.example/");
            }
            
            break;

         case "Help":
            
            DrawBG(InstructionTXTR[curHelpPage]);
            
            
            // While a detail picture is open, none of the page buttons are drawn, so only the
            // close area below can react.
            if(!showDetail){
               
               
               ScaledRect = static_variables.ScaleBTTN(new Rect(862 ,49 , 66,66 ), false);
               if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
                  static_variables.playClickSnd(sfxPlayer);
                  currentState = previousState;
               }
               
               // One row per page. Entries 0 to 3 are tabs to pages 0, 1, 4 and 3, entry 4 is the
               // forward button and entry 5 the back button. Each tab is hidden on the page it
               // leads to, and the page-4 tab is also hidden on page 2. A page outside 0 to 4
               // leaves every entry false.
               bool[] doButton = new bool[6];
               switch(curHelpPage){
                  case 0:
                     doButton =  new bool[]{false, true, true, true, false, false};
                     break;
                  case 1:
                     doButton =  new bool[]{true, false, true, true, false, false};
                     break;
                  
                  case 2:
                     doButton =  new bool[]{true, true, false, true, true, false};
                     break;
                  
                  case 3:
                     doButton =  new bool[]{true, true, true, false, false, false};
                     break;
                  
                  case 4:
                     doButton =  new bool[]{true, true, false, true, false, true};
                     break;
               
               }
               if(doButton[0] == true){
                  ScaledRect = static_variables.ScaleBTTN(new Rect(307 ,613 , 106 ,99 ), false);
                  if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
                     static_variables.playClickSnd(sfxPlayer);
                     curHelpPage = 0;
                  }
               }
               if(doButton[1] == true){
                  ScaledRect = static_variables.ScaleBTTN(new Rect(417 ,613 , 106 ,99 ), false);
                  if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
                     static_variables.playClickSnd(sfxPlayer);
                     curHelpPage = 1;
                  }
               }
               if(doButton[2] == true){
                  ScaledRect = static_variables.ScaleBTTN(new Rect(527 ,613 , 106 ,99 ), false);
                  if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
                     static_variables.playClickSnd(sfxPlayer);
                     curHelpPage = 4;
                  }
               }
               if(doButton[3] == true){
                  ScaledRect = static_variables.ScaleBTTN(new Rect(637 ,613 , 106 ,99 ), false);
                  if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
                     static_variables.playClickSnd(sfxPlayer);
                    curHelpPage = 3;
                  }
               }
               // Forward is shown only on page 2, so 2 + 2 moves to page 4. The back button
               // further down is shown only on page 4 and returns 4 - 2 = 2.
               if(doButton[4] == true){
                  ScaledRect = static_variables.ScaleBTTN(new Rect(715 ,524 , 170, 80 ), false);
                  if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
                     static_variables.playClickSnd(sfxPlayer);
                     curHelpPage += 2;
                  }
               }

               // Pages 4 and 3 carry the round info buttons. Drawing them also sets inPower, which
               // picks the texture set for the detail view.
               if(curHelpPage == 4){
                  drawScoreInfoBttns();
               }else if(curHelpPage == 3){
                  drawPowerInfoBttns();
               }

               if(doButton[5] == true){
                  ScaledRect = static_variables.ScaleBTTN(new Rect(435 ,638 , 170 ,80 ), false);
                  if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
                     static_variables.playClickSnd(sfxPlayer);
                     curHelpPage -= 2;
                  }
               }
            }else{

               // TXTRpointer must fit PowerInfoTXTR (0 to 8) or ScoreInfoTXTR (0 to 5), as set by
               // the info buttons.
               if(inPower){
                  ScaledRect = static_variables.ScaleBTTN(new Rect(0 ,0 , 1024 ,1024 ), false);
                  GUI.DrawTexture(ScaledRect, PowerInfoTXTR[TXTRpointer]);
               }else{
                  ScaledRect = static_variables.ScaleBTTN(new Rect(0 ,0 , 1024 ,1024 ), false);
                  GUI.DrawTexture(ScaledRect, ScoreInfoTXTR[ TXTRpointer ]);

               }

               // A click anywhere in the 1024 by 768 area closes the detail, but only once
               // delayClickZone has passed, half a second after opening. This keeps the tap that
               // opened the detail from also closing it.
               if(GUI.Button(new Rect(0,0, 1024, 768), string.Empty, customAltGuiStyle)){
                  if(Time.time >= delayClickZone){
                     static_variables.playClickSnd(sfxPlayer);
                     showDetail = false;
                  }
               }
               
            }
               break;
         case "Difficulty":
            
            usedStyle = customAltGuiStyle;


            
            
            DrawBG(DiffBG);
            
               
               
            // The level-entry field appears only after Jump has been pressed once.
            if(DebugMode){
               doDebugDraw();
            }
            
               
            // While a level-info picture is up, this full-screen button is drawn before the row
            // buttons, so it sees the click first. Past delayClickZone it clears the selection and
            // returns, which skips the rest of this pass, including the settings buttons.
            if(LevelInfoSelected != -1){
               if(GUI.Button(new Rect(0,0, 1024, 768), string.Empty, customAltGuiStyle)){
                  if(Time.time >= delayClickZone){
                     LevelInfoSelected = -1;
                     return;
                  }
               }
            }

            // One row per difficulty, u = 0 to 2, stepped 115 pixels; the info button at u = 2
            // sits at y 546. The score label steps 120 instead. The label parses
            // Identity.TopScores[u] with int.Parse, which throws if that entry is not a numeric
            // string.
            for(int u = 0; u < 3; u++){
               ScaledRect = static_variables.ScaleBTTN(new Rect(120 ,316 + 115 * u , 74 , 74 ), false);
               if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {            
                  LevelInfoSelected = u;
               }

               ScaledRect = static_variables.ScaleBTTN(new Rect(850 ,316 + 115 * u , 74 , 74 ), false);
               if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {            
                  Identity.showHigh(u);
               }

              
                ScaledRect = static_variables.ScaleBTTN(new Rect(700 ,327 + u * 120        , 130           ,80  ), false);
                GUI.Label(ScaledRect, string.Empty + static_variables.prettyNumbers(int.Parse(Identity.TopScores[u] as string)), blackGUIStyle);
      

            }
            DrawTitle(string.Empty);

            ScaledRect = static_variables.ScaleBTTN(new Rect(195 ,321 , 244 , 99 ), false);
            // Each difficulty button sets CurrentDiffLVL to its row and fills LevelLoadOrder with
            // five copies of that difficulty's scene name. It then clears currentState so later
            // passes draw the loading cover, and calls loadLevel.
            if (GUI.Button(ScaledRect, "ROOKIE")) {
               static_variables.playClickSnd(sfxPlayer);
               static_variables.CurrentDiffLVL = 0;
               static_variables.LevelLoadOrder = new String[] {"ObvaLia_E-Code_built","ObvaLia_E-Code_built","ObvaLia_E-Code_built","ObvaLia_E-Code_built","ObvaLia_E-Code_built"};
               currentState = string.Empty;
               static_variables.loadLevel();
            }

            ScaledRect = static_variables.ScaleBTTN(new Rect(510 ,327 , 150 , 80 ), false);
            // HighScore is indexed by difficulty, 0 to 2, matching CurrentDiffLVL.
            GUI.Label(ScaledRect, static_variables.prettyNumbers(static_variables.HighScore[0]), blackGUIStyle);

            // Rookie is always open. Veteran needs HighestLevelReached above 0 and All-Star needs
            // it above 1; otherwise lock icons are drawn in their rows.
            if (static_variables.HighestLevelReached > 0) {
               // NORM BUTT
               ScaledRect = static_variables.ScaleBTTN(new Rect(195 ,438 , 244 , 99 ), false);
               if (GUI.Button(ScaledRect, "VETERAN")) {
                  static_variables.playClickSnd(sfxPlayer);
                  static_variables.CurrentDiffLVL = 1;
                  static_variables.LevelLoadOrder = new String[] {"ObvaLia_M-Code_built","ObvaLia_M-Code_built","ObvaLia_M-Code_built","ObvaLia_M-Code_built","ObvaLia_M-Code_built"};
                  currentState = string.Empty;
                  static_variables.loadLevel();
               }

               ScaledRect = static_variables.ScaleBTTN(new Rect(510 ,445 , 150 , 80 ), false);
               GUI.Label(ScaledRect, static_variables.prettyNumbers(static_variables.HighScore[1]), blackGUIStyle);

               if (static_variables.HighestLevelReached > 1) {
                  // HARD BUTT
                  ScaledRect = static_variables.ScaleBTTN(new Rect(195 ,552 , 244 , 99 ), false);
                  if (GUI.Button(ScaledRect, "ALL-STAR")) {
                     static_variables.playClickSnd(sfxPlayer);
                     static_variables.CurrentDiffLVL = 2;
                     static_variables.LevelLoadOrder = new String[] {"ObvaLia_H-Code_built","ObvaLia_H-Code_built","ObvaLia_H-Code_built","ObvaLia_H-Code_built","ObvaLia_H-Code_built"};
                     currentState = string.Empty;
                     static_variables.loadLevel();
                  }

                  ScaledRect = static_variables.ScaleBTTN(new Rect(510 ,561 , 150 , 80 ), false);
                  GUI.Label(ScaledRect, static_variables.prettyNumbers(static_variables.HighScore[2]), blackGUIStyle);

               } else {
                  ScaledRect = static_variables.ScaleBTTN(new Rect(430 ,548 , 64 , 64 ), false);
                  GUI.DrawTexture(ScaledRect, LockIMG, ScaleMode.ScaleToFit);
               }
            } else {
               ScaledRect = static_variables.ScaleBTTN(new Rect(430 ,434 , 64 , 64 ), false);
               GUI.DrawTexture(ScaledRect, LockIMG, ScaleMode.ScaleToFit);

               // HARD BUTT
               ScaledRect = static_variables.ScaleBTTN(new Rect(430 ,548 , 64 , 64 ), false);
               GUI.DrawTexture(ScaledRect,LockIMG, ScaleMode.ScaleToFit);
            }

            
            // Returns to previousState, which is "Main" here because Difficulty is entered only
            // from Main.
            ScaledRect = static_variables.ScaleBTTN(new Rect(862 ,49 , 66,66 ), false);
            if (GUI.Button(ScaledRect, buttons[0], customAltGuiStyle)) {
               static_variables.playClickSnd(sfxPlayer);
               currentState = previousState;
            }
            
            break;
        // Loading cover shown after a difficulty is chosen. The settings buttons are still drawn
        // over it.
        case "":
            GUI.DrawTexture(new Rect(0,0, 1024, 768), BGcover, ScaleMode.StretchToFill);
            GUI.Label(new Rect(0 ,364 , 1024 , 40), "LOADING LEVEL 1", customAltGuiStyle);
            break;
      }
      
      

      
      // Settings controls are drawn in every state that reaches this point. The bottom button
      // opens or closes the panel above it.
      ScaledRect = static_variables.ScaleBTTN(new Rect(20 ,704 , 64 , 64 ), false);
      if (GUI.Button(ScaledRect, optionTXTR[0], customAltGuiStyle)) {
         static_variables.playClickSnd(sfxPlayer);
         static_variables.soundToggle = !static_variables.soundToggle;
      }

      // optionTXTR needs at least five textures: 0 for the panel button, 2 and 4 for music on and
      // muted, 1 and 3 for effects on and muted. Only the mute changes are followed by SaveGame;
      // soundToggle is not.
      if(static_variables.soundToggle){
         int toggleIndex = 4;
         if(!static_variables.musicMute){
            toggleIndex = 2;
         }

         ScaledRect = static_variables.ScaleBTTN(new Rect(20 ,640 , 64 , 64 ), false);
         if (GUI.Button(ScaledRect, optionTXTR[toggleIndex], customAltGuiStyle)) {
            static_variables.musicMute = !static_variables.musicMute;
            static_variables.playClickSnd(sfxPlayer);
            xml_link.SaveGame();
         }

         toggleIndex = 3;
         if(!static_variables.sfxMute){
            toggleIndex = 1;
         }

         ScaledRect = static_variables.ScaleBTTN(new Rect(20 ,576 , 64 , 64 ), false);
         if (GUI.Button(ScaledRect, optionTXTR[toggleIndex], customAltGuiStyle)) {
            static_variables.sfxMute = !static_variables.sfxMute;
            static_variables.playClickSnd(sfxPlayer);
            xml_link.SaveGame();
         }
      }
      
      // Drawn last, so the level-info picture covers every control above, including the settings
      // buttons.
      if(LevelInfoSelected > -1 && LevelInfoSelected < 3){
         DrawBG(LevelInfoTextures[LevelInfoSelected]);
      }


   }

   /// <summary>
   /// Background pictures are laid out as 1024 by 1024, taller than the 768 layout height, and
   /// stretched into the scaled rectangle.
   /// </summary>
   void DrawBG(Texture inTXTR){
      Rect ScaledRect = static_variables.ScaleBTTN(new Rect(0,0, 1024, 1024), false);
      GUI.DrawTexture(ScaledRect, inTXTR, ScaleMode.StretchToFill);
   }

   /// <summary>
   /// Full-width label at y 40 in the current skin. The difficulty screen passes an empty string.
   /// </summary>
   void DrawTitle(string inSTR){
      GUI.Label(new Rect(0 , 40 , 1024 , 40), inSTR);
   }



   /// <summary>
   /// Reads a TextAsset from Resources and returns rows. The second top-level node (index 1) is the
   /// root, and each of its children becomes a row. Every child of that row except the first adds
   /// its inner XML split on commas; a child holding 3,5,7 becomes the strings 3, 5 and 7. A
   /// missing resource or a document with fewer than two top-level nodes throws.
   /// </summary>
   UnityScript.Lang.Array doXMLload(string inXMLname) {
      UnityScript.Lang.Array loadedData = new UnityScript.Lang.Array();
      TextAsset file1 = (TextAsset)Resources.Load(inXMLname);
      XmlDocument xmlDoc1 = new XmlDocument();
      xmlDoc1.LoadXml(file1.text);

      XmlNode Powerup_DangerNode = xmlDoc1.ChildNodes.Item(1);

      int nodeCount = Powerup_DangerNode.ChildNodes.Count;



      // For each power up:
      for (int i = 0; i < nodeCount; i++) {
         XmlNode innerNode = Powerup_DangerNode.ChildNodes.Item(i);

         int innerNodeCount = innerNode.ChildNodes.Count;

         UnityScript.Lang.Array innerData = new UnityScript.Lang.Array();

         for (int j = 1; j < innerNodeCount; j++) {

            XmlNode innermostNode = innerNode.ChildNodes.Item(j);

            string plusEq = string.Empty + innermostNode.InnerXml + string.Empty;

            UnityScript.Lang.Array MyStringArray = new UnityScript.Lang.Array(plusEq.Split(','));

            innerData.Add(MyStringArray);
         }

         loadedData.Add(innerData);
      }

      return loadedData;
   }


   /// <summary>
   /// Runs on every OnGUI pass of the difficulty screen while DebugMode is set. CurrentLevel and
   /// sBones are rewritten on each pass as long as the field holds a valid number.
   /// </summary>
   void doDebugDraw(){

      // At most two characters. Values above 4 are clamped to 4 before becoming CurrentLevel;
      // text that is not a level from 0 up is ignored.
      debugStr = GUI.TextField(new Rect(25 ,618 , 100 , 40 ), debugStr, 2);
      GUI.Label(new Rect(25 ,578 , 100 , 40 ), "0-4", customAltGuiStyle);

      if(int.TryParse(debugStr, out int debugLevel) && debugLevel >= 0){
         if(int.Parse(debugStr) > 4){
            debugStr = "4";
         }

         static_variables.CurrentLevel = int.Parse(debugStr);
         static_variables.sBones = 200;
      }
   }

   string debugStr = "0";


   /// <summary>
   /// Detail-view state shared by OnGUI and the two info-button methods. showDetail switches the
   /// help page to a single picture, inPower picks PowerInfoTXTR over ScoreInfoTXTR, and
   /// TXTRpointer indexes the chosen array.
   /// </summary>
   bool showDetail;
   bool inPower = false;
   int TXTRpointer;

   /// <summary>
   /// Earliest Time.time at which a full-screen close button may act.
   /// </summary>
   float delayClickZone;


   /// <summary>
   /// Six buttons on page 4 set TXTRpointer 0 to 5. inPower is cleared on each call, so the detail
   /// uses ScoreInfoTXTR.
   /// </summary>
   void drawScoreInfoBttns(){
      inPower = false;
      Rect ScaledRect;

      ScaledRect = static_variables.ScaleBTTN(new Rect(180 ,366 , 60,60), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 0;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(449 ,366 , 60,60 ), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 1;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(719 ,366 , 60,60 ), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 2;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(207 ,552 , 60,60 ), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 3;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(495 ,552 , 60,60 ), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 4;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(775 ,552 , 60,60 ), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 5;
      }

      // The delay is set on the pass the detail opens, because these buttons are not drawn again
      // while showDetail is true.
      if(showDetail){
         delayClickZone = Time.time + .5f;
      }
   }


   /// <summary>
   /// Nine buttons on page 3 set TXTRpointer 0 to 8 and mark the detail as a power-up picture.
   /// </summary>
   void drawPowerInfoBttns(){
      inPower = true;
      Rect ScaledRect;

      ScaledRect = static_variables.ScaleBTTN(new Rect(237 ,373 , 60,60), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 0;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(388 ,373 , 60,60), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 1;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(572 ,373,  60,60), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 2;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(722 ,373 , 60,60), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 3;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(184,560 , 60,60), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 4;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(324 ,560 , 60,60), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 5;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(515 ,560 , 60,60 ), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 6;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(668 ,560 , 60,60), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 7;
      }

      ScaledRect = static_variables.ScaleBTTN(new Rect(815 ,560 , 60,60), false);
      if (GUI.Button(ScaledRect, string.Empty, customAltGuiStyle)) {
         showDetail = true;
         TXTRpointer = 8;
      }

      if(showDetail){
         delayClickZone = Time.time + .5f;
      }
   }

   /// <summary>
   /// Called when entering Difficulty from Main. It clears HoldTouch and records a time one second
   /// ahead in delayTouch.
   /// </summary>
   public void resetTouch() {
      HoldTouch = new Vector2(0,0);
      delayTouch = Time.time + 1.0f;
   }

   float delayTouch;






}
