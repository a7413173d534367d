/*
 * Every frame, moves this object to the assigned player's world position, so it follows the
 * player.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInfo : MonoBehaviour {

	public Transform player; // drag player here

	private Transform thisTransform;

	public virtual void Start() {
		//optimize
		thisTransform = transform;
	}

	public virtual void Update() {	
		// Only position is copied, so this object's rotation and scale stay as they are.
		thisTransform.position = player.position;
	}
}
