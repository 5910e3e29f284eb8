/*
 * Keeps this music source at the main camera's position and plays one clip picked from the current
 * level, starting or stopping it every frame to follow the shared music-mute flag.
 */
using UnityEngine;
using System;

[Serializable()]
public class Music_controller : MonoBehaviour {

    //arrays
    public AudioClip[] audioLibrary;

    //ints
    public int soundToPlay = -1;

    //private variables
    private AudioSource myAudioSRC;
    private Transform myTransform;
    private Transform MainCam;
    private int pointer;

	public new virtual void Start () { 
        myTransform = transform;
        myAudioSRC = myTransform.GetComponent(typeof(AudioSource)) as AudioSource;
        MainCam = Camera.main.transform;
        

	}
	
	// Update is called once per frame
    public new virtual void Update () {
            myTransform.position = MainCam.position; 
            // soundToPlay at -1 marks the first update, so the clip index is chosen only once. For
            // example, level 4 gives 4 % 3 + 1 = 2, so levels from 0 upward cycle through indices
            // 1 to 3.
            if (soundToPlay == -1)
            {
                soundToPlay = 0;
                pointer = (static_variables.CurrentLevel % 3) + 1;
                Debug.Log("MUSIC : " + pointer);
            }
            myAudioSRC.clip = audioLibrary[pointer];

            if (!static_variables.musicMute)
            {
                if (!myAudioSRC.isPlaying) myAudioSRC.Play();
            }
            else
            {
                if (myAudioSRC.isPlaying) myAudioSRC.Stop();
            }
	}
}
