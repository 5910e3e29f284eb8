/*
 * Plays sound effects round-robin over a pool of AudioSources kept at the main camera's position,
 * so several clips can overlap. Nothing plays while the shared sfx mute flag is set.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class sfx_controller : MonoBehaviour
{
	public AudioSource[] myAudioSRC;
	private Transform myTransform;
	private Transform MainCam;
	private int srcPointer;
	public sfx_controller()
	{
	}
	public virtual void Start()
	{
		myTransform = transform;
		MainCam = Camera.main.transform;
	}
	public virtual void FixedUpdate()
	{
		myTransform.position = MainCam.position;
	}
	public virtual void PlaySnd(AudioClip inSnd)
	{
		if (static_variables.sfxMute)
		{
			return;
		}
		AudioSource tmp = myAudioSRC[srcPointer];
		tmp.clip = inSnd;
		tmp.Play();
		srcPointer++;
		// The pointer wraps to 0 after the last source; with three sources it cycles 0, 1, 2, 0.
		if (srcPointer == Extensions.get_length(myAudioSRC))
		{
			srcPointer = 0;
		}
	}
	public virtual void Main()
	{
	}
}
