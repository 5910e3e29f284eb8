/*
 * Builds a street of instantiated floor, wall and divider prefabs along Z, once for each time
 * DoSetup arms the DoBuild flag. Update walks from StartZ to endZ in 4.8-unit segments, choosing
 * at random a floor tile, an occasional alley and a building height for each side, and MakeFloor,
 * MakeWall and MakeDivider place the pieces at curZ. The fields curZ, curTint, prevL and prevR
 * carry state between these calls. MakeWall compares each side's height with the previous segment
 * to close off exposed building sides, and a closing wall caps the street past endZ.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class Generate_city : MonoBehaviour
{
	public Transform[] Walls;
	public Transform[] upWalls;
	public Transform[] Floors;
	public Transform FloorDivider;
	private float StartZ = -5.5f;
	public float endZ = 120f;
	private float curZ;
	/// <summary>
	/// X is the street-side wall line and Y is the floor height used by every piece; left and right
	/// differ only in the sign of X.
	/// </summary>
	private Vector2 left = new Vector2(-7.5f,-1.12f );
	private Vector2 right = new Vector2(7.5f,-1.12f );
	/// <summary>
	/// Storey count of the last wall built on each side. MakeWall reads it to find which storeys
	/// stick out above the previous building, and an alley resets it to 0.
	/// </summary>
	private int prevL;
	private int prevR;
	private int FloorType = -1;
	/// <summary>
	/// Index 0 is white, so MakeWall only recolours a piece when curTint is above 0.
	/// </summary>
	private Color[] buildingTints;
	private int curTint;
	private int CurFloorType;
	private Transform myTransform;
	public bool DoBuild;
	
	public virtual void  Start (  )
	{
		myTransform = transform;
		// Selects floor set 3, which Update maps to the random floor range 0 to 2.
		FloorType = 3;
		buildingTints = new Color[4];
		buildingTints[0] = new Color(1f, 1f, 1f);
		buildingTints[1] = new Color(1f, 0.6f, 0.6f);
		buildingTints[2] = new Color(0.6f, 1f, 0.6f);
		buildingTints[3] = new Color(1f, 1f, 0.6f);
	}
	
	public virtual void  Update (  )
	{
		// Runs the whole build in one frame and clears the flag first, so the street is built only
		// once for each DoSetup call.
		if (DoBuild) {
			DoBuild = false;
			curZ = StartZ;
			int F1;
			int F2;
			int F3;
			int OffsetFloors;
			int BaseOffset;
			// OffsetFloors and BaseOffset are the inclusive and exclusive bounds of the random
			// floor variants for the current set: 0 to 2 for type 3, and 5 to 6 for type 4.
			if (FloorType == 3) {
				OffsetFloors = 0;
				BaseOffset = 3;
			} else {
				OffsetFloors = 5;
				BaseOffset = 7;
			}
			int wCounts = 0;
			// Each pass fills one 4.8-unit segment centred on curZ.
			while (curZ <= endZ) {
				// There is about a 1 in 10 chance per segment of switching to a new tint, which
				// then carries over to later segments.
				if (UnityEngine.Random.Range(0,10) == 1)
					curTint = UnityEngine.Random.Range(0,4);
				if (UnityEngine.Random.Range(0,2) == 1) {
					wCounts += 1;
					// Half the segments raise wCounts, and the floor set flips when wCounts
					// reaches 1, 4, 7 and so on. The first flip at wCounts 1 turns the starting
					// type 3 into type 4, and each flip places a divider at the seam.
					if ((wCounts - 1) % 3 == 0) {
						if (OffsetFloors == 0) {
							OffsetFloors = 5;
							BaseOffset = 7;
							FloorType = 4;
						} else {
							FloorType = 3;
							OffsetFloors = 0;
							BaseOffset = 3;
						}
						MakeDivider();
					}
				}
				F1 = UnityEngine.Random.Range(0,40);
				F2 = UnityEngine.Random.Range(0,9);
				// There is a 1 in 9 chance of a random floor variant from the current set instead
				// of the set's base tile.
				if (F2 == 3) {
					F3 = UnityEngine.Random.Range(OffsetFloors,BaseOffset);
					MakeFloor(F3,0);
				} else {
					MakeFloor(FloorType,0);
				}
				// No alleys are allowed in the last 15 units, so the end of the street stays
				// closed.
				if (curZ > (endZ - 15))
					F1 = 0;
				// There is a 1 in 40 chance of an alley. F2 of 1 or 2 picks the left or right
				// side, and that side's wall is then skipped. Clearing F2 in the else branch lets
				// both walls build.
				if (F1 == 13) {
					UnityEngine.Debug.Log("ALLEY");
					F2 = UnityEngine.Random.Range(1,3);
					F3 = UnityEngine.Random.Range(OffsetFloors,BaseOffset);
					MakeFloor(F3,F2);
				} else {
					F2 = 0;
				}
				if (F2 != 1) {
					F3 = UnityEngine.Random.Range(1,4);
					// Walls are forced to full height in the last 15 units, to match the
					// three-storey end wall.
					if (curZ > (endZ - 15))
						F3 = 3;
					MakeWall("left",F3);
				}
				if (F2 != 2) {
					F3 = UnityEngine.Random.Range(1,4);
					if (curZ > (endZ - 15))
						F3 = 3;
					MakeWall("right",F3);
				}
				curZ += 4.8f;
			}
			// curZ is now the first segment past endZ, so the end wall sits at the far edge of the
			// last segment.
			MakeWall("end",3);
		}
	}
	
	/// <summary>
	/// Sets the street length and arms the build for the next Update.
	/// </summary>
	public virtual void  DoSetup ( float inEnd )
	{
		endZ = inEnd;
		DoBuild = true;
	}
	
	private void  MakeDivider (  )
	{
		GameObject tmpDIV = null;
		tmpDIV = ((GameObject)(UnityEngine.Object.Instantiate((FloorDivider).gameObject)));
		tmpDIV.transform.parent = myTransform;
		// The divider is lifted 0.02 above the floor and placed 2.4 back, on the seam between this
		// segment and the previous one.
		tmpDIV.transform.position = new Vector3(0f, left.y + 0.02f, curZ - 2.4f);
	}
	
	private void  MakeFloor ( int floorType , int alley )
	{
		Transform tmpWall = null;
		GameObject tmpObj = null;
		switch (alley) {
		case 0:
			tmpWall = Floors[floorType];
			tmpObj = ((GameObject)(UnityEngine.Object.Instantiate((tmpWall).gameObject)));
			tmpObj.transform.parent = myTransform;
			tmpObj.transform.position = new Vector3(0f, left.y, curZ);
			break;
		// An alley floor sits one 15-unit street width outward. Resetting prevL or prevR to 0
		// makes the next wall on that side build side faces on every storey.
		case 1:
			prevL = 0;
			tmpWall = Floors[floorType];
			tmpObj = ((GameObject)(UnityEngine.Object.Instantiate((tmpWall).gameObject)));
			tmpObj.transform.parent = myTransform;
			tmpObj.transform.position = new Vector3(-15f, left.y, curZ);
			break;
		case 2:
			prevR = 0;
			tmpWall = Floors[floorType];
			tmpObj = ((GameObject)(UnityEngine.Object.Instantiate((tmpWall).gameObject)));
			tmpObj.transform.parent = myTransform;
			tmpObj.transform.position = new Vector3(15f, left.y, curZ);
			break;
		}
	}
	
	private void  MakeWall ( string side , int num )
	{
		int iR1 = 0;
		int iR2 = 0;
		Transform tmpWall = null;
		GameObject tmpObj = null;
		switch (side) {
		case "left":
			for ( iR1 = 0; iR1 < num; iR1++ )
			{
				// Only storeys above the previous building's height get a side face, turned 90
				// degrees and set on the seam. For example, going from prevL 1 to num 3 adds side
				// faces at storeys 1 and 2.
				if ( iR1 + 1 > prevL )
				{
					iR2 = UnityEngine.Random.Range( 0, upWalls.Length );
                    tmpWall = upWalls[ iR2 ];
					tmpObj = ( ( GameObject ) UnityEngine.Object.Instantiate( ( ( Component ) tmpWall ).gameObject ) );
					tmpObj.transform.parent = myTransform;
					tmpObj.transform.eulerAngles = new Vector3( 0f , 90f , 0f );
					tmpObj.transform.position = new Vector3( ( left.x - 2.4f ) , ( left.y + 4.74f * iR1 ) , ( curZ - 2.4f ) );
					if ( curTint > 0 )
					{
						tmpObj.renderer.material.color = buildingTints[ curTint ];
					}
				}
                // The ground storey comes from Walls and the upper storeys from upWalls, stacked
                // 4.74 apart.
                if (iR1 == 0)
                {
                    iR2 = UnityEngine.Random.Range(0, Walls.Length);
                    tmpWall = Walls[iR2];
				}
                else
                {
                    iR2 = UnityEngine.Random.Range(0, upWalls.Length);
                    tmpWall = upWalls[iR2];
				}
				tmpObj = ( ( GameObject ) UnityEngine.Object.Instantiate( ( ( Component ) tmpWall ).gameObject ) );
				tmpObj.transform.parent = myTransform;
				tmpObj.transform.position = new Vector3( left.x , ( left.y + 4.74f * iR1 ) , curZ );
				if ( curTint > 0 )
				{
					tmpObj.renderer.material.color = buildingTints[ curTint ];
				}
			}
			prevL = num;
			break;
		case "right":
			for ( iR1 = 0; iR1 < num; iR1++ )
			{
				if ( iR1 + 1 > prevR )
				{
					iR2 = UnityEngine.Random.Range(0, upWalls.Length);
					tmpWall = upWalls[iR2];
					tmpObj = ( ( GameObject ) UnityEngine.Object.Instantiate( ( ( Component ) tmpWall ).gameObject ) );
					tmpObj.transform.parent = myTransform;
					tmpObj.transform.eulerAngles = new Vector3( 0f , 90f , 0f );
					tmpObj.transform.position = new Vector3( ( right.x + 2.4f ) , ( right.y + 4.74f * iR1 ) , ( curZ - 2.4f ) );
                    if (curTint > 0)
                    {
						tmpObj.renderer.material.color = buildingTints[curTint];
					}
				}
				if ( iR1 == 0 )
				{
                    iR2 = UnityEngine.Random.Range(0, Walls.Length);
					tmpWall = Walls[ iR2 ];
				}
				else
				{
                    iR2 = UnityEngine.Random.Range(0, upWalls.Length);
					tmpWall = upWalls[ iR2 ];
				}
				tmpObj = ( ( GameObject ) UnityEngine.Object.Instantiate( ( ( Component ) tmpWall ).gameObject ) );
				tmpObj.transform.parent = myTransform;
				// Right-side fronts are turned 180 degrees so they face across the street toward
				// the left side.
				tmpObj.transform.eulerAngles = new Vector3( 0f , 180f , 0f );
				tmpObj.transform.position = new Vector3( right.x , ( right.y + 4.74f * iR1 ) , curZ );
				if ( curTint > 0 )
				{
					tmpObj.renderer.material.color = buildingTints[ curTint ];
				}
			}
			prevR = num;
			break;
		case "end":
			// Four columns at X -5.1, -0.3, 4.5 and 9.3, each num storeys tall, span the street
			// across the seam behind curZ.
			float xPos = -5.1f;
			for ( int iR3 = 0; iR3 < 4; iR3++ )
			{
				for ( iR1 = 0; iR1 < num; iR1++ )
				{
					if ( iR1 == 0 )
					{
                        iR2 = UnityEngine.Random.Range(0, Walls.Length);
						tmpWall = Walls[ iR2 ];
					}
					else
					{
                        iR2 = UnityEngine.Random.Range(0, upWalls.Length);
						tmpWall = upWalls[ iR2 ];
					}
					tmpObj = ( ( GameObject ) UnityEngine.Object.Instantiate( ( ( Component ) tmpWall ).gameObject ) );
					tmpObj.transform.parent = myTransform;
					tmpObj.transform.eulerAngles = new Vector3( 0f , 90f , 0f );
					tmpObj.transform.position = new Vector3( xPos , ( right.y + 4.74f * iR1 ) , ( curZ - 2.4f ) );
					if ( curTint > 0 )
					{
						tmpObj.renderer.material.color = buildingTints[ curTint ];
					}
				}
				xPos += 4.8f;
			}
			break;
		}
	}
	
	public virtual void  Main (  )
	{
	}
	
	
}
