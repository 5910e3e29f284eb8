/*
 * Moves this object along an arc between two transforms by slerping their offsets from a center
 * one unit below their midpoint. At the end of each leg it swaps the two ends and shifts the
 * center by 2 on y to arc back the other way.
 */
using System;
using UnityEngine;
[Serializable]
public class test_slerp : MonoBehaviour
{
	public Transform riseT;
	public Transform setT;
	private Transform holdT;
	private Vector3 center;
	private float startT;
	private float slerpTime;
	public test_slerp()
	{
	}
	public virtual void Start()
	{
		center = (riseT.position + setT.position) * 0.5f;
		center -= new Vector3(0, 1, 0);
		startT = Time.time;
	}
	public virtual void Update()
	{
		slerpTime = Time.time - startT;
		Vector3 tmpCenter = riseT.position - center;
		Vector3 tmpTrgt = setT.position - center;
		// The slerp works on offsets from the center, so the path curves around it; the factor is
		// seconds elapsed, so a leg takes about one second.
		transform.position = Vector3.Slerp(tmpCenter, tmpTrgt, slerpTime);
		transform.position = transform.position + center;
		if (transform.position == setT.position)
		{
			Debug.Log("?");
			holdT = riseT;
			riseT = setT;
			setT = holdT;
			startT = Time.time;
			if (center.y >= 0)
			{
				center -= new Vector3(0, 2, 0);
			}
			else
			{
				center += new Vector3(0, 2, 0);
			}
		}
	}
	public virtual void Main()
	{
	}
}
