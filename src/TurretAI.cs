/*
 * Picks the nearest live, active enemy within radius from the player's list. While that target
 * exists, the turret turns toward it horizontally and asks the gun to fire, and the gun limits its
 * own rate.
 */
using UnityEngine;

public class TurretAI : MonoBehaviour
{
	public Player2 player;
	public float radius;
	
	public Transform closestEnemy;
	
	private bool dead = true;
	private Transform thisTransform;
	
	public TurretGun weapon;
	
	private int lastCheck = -10;
	private int lastShot = -10;
	
	public virtual void Start()
	{
		thisTransform = transform;
		player = (Player2)GameObject.Find("Player").GetComponent(typeof(Player2));
	}

	public virtual void Update()
	{
		if(closestEnemy)
		{
			// A deactivated target is dropped, so RotateTowards does nothing and a later frame
			// searches again.
			if(!closestEnemy.gameObject.active)
				closestEnemy = null;
			
			RotateTowards();
		}
		else
		{
			// lastCheck holds whole seconds, so a search at 3.7 s stores 3 and any time past 3.5 s
			// passes this test.
			if(Time.time > 0.5f + lastCheck)
			{
				CalculateClosestEnemy();
				lastCheck = (int)Time.time;
			}
		}
	}
	
	//Point towards closest enemy
	public virtual void RotateTowards ()
{
		if(closestEnemy)
		{
			//Shoot
			weapon.Shoot();
			
			Vector3 dir = closestEnemy.position - thisTransform.position;
			dir.y = 0; // keep the direction strictly horizontal
			thisTransform.rotation = Quaternion.LookRotation(dir);
			thisTransform.eulerAngles = new Vector3(0,thisTransform.eulerAngles.y,0);
			
		}
	}
	
	//Find the closets enemey within radius
	public virtual void CalculateClosestEnemy ()
{
		// Starting closest at radius admits only enemies nearer than radius; if none qualifies,
		// closestEnemy stays unchanged.
		float closest = radius;
		foreach (Enemy enemy in player.enemies)
		{
			float dist = Vector3.Distance(thisTransform.position, enemy.transform.position);
			if(dist < closest && !enemy.dead && enemy.gameObject.active)
			{
				closestEnemy = enemy.transform;
				closest = dist;
			}
		}
	}
}
