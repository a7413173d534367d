using System;
using UnityEngine;

[Serializable]
public class WeaponPool : MonoBehaviour
{
	public int cache;

	public EnemyWeapon splat;

	public Transform restPoint;

	public Transform cleanUpParent;

	private int index;

	private EnemyWeapon[] splatArray;

	private int activeIndex;

	private EnemyWeapon newSplat;

	private EnemyWeapon thisSplat;

	public virtual void Start()
	{
		// All cache shots are made up front, inactive under cleanUpParent.
		splatArray = new EnemyWeapon[cache];
		for (int i = 0; i < cache; i++)
		{
			newSplat = (EnemyWeapon)Instantiate(splat, restPoint.position, splat.transform.rotation);
			splatArray[i] = newSplat;
			newSplat.transform.parent = cleanUpParent;
			newSplat.gameObject.active = false;
		}
	}

	public virtual void Spawn(Vector3 spawnPosition, Quaternion rot, Vector3 velocity)
	{
		splatArray[activeIndex].gameObject.SetActiveRecursively(true);
		splatArray[activeIndex].Spawn(spawnPosition, rot, velocity);
		// Round robin: the index wraps at cache. With cache 30, the 31st shot
		// reuses the first even if it is still flying. cache must be at least 1.
		activeIndex = (activeIndex + 1) % cache;
		if (activeIndex >= cache)
		{
			activeIndex = 0;
		}
	}
}
