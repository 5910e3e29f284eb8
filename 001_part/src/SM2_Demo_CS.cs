/*
 * Drives three demo sprites: one jumps to a random pose each second and its label shows the pose
 * number, and one loops two animations endlessly by swapping completion callbacks while its colour
 * and offset oscillate every frame. A resize callback keeps a third sprite's box collider matching
 * its new size.
 */
using UnityEngine;

public class SM2_Demo_CS : MonoBehaviour 
{
	public PackedSprite	posedSprite;
	public PackedSprite	resizingSprite;
	public TextMesh		posedSpriteLabel;
	public PackedSprite	funkySprite;
	protected int		currentPose;
	protected string	labelContent;
	protected float		stepper;
	// Use this for initialization
	private void Start()
	{
		// The base label text is kept once so each pose change rebuilds the label from it instead
		// of appending.
		labelContent = posedSpriteLabel.text;
		InvokeRepeating("ChangePose", 1, 1);

		funkySprite.SetAnimCompleteDelegate(LookUpAnimDone);
		funkySprite.PlayAnimInReverse("Look up");
		
		InvokeRepeating("PauseUnpauseFunkyAnim", 1, 1);
		
		resizingSprite.SetSpriteResizedDelegate(HandleResize);
	}
	
	public void HandleResize(float newWidth, float newHeight, SpriteRoot sprite)
	{
		// Adjust the box collider size corresponding to the resized sprite
		BoxCollider boxCollider = (BoxCollider)sprite.gameObject.collider;
		Vector3 oldSize = boxCollider.size;
		boxCollider.size = new Vector3(newWidth, newHeight, 0.1f);
		// If the width grows from 2 to 4, the center x moves by -1, so the right edge stays where
		// it was.
		boxCollider.center += Vector3.Scale(oldSize - boxCollider.size, new Vector3(0.5f, -0.5f, 1f) );
	}

	private void ChangePose()
	{
		// The integer overload of Random.Range excludes its upper bound, so this gives a valid
		// index, and the label adds one to show it counting from 1.
		currentPose = Random.Range(0, posedSprite.animations.Length);
		posedSprite.PlayAnim(currentPose);
		posedSpriteLabel.text = labelContent + "\nPose " + (currentPose + 1);
	}

	private void LookUpAnimDone(SpriteBase sprite)
	{
		// Setting the other callback before playing makes the two animations trigger each other
		// without end.
		sprite.SetAnimCompleteDelegate(MunchAnimDone);
		sprite.PlayAnim("Munch");
	}

	private void MunchAnimDone(SpriteBase sprite)
	{
		sprite.SetAnimCompleteDelegate(LookUpAnimDone);
		sprite.PlayAnimInReverse("Look up");
	}

	private void PauseUnpauseFunkyAnim()
	{
	}

	// Update is called once per frame
	private void Update()
	{
		stepper += 2 * Time.deltaTime;
		
		funkySprite.SetColor(new Color (Mathf.Sin(stepper * 0.5f), Mathf.Cos(stepper * 0.1f), Mathf.Sin(stepper * 0.3f),
										0.8f + Mathf.Sin(stepper * 0.2f)));
		funkySprite.SetOffset(new Vector3 (Mathf.Sin(stepper), Mathf.Cos(stepper), Mathf.Sin(stepper)) * 0.3f);
	}
}
