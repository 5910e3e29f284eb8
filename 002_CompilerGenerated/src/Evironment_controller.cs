/*
 * Gathers every object tagged Environmental at start. On each fixed step it destroys any that the
 * DunkDog has passed by more than 10 units in z.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Evironment_controller : MonoBehaviour 
{
	private UnityScript.Lang.Array EnvironA = new UnityScript.Lang.Array();

	private Transform TargetT;

	private int i;

	private GameObject tmpOBJ;

	private float tmpZdif;

	private bool didDestroy;

	public virtual void Start()
	{
		EnvironA = ( ( UnityScript.Lang.Array )( GameObject.FindGameObjectsWithTag("Environmental") ) );
		TargetT = ( ( Transform )( GameObject.Find("DunkDog").transform ) );
	}

	public virtual void FixedUpdate()
	{
		didDestroy = false;
		i = 0;
		while ( i < EnvironA.length )
		{
			tmpOBJ = ( ( GameObject )( EnvironA[i] ) );
			// Destroyed entries stay in the list but compare equal to null under Unity's equality,
			// so they are skipped, not removed.
			if ( tmpOBJ != null )
			{
				tmpZdif = TargetT.position.z - tmpOBJ.transform.position.z;
				if ( !(tmpZdif <= 10) )
				{
					static_variables.DestroyGO(tmpOBJ);
					didDestroy = true;
				}
			}
			i++;
		}
	}

	public virtual void Main()
	{
	}
}
