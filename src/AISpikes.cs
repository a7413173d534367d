/*
 * Chasing enemy that steers through a separate helper transform. Every 0.15 s, UpdateRaycast turns
 * smoothRotation away from obstacles found by two short whisker rays, or toward moveToPosition
 * when both are clear. FixedUpdate slerps the body toward that rotation and pushes it forward with
 * force. UpdateMovement, every 0.06 s, picks the chase point from the player, the player's
 * enemyTarget or the closest multiplayer player. Update fakes a hop with artificialVelocityY and
 * fades the damage flash; when canIShootPlasma is set, Shoot fires through the plasma WeaponPool
 * every 12 s.
 */
using System;
using UnityEngine;

[Serializable]
public class AISpikes : MonoBehaviour
{
	public float speed;

	public float maxSpeed;

	public float rotationSpeed;

	public float damage;

	private float startingHP;

	private bool dead;

	private Vector3 moveToPosition;

	private Vector3 direction;

	private Vector3 forward;

	public LayerMask mask;

	public Player2 target;

	public bool multiplayer;

	public SplatPool splatPool;

	public SplatPool sprayPool;

	public EnemyPool myPool;

	public string myPoolName;

	public string splatPoolName;

	public string sprayPoolName;

	public string plasmaPoolName;

	public WeaponPool plasmaPool;

	public Transform bloodLine;

	private Transform thisTransform;

	private Rigidbody thisRigidbody;

	public MeshRenderer mesh;

	public Renderer splatMesh;

	public Transform splat;

	public ParticleEmitter splatParticle;

	public ParticleEmitter blood;

	public Animation walkAnimation;

	public Renderer redness;

	public float splatSize;

	public Transform gibs;

	private Gib[] allGibs;

	public Transform spine;

	public float constrainty;

	public Enemy poolScriptLocal;

	private Vector3 newPosition;

	private bool collidingWithPlayer;

	private Quaternion targetRotation;

	private Vector3 fwd;

	public bool canIShootPlasma;

	public bool ableToShoot;

	public Transform[] firePoints;

	private float artificialVelocityY;

	private int m_LastFrameShot;

	public Transform deathSound;

	public GameObject smoothRotationGO;

	public Transform smoothRotation;

	public bool hitLeft;

	public bool hitRight;

	public float lastDamage;

	public float lastBloodLineEmission;

	private float lastShot;

	private float lastShotMulti;

	public AISpikes()
	{
		myPoolName = "SpiderPool";
		splatPoolName = "GreenSplatPool";
		sprayPoolName = "RedSplatPool";
		plasmaPoolName = "PlasmaPool";
		splatSize = 1f;
		m_LastFrameShot = -1;
		lastDamage = 0.2f;
		lastBloodLineEmission = 10f;
		lastShot = -10f;
		lastShotMulti = -10f;
	}

	public virtual void Awake()
	{
		walkAnimation["Walk"].wrapMode = WrapMode.Loop;
		thisTransform = transform;
		thisRigidbody = rigidbody;
		// startingHP records the pool script's hp at load so that Respawn can restore it.
		startingHP = poolScriptLocal.hp;
		GameObject poolObject = GameObject.Find(splatPoolName);
		splatPool = (SplatPool)poolObject.GetComponent(typeof(SplatPool));
		poolObject = GameObject.Find(myPoolName);
		myPool = (EnemyPool)poolObject.GetComponent(typeof(EnemyPool));
		poolObject = GameObject.Find(sprayPoolName);
		sprayPool = (SplatPool)poolObject.GetComponent(typeof(SplatPool));
		if (canIShootPlasma)
		{
			// The plasma pool is looked up only for shooters; for the others Shoot returns early,
			// so plasmaPool is never read.
			poolObject = GameObject.Find(plasmaPoolName);
			plasmaPool = (WeaponPool)poolObject.GetComponent(typeof(WeaponPool));
		}
		// Helper object created at the scene root. Only its rotation is used, as the steering goal
		// that FixedUpdate follows.
		smoothRotationGO = new GameObject("SmoothRotation");
		smoothRotation = smoothRotationGO.transform;
		if (target == null && GameObject.FindWithTag("Player"))
		{
			target = (Player2)GameObject.FindWithTag("Player").GetComponent(typeof(Player2));
		}
		dead = false;
	}

	public virtual void OnEnable()
	{
		blood.transform.localPosition = Vector3.zero;
		dead = false;
		walkAnimation.Play();
		collider.enabled = true;
		// These timers start on every enable; Die and DieWithoutComboAddition cancel all four.
		InvokeRepeating("UpdateRaycast", 0.15f, 0.15f);
		InvokeRepeating("RotateTowards", 0.35f, 0.35f);
		InvokeRepeating("UpdateMovement", 0.06f, 0.06f);
		if (canIShootPlasma)
		{
			InvokeRepeating("Shoot", 12f, 12f);
		}
	}

