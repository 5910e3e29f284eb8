/*
 * Enables and disables the colliders under this object's parent by their z distance from Target.
 * Until setLevelBuilt takes a snapshot of those colliders, FixedUpdate does nothing. Each step
 * drops colliders whose objects are inactive. Colliders tagged Jump are never switched.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Interaction_controller : MonoBehaviour
{
	private ArrayList Children;
	public Transform Target;
	private Transform myTransform;
	private Collider tmpOBJ;
	private float tmpDist;
	private Renderer tmpRNDR;
	
	public virtual void Start()
	{
		myTransform = transform;
		if (Target == null) Target = GameObject.Find("DunkDog").transform;
	}
	
	public virtual void FixedUpdate()
	{
		bool y = true;
		
		if (Children != null)
		{
			for (int a = 0; a < Children.Count; a++)
			{
				tmpOBJ = Children[a] as Collider;
				
				// Decrementing a after RemoveAt keeps the loop from skipping the element that
				// shifts into this slot.
				if (!tmpOBJ.gameObject.active) Children.RemoveAt(a--);
				else
				{
					tmpDist = (tmpOBJ.transform.position.z - Target.position.z);

					// A collider behind Target gives a negative distance, so it also counts as
					// near.
					if (tmpDist < 15 && tmpOBJ.enabled == false && tmpOBJ.tag != "Jump")
					{
						tmpOBJ.enabled = true;
						if (tmpOBJ.tag == "Pass") 
						{
							tmpRNDR = tmpOBJ.transform.parent.Find("TeamMate_s").GetComponent("Renderer") as Renderer;
							// A Pass collider is switched back off while the TeamMate_s renderer
							// is hidden.
							if (tmpRNDR.enabled == false) tmpOBJ.enabled = false;
						}
						if (tmpOBJ.tag == "Pickup")
						{
							if (tmpOBJ.transform.renderer.enabled == false) tmpOBJ.enabled = false;
							else tmpOBJ.transform.SendMessage("sendEnable");
						}
						
					}
					else if (tmpDist >= 15 && tmpOBJ.enabled == y && tmpOBJ.tag != "Jump")
					{
						tmpOBJ.enabled = false;
					}
				}
			}
		}
    }
	
	/// <summary>
	/// The list is fixed when this runs, so colliders added later are never switched.
	/// </summary>
	public virtual void setLevelBuilt() { Children = new ArrayList(myTransform.parent.gameObject.GetComponentsInChildren(typeof(Collider))); }
}
