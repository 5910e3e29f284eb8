/*
 * Turns a cloud toward the DunkDog once at start, then removes it through
 * static_variables.DestroyGO once the dog is more than 4 units past it in z.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Cloud_controller : MonoBehaviour 
{
	private Transform DDobj;

	private Transform myTransform;

	private float DistZ;

	public virtual void Start()
	{
		myTransform = transform;
		DDobj = ( ( Transform )( GameObject.Find("DunkDog").transform ) );
		myTransform.LookAt(DDobj);
	}

	public virtual void FixedUpdate()
	{
		DistZ = DDobj.position.z - myTransform.position.z;
		if ( !(DistZ <= 4) )
		{
			static_variables.DestroyGO(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
