/*
 * Enemy that walks toward a position it is given and, once within one unit, stops, opens its mouth
 * and sweeps a laser beam around itself. UpdateMovement runs every 0.06 s from Awake and sets
 * laserOn. Update reads laserOn each frame to show the beam, spin the body and raycast along fwd,
 * sending Hurt to any Player-tagged hit. RotateTowards stores the heading that MoveTowards applies
 * before it pushes the rigidbody. Contact damage to the player is rate-limited separately through
 * OnCollisionStay.
 */
using System;
using UnityEngine;

[Serializable]
public class AILaserGuy : MonoBehaviour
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

	public LayerMask laserMask;

	public bool laserOn;

	public Player2 target;

	public bool multiplayer;

	public SplatPool splatPool;

	public EnemyPool myPool;

	public string myPoolName;

	public string splatPoolName;

	private Transform thisTransform;

	private Rigidbody thisRigidbody;

	public Renderer mesh;

	public LineRenderer laserLine;

	public LineRenderer laserLineDistortion;

	public Transform laserLineStartPoint;

	public Animation walkAnimation;

	public Renderer redness;

	public float splatSize;

	public Transform laserHit;

	public Transform laserGround;

	public ParticleEmitter blood;

	public Transform bloodLine;

	public float constrainty;

	public Enemy poolScriptLocal;

	private Vector3 newPosition;

	private bool collidingWithPlayer;

	private Quaternion targetRotation;

	private Vector3 fwd;

	private int m_LastFrameShot;

	public AudioClip laserSound;

	public AudioClip laugh;

	public Transform deathSound;

	public float lastDamage;

	public float lastBloodLineEmission;

	private float lastShot;

	private float lastShotMulti;

	/// <summary>
	/// Unity may overwrite these public defaults with serialized inspector values. lastShot and
	/// lastShotMulti start at -10, so the first contact already passes the cooldown (for
	/// DamagePlayer, when warp exceeds 0.2).
	/// </summary>
	public AILaserGuy()
	{
		myPoolName = "SpiderPool";
		splatPoolName = "GreenSplatPool";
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
		walkAnimation["OpenMouth"].wrapMode = WrapMode.ClampForever;
		thisTransform = transform;
		thisRigidbody = rigidbody;
		// startingHP records the pool script's hp at load so that Respawn can restore it.
		startingHP = poolScriptLocal.hp;
		// GameObject.Find returns null when no object has that name, and the GetComponent call
		// after it would then throw, so both pools must exist in the scene.
		GameObject poolObject = GameObject.Find(splatPoolName);
		splatPool = (SplatPool)poolObject.GetComponent(typeof(SplatPool));
		poolObject = GameObject.Find(myPoolName);
		myPool = (EnemyPool)poolObject.GetComponent(typeof(EnemyPool));
		rigidbody.solverIterationCount = 1;
		if (target == null && GameObject.FindWithTag("Player"))
		{
			target = (Player2)GameObject.FindWithTag("Player").GetComponent(typeof(Player2));
		}
		dead = false;
		// Movement logic runs on a 0.06 s timer rather than every frame.
		InvokeRepeating("UpdateMovement", 0.06f, 0.06f);
	}

	public virtual void UpdateWalkToPosition(Vector3 pos)
	{
		moveToPosition = pos;
		// Recomputes the heading at once so the next MoveTowards faces the new destination.
		RotateTowards();
	}

	public virtual void OnEnable()
	{
		dead = false;
		walkAnimation.Play("Walk");
		audio.PlayOneShot(laugh);
		collider.enabled = true;
		laserOn = false;
	}

	public virtual void UpdateMovement()
	{
		if (!dead)
		{
			if (!multiplayer)
			{
				foreach (AnimationState animationState in walkAnimation)
				{
					// Example: speed 5, maxSpeed 10 and warp 1.2 give 0.5 × 1.0 = 0.5 playback
					// speed; in multiplayer the animation speed is left as it is.
					animationState.speed = Mathf.Clamp01(speed / maxSpeed) * (target.warp - 0.2f);
				}
			}
			// More than one unit away: walk with physics and keep the beam off.
			if (Vector3.Distance(thisTransform.position, moveToPosition) > 1f)
			{
				rigidbody.isKinematic = false;
				MoveTowards();
				RotateTowards();
				walkAnimation.CrossFade("Walk");
				laserOn = false;
				return;
			}
			// Within one unit the body turns kinematic so forces stop acting, and it eases onto
			// the spot. Each call closes 5 × Time.deltaTime of the remaining gap, using the
			// frame's delta rather than the 0.06 s interval.
			rigidbody.isKinematic = true;
			laserOn = true;
			thisTransform.position = Vector3.Lerp(thisTransform.position, moveToPosition, 5f * Time.deltaTime);
			walkAnimation.CrossFade("OpenMouth");
		}
	}

	public virtual void Respawn()
	{
		// hp is restored only when the pool script reports the enemy dead.
		if (poolScriptLocal.dead)
		{
			poolScriptLocal.hp = startingHP;
		}
	}

	public virtual void RotateTowards()
	{
		direction = moveToPosition - thisTransform.position;
		// Flattened to the ground plane so the heading has no pitch. Only targetRotation is stored
		// here; MoveTowards applies it.
		direction.y = 0f;
		targetRotation = Quaternion.LookRotation(direction);
		// Clears any pitch or roll the physics gave the body and keeps the yaw.
		thisTransform.eulerAngles = new Vector3(0f, thisTransform.eulerAngles.y, 0f);
		fwd = thisTransform.TransformDirection(Vector3.forward);
	}

	public virtual void RotateAround()
	{
		fwd = thisTransform.TransformDirection(Vector3.forward);
		// fwd is read before this frame's turn is applied. At rotationSpeed 90 the beam sweeps a
		// full circle in 4 s.
		thisTransform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
	}

	public virtual void MoveTowards()
	{
		thisTransform.rotation = targetRotation;
		fwd = thisTransform.TransformDirection(Vector3.forward);
		fwd.Normalize();
		if (!multiplayer)
		{
			// Example: speed 300, warp 1 and deltaTime 0.02 give a force of 6 along the heading.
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
		Vector3 position = thisTransform.position;
		// Height is pinned to constrainty every frame, whatever the physics does.
		position.y = constrainty;
		thisTransform.position = position;
		lastDamage -= Time.deltaTime;
		if (redness)
		{
			if (redness.material.color.a > 0f)
			{
				// Fades by 2 alpha per second, so the 0.65 flash from ShowRedness lasts about 0.33
				// s before the renderer is turned off.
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
		laserLine.enabled = laserOn;
		laserGround.renderer.enabled = laserOn;
		laserHit.renderer.enabled = laserOn;
		laserLineDistortion.enabled = false;
		if (laserOn)
		{
			// The laser sound starts once and plays on while the beam stays on.
			if (!audio.isPlaying)
			{
				audio.Play();
			}
			RotateAround();
			laserLine.SetPosition(0, laserLineStartPoint.position);
			RaycastHit hitInfo = default(RaycastHit);
			// Infinite range, limited to laserMask. When nothing is hit, the beam keeps its
			// previous end point.
			if (Physics.Raycast(laserLineStartPoint.position, fwd, out hitInfo, float.PositiveInfinity, laserMask))
			{
				laserLine.SetPosition(1, hitInfo.point);
				laserHit.position = new Vector3(hitInfo.point.x, hitInfo.point.y + 0.2f, hitInfo.point.z);
				laserGround.position = new Vector3(hitInfo.point.x, 0f, hitInfo.point.z);
				Vector2 mainTextureScale = laserLine.material.mainTextureScale;
				// Scaling the texture by the hit distance keeps one texture tile per world unit.
				// The offset below scrolls it by 7 per second.
				mainTextureScale.x = hitInfo.distance;
				laserLine.material.mainTextureScale = mainTextureScale;
				float offsetX = laserLine.material.mainTextureOffset.x - Time.deltaTime * 7f;
				Vector2 mainTextureOffset = laserLine.material.mainTextureOffset;
				mainTextureOffset.x = offsetX;
				laserLine.material.mainTextureOffset = mainTextureOffset;
				// Hurt is sent on every frame the beam touches the player, with no cooldown here.
				if (hitInfo.transform.tag == "Player")
				{
					hitInfo.transform.SendMessage("Hurt");
				}
			}
		}
		laserLineDistortion.enabled = laserOn;
		laserLine.enabled = laserOn;
	}

	public virtual void Blood(Vector3 pos)
	{
	}

	public virtual void ShowRedness()
	{
		redness.enabled = true;
		float a = 0.65f;
		Color color = redness.material.color;
		color.a = a;
		redness.material.color = color;
	}

	public virtual void Die()
	{
		if (deathSound)
		{
			Instantiate(deathSound, thisTransform.position, thisTransform.rotation);
		}
		Vector3 position = default(Vector3);
		position.x = transform.position.x;
		// The splat is placed just below floor height at the body's x and z.
		position.y = -0.11f;
		position.z = transform.position.z;
		splatPool.Spawn(position, splatSize, 0.4f);
		laserOn = false;
		dead = true;
		collider.enabled = false;
		// dead is set and the collider disabled first, so OnCollisionStay and UpdateMovement stop
		// acting before the pool script's death coroutine runs.
		StartCoroutine(poolScriptLocal.Die());
	}

	public virtual void DieWithoutComboAddition()
	{
	}

	public virtual void OnCollisionStay(Collision collision)
	{
		if (!multiplayer)
		{
			// Single player damages only the assigned target; multiplayer damages only the pool
			// script's closest player.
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
}
