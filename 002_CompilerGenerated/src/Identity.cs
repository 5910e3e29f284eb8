/*
 * Manages the player's online identity and a three-category leaderboard, drawn with Unity's
 * immediate-mode GUI. Start restores the saved login and cached boards from PlayerPrefs, then
 * getAllScores either uploads a pending score or downloads each board. Both paths end in
 * ParseHighScores, which turns the server's XML into rows for OnGUI. OnGUI draws a login panel and
 * a leaderboard panel, gated by the static showLogin and showHighscore flags, and starts its own
 * fetch when lastHighScoreUpdate marks the board as stale. Most state is static, so other scripts
 * can open panels through showHigh or read TopScores and the identity values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Identity : MonoBehaviour
{
    /// <summary>
    /// Holds the launch count from before this run. On the first run Start reads 0, stores 1, and
    /// leaves this at 0. On the second run it reads 1, stores 2, and leaves this at 1.
    /// </summary>
    [NonSerialized]
    public static int useCount = 0;

    /// <summary>
    /// OnGUI's close button, a successful submit and logout all change this flag.
    /// </summary>
    [NonSerialized]
    public static bool showLogin = false;

    [NonSerialized]
    public static bool showHighscore = false;

    public Texture loginBkg;

    public Texture highScoreBkg;

    public Texture[] rankTextures;

    private string userName = string.Empty;

    private string pass = string.Empty;

    private string feedBack = string.Empty;

    private Rect ScaledRect;

    /// <summary>
    /// Base address for the server scripts; each request appends a script name to it.
    /// </summary>
    [NonSerialized]
    public static string serverLocation = "https://obvalia.example/gameapp/dreams/functions/";

    [NonSerialized]
    public static string FBApiKey = "YOUR_FACEBOOK_APP_ID";

    /// <summary>
    /// Empty means nobody is logged in, and in that case saveHighScore sends nothing.
    /// </summary>
    [NonSerialized]
    public static string playerID = string.Empty;

    [NonSerialized]
    public static string key = string.Empty;

    [NonSerialized]
    public static string displayName = "Guest";

    [NonSerialized]
    public static bool netPresent = true;

    /// <summary>
    /// Category index from 0 to 2. It selects the entry of TopScores, rankTextures and
    /// HighScoreCache that the panel and ParseHighScores use, and Start sets it to a valid index.
    /// </summary>
    [NonSerialized]
    public static int currentScoreView = -1;

    /// <summary>
    /// The player's own place on the shown board, or -1 while unknown; OnGUI draws "None" unless
    /// the value is positive.
    /// </summary>
    [NonSerialized]
    public static int currentRank = -1;

    /// <summary>
    /// Holds one top-score string per category. Start fills each with "0", and ParseHighScores
    /// overwrites it with the first row's score.
    /// </summary>
    [NonSerialized]
    public static ArrayList TopScores = new ArrayList();

    [NonSerialized]
    public static GUISkin SkinGUI;

    [NonSerialized]
    public static GUIStyle customAltGuiStyle;

    [NonSerialized]
    public static GUIStyle mainGuiStyle;

    /// <summary>
    /// Refresh timer for the shown board. A value of 0 means fetch on the next OnGUI, -1 means a
    /// fetch is in flight, and a positive value is the Time.time after which OnGUI fetches again.
    /// </summary>
    [NonSerialized]
    public static float lastHighScoreUpdate = 0;

    [NonSerialized]
    public static int currentHighScore = 0;

    /// <summary>
    /// Raw server reply per category, mirrored in PlayerPrefs under HighScores0 to HighScores2 so
    /// an offline run can still show the last board.
    /// </summary>
    private ArrayList HighScoreCache = new ArrayList();

    /// <summary>
    /// Rows for the leaderboard panel; each row is an ArrayList of rank, name and score strings, in
    /// that order.
    /// </summary>
    private ArrayList displayedScores = new ArrayList();

    [NonSerialized]
    public static Identity instance;

    private GUIStyle blackGUIStyle;

    public virtual void Start() {
        instance = this;
        useCount = PlayerPrefs.GetInt("UseCount", 0);
        if (useCount < 1) {
            PlayerPrefs.SetInt("UseCount", 1);
        } else {
            PlayerPrefs.SetInt("UseCount", useCount + 1);
            // These values are restored only from the second launch on; on the first launch they
            // keep their defaults.
            playerID = PlayerPrefs.GetString("PlayerID", string.Empty);
            key = PlayerPrefs.GetString("uKey", string.Empty);
            displayName = PlayerPrefs.GetString("DisplayName", "Guest");
        }

        // The order of steps in each pass matters. TopScores must already hold index i and
        // currentScoreView must equal i, because ParseHighScores writes
        // TopScores[currentScoreView]. After the loop the view rests on category 2.
        for (int i = 0; (i < 3); i++) {
            this.HighScoreCache.Add(PlayerPrefs.GetString(RuntimeServices.op_Addition("HighScores", i), string.Empty));
            Identity.currentScoreView = i;
            Identity.TopScores.Add("0");
            this.ParseHighScores((this.HighScoreCache[i] as string));
        }

        // This one style is shared by the email field and every label. OnGUI recolours it per
        // panel, and the leaderboard panel leaves its alignment at UpperLeft, which later login
        // labels then inherit.
        blackGUIStyle = new GUIStyle();
        blackGUIStyle.font = FontManager.getFont(static_variables.getFontScale(28));
        blackGUIStyle.alignment = TextAnchor.MiddleLeft;

        // Network replies arrive on later frames and overwrite what the cache pass just parsed.
        getAllScores();
    }

    public virtual void OnGUI() {
        static_variables.GUIScale();
        GUI.skin = SkinGUI;
        // If both flags are set, both panels draw in the same frame, and the leaderboard is drawn
        // over the login panel.
        if (Identity.showLogin) {
            this.DrawBG(this.loginBkg);
            blackGUIStyle.normal.textColor = new Color(0, 0, 0);
            iOSUI.textfieldStyle = blackGUIStyle;
            userName = iOSUI.EMailField(1, static_variables.ScaleBTTN(new Rect(573, 534, 305, 35), false), userName);
            if (GUI.Button(static_variables.ScaleBTTN(new Rect(604, 604, 240, 66), false), "Submit")) {
                // Each click starts another request coroutine, even while an earlier one is still
                // waiting.
                StartCoroutine_Auto(submit());
            }

            // Invisible button over the registration area of the background that opens the sign-up
            // page in the browser.
            if (GUI.Button(static_variables.ScaleBTTN(new Rect(120, 474, 341, 164), false), string.Empty, Identity.customAltGuiStyle)) {
                Application.OpenURL("http://obvalia.example/register/");               
            }

            // Close button in the top-right corner of the 1024-unit layout; the leaderboard panel
            // reuses the same rectangle.
            this.ScaledRect = static_variables.ScaleBTTN(new Rect(862, 49, 66, 66), false);
            if (GUI.Button(this.ScaledRect, string.Empty, Identity.customAltGuiStyle)) {
                Identity.showLogin = false;
            }

            if (this.feedBack != string.Empty) {
                GUI.Label(static_variables.ScaleBTTN(new Rect(566, 670, 325, 40), false), this.feedBack, blackGUIStyle);
            }

            if (!Identity.netPresent) {
                this.ScaledRect = static_variables.ScaleBTTN(new Rect(210, 730, 610, 40), false);
                GUI.Label(this.ScaledRect, "Dunk Dog Link requires internet connection", blackGUIStyle);
            }
        }

        if (Identity.showHighscore) {
            blackGUIStyle.normal.textColor = new Color(1, 1, 1);
            this.DrawBG(this.highScoreBkg);
            blackGUIStyle.alignment = TextAnchor.UpperCenter;
            GUI.Label(static_variables.ScaleBTTN(new Rect(220, 70, 550, 40), false), Identity.displayName, blackGUIStyle);
            blackGUIStyle.alignment = TextAnchor.UpperLeft;
            // Starts a fetch when the board was never loaded or was invalidated (0), or when its
            // timer has run out. Setting -1 first stops later frames from starting duplicate
            // fetches until the reply arrives.
            if (((Identity.lastHighScoreUpdate == 0) || ((Identity.lastHighScoreUpdate > 0) && (Time.time > Identity.lastHighScoreUpdate)))) {
                Identity.lastHighScoreUpdate = -1;
                StartCoroutine_Auto(getHighScores(Identity.currentScoreView));
            }

            if ((Identity.lastHighScoreUpdate == -1)) {
                GUI.Label(static_variables.ScaleBTTN(new Rect(220, 420, 525, 40), false), "Loading...", blackGUIStyle);
            }

            // Picks the category's badge texture, so rankTextures needs at least three entries.
            GUI.Label(static_variables.ScaleBTTN(new Rect(383, 118, 256, 256), false), this.rankTextures[Identity.currentScoreView], Identity.customAltGuiStyle);

            // Rows show only once a request has finished, since getHighScores and saveHighScore
            // set a positive timer when done; until then the Start cache pass shows no rows.
            if ((Identity.lastHighScoreUpdate > 0)) {
                for (int i = 0; (i < this.displayedScores.Count); i++) {
                    // Rows form two columns of five, 63 units apart. For example, i = 7 gives
                    // height 300 + 63 × 2 = 426 and offset 422, so its rank sits at x = 545.
                    int height = (300 + (63 * (i % 5)));
                    int offset = ((i <= 4) ? 0 : 422);
                    ArrayList cururankInformation = (this.displayedScores[i] as ArrayList);
                    GUI.Label(static_variables.ScaleBTTN(new Rect((123 + offset), height, 38, 35), false), (cururankInformation[0] as string), blackGUIStyle);
                    GUI.Label(static_variables.ScaleBTTN(new Rect((180 + offset), height, 205, 35), false), (cururankInformation[1] as string), blackGUIStyle);
                    // The score is right-aligned, then the alignment is set back to left for the
                    // next row's rank and name.
                    blackGUIStyle.alignment = TextAnchor.UpperRight;
                    GUI.Label(static_variables.ScaleBTTN(new Rect((390 + offset), height, 100, 35), false), static_variables.prettyNumbers(UnityBuiltins.parseInt((cururankInformation[2] as string))), blackGUIStyle);
                    blackGUIStyle.alignment = TextAnchor.UpperLeft;
                }
            }

            this.ScaledRect = static_variables.ScaleBTTN(new Rect(862, 49, 66, 66), false);
            if (GUI.Button(this.ScaledRect, string.Empty, Identity.customAltGuiStyle)) {
                Identity.showHighscore = false;
            }

            this.ScaledRect = static_variables.ScaleBTTN(new Rect(413, 645, 74, 35), false);
            if ((Identity.currentRank > 0)) {
                GUI.Label(this.ScaledRect, RuntimeServices.op_Addition(string.Empty, Identity.currentRank), Identity.customAltGuiStyle);
            } else {
                GUI.Label(this.ScaledRect, "None", Identity.customAltGuiStyle);
            }

            this.ScaledRect = static_variables.ScaleBTTN(new Rect(700, 645, 113, 35), false);
            GUI.Label(this.ScaledRect, static_variables.prettyNumbers(Identity.currentHighScore), Identity.customAltGuiStyle);

            if (!Identity.netPresent) {
                this.ScaledRect = static_variables.ScaleBTTN(new Rect(210, 730, 610, 40), false);
                GUI.Label(this.ScaledRect, "Leaderboard requires internet connection", blackGUIStyle);
            }
        }
    }

    /// <summary>
    /// Stretches a texture over the whole 1024 by 1024 virtual layout, which ScaleBTTN maps to
    /// screen space.
    /// </summary>
    private void DrawBG(Texture inTXTR) {
        this.ScaledRect = static_variables.ScaleBTTN(new Rect(0, 0, 1024, 1024), false);
        GUI.DrawTexture(this.ScaledRect, inTXTR, ScaleMode.StretchToFill);
    }

    public virtual void Update() {
    }

    public virtual void displayLogin() {
    }

    public virtual System.Collections.IEnumerator submit() {
        // With an empty name, no request is made and no feedback is shown.
        if ((userName == string.Empty)) {
            yield break;
        } else {
            WWWForm form = new WWWForm();
            form.AddField("ID", userName);
            Hashtable headers = form.headers;
            byte[] rawData = form.data;
            WWW www = new WWW(RuntimeServices.op_Addition(Identity.serverLocation, "dd_verifyUser.php"), rawData, headers);
            yield return www;
            // A transport error clears netPresent so the panel shows its internet notice; feedBack
            // is left as it was.
            if (!string.IsNullOrEmpty(www.error)) {
                Debug.Log("fail");
                Identity.netPresent = false;

            } else {
                string tString = www.text;
                // Server errors come back as text starting with "Error:" and are shown verbatim
                // below the Submit button.
                if (tString.StartsWith("Error:", StringComparison.Ordinal)) {
                    feedBack = tString;
                    
                } else {
                    Debug.Log("Login Response received");
                    // A success reply is split on '|' and read as id, key and display name. For
                    // example, "42|k9|Player" gives playerID 42, key k9 and displayName Player.
                    string[] tArray = tString.Split(new char[] { ("|"[0]) });
                    Identity.playerID = tArray[0];
                    Identity.key = tArray[1];
                    Identity.displayName = tArray[2];
                    PlayerPrefs.SetString("PlayerID", Identity.playerID);
                    PlayerPrefs.SetString("uKey", Identity.key);
                    PlayerPrefs.SetString("DisplayName", Identity.displayName);
                    Identity.showLogin = false;
                    // Refreshes the boards now that saveHighScore has an id to upload pending
                    // scores with.
                    getAllScores();
                }
            }
        }
    }

    /// <summary>
    /// Clears the identity both in memory and in PlayerPrefs, so the next launch also starts as
    /// Guest, then reopens the login panel.
    /// </summary>
    public virtual void logout() {
        Identity.playerID = string.Empty;
        Identity.key = string.Empty;
        Identity.displayName = "Guest";
        PlayerPrefs.SetString("PlayerID", string.Empty);
        PlayerPrefs.SetString("uKey", string.Empty);
        PlayerPrefs.SetString("DisplayName", "Guest");
        Identity.showLogin = true;
    }

    public virtual bool networkPresent() {
        // Returns true unless Unity reports NotReachable; the ternary and the comparison reduce to
        // exactly that.
        return ((Application.internetReachability == NetworkReachability.NotReachable) ? 0 : 1) != 0;
    }

    public static void showHigh(int difficulty) {
        // Only a change of category resets the timer to 0 and forces a fetch; reopening the same
        // category reuses the board until its timer runs out.
        if ((Identity.currentScoreView != difficulty)) {
            Identity.lastHighScoreUpdate = 0;
            Identity.currentScoreView = difficulty;
        }

        Identity.showHighscore = true;
    }

    public virtual void getAllScores() {
        Identity.netPresent = true;
        for (int i = 0; (i < 3); i++) {
            // A nonzero pending flag sends the stored score, and the reply to that upload also
            // carries the board; otherwise the board is only downloaded.
            if (!RuntimeServices.EqualityOperator(static_variables.HighScorePending[i], 0)) {
                StartCoroutine_Auto(saveHighScore(i, RuntimeServices.UnboxInt32(static_variables.HighScore[i])));
            } else {
                StartCoroutine_Auto(getHighScores(i));
            }
        }
    }

    public virtual System.Collections.IEnumerator getHighScores(int category) {
        WWWForm form = new WWWForm();
        form.AddField("ID", (Identity.playerID as string));
        // Categories are numbered from 1 on the server, so category 0 is sent as diff 1.
        form.AddField("diff", RuntimeServices.op_Addition(string.Empty, (category + 1)));
        // Adds a random integer from -500000 up to, but not including, 500000.
        form.AddField("grd", RuntimeServices.op_Addition(string.Empty, UnityEngine.Random.Range(-500000, 500000)));
        Hashtable headers = form.headers;
        byte[] rawData = form.data;
        string tUrl = RuntimeServices.op_Addition(Identity.serverLocation, "dd_getHighScores.php");
        WWW www = new WWW(tUrl, rawData, headers);
        Debug.Log(RuntimeServices.op_Addition(Identity.serverLocation, "dd_getHighScores.php"));
        // Cleared before the wait, so during loading the panel shows "None" and 0.
        Identity.currentRank = -1;
        Identity.currentHighScore = 0;
        yield return www;
        // On failure, the board falls back to the copy saved in PlayerPrefs for this category.
        if (!string.IsNullOrEmpty(www.error)) {
            Debug.Log(www.error);
            Identity.netPresent = false;
            HighScoreCache[category] = PlayerPrefs.GetString(RuntimeServices.op_Addition("HighScores", category), string.Empty);
            // Must be set before parsing, because the parse writes TopScores at this index. With
            // three concurrent fetches from getAllScores, the view ends on whichever category
            // finishes last.
            Identity.currentScoreView = category;
            this.ParseHighScores(HighScoreCache[category] as string);
        } else {
            Identity.netPresent = true;
            PlayerPrefs.SetString(RuntimeServices.op_Addition("HighScores", category), www.text);
            HighScoreCache[category] = www.text;
            Identity.currentScoreView = category;
            this.ParseHighScores(www.text);
        }

        // Set in both branches, so the next automatic refresh comes 30 seconds after the reply,
        // even after a failure.
        Identity.lastHighScoreUpdate = (Time.time + 30f);
    }

    public virtual System.Collections.IEnumerator saveHighScore(int currentLevel, int newScore) {
        // Guests upload nothing and keep the pending flag, so getAllScores starts no fetch for
        // that category either.
        if ((Identity.playerID == string.Empty)) {
            yield break;
        } else {
            WWWForm form = new WWWForm();
            form.AddField("ID", RuntimeServices.op_Addition(string.Empty, Identity.playerID));
            form.AddField("diff", RuntimeServices.op_Addition(string.Empty, (currentLevel + 1)));
            form.AddField("key", RuntimeServices.op_Addition(string.Empty, Identity.key));
            form.AddField("score", RuntimeServices.op_Addition(string.Empty, newScore));
            Hashtable headers = form.headers;
            byte[] rawData = form.data;
            string tUrl = RuntimeServices.op_Addition(Identity.serverLocation, "dd_newHigh.php");
            WWW www = new WWW(tUrl, rawData, headers);
            yield return www;
            // The pending flag stays set, so the next getAllScores call tries the upload again.
            if (!string.IsNullOrEmpty(www.error)) {
                Identity.netPresent = false;
            } else {
                static_variables.HighScorePending[currentLevel] = 0;
                Debug.Log("PendingResults Written and Reset");
                Identity.lastHighScoreUpdate = (Time.time + 30f);
                Identity.netPresent = true;
                PlayerPrefs.SetString(RuntimeServices.op_Addition("HighScores", currentLevel), www.text);
                HighScoreCache[currentLevel] = www.text;
                Identity.currentScoreView = currentLevel;
                this.ParseHighScores(www.text);
                // Called only after the pending flag has been cleared.
                xml_link.iSaveGame();
            }
        }
    }

    private void ParseHighScores(string tStr) {
        // A "fail" or empty reply leaves the current rows, rank and top scores untouched.
        if (((tStr == "fail") || (tStr == string.Empty))) {
            return;
        }

        Debug.Log(tStr);
        System.Xml.XmlDocument tXML = new System.Xml.XmlDocument();
        // With no resolver, the parser fetches no external entities or DTDs named in the reply.
        tXML.XmlResolver = null;
        try {
            tXML.LoadXml(tStr);
        } catch (System.Xml.XmlException) {
            // A reply that is not the board's XML (an error page, a cut-off list) shows nothing new.
            return;
        }
        // The old rows are replaced only after the XML has parsed.
        displayedScores = new ArrayList();
        System.Xml.XmlNode tNode = null;
        ArrayList tList;
        // For example, a reply of
        // <HIGHSCORES><SLOTS><SLOT><RANK>1</RANK><NAME>A</NAME><SCORE>900</SCORE></SLOT></SLOTS><PLACE>4</PLACE><TOPSCORE>350</TOPSCORE></HIGHSCORES>
        // yields the row ["1","A","900"], TopScores = "900", currentRank = 4 and currentHighScore
        // = 350.
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(tXML.SelectNodes("HIGHSCORES/SLOTS/SLOT"));
        while (enumerator.MoveNext()) {
            object obj = enumerator.Current;
            // Converts any item that is not already an XmlNode before the cast.
            if (!(obj is System.Xml.XmlNode)) {
                obj = RuntimeServices.Coerce(obj, typeof(System.Xml.XmlNode));
            }

            tNode = ((System.Xml.XmlNode)obj);
            tList = new ArrayList();
            tList.Add(tNode.SelectSingleNode("RANK").InnerText);
            UnityRuntimeServices.Update(enumerator, tNode);
            tList.Add(tNode.SelectSingleNode("NAME").InnerText);
            UnityRuntimeServices.Update(enumerator, tNode);
            tList.Add(tNode.SelectSingleNode("SCORE").InnerText);
            UnityRuntimeServices.Update(enumerator, tNode);
            displayedScores.Add(tList);
        }

        if ((displayedScores.Count > 0)) {
            // The first row is taken as the category's top score.
            Identity.TopScores[Identity.currentScoreView] = (displayedScores[0] as ArrayList)[2] as string;
        }

        tNode = tXML.SelectSingleNode("HIGHSCORES/TOPSCORE");
        // Rank and personal best are read only when a TOPSCORE element exists; an empty TOPSCORE
        // keeps currentHighScore at the 0 set before the request.
        if ((tNode != null)) {
            Identity.currentRank = UnityBuiltins.parseInt(tXML.SelectSingleNode("HIGHSCORES/PLACE").InnerText);
            tNode = tXML.SelectSingleNode("HIGHSCORES/TOPSCORE");
            if (((tNode != null) && (tNode.InnerText != string.Empty))) {
                Identity.currentHighScore = UnityBuiltins.parseInt(tNode.InnerText);
            }
        }
    }

    public virtual void Main() {
    }
}