	public virtual void UpdateMovement()
	{
		if (spine)
		{
			// Keeps the spine object hidden while the enemy is active.
			spine.gameObject.SetActiveRecursively(false);
		}
		if (!multiplayer)
		{
			foreach (AnimationState animationState in walkAnimation)
			{
				animationState.speed = Mathf.Clamp01(speed / maxSpeed) * (target.warp - 0.2f);
			}
		}
		if (collidingWithPlayer)
		{
			DamagePlayer();
		}
		// Target choice uses the pool script's multiplayer flag, while animation and force scaling
		// use this component's own flag.
		if (!poolScriptLocal.multiplayer)
		{
			if (!dead && target)
			{
				// In single player the chase point is the player's enemyTarget when one is set,
				// otherwise the player; it stops updating once dead.
				if (target.enemyTarget)
				{
					moveToPosition = target.enemyTarget.position;
				}
				else
				{
					moveToPosition = target.transform.position;
				}
			}
		}
		else if (poolScriptLocal.closestPlayer)
		{
			moveToPosition = poolScriptLocal.closestPlayer.transform.position;
		}
	}

	public virtual void Respawn()
	{
		blood.transform.localPosition = Vector3.zero;
		if (poolScriptLocal.dead)
		{
			// When a dead enemy respawns, the splat particle is re-parented under this body and
			// centred, and hp is restored.
			splatParticle.transform.parent = transform;
			splatParticle.transform.localPosition = Vector3.zero;
			poolScriptLocal.hp = startingHP;
		}
	}

	public virtual void Shoot()
	{
		if (!canIShootPlasma || !ableToShoot || poolScriptLocal.dead)
		{
			return;
		}
		// Shifts the texture by half its width to show the firing frame; CloseMouth resets it 1 s
		// later.
		mesh.material.mainTextureOffset = new Vector2(0.5f, 0f);
		foreach (Transform firePoint in firePoints)
		{
			// Each fire point launches one pooled projectile at 7 units per second along its
			// forward axis.
			plasmaPool.Spawn(firePoint.position, firePoint.rotation, firePoint.TransformDirection(Vector3.forward) * 7f);
		}
		Invoke("CloseMouth", 1f);
	}

	public virtual void UpdateRaycast()
	{
		// Two whiskers, 0.5 units left and right of centre, look 2 units ahead against mask.
		if (Physics.Raycast(thisTransform.position - thisTransform.right * 0.5f, thisTransform.forward, 2f, mask))
		{
			hitLeft = true;
			// hitRight still holds the previous call's result here, because it is updated only
			// below.
			if (!hitRight)
			{
				// A block on the left turns the goal right (positive yaw). At deltaTime 0.016 that
				// is about 29 degrees per check; Time.deltaTime here is the frame's, not the 0.15
				// s interval.
				smoothRotation.Rotate(Vector3.up * 1820f * Time.deltaTime);
			}
		}
		else
		{
			hitLeft = false;
		}
		if (Physics.Raycast(thisTransform.position + thisTransform.right * 0.5f, thisTransform.forward, 2f, mask))
		{
			hitRight = true;
			if (!hitLeft)
			{
				// Mirror case: a block on the right turns the goal left.
				smoothRotation.Rotate(Vector3.up * -1820f * Time.deltaTime);
			}
		}
		else
		{
			hitRight = false;
		}
		if (hitRight && hitLeft)
		{
			// Both blocked: adds a further right turn to whatever the left-whisker branch applied.
			smoothRotation.Rotate(Vector3.up * 1200f * Time.deltaTime);
		}
		if (!hitRight && !hitLeft)
		{
			Vector3 localTarget = thisTransform.InverseTransformPoint(moveToPosition);
			// With no obstacle, it steers toward moveToPosition only when the point lies more than
			// 0.3 units to either side in local space, leaving a dead zone straight ahead.
			if (localTarget.x < -0.3f)
			{
				smoothRotation.Rotate(Vector3.up * -720f * Time.deltaTime);
			}
			else if (localTarget.x > 0.3f)
			{
				smoothRotation.Rotate(Vector3.up * 720f * Time.deltaTime);
			}
		}
	}

	public virtual void Jump()
	{
		// Starts a hop only while below constrainty; the velocity is in units per frame.
		if (!(thisTransform.position.y >= constrainty))
		{
			artificialVelocityY = 0.12f;
		}
	}

	public virtual void CloseMouth()
	{
		mesh.material.mainTextureOffset = new Vector2(0f, 0f);
	}

	public virtual void RotateTowards()
	{
		direction = moveToPosition - thisTransform.position;
		direction.y = 0f;
		// Stores targetRotation and removes pitch and roll every 0.35 s; the steering itself comes
		// from smoothRotation.
		targetRotation = Quaternion.LookRotation(direction);
		thisTransform.eulerAngles = new Vector3(0f, thisTransform.eulerAngles.y, 0f);
		fwd = thisTransform.TransformDirection(Vector3.forward);
	}

