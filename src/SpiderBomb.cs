/*
 * Drives a pooled spider's movement, contact damage, hit flash and death effects, while the Enemy
 * in poolScriptLocal keeps hp and scoring. Each enable starts two timers. Every 0.8 s one picks a
 * waypoint toward the chased player and sets the target rotation. Every 0.06 s the other snaps to
 * that rotation and pushes the rigidbody forward. Update applies hand-made gravity and fades the
 * red overlay. Die and Respawn answer Enemy's broadcasts.
 */
using System;
using UnityEngine;

[Serializable]
public class SpiderBomb   : MonoBehaviour{
	public float speed ;
	public float maxSpeed ;
	public float rotationSpeed ;
	public float damage ;
	private float startingHP ;
	private bool dead ;
	private Vector3 moveToPlayerPosition ;
	private Vector3 moveToPosition ;
	private Vector3 direction ;
	private Vector3 forward ;
	public Player2 target ;
	public bool multiplayer ;
	public SplatPool splatPool ;
	public EnemyPool myPool ;
	public string myPoolName  = "SpiderPool";
	public string splatPoolName  = "GreenSplatPool";
	private Transform thisTransform ;
	private Rigidbody thisRigidbody ;
	public MeshRenderer mesh ;
	public Renderer splatMesh ;
	public Transform splat ;
	public ParticleEmitter splatParticle ;
	public ParticleEmitter blood ;
	public Animation walkAnimation ;
	public Renderer redness ;
	public float splatSize  = 1f;
	public Transform test ;
	public float constrainty ;
	public Enemy poolScriptLocal ;
	private Vector3 newPosition ;
	private bool collidingWithPlayer ;
	private Quaternion targetRotation ;
	private Vector3 fwd ;
	private float artificialVelocityY ;
	private int m_LastFrameShot  = -1;
	/// <summary>
	/// Particle-hit cooldown in seconds, counted down in Update.
	/// </summary>
	public float lastDamage  = 0.2f;
	private float lastShot  = -10f;
	private float lastShotMulti  = -10f;

	public virtual void  Awake (){
		thisTransform  = transform;
		thisRigidbody  = rigidbody;
		// Kept so Respawn can restore the Enemy's hp after a death.
		startingHP  = poolScriptLocal.hp;
		// Both pool objects must exist under these names when Awake runs.
		GameObject splatPoolObject  = GameObject.Find(splatPoolName);
		splatPool  = (SplatPool)splatPoolObject.GetComponent(typeof(SplatPool));
		GameObject myPoolObject  = GameObject.Find(myPoolName);
		myPool  = (EnemyPool)myPoolObject.GetComponent(typeof(EnemyPool));
		rigidbody.solverIterationCount  = 1;
		if (target  ==  null && GameObject.FindWithTag("Player")){
			target  = (Player2)GameObject.FindWithTag("Player").GetComponent(typeof(Player2));			
		}
		dead  = false;
	}

	public virtual void  OnEnable (){
		dead  = false;	
		collider.enabled  = true;	
		// Restarted on every enable, because CancelInvoke() in Die stops them.
		InvokeRepeating("UpdateMovement", 0.06f, 0.06f);	
		InvokeRepeating("UpdateMoveToPosition", 0.8f, 0.8f);	
	}

	public virtual void  UpdateMovement (){
		if (collidingWithPlayer){
			DamagePlayer();	
		}
		
		// Single player chases the player's enemyTarget when one is set, else the player itself;
		// multiplayer chases Enemy's closestPlayer.
		if (!poolScriptLocal.multiplayer){
			
				if (!dead && target){
					if (target.enemyTarget){
						moveToPlayerPosition  = target.enemyTarget.position;	
					}else{
						moveToPlayerPosition  = target.transform.position;	
					}		
				}
			
		}else{
			if (poolScriptLocal.closestPlayer){
				moveToPlayerPosition  = poolScriptLocal.closestPlayer.transform.position;	
			}
		}		
		
		// Pushes only while more than 0.5 units from the waypoint, so the spider idles on arrival
		// until the next waypoint.
		if (Vector3.Distance(thisTransform.position, moveToPosition)  >  0.5f){
			MoveTowards();  	
		}
	}

	public virtual void  UpdateMoveToPosition (){
		
		// Both the flat step toward the player and the sideways jitter are scaled by adjustwarp,
		// half the distance capped at 1. Distance 1 gives a 1.5 unit step with jitter within ±1;
		// distance 10 gives a 3 unit step with jitter within ±2.
		Vector3 direction  = moveToPlayerPosition - thisTransform.position ;
		direction.y  = 0;
		float distance  = Vector3.Distance(thisTransform.position, moveToPlayerPosition);
		float adjustwarp  = distance * 0.5f;
		
		if (adjustwarp  >  1f){
			adjustwarp  = 1;	
		}
		
		moveToPosition  = thisTransform.position + direction.normalized * 3 * adjustwarp;
		moveToPosition  = moveToPosition +
			thisTransform.TransformDirection(new Vector3(UnityEngine.Random.Range(-2 * adjustwarp, 2 * adjustwarp), 0, 0));
		
		RotateTowards();
	}

	public virtual void  Respawn (){
		
		// On reuse, dead is still true here because Enemy broadcasts Respawn before clearing it;
		// the splat particle is reattached and hp reset.
		if (poolScriptLocal.dead){
			splatParticle.transform.parent  = transform;
			splatParticle.transform.localPosition  = Vector3.zero;
			
			poolScriptLocal.hp  = startingHP;	
		}
	}

