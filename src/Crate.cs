/*
 * A pickup that bobs, spins its mesh and is pushed horizontally toward the player. On any trigger
 * entry it hands bonusType to the player, spawns stars and removes itself.
 */
using UnityEngine;


public class Crate : MonoBehaviour
{
	public int bonusType;
	
	public Player2 player;
	public float rotateSpeed;
	public float floatSpeed;
	
	public Transform mesh;
	public Transform stars;
	
	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	
	
	public virtual void Awake ()
	{
		thisTransform = transform;
		thisRigidbody = rigidbody;
	}
	
	public virtual void SetBonus (int type)
	{
		bonusType = type;
	}
	
	public virtual void Update ()
	{	
		// The height is 0.697 plus waves of amplitude 0.1 and about 0.14, so it stays within
		// roughly 0.45 to 0.94.
		float newPos = 0.697113f + Mathf.Sin(Time.time*5)/10 + Mathf.Cos(Time.time*9)/7;
		
		Vector3 position = thisTransform.position;
		position.y = newPos;
		thisTransform.position = position;
		
		mesh.Rotate(Vector3.up * rotateSpeed, Space.Self);
		
		Vector3 dir = player.transform.position - thisTransform.position;
		dir.y = 0;
		dir.Normalize();

		rigidbody.AddForce(dir * floatSpeed);
	}
	
	public virtual void OnTriggerEnter ()
	{
		player.GetBonus(bonusType);
		Instantiate(stars, thisTransform.position, thisTransform.rotation);
		Destroy(gameObject);
	}
}
