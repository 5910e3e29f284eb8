using UnityEngine;
using System;
using Array = UnityScript.Lang.Array;

[Serializable()]
public class static_variables : MonoBehaviour {


    //ARRAYS
    [NonSerialized]
    static public Array LevelLoadOrder = new object[0]; // the order in which the "players" progress through levels
    [NonSerialized]
    static public int CurrentLevel = -1;
    [NonSerialized]
    static public int HighestLevelReached; // the highest level a user progressed to (with dunkdog completing level)
    [NonSerialized]
    static public int CurrentFrameRate = 30; // the current framerate for the light animations
    [NonSerialized]
    static public int DefaultFrameRate = 30; // the framerate that the animations need to reset to when they need to...
    [NonSerialized]
    static public int DefaultSpeed = 400; // the lateral speed the Dunkdog character will travel
    [NonSerialized]
    static public float sideSpeed = 0.2f; // used in the GUI for buttons....the speed in which they move to their target positions
    [NonSerialized]
    static public int CurrentDiffLVL;
    [NonSerialized]
    static public int shotDist = 3; // the distance we need to be (as a multiple of sDist) to shoot the ball
    [NonSerialized]
    static public int dunkDist = 1; // the distance we need to be (as a multiple of sDist) to dunk the ball
    [NonSerialized]
    static public int passDist = 5; // the distance we need to be (as a multiple of sDist) to pass the ball
    [NonSerialized]
    static public int shotMulti = 1; // the value multiplier for shooting the ball
    [NonSerialized]
    static public int dunkMulti = 1; // the value multiplier for dunkign the ball
    [NonSerialized]
    static public int passMulti = 1; // the value multiplier for passing the ball
    [NonSerialized]
    static public Array XMLpowerups = new object[0]; // the "set" of powerups that the "current" level has
    [NonSerialized]
    static public Array LevelData = new object[0]; // the Data for the current level
    [NonSerialized]
    static public Array Bumpers = new object[0];
    [NonSerialized]
    static public Array Lanes = new object[0];
    [NonSerialized]
    static public Transform CurrentInteractiveS; // the current interactive object for shoot, foul, jump
    [NonSerialized]
    static public Transform CurrentInteractiveP; // the current interactive object for shoot/foul/jump

    [NonSerialized]
    static public Array HighScore = new int[3];
    [NonSerialized]
    static public Array HighScorePending = new int[3];

    //INTS
    [NonSerialized]
    static public int ShotsMade;
    [NonSerialized]
    static public int ShotsD;
    [NonSerialized]
    static public int ShotsS;
    [NonSerialized]
    static public int ShotsMissed;
    [NonSerialized]
    static public int ObstaclesHit;

    [NonSerialized]
    static public int sScore;
    [NonSerialized]
    static public int hScore;
    [NonSerialized]
    static public int sBones; // score and high score for bones...can be spend on shop
    [NonSerialized]
    static public int hBones;
    [NonSerialized]
    static public int BonesSpent; // bones spent in shop
    [NonSerialized]
    static public int BonesPicked; // bones picked with dunkdog (doesn't include those accumulated with Powerups)

