/*
 * Walks an animated body forward under physics force, flashes a hurt overlay when damaged, and on
 * death leaves an optional effect and a weapon pickup. Start faces it toward walkToPosition on the
 * horizontal plane, Update pushes it along that facing and fades the overlay, and ApplyDamage
 * resets the overlay and handles death.
 */
using UnityEngine;

public class BoxRunner : MonoBehaviour
{
	public Animation myAnimation;
	public Transform walkToPosition;
	
	public float speed;
	
	public int bonusType;
	public float hp;
	
	public Renderer hurtBox;
	
	public Transform poof;
	
	public Player2 player;
	
	public int weaponToSpawn;
	
	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	
	public Transform[] weapons;
	
	public virtual void Awake()
	{
		myAnimation.wrapMode = WrapMode.Loop;
		thisTransform = transform;
		thisRigidbody = rigidbody;
	}

	public virtual void Start ()
	{
		GetComponent<Animation>().Play();
		Vector3 dir = walkToPosition.position - thisTransform.position;
		dir.y = 0;
		transform.rotation = Quaternion.LookRotation(dir);
		thisTransform.eulerAngles = new Vector3(0,thisTransform.eulerAngles.y,0);
	}

	public virtual void Update ()
	{
		Vector3 dir = thisTransform.TransformDirection(Vector3.forward);
		dir.Normalize();
		dir = dir * speed * Time.deltaTime;
		thisRigidbody.AddForce(dir);
		
		
		if(hurtBox.material.color.a <= 0)
		{
			hurtBox.enabled = false;
		}
		else
		{
			Color hurtColor = hurtBox.material.color;
			// Alpha drops by 2 per second, so the 0.65 set by a hit fades out in about 0.33 s.
			hurtColor.a -= Time.deltaTime * 2;
			hurtBox.material.color = hurtColor;
		}
	}

	//When getting hit by a bullet
	public virtual void ApplyDamage (float damage)
	{  	
		hp -= damage;

		hurtBox.enabled = true;
		Color hurtColor = hurtBox.material.color;
		hurtColor.a = 0.65f;
		hurtBox.material.color = hurtColor;
		
		//Determine if boxrunner is dead
		if(hp <= 0)
		{
			if(poof)
				Instantiate(poof, new Vector3(thisTransform.position.x,-0.26f,thisTransform.position.z), poof.rotation);
			// weaponToSpawn indexes weapons, so it must lie within the array's bounds.
			Instantiate(weapons[weaponToSpawn], thisTransform.position, Quaternion.identity);
			Destroy(gameObject);
		}

	}

}
