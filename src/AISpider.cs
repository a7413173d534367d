/*
 * Drives a pooled spider enemy that steers with two short raycasts and moves by rigidbody force.
 * Awake finds the splat and enemy pools by name. It schedules UpdateRaycast every 0.15 s and
 * UpdateMovement every 0.06 s. UpdateMovement pins the height, pushes along the current heading
 * and refreshes moveToPosition, which UpdateRaycast turns toward when no obstacle is ahead.
 * Touching the player or its enemyTarget sends Hurt and kills the spider through the Enemy
 * component.
 */
using System;
using UnityEngine;
 
 [Serializable]
public class AISpider : MonoBehaviour {
	public Player2 target;
	public bool multiplayer;
	
	public float speed;
	public float rotationSpeed;
	public float hp;
	public float damage;
	private float startingHP;
	
	public MeshRenderer mesh;
	public Renderer splatMesh;
	
	/// <summary>
	/// Death, pooling and hp are delegated to this Enemy component; Respawn restores its hp to
	/// the value it had at Awake.
	/// </summary>
	public Enemy poolScriptLocal;
	
	public Transform splat;
	
	public bool dead;
	public LayerMask mask; 
	private Vector3 newPosition;
	
	public ParticleEmitter splatParticle;
	
	private float fullSpeed;
	
	private Vector3 moveToPosition;
	private Vector3 direction;
	private Vector3 forward;
	
	public SplatPool splatPool;
	public SplatPool staticSplatPool;
	
	public EnemyPool myPool;
	public string myPoolName = "SpiderPool";
	
	public string splatPoolName = "GreenSplatPool";
	public string staticSplatPoolName = "GreenSplatPool";
	
	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	
	public float constrainty;
	
	private Quaternion targetRotation;
	private Vector3 fwd;
	private bool attacking;
	
	/// <summary>
	/// GetComponent is called on each Find result directly, so a missing pool object throws here;
	/// with the default names both splat fields point at the same pool.
	/// </summary>
	public void Awake () {
		thisTransform = transform;
		thisRigidbody = rigidbody;
		// Captured once so Respawn can restore hp after each death.
		startingHP = poolScriptLocal.hp;
		GameObject go = GameObject.Find(splatPoolName);
		splatPool = go.GetComponent<SplatPool>();
		
		GameObject go2 = GameObject.Find(staticSplatPoolName);
		staticSplatPool = go2.GetComponent<SplatPool>();
		
		GameObject go1 = GameObject.Find(myPoolName);
		myPool = go1.GetComponent<EnemyPool>();

				
		rigidbody.solverIterationCount = 1;
		
		// Recalculate where to move
		InvokeRepeating( "UpdateRaycast", 0.15f, 0.15f );
		InvokeRepeating( "UpdateMovement", 0.06f, 0.06f );
		fullSpeed = speed;
		
		if(target == null) {
			if(GameObject.FindWithTag ("Player"))
				target = GameObject.FindWithTag ("Player").GetComponent<Player2>();
		}
		
	}
	
	public bool CanSeeTarget () {
		RaycastHit hit;
	    return (Physics.Linecast(thisTransform.position, target.transform.position, out hit, mask.value));
	}

	public void OnEnable () {
		RotateTowards();
	}
	
	/// <summary>
	/// The force uses the heading left by the last UpdateRaycast; moveToPosition is refreshed
	/// afterwards, ready for the next raycast pass.
	/// </summary>
	public void UpdateMovement () {
		// Keep the spider at a fixed height
		float v = constrainty;
		Vector3 vec = thisTransform.position; 
		vec.y = v; 
		thisTransform.position = vec;
			
		MoveTowards ();
		
		// Update target
		if (!poolScriptLocal.multiplayer) {
			// In single player the spider's own dead flag gates retargeting, not the Enemy
			// component's.
			if (!dead) {
				if (target)	{
					if (target.enemyTarget)
						moveToPosition = target.enemyTarget.position;
					else
						moveToPosition = target.transform.position;
				}
			}
		}
		else {
			// Update movement
			if (poolScriptLocal.closestPlayer)
				moveToPosition = poolScriptLocal.closestPlayer.transform.position;
		}
	}
	
