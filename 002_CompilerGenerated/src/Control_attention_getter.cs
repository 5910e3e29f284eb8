/*
 * Holds the button it points at, that button's script, and particle and motion fields. Only
 * reCenterPE does anything, by setting the recenter flag, while Start and FixedUpdate are empty.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Control_attention_getter : MonoBehaviour 
{
	public Button_controller TargetBttnScript;

	public Transform TargetBttn;

	private Transform MainParticle;

	private Transform AltParticle;

	private bool inCircle;

	private Vector3 startingLoc;

	private Vector3 Target;

	private float stepper;

	private float StartTime;

	private bool recenter;

	public virtual void Start()
	{
	}

	public virtual void reCenterPE()
	{
		recenter = true;
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void Main()
	{
	}
}
