/*
 * Provides editor context-menu commands: Obtain Colliders gathers the MeshColliders on this object
 * and its children, and Remove Colliders deletes them, so run Obtain first.
 */
using System;
using UnityEngine;

[Serializable]
public class MeshColliderRemover : MonoBehaviour
{
	public Component[] colliders;

	[ContextMenu("Obtain Colliders")]
	public virtual void ObtainColliders()
	{
		colliders = gameObject.GetComponentsInChildren(typeof(MeshCollider));
	}

	[ContextMenu("Remove Colliders")]
	public virtual void RemoveColliders()
	{
		foreach (Component collider in colliders)
		{
			// DestroyImmediate works outside play mode, where these menu commands run.
			DestroyImmediate((MeshCollider)collider);
		}
	}
}