    [NonSerialized]
    static public int PassesMade;
    [NonSerialized]
    static public float gSpeed = 0.5f;  // the general speed for slerping things
    [NonSerialized]
    static public int heightOffset = 168; // this controls the height offset of the goal
    [NonSerialized]
    static public int widthOffset = 224;  //used for rotiing the backboard 
    [NonSerialized]
    static public int shotValue = 1000;  // the point valie for shooting the ball...
    [NonSerialized]
    static public int sDunkValue = 500; // the split dunk value for point value
    [NonSerialized]
    static public int missValue = 100; // the split dunk value 
    [NonSerialized]
    static public int passValue = 600; // passing value 
    [NonSerialized]
    static public int pickValue = 100; // value for picking each bone
    [NonSerialized]
    static public int LpickValue = 400; // value for picking up the BIG BONE
    [NonSerialized]
    static public int dunkStartVal = 3000; // the "DUNK" bonus for starting a dunk 
    [NonSerialized]
    static public int dunkEndVal = 3000; // the "DUNK" bonus for ending a dunk 
    [NonSerialized]
    static public int endValueOffset = 1000; // the "DUNK" bonus value for over reaching
    [NonSerialized]
    static public int fancyValue = 500; // the "Fancy value"
    [NonSerialized]
    static public int splitDefValS = 350; // the SMALL defense hand split value bonus
    [NonSerialized]
    static public int splitDefValL = 800; // the LARGE defense hand split value bonus
    [NonSerialized]
    static public int foulValue = 600; // the foul value bonus
    [NonSerialized]
    static public int tripValue = 250; // the "Triple decker" value bonus
    [NonSerialized] //the value for picking up bonus items
    static public int timeValue = 100;
    [NonSerialized]
    static public int EndDunkBones = 5; // BONUSES number of bones for dunking the ball
    [NonSerialized]
    static public int EndBoneOffset = 5; // the amount that each time that DD reaches the end of the Dunk without URGE is achieved
    [NonSerialized] //the number of BONUSES bones for the pass
    static public int PassBones = 5;
    [NonSerialized]
    static public int StartBones = 20;// how many bones DD starts with
    [NonSerialized]
    static public int FoulCancelAMT = 2;// how many fouls need to happen before the ref a hen a Foul Occurrs
    [NonSerialized]
    static public int PassAmtAllowed = 4; // how many bones player gets on average BEFORE the ball occurrs if they can't idetify a move
    [NonSerialized]
    static public float FootworkDelay = 1.0f; // whtn a user can't pick a move, how long before we move them from their inactive state to ready to pass?

    /// <summary>
    /// There is one entry per difficulty level, and the entries are indexed by CurrentDiffLVL.
    /// </summary>
    [NonSerialized]// the amount of bones you can be "caught" without foul on each level
    static public Array AllowedFouls = new int[]{5,3,2};

    [NonSerialized]//the average time to play through each level
    static public Array avrgTimes = new int[]{40,60,100};

    //STATIC BOOLS
    [NonSerialized]
    static public bool musicMute;
    [NonSerialized]
    static public bool sfxMute;
    [NonSerialized]
    static public bool soundToggle; // used for toggling the sound on the "credits/intro" screen

    //SOUNDS
    [NonSerialized]
    static public AudioClip ClickSound;

    //BUTTON RELATED
    [NonSerialized]
    static public Button_controller BttnCtrlScrpt;
    [NonSerialized]
    static public float scaleAMT;



	public new virtual void Start () {		}


  	public new virtual void Update () {		}

    static public void loadLevel()
    {
        // The current score and bones are copied into hScore and hBones before the scene changes,
        // so the next level starts from these values.
        hScore = sScore;
        hBones = sBones;
        // -1 means no level has been chosen yet, so loading falls back to the first entry of
        // LevelLoadOrder.
        if (CurrentLevel == -1) {CurrentLevel = 0;}
        // CurrentLevel indexes LevelLoadOrder, so it must be below its length; the entry is turned
        // into a scene name by appending an empty string.
        string loadval  = (LevelLoadOrder[CurrentLevel]) + string.Empty;
        Debug.Log(loadval);
        Application.LoadLevel(loadval);
        
    }

    static public void loadMenu()
    {
        Application.LoadLevel("Main_menu");
    }

    /// <summary>
    /// Returns a copy of the powerup list for the current difficulty and level, so callers can
    /// change it without touching XMLpowerups; when no XML data is loaded it returns an empty
    /// array.
    /// </summary>
    static public Array GetPowerList()
    {
        Array retArray = new object[0];
        if (XMLpowerups.length > 0)
        {
            // XMLpowerups is nested as [difficulty][level], so both CurrentDiffLVL and
            // CurrentLevel must be valid indexes here.
            Array curArray = XMLpowerups[CurrentDiffLVL] as Array;
            Array curPowers = curArray[CurrentLevel] as Array;

            for (int i = 0; i < curPowers.length; i++)
            {
                retArray.Add(curPowers[i]);
            }
        }

        return retArray;
    }

