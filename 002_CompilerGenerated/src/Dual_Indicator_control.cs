/*
 * Records at start which side it sits on from its local x, where above 0 means right, and passes
 * deactivate and setTarget to its parent by SendMessage.
 */
using UnityEngine;

[System.Serializable]
public class Dual_Indicator_control : MonoBehaviour 
{
	private Transform myTransform;

	private string mySide;

	public virtual void Start()
	{
		myTransform = transform;
		mySide = "left";
		if ( !(myTransform.localPosition.x <= 0) )
		{
			mySide = "right";
		}
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void deactivate()
	{
		myTransform.parent.SendMessage("deactivate");
	}

	public virtual void setTarget( Transform inTarget )
	{
		myTransform.parent.SendMessage("setTarget", inTarget);
	}

	public virtual void Main()
	{
	}
}