	/// <summary>
	/// These persist between calls, so the left-ray check reads hitRight from the previous call
	/// while the right-ray check sees this call's hitLeft.
	/// </summary>
	public bool hitLeft;
	public bool hitRight;
	public void UpdateRaycast () {
		// CHECK FOR RAY
		// LEFT RAY
		if (Physics.Raycast (thisTransform.position - (thisTransform.right * 0.5f), thisTransform.forward, 2, mask)) {
			hitLeft = true;
			if (!hitRight)
				thisTransform.Rotate (Vector3.up * 2220 * Time.deltaTime);
		}
		else
			hitLeft = false;
			
		// RIGHT RAY
		if (Physics.Raycast (thisTransform.position + (thisTransform.right * 0.5f), thisTransform.forward, 2, mask)) {
			hitRight = true;
			if (!hitLeft)
				thisTransform.Rotate (Vector3.up * -2220 * Time.deltaTime);
		}
		else 
			hitRight = false;
		
		// BOTH RAYS
		if (hitRight && hitLeft)
			thisTransform.Rotate (Vector3.up * 1200 * Time.deltaTime);
		
		// HIT NOTHING
		if (!hitRight && !hitLeft) {
			// This local hides the direction field. Outside a dead band of 0.3 either side on
			// local x, the spider turns toward the goal's side, e.g. local x 2 gives 720 times
			// 0.02 = 14.4 degrees at a 0.02 s frame.
			Vector3 direction = transform.InverseTransformPoint(moveToPosition);
			if (direction.x < -0.3f) {
				thisTransform.Rotate (Vector3.up * -720 * Time.deltaTime);
			}
			else {
				if (direction.x > 0.3f) {
					thisTransform.Rotate (Vector3.up * 720 * Time.deltaTime);
				}
			}
		}
	}
	/// <summary>
	/// Only acts when the Enemy component reports dead: the emitter returns to the spider's origin
	/// and hp goes back to startingHP.
	/// </summary>
	public void Respawn () {
		if (poolScriptLocal.dead) {
			splatParticle.transform.parent = transform;
			splatParticle.transform.localPosition = Vector3.zero;

			poolScriptLocal.hp = startingHP;
		}
	}
	/// <summary>
	/// Snaps to face moveToPosition using yaw only; OnEnable calls it so the spider faces its goal
	/// when enabled.
	/// </summary>
	public void RotateTowards () {
		direction = moveToPosition - thisTransform.position;
		direction.y = 0;
		targetRotation = Quaternion.LookRotation(direction);
		 thisTransform.rotation = targetRotation;
		 thisTransform.eulerAngles = new Vector3(0, thisTransform.eulerAngles.y, 0);
		
		 fwd = thisTransform.TransformDirection (Vector3.forward);
	}
	
	public void MoveTowards () {
		// The heading comes only from UpdateRaycast's turns, in single player and multiplayer.
		if (target && !poolScriptLocal.multiplayer) {
			fwd = thisTransform.TransformDirection(Vector3.forward);
			fwd.Normalize();
			// E.g. warp 1, speed 500 and a 0.02 s frame give a force of 10; the multiplayer branch
			// below leaves warp out.
			fwd *= target.warp * speed * Time.deltaTime;
			
			thisRigidbody.AddForce(fwd); 
		}
		
		if (poolScriptLocal.multiplayer) {
			fwd = thisTransform.TransformDirection(Vector3.forward);
			fwd.Normalize();
			fwd *= speed * Time.deltaTime;
			thisRigidbody.AddForce(fwd); 
		}
	}
	/// <summary>
	/// Splats land at the spider's x and z at fixed heights -0.11 and -0.16 before the Enemy death
	/// coroutine starts.
	/// </summary>
	public void Die () {
		splatParticle.Emit();
		Vector3 pos = default(Vector3);
		pos.x = transform.position.x;
		pos.y = -0.11f;
		pos.z = transform.position.z;
		splatPool.Spawn (pos, 1.3f, 0.4f);
		
		staticSplatPool.Spawn (new Vector3(transform.position.x, -0.16f, transform.position.z), 1.3f, 0.4f);
		
		StartCoroutine(poolScriptLocal.Die());
	}
	public void DieWithoutComboAddition () {
		splatParticle.Emit();
		Vector3 pos = default(Vector3);
		pos.x = transform.position.x;
		pos.y = -0.11f;
		pos.z = transform.position.z;
		splatPool.Spawn (pos, 1.3f, 0.4f);
		staticSplatPool.Spawn (new Vector3(transform.position.x, -0.16f, transform.position.z), 1.3f, 0.4f);
		StartCoroutine(poolScriptLocal.DieWithoutComboAddition());
	}
	private ContactPoint contact;
	private Transform collisionWall;
	private bool colliding;
	/// <summary>
	/// With a closestPlayer set, only that player or its enemyTarget counts as a hit; otherwise
	/// target is checked the same way.
	/// </summary>
	public void OnCollisionEnter (Collision collision) {
		Transform go = null;
		go = collision.transform;
		
		if (poolScriptLocal.closestPlayer) {
			if (go == poolScriptLocal.closestPlayer.transform || go == poolScriptLocal.closestPlayer.enemyTarget) {
				go.SendMessage ("Hurt", SendMessageOptions.DontRequireReceiver);
				DieWithoutComboAddition();
			}
		}
		else {
			if (target) {
				if (go == target.transform || go == target.enemyTarget) {
					go.SendMessage ("Hurt", SendMessageOptions.DontRequireReceiver);
					DieWithoutComboAddition();
				}
			}
		}
		// Recorded for every collision; colliding is set for any layer except 8 and 10, and
		// cleared on exit.
		contact = collision.contacts[0];
		collisionWall = go;
		if(collision.gameObject.layer != 8 && collision.gameObject.layer != 10)
			colliding = true;
			
	}
	public void OnCollisionExit () {
		colliding = false;
	}
	
	public void OnParticleCollision () {
	}
}
