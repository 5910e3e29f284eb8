/*
 * Reacts to trigger colliders by their tag, measuring the horizontal distance between the
 * character and the other object. It messages the character, the main camera's game state and one
 * UI button picked from UI_link.bttnArray. The isMainTrigger flag splits the roles: the main
 * trigger handles Fancy, Jump, StartDunk, Dunk and KillZone, while a non-main trigger handles
 * Shoot and Pass. The current shot and pass targets are shared through static_variables. Start
 * must run before any trigger callback so that Character is set.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Bumper_controller : MonoBehaviour
{
	public Game_UI UI_link;
	public bool isMainTrigger;
	public Material endHoopMaterial;
	public Texture[] endHoopTextures;
	
	private Collider myCollider;
	private Transform Character;
	
	private bool inRange;
	private float distance;
	private bool dunkRange;
	
	public virtual void Start ()
	{
		// Cached so setActive can switch the trigger on and off.
		myCollider = collider;
		// An object named "DunkDog" must exist at Start; if it does not, Find returns null and
		// reading transform throws.
		Character = GameObject.Find("DunkDog").transform;
		// Resets the hoop to its first texture, so the array needs at least one entry whenever a
		// material is assigned.
		if(endHoopMaterial != null)endHoopMaterial.mainTexture = endHoopTextures[0];
	}

	public virtual void Update ()
	{
	}
	public virtual void OnTriggerStay(Collider other)
	{
		GameObject tempLink = null;
		// The +4 on both sides cancels out, leaving the absolute x gap. For example, x=2 and x=-3
		// give |6-1| = 5.
		distance = Mathf.Abs((Character.position.x+4) - (other.transform.position.x+4));
		// Cleared on each call so only this frame's distance decides range.
		inRange = false;
		switch(other.tag)
		{
			case "Fancy":
			case "Jump":
			case "StartDunk":
				// Fancy and Jump pass the collider's parent as the opponent, so those objects need
				// a parent.
				if(other.tag != "StartDunk")
					Character.SendMessage("setOponent",other.transform.parent.transform);
				if(isMainTrigger)
				{
					tempLink = UI_link.bttnArray[0] as GameObject;
					Camera.main.SendMessage("setGameState",2);
				}
				break;
			case "Shoot":
				// The dunk check is independent of shot range, so both can fire in the same frame.
				if(distance < static_variables.dunkDist)
					Character.SendMessage("SetInDunkRange");
				if(distance < static_variables.shotDist)
					inRange = true;
				if(!isMainTrigger && inRange)
				{
					tempLink = UI_link.bttnArray[1] as GameObject;
					Camera.main.SendMessage("setGameState",3);
					static_variables.CurrentInteractiveS = other.transform;
				}
				break;
			case "Pass":
				if(distance < static_variables.passDist)
					inRange = true;
				if(!isMainTrigger && inRange)
				{
					Character.SendMessage("TeammateOpen",other.transform);
					tempLink = UI_link.bttnArray[1] as GameObject;
					Camera.main.SendMessage("setGameState",3);
					static_variables.CurrentInteractiveP = other.transform;
				}
				break;
			// Swaps to the second texture, which needs at least two textures in the array.
			case "Dunk":
				if(isMainTrigger)
				{
					//this will take care of changing the front
					//of the hoop to a flaming hoop.
					endHoopMaterial.mainTexture = endHoopTextures[1];
					tempLink = UI_link.bttnArray[1] as GameObject;
					Camera.main.SendMessage("setGameState",3);
				}
			break;
			// Passes true here, while the exit paths pass false to the same message.
			case "KillZone":
				if(isMainTrigger)
				Character.SendMessage("performDunkMiss",true);
			break;
			default:
			break;
		}
		// Whenever a button was picked, the frame rate drops to 10 below the default (for example,
		// 60 gives 50), and the button receives the tag and the collider.
		if(tempLink != null)
		{
			static_variables.CurrentFrameRate = static_variables.DefaultFrameRate - 10;
			tempLink.SendMessage("setCode",other.tag);
			tempLink.SendMessage("setCurCollid",other.transform);
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		GameObject tempLink = null;
		switch(other.tag)
		{
			case "Jump":
				if(isMainTrigger)
				{
					tempLink = UI_link.bttnArray[0] as GameObject;
					Camera.main.SendMessage("setGameState",6);
					if(other.tag == "StartDunk")
					{
						Character.SendMessage("performDunkMiss",false);
						Character.SendMessage("dunkMissSound");
					}
				}
				break;
			case "Fancy":
				if(isMainTrigger)
				{
					tempLink = UI_link.bttnArray[0] as GameObject;
					Camera.main.SendMessage("setGameState",6);
					if(other.tag == "StartDunk")
					{
						Character.SendMessage("performDunkMiss",false);
						Character.SendMessage("dunkMissSound");
					}
				}
				break;
			// Leaving StartDunk counts as a missed dunk, so it sends the miss with false and plays
			// the miss sound.
			case "StartDunk":
				if(isMainTrigger)
				{
					tempLink = UI_link.bttnArray[0] as GameObject;
					Camera.main.SendMessage("setGameState",6);
					Character.SendMessage("performDunkMiss",false);
					Character.SendMessage("dunkMissSound");
				}
				break;
			case "Shoot":
				if(!isMainTrigger)
				{
					// Tells the stored shot target to remove its notification before clearing the
					// shared reference.
					if(static_variables.CurrentInteractiveS)
						static_variables.CurrentInteractiveS.SendMessage("KillNotificationArea");
					static_variables.CurrentInteractiveS = null;
					tempLink = UI_link.bttnArray[1] as GameObject;
					Camera.main.SendMessage("setGameState",7);
				}
			 
				break;
			case "Pass":
				if(!isMainTrigger)
				{
					Debug.Log("OnTriggerExit:Pass:");
					if(static_variables.CurrentInteractiveP)
						static_variables.CurrentInteractiveP = null;
					tempLink = UI_link.bttnArray[1] as GameObject;
					Camera.main.SendMessage("setGameState",7);
				}
				break;
			// Leaving the Dunk zone sets state 8 and makes the character fall.
			case "Dunk":
				if(isMainTrigger)
				{
					tempLink = UI_link.bttnArray[1] as GameObject;
					Camera.main.SendMessage("setGameState",8);
					Character.SendMessage("doDunkMissFall");
				}
				break;
			default:
				break;
		}
		// Restored on every exit whatever the tag, even when no button was picked.
		static_variables.CurrentFrameRate = static_variables.DefaultFrameRate;
		if(tempLink != null)
			tempLink.SendMessage("setCode",String.Empty);
	}
	/// <summary>
	/// Disabling the collider stops these trigger callbacks; this must not be called before Start
	/// sets myCollider.
	/// </summary>
	public virtual void setActive(bool inBool)
	{
		myCollider.enabled = inBool;
	}
}
