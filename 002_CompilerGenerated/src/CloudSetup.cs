/*
 * Builds a strip of flat cloud quads when makeLevel is called, as Code_built_level does on cloud
 * levels. Each template first gets a fresh two-triangle mesh taken from baseMesh, then random
 * templates are cloned along z under this object.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CloudSetup : MonoBehaviour 
{
	public Transform[] baseMC;
	public int farDistance = 120;
	public Vector3 wind = new Vector3(0,0,0);
	public Mesh baseMesh;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual float rndSpan( float range )
	{
		return UnityEngine.Random.Range(-range,range);
	}

	public virtual void makeLevel()
	{
		for ( var i = 0; i < baseMC.Length; i++ )
		{
			var modCloud = baseMC[i];
			var filter = ( ( MeshFilter )( modCloud.GetComponent(typeof( MeshFilter ))) );
			var squareMesh = new Mesh();
			squareMesh.vertices = baseMesh.vertices;
			squareMesh.normals = baseMesh.normals;
			squareMesh.tangents = baseMesh.tangents;
			squareMesh.uv = baseMesh.uv;
			squareMesh.triangles = new int[] {
				(int)(1),
				(int)(0),
				(int)(3),
				(int)(3),
				(int)(0),
				(int)(2)};
			filter.mesh = squareMesh;
		}
		var indexer = 0;
		// With farDistance 120 this spawns 30 clouds, at z 0, 4, … 116.
		for ( var z = 0; z < farDistance; z += 4 )
		{
			// The int Range excludes its upper bound, so indices 1 to Length - 1 are drawn and
			// baseMC[0] is never cloned.
			indexer = UnityEngine.Random.Range(1, baseMC.Length);
			var tmpCloud = ( ( Transform )( UnityEngine.Object.Instantiate(baseMC[indexer], new Vector3(rndSpan(7), (0), (z)), Quaternion.identity) ) );
			tmpCloud.parent = transform;
			// Set after parenting, so it replaces the world position given to Instantiate.
			tmpCloud.localPosition = new Vector3(rndSpan(4), (-6), (z));
			tmpCloud.localScale = new Vector3(18, 10, 0.001f);
		}
	}

	public virtual void Main()
	{
	}

	public CloudSetup()
	{
		wind = new Vector3((0), (0), (0));
	}
}