	public virtual void  RotateTowards (){
		direction  = moveToPosition - thisTransform.position;
		direction.y  = 0;
		
		targetRotation  = Quaternion.LookRotation(direction);
		
		
		// Keeps only the yaw so the body stays upright; fwd is recomputed in MoveTowards.
		thisTransform.eulerAngles  = new Vector3(0, thisTransform.eulerAngles.y, 0);
		fwd  = thisTransform.TransformDirection(Vector3.forward);
	}

	public virtual void  MoveTowards (){		
		
		thisTransform.rotation  = targetRotation;		
		
		fwd  = thisTransform.TransformDirection(Vector3.forward);
		fwd.Normalize();
		if (!multiplayer){
			fwd  = fwd * target.warp * speed * Time.deltaTime;
		}else{
			fwd  = fwd * speed * Time.deltaTime;
		}
		
		
		
		thisRigidbody.AddForce(fwd);
	}

	public virtual void  Update (){
		// Vertical speed is added to y each frame and drops by deltaTime/4 per frame; below
		// constrainty, y is clamped and the speed zeroed.
		float newY  = thisTransform.position.y + artificialVelocityY;
		Vector3 newPos  = thisTransform.position;
		newPos.y  = newY;
		thisTransform.position  = newPos;
		artificialVelocityY  -=  Time.deltaTime / 4;
		
		if (thisTransform.position.y  <  constrainty){
			var pos  = thisTransform.position;
			pos.y   = constrainty;
			thisTransform.position   = pos;
			artificialVelocityY  = 0;
		}
		
		lastDamage  -=  Time.deltaTime;
		
		// Alpha falls by 2 per second, so 0.65 clears in about 0.33 s, after which the renderer is
		// hidden.
		if (redness.material.color.a  >  0){
			var color  = redness.material.color;
			color.a   = redness.material.color.a - (Time.deltaTime * 2);
			redness.material.color   = color;	
		}else{
			redness.enabled  = false;
		}
	}

	/// <summary>
	/// Only the red flash; hp is kept by Enemy.
	/// </summary>
	public virtual void  ApplyDamage (float damage){
		redness.enabled  = true;
		var  color  = redness.material.color;
		color.a   = 0.65f;
		redness.material.color   = color;	
	}

	public virtual void  ApplyDamage (int[] damage){
		redness.enabled  = true;
		var  color  = redness.material.color;
		color.a   = 0.65f;
		redness.material.color   = color;	
	}

	/// <summary>
	/// Answers Enemy's Die broadcast. It stops every Invoke on this script, leaves a ground splat,
	/// decrements the pool and wave counts, disables the collider, then starts Enemy.Die, whose
	/// dead guard makes later starts return at once.
	/// </summary>
	public virtual void  Die (){
		
		CancelInvoke();
		
		
		var pos  = new Vector3(transform.position.x, -0.11f, transform.position.z);		
		splatPool.Spawn(pos, splatSize , 0.4f);
		
		myPool.enemiesAlive  = myPool.enemiesAlive - 1;
		
		myPool.waveManager.livingEnemies  = myPool.waveManager.livingEnemies - 1;
		walkAnimation.CrossFade("Die");
		dead  = true;
		collider.enabled  = false;
		StartCoroutine(poolScriptLocal.Die());
	}

	/// <summary>
	/// Same splat and counter decrements as Die, but no animation, collider change or points, and
	/// waveManager may be absent.
	/// </summary>
	public virtual void  DieWithoutComboAddition (){
		CancelInvoke();

		var pos  = new Vector3(transform.position.x, -0.11f, transform.position.z);		
		splatPool.Spawn(pos, splatSize , 0.4f);
		
		StartCoroutine(poolScriptLocal.DieWithoutComboAddition());
		
		myPool.enemiesAlive  = myPool.enemiesAlive - 1;
		
		if (myPool.waveManager){
			myPool.waveManager.livingEnemies  = myPool.waveManager.livingEnemies - 1;
		}
	}

	public virtual void  OnCollisionStay (Collision collision){
		
		ContactPoint outwall  ;
		
		// Maps local -x (WalkAroundRight) or +x (WalkAroundLeft) onto the wall normal, turning the
		// spider to walk along the wall until the next waypoint replaces the rotation.
		if (collision.gameObject.tag  ==  "WalkAroundRight"){
			outwall  = collision.contacts[0];
			targetRotation  = Quaternion.FromToRotation(-Vector3.right, outwall.normal);
		}		
		if (collision.gameObject.tag  ==  "WalkAroundLeft"){
			outwall  = collision.contacts[0];
			targetRotation  = Quaternion.FromToRotation(-Vector3.left, outwall.normal);
		}
		
		if (!multiplayer){
			if (target && collision.transform  ==  target.transform){
				DamagePlayer();
			}
		}else{
			if (collision.transform  ==  poolScriptLocal.closestPlayer.transform){
				DamagePlayerMulti();
			}
		}
	}

	public virtual void  DamagePlayer (){		
		// The cooldown is 2/warp seconds, so warp 2 gives one hit per second; lastShot starts at
		// -10, so the first contact hurts at once.
		if (Time.time  <=  2 / target.warp + lastShot  || dead){
			return;
		}
		else{
			target.Hurt();	
			lastShot  = Time.time;
		}	
	}

	public virtual void  DamagePlayerMulti (){		
		if (Time.time  <=  2 + lastShotMulti || dead){
			return;
		}
		else{
			poolScriptLocal.closestPlayer.Hurt();
			lastShotMulti  = Time.time;
		}	
	}

	public virtual void  OnParticleCollision (){
		// Calls this script's flash-only ApplyDamage, at most once per 0.2 s.
		if (lastDamage  <  0){
			ApplyDamage( 30f );
			lastDamage  = 0.2f;
		}
	}
}