	public virtual void FixedUpdate()
	{
		// ableToShoot becomes true at the first physics step, so Shoot does nothing before it.
		ableToShoot = true;
		// Closes 10 × deltaTime of the gap to the goal per step: with a 0.02 s fixed step, 20% of
		// the remaining angle.
		thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, smoothRotation.rotation, 10f * Time.deltaTime);
		fwd = thisTransform.TransformDirection(Vector3.forward);
		fwd.Normalize();
		if (!multiplayer)
		{
			// Example: speed 300, warp 1 and a 0.02 s step give a force of 6 along the facing.
			fwd = fwd * target.warp * speed * Time.deltaTime;
		}
		else
		{
			fwd = fwd * speed * Time.deltaTime;
		}
		thisRigidbody.AddForce(fwd);
	}

	public virtual void Update()
	{
		// artificialVelocityY is added per frame without time scaling and drops by deltaTime / 4
		// per frame. Starting from 0.12 at 60 fps, it rises for about 29 frames.
		float height = thisTransform.position.y + artificialVelocityY;
		Vector3 raised = thisTransform.position;
		raised.y = height;
		thisTransform.position = raised;
		artificialVelocityY -= Time.deltaTime / 4f;
		// Floor at constrainty: any drop below it snaps back and zeroes the vertical speed, which
		// also keeps the body grounded when it is not hopping.
		if (!(thisTransform.position.y >= constrainty))
		{
			Vector3 position = thisTransform.position;
			position.y = constrainty;
			thisTransform.position = position;
			artificialVelocityY = 0f;
		}
		lastDamage -= Time.deltaTime;
		// Fades by 2 alpha per second. redness is read without a check, so it must be assigned.
		if (redness.material.color.a > 0f)
		{
			float a = redness.material.color.a - Time.deltaTime * 2f;
			Color color = redness.material.color;
			color.a = a;
			redness.material.color = color;
		}
		else
		{
			redness.enabled = false;
		}
	}

	public virtual void ApplyDamage(float damage)
	{
		// Flashes the overlay at 0.65 alpha for Update to fade.
		redness.enabled = true;
		float a = 0.65f;
		Color color = redness.material.color;
		color.a = a;
		redness.material.color = color;
	}

	public virtual void ApplyDamage(int[] damage)
	{
	}

	public virtual void Die()
	{
		if (spine)
		{
			// The spine is put back under the mesh with its local pose reset, then hidden.
			spine.parent = mesh.transform;
			spine.localPosition = Vector3.zero;
			spine.localRotation = Quaternion.identity;
			spine.gameObject.SetActiveRecursively(false);
		}
		// Stopping the timers keeps a dead body from steering, chasing or shooting.
		CancelInvoke("UpdateRaycast");
		CancelInvoke("RotateTowards");
		CancelInvoke("UpdateMovement");
		CancelInvoke("Shoot");
		if (deathSound)
		{
			Instantiate(deathSound, thisTransform.position, thisTransform.rotation);
		}
		Vector3 position = default(Vector3);
		position.x = transform.position.x;
		position.y = -0.11f;
		position.z = transform.position.z;
		// Two splats just below floor height, one from each pool, with different third arguments.
		splatPool.Spawn(position, splatSize, 0.4f);
		sprayPool.Spawn(position, splatSize, 1.2f);
		dead = true;
		collider.enabled = false;
		StartCoroutine(poolScriptLocal.Die());
	}

	public virtual void DieWithoutComboAddition()
	{
		// Same shutdown as Die, but without the death sound or splats, ending through the pool
		// script's DieWithoutComboAddition coroutine.
		CancelInvoke("UpdateRaycast");
		CancelInvoke("RotateTowards");
		CancelInvoke("UpdateMovement");
		CancelInvoke("Shoot");
		dead = true;
		collider.enabled = false;
		StartCoroutine(poolScriptLocal.DieWithoutComboAddition());
	}

	public virtual void Blood(Vector3 pos)
	{
	}

	public virtual void OnCollisionStay(Collision collision)
	{
		if (!multiplayer)
		{
			if (target && collision.transform == target.transform)
			{
				DamagePlayer();
			}
		}
		else if (poolScriptLocal.closestPlayer && collision.transform == poolScriptLocal.closestPlayer.transform)
		{
			DamagePlayerMulti();
		}
	}

	public virtual void DamagePlayer()
	{
		// The cooldown shrinks with warp: warp 2 allows a hit once per second, warp 1 once every 2
		// s.
		if (!(Time.time <= 2f / target.warp + lastShot) && !dead)
		{
			target.Hurt();
			lastShot = Time.time;
		}
	}

	public virtual void DamagePlayerMulti()
	{
		// Fixed 2 s cooldown, independent of warp.
		if (!(Time.time <= 2f + lastShotMulti) && !dead)
		{
			poolScriptLocal.closestPlayer.Hurt();
			lastShotMulti = Time.time;
		}
	}

	public virtual void OnParticleCollision()
	{
		// lastDamage counts down in Update. A particle hit flashes only after it has gone below
		// zero, then rearms for 0.2 s.
		if (!(lastDamage >= 0f))
		{
			ApplyDamage(30f);
			lastDamage = 0.2f;
		}
	}
}
