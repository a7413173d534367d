/*
 * Drives a pooled spider variant that aims straight at its goal instead of raycasting.
 * RotateTowards runs every 0.35 s and only computes targetRotation. UpdateMovement runs every 0.06
 * s, and MoveTowards snaps the rotation to targetRotation before pushing forward, so the heading
 * jumps to the latest aim each movement tick. Touching a WalkAround-tagged collider replaces
 * targetRotation until the next aim update. Each death path lowers the pool's and the wave
 * manager's living counts.
 */
using System;
using UnityEngine;
 
 [Serializable]
public class AISpider1 : MonoBehaviour {
	public Player2 target;
	public bool multiplayer;
	
	public float speed;
	public float rotationSpeed;
	public float hp;
	public float damage;
	private float startingHP;
	
	public MeshRenderer mesh;
	public Renderer splatMesh;
	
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
	/// GetComponent is called on each Find result directly; the default names give both splat
	/// fields the same pool.
	/// </summary>
	public void Awake () {
		thisTransform = transform;
		thisRigidbody = rigidbody;
		startingHP = poolScriptLocal.hp;
		GameObject go = GameObject.Find(splatPoolName);
		splatPool = go.GetComponent<SplatPool>();
		
		GameObject go2 = GameObject.Find(staticSplatPoolName);
		staticSplatPool = go2.GetComponent<SplatPool>();
		
		GameObject go1 = GameObject.Find(myPoolName);
		myPool = go1.GetComponent<EnemyPool>();

				
		rigidbody.solverIterationCount = 1;
		
		// Recalculate where to move
		InvokeRepeating ("RotateTowards", 0.35f, 0.35f);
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
	/// Pins height to constrainty, moves along the current rotation, then picks the next goal.
	/// </summary>
	public void UpdateMovement () {
		// Update where to move
		float v = constrainty;
		Vector3 vec = thisTransform.position; 
		vec.y = v; 
		thisTransform.position = vec;

		MoveTowards ();
		
		// Update target
		if (!poolScriptLocal.multiplayer) {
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
	/// Hp is reset only when the Enemy component reports dead.
	/// </summary>
	public void Respawn () {
		if (poolScriptLocal.dead) {
			splatParticle.transform.parent = transform;
			splatParticle.transform.localPosition = Vector3.zero;

			poolScriptLocal.hp = startingHP;
		}
	}
	/// <summary>
	/// Only targetRotation changes here; eulerAngles strips pitch and roll from the current
	/// rotation while keeping yaw.
	/// </summary>
	public void RotateTowards () {
		direction = moveToPosition - thisTransform.position;
		direction.y = 0;
		 targetRotation = Quaternion.LookRotation(direction);
			 
		 thisTransform.eulerAngles = new Vector3(0, thisTransform.eulerAngles.y, 0);
		
		fwd = thisTransform.TransformDirection (Vector3.forward);
	}
	
	public void MoveTowards () {
		if (target && !poolScriptLocal.multiplayer) {
			// Applying targetRotation here means a WalkAround override from OnCollisionStay takes
			// effect within 0.06 s and lasts until RotateTowards next runs.
			thisTransform.rotation = targetRotation;
			
			fwd = thisTransform.TransformDirection(Vector3.forward);
			fwd.Normalize();
			// E.g. warp 2, speed 300 and a 0.02 s frame give a force of 12.
			fwd *= target.warp * speed * Time.deltaTime;
			thisRigidbody.AddForce(fwd); 
		}
		
		if (poolScriptLocal.multiplayer) {
			thisTransform.rotation = targetRotation;
			
			 fwd = thisTransform.TransformDirection(Vector3.forward);
			fwd.Normalize();
			fwd *= speed * Time.deltaTime;
			
			thisRigidbody.AddForce(fwd); 
		}
	}
	public void Die () {
		splatParticle.Emit();
		Vector3 pos = default(Vector3);
		pos.x = transform.position.x;
		pos.y = -0.11f;
		pos.z = transform.position.z;
		splatPool.Spawn (pos, 1.3f, 0.4f);
		
		StartCoroutine(poolScriptLocal.Die());
		// The counts drop in the same call that starts the Enemy coroutine, not when the coroutine
		// finishes.
		--myPool.enemiesAlive;
		--myPool.waveManager.livingEnemies;
	}
	public void DieWithoutComboAddition () {
		splatParticle.Emit();
		Vector3 pos = default(Vector3);
		pos.x = transform.position.x;
		pos.y = -0.11f;
		pos.z = transform.position.z;
		splatPool.Spawn (pos, 1.3f, 0.4f);
		StartCoroutine(poolScriptLocal.DieWithoutComboAddition());
		--myPool.enemiesAlive;
		--myPool.waveManager.livingEnemies;
	}
	private ContactPoint contact;
	private Transform collisionWall;
	private bool colliding;
	public void OnCollisionEnter (Collision collision) {
		Transform go = null;
		go = collision.transform;
		
		// A closestPlayer on the Enemy component takes precedence over target when deciding what
		// counts as the player.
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
		// contacts[0] is stored for every collision; colliding is set unless the other object is
		// on layer 8 or 10.
		contact = collision.contacts[0];
		collisionWall = go;
		if(collision.gameObject.layer != 8 && collision.gameObject.layer != 10)
			colliding = true;
			
	}
	public void OnCollisionExit () {
		colliding = false;
	}
	
	/// <summary>
	/// Runs every physics step while touching. FromToRotation maps local -x onto the contact normal
	/// for WalkAroundRight, and local +x for WalkAroundLeft, so the forward axis lies across the
	/// normal and the spider runs along the obstacle.
	/// </summary>
	public void OnCollisionStay ( Collision collision ) {
		ContactPoint contact;
		
		if (collision.gameObject.tag == "WalkAroundRight") {
			contact = collision.contacts[0];
			targetRotation = Quaternion.FromToRotation(-Vector3.right, contact.normal);
		}
		
		if (collision.gameObject.tag == "WalkAroundLeft") {
			contact = collision.contacts[0];
			targetRotation = Quaternion.FromToRotation(-Vector3.left, contact.normal);
		}
	}
	
	public void OnParticleCollision () {
	}
}
