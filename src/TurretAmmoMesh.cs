/*
 * Unparents itself, then copies the turret's position each frame and destroys itself once the
 * turret is gone.
 */
using UnityEngine;

public class TurretAmmoMesh : MonoBehaviour
{
	public Transform turret;
	
	private Transform thisTransform;
	
	public virtual void Start()
	{
		transform.parent = null;
		thisTransform = transform;
	}
	
	public virtual void Update()
	{
		if(turret)
			thisTransform.position = turret.position;
		else
			Destroy(gameObject);
	}
}
