/*
 * Hides every text field and floor indicator at start. SetTextColor then shows only the floor
 * indicator at the given index and leaves the text hidden. Code_built_level sends 0 on cloud
 * levels and 1 on city levels.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class DunkIndicator_control : MonoBehaviour 
{
	public TextMesh[] textFields;

	public Transform[] floorIND;

	private TextMesh curTXTfield;

	private Transform curFloor;

	public virtual void Start()
	{
		for ( var i = 0; i < textFields.Length; i++ )
		{
			curTXTfield = ( ( TextMesh )( textFields[i] ) );
			( ( Renderer )curTXTfield.renderer ).enabled = false;
		}
		for ( var i = 0; i < floorIND.Length; i++ )
		{
			curFloor = ( ( Transform )( floorIND[i] ) );
			( ( Renderer )curFloor.renderer ).enabled = false;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void SetTextColor( int inPT )
	{
		curFloor = ( ( Transform )( floorIND[inPT] ) );
		( ( Renderer )curFloor.renderer ).enabled = true;
	}

	public virtual void Main()
	{
	}
}
