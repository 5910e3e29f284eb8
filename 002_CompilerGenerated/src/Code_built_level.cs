/*
 * Builds a level once, on the first Update after Start has read the level's counts. Hoops,
 * pickups, obstacles and opponents are spread along z between StartZ and EndZ, clouds or a city
 * backdrop are added, and InteractionC is then told the level is built. Hoops and obstacles are
 * recorded first, because checkHoops and checkObstacleHit read those records to snap or push each
 * opponent. RandomizeE turns OpponentType into a shuffled list of opponent types with matching
 * static flags.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Code_built_level : MonoBehaviour 
{
	public Interaction_controller InteractionC;

	public int CurCourt;

	public float StartZ;

	public float EndZ;

	public int NumberHoops;

	public int NumberPickups;

	public int NumberObstacles;

	public int NumberOpponents;

	public string[] OpponentType;

	public Transform[] Courts;

	public Transform Generate_city;

	public Transform pickupPar;

	public Transform[] HoopsT;

	public Transform PickupsT;

	public Transform ObstaclesT;

	public Transform[] OpponentsT;

	public Transform[] TeamatesT;

	public Transform CityScape;

	public Material[] hoopIndicators;

	public bool IsCloudLevel;

	public bool HasEndBlocker;

	/// <summary>
	/// Count of blockers placed past EndZ when HasEndBlocker is set.
	/// </summary>
	public int howMany;

	private Transform myTransform;

	private bool levelGenerated;

	/// <summary>
	/// One entry per hoop, holding [hoop template index, z, hoop clone], read by checkHoops.
	/// </summary>
	private UnityScript.Lang.Array coordArray = new UnityScript.Lang.Array();

	/// <summary>
	/// Obstacle z values in placement order, read by checkObstacleHit.
	/// </summary>
	private UnityScript.Lang.Array obstacleZarray = new UnityScript.Lang.Array();

	private CloudSetup cloudGenerate;

	private Transform EndHoop;

	public virtual void Start()
	{
		myTransform = transform;
		// Must run before the first Update, which builds from these counts.
		GetLevelInfo();
		// Found on this GameObject by name and used only on cloud levels.
		cloudGenerate = ( object )GetComponent("CloudSetup") as CloudSetup;
		EndHoop = ( ( Transform )( GameObject.Find("Hoop_end").transform ) );
	}

	public virtual void Update()
	{
		if ( !levelGenerated )
		{
			// Set first so the build below runs on a single frame.
			levelGenerated = true;
			float tmpZ = StartZ + (10);
			// Example: StartZ 0, EndZ 100 and 4 hoops give tmpZ 10 and hopDelta 90 / 5 = 18, so
			// hoops stand at 10, 28, 46 and 64.
			var hopDelta = (EndZ - tmpZ) / (NumberHoops + 1);
			GameObject tmpHCLONE = null;
			Transform tmpHTran = null;
			var blockPos = new Vector3();
			int tmpHoopElement;
			var tmpArr = RandomizeE();
			var TmpOPenArray = ( ( UnityScript.Lang.Array )( tmpArr[0] ) );
			var TmpSplitArray = ( ( UnityScript.Lang.Array )( tmpArr[1] ) );
			GameObject NewOpCLONE = null;
			UnityScript.Lang.Array CoordMark = null;
			GameObject OpHoop = null;
			GameObject TeamHoop = null;
			if ( IsCloudLevel )
			{
				cloudGenerate.makeLevel();
				// Levels ending before z 170 light floor marker 0 here, and marker 1 on city
				// levels, through DunkIndicator_control.SetTextColor.
				if ( !(EndZ >= 170) )
				{
					( ( Transform )( EndHoop.FindChild("DunkStart_indicator") ) ).SendMessage("SetTextColor", (0));
				}
			}
			else
			{
				tmpHTran = CityScape;
				// The backdrop clone is left unparented and only moved to EndZ + 40.
				tmpHCLONE = ( ( GameObject )( UnityEngine.Object.Instantiate(tmpHTran.gameObject) ) );
				var tmpendZ = EndZ + (40);
				blockPos = tmpHCLONE.transform.position;
				blockPos.z = tmpendZ;
				tmpHCLONE.transform.position = blockPos;
				tmpHTran = Generate_city;
				tmpHCLONE = ( ( GameObject )( UnityEngine.Object.Instantiate(tmpHTran.gameObject) ) );
				tmpHCLONE.transform.parent = myTransform;
				// The city generator clone receives EndZ + 25 through its DoSetup message.
				tmpHCLONE.SendMessage("DoSetup", (EndZ + (25)));
				if ( !(EndZ >= 170) )
				{
					( ( Transform )( EndHoop.FindChild("DunkStart_indicator") ) ).SendMessage("SetTextColor", (1));
				}
			}
			for ( var i = 0; i < NumberHoops; i++ )
			{
				tmpHoopElement = UnityEngine.Random.Range(0, HoopsT.Length);
				tmpHTran = HoopsT[tmpHoopElement];
				tmpHCLONE = ( ( GameObject )( UnityEngine.Object.Instantiate(tmpHTran.gameObject) ) );
				blockPos = tmpHCLONE.transform.position;
				blockPos.z = tmpZ;
				tmpHCLONE.transform.position = blockPos;
				// The z recorded is where this hoop was placed, before tmpZ advances.
				coordArray.Add(new object[] {tmpHoopElement, (tmpZ), (tmpHCLONE)});
				tmpZ += hopDelta;
				tmpHCLONE.transform.parent = myTransform;
				// On cloud levels the shot and dunk planes take hoopIndicators 0 and 1.
				if ( IsCloudLevel )
				{
					( ( Renderer )( ( Transform )( tmpHCLONE.transform.FindChild("shot_plane_scaler").FindChild("shot_Plane") ) ).renderer ).material = hoopIndicators[0];
					( ( Renderer )( ( Transform )( tmpHCLONE.transform.FindChild("dunk_plane_scaler").FindChild("dunk_Plane") ) ).renderer ).material = hoopIndicators[1];
				}
			}
			tmpZ = StartZ;
			// Pickups start right at StartZ and divide by NumberPickups instead of NumberPickups +
			// 1, so EndZ 100 with 5 pickups puts them at 0, 20, 40, 60 and 80.
			hopDelta = (EndZ - tmpZ) / NumberPickups;
			for ( var z = 0; z < NumberPickups; z++ )
			{
				// The int Range gives 0 to 9, so about one pickup in ten has its Bone made large.
				int rndPick = UnityEngine.Random.Range(0, 10);
				tmpHCLONE = ( ( GameObject )( UnityEngine.Object.Instantiate(PickupsT.gameObject) ) );
				blockPos = tmpHCLONE.transform.position;
				blockPos.z = tmpZ;
				tmpHCLONE.transform.position = blockPos;
				tmpZ += hopDelta;
				if ( rndPick == 3 )
				{
					( ( Transform )( tmpHCLONE.transform.FindChild("Bone") ) ).SendMessage("setLarge");
				}
				tmpHCLONE.transform.parent = pickupPar;
			}
			tmpZ = StartZ + (4);
			// Obstacles start 4 past StartZ and are spaced like hoops, over NumberObstacles + 1
			// gaps.
			hopDelta = (EndZ - tmpZ) / (NumberObstacles + 1);
			for ( var z = 0; z < NumberObstacles; z++ )
			{
				tmpHCLONE = ( ( GameObject )( UnityEngine.Object.Instantiate(ObstaclesT.gameObject) ) );
				blockPos = tmpHCLONE.transform.position;
				blockPos.z = tmpZ;
				tmpHCLONE.transform.position = blockPos;
				obstacleZarray.Add(tmpZ);
				tmpZ += hopDelta;
				tmpHCLONE.transform.parent = myTransform;
			}
			tmpZ = StartZ + (8);
			hopDelta = (EndZ - tmpZ) / (NumberOpponents + 1);
			// The gap grows by half a gap shared over all opponents. For example StartZ 0, EndZ
			// 108 and 4 opponents give 100 / 5 = 20, plus 20 / 2 / 4 = 2.5, so 22.5.
			hopDelta += hopDelta / 2 / NumberOpponents;
			for ( var z = 0; z < TmpOPenArray.length; z++ )
			{
				// Each entry is turned into text and parsed to an index into OpponentsT.
				tmpHoopElement = UnityBuiltins.parseInt(TmpOPenArray[z] + (string.Empty));
				tmpHTran = OpponentsT[tmpHoopElement];
				NewOpCLONE = ( ( GameObject )( UnityEngine.Object.Instantiate(tmpHTran.gameObject) ) );
				// Pushes z clear of obstacles, and the pushed value becomes the base for the next
				// opponent.
				tmpZ = checkObstacleHit(tmpZ);
				blockPos = NewOpCLONE.transform.position;
				blockPos.z = tmpZ;
				NewOpCLONE.transform.position = blockPos;
				NewOpCLONE.transform.parent = myTransform;
				// The flag is still the text from OpponentType, so only "true" makes the opponent
				// static.
				NewOpCLONE.transform.SendMessage("setStaticB", (TmpSplitArray[z] + (string.Empty) == "true"));
				// Type 0 opponents get a teammate. checkHoops may snap their z to a nearby hoop
				// and picks a teammate side that differs from that hoop's template index.
				if ( tmpHoopElement == 0 )
				{
					tmpHoopElement = UnityEngine.Random.Range(0, TeamatesT.Length);
					CoordMark = checkHoops(tmpHoopElement, tmpZ);
					tmpHoopElement = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(( ( object )( CoordMark[(0)] ) ));
					OpHoop = ( ( GameObject )( CoordMark[(1)] ) );
					tmpZ = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(( ( object )( CoordMark[(2)] ) ));
					blockPos = NewOpCLONE.transform.position;
					blockPos.z = tmpZ;
					NewOpCLONE.transform.position = blockPos;
					tmpHTran = TeamatesT[tmpHoopElement];
					TeamHoop = ( ( GameObject )( UnityEngine.Object.Instantiate(tmpHTran.gameObject) ) );
					// The teammate sits 1 unit past its opponent, and this +1 carries into the
					// next opponent's z.
					tmpZ += 1;
					blockPos = TeamHoop.transform.position;
					blockPos.z = tmpZ;
					TeamHoop.transform.position = blockPos;
					TeamHoop.transform.parent = myTransform;
					TeamHoop.transform.SendMessage("setOpponent", NewOpCLONE);
					// With no hoop within 5 units, setHoop receives true in place of a hoop
					// object.
					if ( OpHoop == null )
					{
						TeamHoop.transform.SendMessage("setHoop", true);
					}
					else
					{
						TeamHoop.transform.SendMessage("setHoop", OpHoop);
					}
				}
				tmpZ += hopDelta;
			}
			if ( HasEndBlocker )
			{
				// Blockers step back from EndZ + 13 by 5 each, so three of them sit at EndZ + 13,
				// + 8 and + 3. They reuse the first howMany flags of the shuffled list.
				tmpZ = EndZ + (13);
				for ( var z = 0; z < howMany; z++ )
				{
					tmpHTran = OpponentsT[2];
					NewOpCLONE = ( ( GameObject )( UnityEngine.Object.Instantiate(tmpHTran.gameObject) ) );
					blockPos = NewOpCLONE.transform.position;
					blockPos.z = tmpZ;
					NewOpCLONE.transform.position = blockPos;
					NewOpCLONE.transform.parent = myTransform;
					NewOpCLONE.transform.SendMessage("setStaticB", (TmpSplitArray[z] + (string.Empty) == "true"));
					tmpZ -= 5;
				}
			}
			// Reached once, after every object is placed.
			InteractionC.setLevelBuilt();
		}
	}

	/// <summary>
	/// Each OpponentType entry reads "type-static-percent". Its percent of NumberOpponents,
	/// rounded, sets how many slots it fills, capped at the total; the last entry fills the rest. Both lists are then shuffled
	/// with the same permutation, so each type keeps its static flag. The return holds [types,
	/// flags].
	/// </summary>
	private UnityScript.Lang.Array RandomizeE()
	{
		var tmpArray = new UnityScript.Lang.Array();
		var tmpPrepArray = new UnityScript.Lang.Array(NumberOpponents);
		var tmpBoolArray = new UnityScript.Lang.Array(NumberOpponents);
		string tmpStr = null;
		int numInstance = 0;
		int numCurrent = 0;
		for ( int i = 0; i < OpponentType.Length; i++ )
		{
			tmpStr = OpponentType[i] + (string.Empty);
			tmpArray = ( ( UnityScript.Lang.Array )( tmpStr.Split((new char[] { ('-') })) ) );
			// For example 40 percent of 5 opponents rounds to 2; the last entry takes the slots
			// that rounding left, so none stays empty.
			numInstance = (int)UnityEngine.Mathf.Round(UnityBuiltins.parseFloat(tmpArray[2] + (string.Empty)  ) / (100) * NumberOpponents);
			if ( numCurrent + numInstance > NumberOpponents || i == OpponentType.Length - 1 )
			{
				numInstance = NumberOpponents - numCurrent;
			}
			for ( var y = 0; y < numInstance; y++ )
			{
				tmpPrepArray[numCurrent] = UnityBuiltins.parseInt(tmpArray[0] + (string.Empty));
				tmpBoolArray[numCurrent] = tmpArray[1];
				++numCurrent;
			}
		}
		// Index list 0 to N - 1. Each pass below draws a random remaining index and splices it
		// out, so tmpArrayI ends as a random permutation.
		tmpArray = new UnityScript.Lang.Array(NumberOpponents);
		for ( var tmpElement = 0; tmpElement < tmpArray.length; tmpElement++ )
		{
			tmpArray[tmpElement] = tmpElement;
		}
		var tmpArrayI = new UnityScript.Lang.Array(NumberOpponents);
		for ( var z = 0; z < tmpPrepArray.length; z++ )
		{
			int rndElement = UnityEngine.Random.Range(0, tmpArray.length);
			tmpArrayI[z] = tmpArray[rndElement];
			tmpArray.Splice(rndElement, 1, new object[] {});
		}
		tmpArray = new UnityScript.Lang.Array(NumberOpponents);
		for ( var z = 0; z < tmpArrayI.length; z++ )
		{
			tmpArray[z] = tmpPrepArray[Boo.Lang.Runtime.RuntimeServices.UnboxInt32((tmpArrayI[z]))];
		}
		tmpPrepArray = tmpArray.Concat(new object[]{}, new object[]{}); 
		for ( var z = 0; z < tmpArrayI.length; z++ )
		{
			tmpArray[z] = tmpBoolArray[Boo.Lang.Runtime.RuntimeServices.UnboxInt32((tmpArrayI[z]))];
		}
		tmpBoolArray = tmpArray.Concat(new object[]{}, new object[]{}); 
		return new UnityScript.Lang.Array{tmpPrepArray,tmpBoolArray};
	}

	/// <summary>
	/// Scans every hoop record. A hoop whose z lies strictly within 5 of inZ replaces inZ with its
	/// own z and becomes the returned hoop. A side equal to that hoop's template index is flipped,
	/// 0 to 1 and any other value to 0. Since inZ changes on a match, later hoops are tested
	/// against the snapped value and the last match wins. Example: inZ 30, a hoop at 28 with index
	/// 1 and inSide 1 return [0, hoop, 28]. With no match the result is [inSide, null, inZ].
	/// </summary>
	private UnityScript.Lang.Array checkHoops( int inSide, float inZ )
	{
		var tmpObj = new UnityScript.Lang.Array();
		float tmpNum = 0;
		int tmp = 0;
		GameObject hoopHolder = null;
		GameObject returnHoop = null;
		for ( var i = 0; i < coordArray.length; i++ )
		{
			var tmpObj_ = coordArray[i];
			if ( !(tmpObj_ is UnityScript.Lang.Array) )
			{
				tmpObj_ = Boo.Lang.Runtime.RuntimeServices.Coerce(tmpObj_, typeof(UnityScript.Lang.Array));
			}
			tmpObj = ( ( UnityScript.Lang.Array )( tmpObj_ ) );
			tmpNum = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(( ( object )( tmpObj[(1)] ) ));
			tmp = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(( ( object )( tmpObj[(0)] ) ));
			object tmpHoop_ = tmpObj[(2)];
			if ( !(tmpHoop_ is GameObject) )
			{
				tmpHoop_ = Boo.Lang.Runtime.RuntimeServices.Coerce(tmpHoop_, typeof(GameObject));
			}
			hoopHolder = ( ( GameObject )( tmpHoop_ ) );
			if ( !(inZ <= tmpNum - (5)) && !(inZ >= tmpNum + (5)) )
			{
				inZ = tmpNum;
				returnHoop = hoopHolder;
				if ( inSide == tmp )
				{
					if ( inSide == 0 )
					{
						inSide = 1;
					}
					else
					{
						inSide = 0;
					}
				}
			}
		}
		return new object[] {inSide, (returnHoop), (inZ)};
	}

	/// <summary>
	/// Moves inZ to 3 past any obstacle strictly within 2 of it. Obstacles are tested in placement
	/// order against the updated value, so pushes can chain: inZ 21 with obstacles at 20 and 24
	/// becomes 23, then 27.
	/// </summary>
	private float checkObstacleHit( float inZ )
	{
		float obstacletmpZ = 0;
		for ( var i = 0; i < obstacleZarray.length; i++ )
		{
			obstacletmpZ = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(( ( object )( obstacleZarray[i] ) ));
			if ( !(inZ <= obstacletmpZ - (2)) && !(inZ >= obstacletmpZ + (2)) )
			{
				inZ = obstacletmpZ + (3);
			}
		}
		return inZ;
	}

	/// <summary>
	/// With CurrentLevel -1 the Inspector values stay. Otherwise the eight GetLevelData fields
	/// fill, in order, the four counts, the ';'-separated opponent specs, the cloud and end-blocker
	/// flags (which must read exactly "true") and the blocker count.
	/// </summary>
	private void GetLevelInfo()
	{
		Debug.Log("Current Level : " + (string.Empty) + (static_variables.CurrentLevel));
		if ( static_variables.CurrentLevel != - 1 )
		{
			var LevelInfo = static_variables.GetLevelData();
			string[] Splitter = null;
			string tmpS = string.Empty;
			NumberHoops = UnityBuiltins.parseInt(LevelInfo[0] + (string.Empty));
			NumberPickups = UnityBuiltins.parseInt(LevelInfo[1] + (string.Empty));
			NumberObstacles = UnityBuiltins.parseInt(LevelInfo[2] + (string.Empty));
			NumberOpponents = UnityBuiltins.parseInt(LevelInfo[3] + (string.Empty));
			object tmpS_ = LevelInfo[4];
			if ( !(tmpS_ is string) )
			{
				tmpS_ = Boo.Lang.Runtime.RuntimeServices.Coerce(tmpS_, typeof(string));
			}
			tmpS = ( ( string )( tmpS_ ) );
			Debug.Log("GetLevelInfo tmpStr=" + (tmpS));
			Splitter = tmpS.Split((new char[] { (';') }));
			OpponentType = Splitter;
			IsCloudLevel = (LevelInfo[5] + (string.Empty) == "true");
			HasEndBlocker = (LevelInfo[6] + (string.Empty) == "true");
			howMany = UnityBuiltins.parseInt(LevelInfo[7] + (string.Empty));
		}
	}

	public virtual void Main()
	{
	}
}
