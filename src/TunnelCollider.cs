/*
 * Moves along z with the target each frame, keeping its own x and y; idle without a target.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TunnelCollider : MonoBehaviour
{
	public Transform target;
	
	public virtual void  Update ()
	{
		if (target)
		{
			Vector3 followPosition = transform.position;
			followPosition.z = target.position.z;
			transform.position = followPosition;
		}
		
	}
}
