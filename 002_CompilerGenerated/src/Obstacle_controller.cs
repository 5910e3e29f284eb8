/*
 * Spawns one obstacle mesh, chosen by difficulty, as a child of this object. On the first physics
 * step it moves the obstacle into a random lane near either edge of the track. It deactivates the
 * obstacle once the DunkDog object is more than 4 units past it in z. Lane positions come from the
 * shared Lanes array, which is read in FixedUpdate rather than in Start.
 */
using UnityEngine;
using System;

[Serializable()]
public class Obstacle_controller : MonoBehaviour {

    //bools
    public bool placed;

    //vectors
    public Vector3 defInstPos = new Vector3(0, -1.12f, 0.2f);

    //gameobjects and transforms
    private Transform DDobj;
    private bool AnimationSet;
    private int LanePointer = 4;

    public int animationType;

    //private stuffs
    private Transform myTransform;

    public GameObject[] obstacles;

    private GameObject curObstacle;


    public new virtual void Start()
    {
        myTransform = transform;
        DDobj = GameObject.Find("DunkDog").transform;
        int[] typeArrayMin = { 0, 2, 4 };
        int[] typeArrayMax = { 4, 6, 8 };
        // Random.Range with ints excludes the max, so difficulty 0 picks types 0 to 3, difficulty
        // 1 picks 2 to 5 and difficulty 2 picks 4 to 7.
        animationType = UnityEngine.Random.Range(typeArrayMin[static_variables.CurrentDiffLVL], typeArrayMax[static_variables.CurrentDiffLVL]);
        if (!AnimationSet)
        {
            
            GameObject obstaclaMesh = obstacles[animationType];
            curObstacle = Instantiate(obstaclaMesh, defInstPos, Quaternion.identity) as GameObject;
            curObstacle.transform.parent = myTransform;
            curObstacle.transform.localPosition = defInstPos;
            AnimationSet = true;
        }

    }


    public new virtual void FixedUpdate()
    {
        //check the DISTANCE from the main body for destroy purposes
        float mDist = (DDobj.position.z - myTransform.position.z);
        if (mDist > 4)
        {
            static_variables.DestroyGO(gameObject);
        }

        //check if we're placed or not
        if (!placed)
        {
            //PCK A RANDOM NEGETIVE/POSITIVE
            int rndVal = UnityEngine.Random.Range(0, 2);
            int pckPOS = new int();
            int pckVal = 0;
            // A coin flip picks either the left side (lanes 0 to 2) or the right side (the last
            // three lanes). Types above 4 skip the outermost lane of either side, so with 7 lanes
            // a long type on the right gets lane 4 or 5.
            if (rndVal == 0)
            {
                    if (animationType > 4) pckVal = 1; // this will help identify the "long" condition
                    pckPOS = UnityEngine.Random.Range(pckVal, 3);
            }
            else
            {
                pckVal = static_variables.Lanes.length;
                if (animationType > 4) pckVal = static_variables.Lanes.length - 1; // this will help identify the "long" condition
                pckPOS = UnityEngine.Random.Range(static_variables.Lanes.length - 3, pckVal);

            }

            //do that thang
            LanePointer = pckPOS;
            // Setting placed makes the lane choice happen only once; later steps keep the x
            // already set.
            placed = true;
            GameObject pLane = static_variables.Lanes[LanePointer] as GameObject;
            Vector3 tmpV = new Vector3(pLane.transform.position.x, myTransform.position.y, myTransform.position.z);
            myTransform.position = tmpV;

        }

    }

}
