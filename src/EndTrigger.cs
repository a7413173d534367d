/*
 * Destroys the game object of any collider entering this trigger.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour
{
	public virtual void OnTriggerEnter (Collider collison)
	{
		Destroy(collison.gameObject);
	}
}
