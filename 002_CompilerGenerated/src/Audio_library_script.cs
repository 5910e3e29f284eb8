/*
 * Holds AudioClip references set in the Unity inspector, one public field per game sound. The
 * class has no behaviour of its own, since its Start and Update bodies are empty.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Audio_library_script : MonoBehaviour
{
	public AudioClip SideDunk;
	public AudioClip Shot;
	public AudioClip Pass;
	public AudioClip Foul;
	public AudioClip Spin;
	public AudioClip Jump;
	public AudioClip StartDunk;
	public AudioClip DunkFail;
	public AudioClip DunkSuccess;
	public AudioClip ButtonClick;
	public AudioClip Dribble;
	public AudioClip TakeShot;
	public AudioClip ShotMiss;
	public AudioClip TeamOpen1;
	public AudioClip TeamOpen2;
	public AudioClip TeamOpen3;
	public AudioClip RoundStart;
	public AudioClip RoundStartD;
	public AudioClip TallySCRN;
	public AudioClip PickupBone;
	public AudioClip RefWhistle;
	
	public virtual void Start ()
	{
	
	}
	
	public virtual void Update ()
	{
	
	}
}
