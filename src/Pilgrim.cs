/*
 * Drives a pooled enemy that chases the player, charges when close, teleports away after hitting
 * the player, and plays a shaking death before dying. Timed calls split the work. RotateTowards
 * runs every 0.35 s and picks the aim and speed; UpdateMovement runs every 0.06 s, refreshes the
 * goal and pushes; UpdateDeathShake runs every 0.02 s and picks a jitter point. Update then sets
 * per-frame state from the dying, teleporting and colliding flags: height, fades, collider,
 * physics and whether the Enemy component accepts damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
 [Serializable]
public class Pilgrim : MonoBehaviour {
	public float speed;
	public float teleportTime;
	
	public float chargeDistance;
	public float chargeTime;
	private float curSpeed;
	private bool charging;
	
	public Player2 target;
	public Renderer hurtFlash;
	public GameObject poofParticles;
	public Renderer mesh;
	
	public Shader normalShader;
	public Shader teleportShader;
	
	public SplatPool splatPool;
	public SplatPool staticSplatPool;
	
	public EnemyPool myPool;
	public string myPoolName = "PilgrimPool";
	
	public string splatPoolName = "GreenSplatPool";
	public string staticSplatPoolName = "GreenSplatPool";
	
	public Enemy poolScriptLocal;	
	private Vector3 moveToPosition;
	private Vector3 direction;
	private Vector3 fwd;
	private Quaternion targetRotation;
	
	private float startingHP;
	
	public bool teleporting;
	private Vector3 teleportPosition;
	
	public BoxCollider myCollider;
	public bool colliding;
	public bool dying;
	
	public AudioClip painSound;
	public AudioClip teleportSound;
	public AudioClip deathSound;
	
	private bool shaking;
	private Vector3 deathLocalPosition;
	private Vector3 newPos;
	
	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	
	public void Awake () {
		
		curSpeed = speed;
		thisTransform = transform;
		thisRigidbody = rigidbody;
		
		// Get reference to correct splatPool
		GameObject go = GameObject.Find(splatPoolName);
		splatPool = go.GetComponent<SplatPool>();
		
		GameObject go2 = GameObject.Find(staticSplatPoolName);
		staticSplatPool = go2.GetComponent<SplatPool>();
		
		// Get reference to correct enemyPool
		GameObject go1 = GameObject.Find(myPoolName);
		myPool = go1.GetComponent<EnemyPool>();

		startingHP = poolScriptLocal.hp;
		
		rigidbody.solverIterationCount = 1;
		
		// Recalculate where to move
		InvokeRepeating ("RotateTowards", 0.35f, 0.35f);
		InvokeRepeating( "UpdateMovement", 0.06f, 0.06f );
		InvokeRepeating( "UpdateDeathShake", 0.02f, 0.02f );
		
		if(target == null) {
			if(GameObject.FindWithTag ("Player"))
				target = GameObject.FindWithTag ("Player").GetComponent<Player2>();
		}
		
	}
	/// <summary>
	/// Unlike the spiders, the goal is refreshed before MoveTowards, and the Enemy component's dead
	/// flag gates it.
	/// </summary>
	public void UpdateMovement () {
		if (!poolScriptLocal.multiplayer) {
			if (!poolScriptLocal.dead) {
				if (target) {
					if (target.enemyTarget)
						moveToPosition = target.enemyTarget.position;
					else
						moveToPosition = target.transform.position;
				}
			}
		}
		else {
			if (poolScriptLocal.closestPlayer)
				moveToPosition = poolScriptLocal.closestPlayer.transform.position;
		}
		
		MoveTowards ();
	}
	/// <summary>
	/// Picks a new point within 0.5 units of where death began; Update lerps toward it each frame.
	/// </summary>
	public void UpdateDeathShake () {
		if (dying) {
			newPos = deathLocalPosition + (UnityEngine.Random.insideUnitSphere*0.5f);
		}
	}
	
	/// <summary>
	/// dying is cleared whether or not the Enemy component reports dead; hp is reset only when it
	/// does.
	/// </summary>
	public void Respawn () {
		if (poolScriptLocal.dead) {
			dying = false;
			poolScriptLocal.hp = startingHP;
		}
		dying = false;
	}
	/// <summary>
	/// Skipped while dying, so targetRotation stays as it was. Within chargeDistance of the player
	/// the speed triples, e.g. speed 4 becomes 12; outside that distance it goes back to speed.
	/// </summary>
	public void RotateTowards () {
		if (!dying) {
			direction = moveToPosition - thisTransform.position;
			direction.y = 0;
			targetRotation = Quaternion.LookRotation(direction);
			thisTransform.eulerAngles = new Vector3(0, thisTransform.eulerAngles.y, 0);
			 
			fwd = thisTransform.TransformDirection (Vector3.forward);
			if (Vector3.Distance (thisTransform.position, target.transform.position) < chargeDistance) {
				curSpeed = speed * 3;
				charging = true;
			}
			else {
				charging = false;
				curSpeed = speed;	
			}
		}
	}
	
	public void MoveTowards () {
		if (target && !poolScriptLocal.multiplayer) {
			thisTransform.rotation = targetRotation;
			
			fwd = thisTransform.TransformDirection(Vector3.forward);
			fwd.Normalize();
			fwd *= target.warp * curSpeed * Time.deltaTime;
			thisRigidbody.AddForce(fwd); 
		}
		
		if (poolScriptLocal.multiplayer) {
			thisTransform.rotation = targetRotation;
			
			fwd = thisTransform.TransformDirection(Vector3.forward);
			fwd.Normalize();
			fwd *= curSpeed * Time.deltaTime;
			thisRigidbody.AddForce(fwd);
		}
	}
	
	public void DieWithoutComboAddition () {
		StartCoroutine(StartDeathSequence());
	}
	
	/// <summary>
	/// The dying check makes repeat calls do nothing until Respawn clears it. The body stays
	/// kinematic with its collider off through 1.1 s of shaking, then the poof, both splats and the
	/// Enemy death coroutine follow.
	/// </summary>
	public IEnumerator StartDeathSequence () {
		if (!dying) {
			audio.PlayOneShot (deathSound);
			dying = true;
			mesh.enabled = true;
			myCollider.enabled = false;
			thisRigidbody.isKinematic = true;
			deathLocalPosition = thisTransform.position;
			
			yield return new WaitForSeconds(1.1f);
			Instantiate(poofParticles, thisTransform.position, thisTransform.rotation);
			Vector3 pos = default(Vector3);
			pos.x = transform.position.x;
			pos.y = -0.11f;
			pos.z = transform.position.z;
			splatPool.Spawn (pos, 1.3f, 0.4f);
			staticSplatPool.Spawn (new Vector3(transform.position.x, -0.16f, transform.position.z), 1.3f, 0.4f);
			
			StartCoroutine(poolScriptLocal.Die());
		}
		
	}
	
	/// <summary>
	/// Hitting the player hurts it, then teleports the Pilgrim unless a teleport is already
	/// running.
	/// </summary>
	public void OnCollisionEnter (Collision collision) {
		Transform other = collision.transform;
		
		if (poolScriptLocal.closestPlayer) {
			if (other == poolScriptLocal.closestPlayer.transform || other == poolScriptLocal.closestPlayer.enemyTarget) {
				other.SendMessage ("Hurt", SendMessageOptions.DontRequireReceiver);
				if (!teleporting)
					Teleport ();
			}
		}
		else {
			if (target) {
				if (other == target.transform || other == target.enemyTarget) {
					other.SendMessage ("Hurt", SendMessageOptions.DontRequireReceiver);
					if (!teleporting)
						Teleport ();
				}
			}
		}
	}
	/// <summary>
	/// Picks a point within 4 units of the player at height 0.8, matching the height Update pins. A
	/// point closer than 25 units is pushed to exactly 25 units from the Pilgrim in the same
	/// direction. teleporting then stays set for teleportTime.
	/// </summary>
	public void Teleport () {
		if (!dying && !teleporting) {
			Instantiate(poofParticles, thisTransform.position, thisTransform.rotation);
			teleportPosition = UnityEngine.Random.insideUnitSphere*4;
			teleportPosition.x += target.transform.position.x;
			teleportPosition.y = 0.8f;
			teleportPosition.z += target.transform.position.z;
			
			// Minimum teleport distance
			Vector3 dist = thisTransform.position - teleportPosition;

			// Comparing the squared length with 625 avoids a square root. E.g. a Pilgrim at x 10
			// and a point at x 0 are 10 apart, so the point moves to x -15.
			if (dist.sqrMagnitude < Mathf.Pow(25, 2)) {
				teleportPosition = thisTransform.position - (dist.normalized * 25);
			}
			teleporting = true;
			Invoke ("StopTeleporting", teleportTime);
		}
	}
	public void StopTeleporting() {
		teleporting = false;
	}
	
	/// <summary>
	/// Height is pinned to 0.8 each frame. While dying, the lerp then pulls toward the shake point
	/// at factor 30 times Time.deltaTime, e.g. 0.5 at a 1/60 s frame.
	/// </summary>
	public void Update() {
		// Align the Pilgrim onto the plane.
		Vector3 position = thisTransform.position;
		position.y = 0.8f;
		thisTransform.position = position;
		
		if (dying)
			thisTransform.position = Vector3.Lerp(thisTransform.position, newPos, 30*Time.deltaTime);
		
		// The hurt flash loses 2 alpha per second, e.g. from 1 to 0 in 0.5 s, and is disabled once
		// alpha reaches 0.
		if (hurtFlash.material.color.a > 0) {
			Color flashColor = hurtFlash.material.color;
		    flashColor.a = hurtFlash.material.color.a - Time.deltaTime*2;
		  	hurtFlash.material.color = flashColor;
		}
		else
			hurtFlash.enabled = false;
		
		// The Pilgrim fades out while teleporting and fades back in afterwards
		if (!dying) {
			if (teleporting) {
				if (mesh.material.color.a > 0) {
					Color fadeOutColor = mesh.material.color;
				    fadeOutColor.a = mesh.material.color.a - Time.deltaTime*3;
				  	mesh.material.color = fadeOutColor;
				}
			}
			else {
				if (mesh.material.color.a < 1.0f) {
					Color fadeInColor = mesh.material.color;
				    fadeInColor.a = mesh.material.color.a + Time.deltaTime*3;
				  	mesh.material.color = fadeInColor;
				}
			}
		}
	
		// While not dying, teleporting makes the body kinematic, hides the mesh, turns off the
		// collider and blocks damage; all four return when StopTeleporting clears the flag.
		if (!dying) {
			thisRigidbody.isKinematic = teleporting;
			mesh.enabled = !teleporting;
			myCollider.enabled = !teleporting;
			poolScriptLocal.acceptDamage = !teleporting;
		}
		
		if (dying) {
			Color dyingMatColor = mesh.material.color;
			dyingMatColor.a = 1;
			mesh.material.color = dyingMatColor;
			mesh.enabled = true;
			myCollider.enabled = false;
			thisRigidbody.isKinematic = true;
		}
		
		// Slide to the teleport position
		if (teleporting)
			thisTransform.position = Vector3.SmoothDamp(transform.position, teleportPosition, ref velocity, teleportTime);

		// When the fade-in above also runs, adding 3 per second, the net change is -3 per second
		// until alpha reaches 0.3.
		if (colliding) {
			if (mesh.material.color.a > 0.3f) {
				Color collideColor = mesh.material.color;
			    collideColor.a = mesh.material.color.a - Time.deltaTime*6;
			  	mesh.material.color = collideColor;
			}
		}
	}
	
	/// <summary>
	/// Carries SmoothDamp's current speed between frames; SmoothDamp aims to close the gap to
	/// teleportPosition in about teleportTime.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	
	public void OnTriggerEnter () {
		colliding = true;
	}
	
	public void OnTriggerExit () {
		colliding = false;
	}
	
	/// <summary>
	/// Same wall-walking override as AISpider1: targetRotation is replaced while touching, and
	/// MoveTowards applies it within 0.06 s.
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
}
