using UnityEngine;

public class BulletPool : MonoBehaviour
{
	public int cache;
	public float bulletSpeed;
	public Rigidbody bullet;
	
	private int index;
	private TurretBullet[] bulletArray;
	private int activeIndex = 0;
	private Rigidbody newBullet;
	private Rigidbody thisBullet;
	
	public Transform cleanUpParent;
	public Transform restPoint;

	//Note: Bullets cycle through the sceene. 
	
	public virtual void Start()
	{
		// All bullets are made up front; cache must be positive or Shoot indexes an empty array.
		bulletArray = new TurretBullet[cache];
		
		for (int i = 0; i < cache; i++)
		{
			//Set up a cache of bullets - no instanting needs to be done while in action
			newBullet = Instantiate (bullet, restPoint.position, bullet.transform.rotation) as Rigidbody;
			bulletArray[i] = (TurretBullet)newBullet.GetComponent(typeof(TurretBullet));
			newBullet.transform.parent = cleanUpParent;
			// Bullets start inactive at restPoint under cleanUpParent.
			newBullet.gameObject.active = false;
		}
		
	}

	public virtual void Shoot (Vector3 pos, Quaternion rot, Vector3 dir)
	{
		// When the index wraps, a bullet still in flight is reused; Fire() restarts its timer.
		bulletArray[activeIndex].gameObject.active = true; 
		bulletArray[activeIndex].transform.position = pos;
		bulletArray[activeIndex].transform.rotation = rot;
		bulletArray[activeIndex].rigidbody.velocity = dir * bulletSpeed;
		
		bulletArray[activeIndex].Fire();
		
		// Wraps at cache, so each of the cache bullets is used in turn.
		activeIndex = (activeIndex+1)%cache;
		if(activeIndex >= cache)
			activeIndex = 0;
		
	}
}
