using UnityEngine;
using System;

[System.Serializable]
public class TunnelCollider : MonoBehaviour
{
	public Transform target;
	
	/// <summary>
	/// Only z follows the target, so this collider keeps its own x and y.
	/// </summary>
	public virtual void  Update ()
	{
		if (target)
		{
		
			var pos = target.position.z;
			
			Vector3 followPosition = transform.position;
			followPosition.z = pos;
			transform.position = followPosition;
		}
		
	}
}