    /// <summary>
    /// Same layout and copying as GetPowerList, but for LevelData: [difficulty][level] gives the
    /// list of entries for the level.
    /// </summary>
    static public Array GetLevelData()
    {
        Array retArray = new object[0];
        if (LevelData.length > 0)
        {
            Array curArray = LevelData[CurrentDiffLVL] as Array;
            Array curLevelData = curArray[CurrentLevel] as Array;

            for (int i = 0; i < curLevelData.length; i++)
            {
                retArray.Add(curLevelData[i]);
            }
        }

        return retArray;
    }

    /// <summary>
    /// Lane objects must be named with five characters and then a 1-based number, for example
    /// "lane_3" goes to slot 2. A duplicate number overwrites the earlier lane, a skipped number
    /// leaves a null slot, and a number above the count is out of range.
    /// </summary>
    static public Array sortLanes(Array Lanes)
    {
        GameObject cObj = null;
        int tmpPoint = new int();
        Array newArray = new Array(Lanes.length);

        for (int i = 0; i < Lanes.length; i++)
        {
            cObj = Lanes[i] as GameObject;
            tmpPoint = int.Parse(cObj.name.Substring(5));
            newArray[tmpPoint - 1] = cObj;
        }
        return newArray;
    }

    static public void setBumpers(bool inBool)
    {
        GameObject cObj = null;
        for (int i = 0; i < Bumpers.length; i++)
        {
            cObj = Bumpers[i] as GameObject;
            cObj.SendMessage("setActive", inBool);
        }

    }

    /// <summary>
    /// This only deactivates the object and its children, so the object is never destroyed and
    /// stays in memory.
    /// </summary>
    static public void DestroyGO(GameObject inOBJ)
    {
        inOBJ.SetActiveRecursively(false);

    }

    static public Rect ScaleBTTN(Rect inRECT, bool doCenterOffset)
    {
        Rect tmpRect = inRECT;
        return tmpRect;
    }

    static public void playClickSnd(sfx_controller inPlayer)
    {
        inPlayer.PlaySnd(ClickSound);
    }

    /// <summary>
    /// Scales the GUI from a 1024x768 layout to the screen height and centres it horizontally. For
    /// example, at 1920x1080 the scale is 1.40625 and the x offset is (1920-1440)/2 = 240.
    /// </summary>
    static public void GUIScale()
    {
        Matrix4x4 svMatrix = Matrix4x4.identity;
        float svTmp = (Screen.height / 768f);
        float svXOffst = (Screen.width - (svTmp * 1024))/2;
        svMatrix.SetTRS(new Vector3(svXOffst, 0, 0), Quaternion.identity, new Vector3(svTmp, svTmp, svTmp));
        GUI.matrix = svMatrix;

    }

    static public int getFontScale(int inSize)
    {
        int retSize = inSize;
        return retSize;
    }

    /// <summary>
    /// Maps a value onto an array index as (inNum-12)/2, clamped to the array. For example, 17
    /// gives 2, 11 gives 0, and anything past the end gives the last index.
    /// </summary>
    static public int getPlaceInArray(int inNum, int inLength)
    {
        int tmpVal = inNum - 12;
        tmpVal = tmpVal / 2;
        if (tmpVal >= inLength)
        {
            tmpVal = inLength - 1;
        }
        if (tmpVal < 0)
        {
            tmpVal = 0;
        }

        return tmpVal;
    }

    /// <summary>
    /// Accepts an int or a numeric string and returns it with a comma every three digits, for
    /// example 1234567 becomes "1,234,567". Null or an empty string gives "0", zero gives "No
    /// Score", and negative values give an empty string because the loop never runs.
    /// </summary>
    static public string prettyNumbers(object tVal)
    {
        if (null == tVal || string.Empty.Equals(tVal)) return "0";
        int val = 0;
        if (typeof(int) == tVal.GetType())
        { 
            val = (int) tVal;
        }
        else
        {
            // Any value that is not an int is cast to string, so other numeric types end up as a
            // null string here.
            val = int.Parse(tVal as string);
            Debug.Log((tVal.GetType() +  "  "  + tVal));
        }
        String newstr = string.Empty;
        int count = 0;
        if (val == 0) return "No Score";
        while (val > 0)
        {
            newstr = string.Empty    +  (val % 10) + newstr;
            val /= 10;
            if (++count % 3 == 0 && val > 0) newstr = "," + newstr;
        }
        return newstr;
    }
}
