/*
 * Holds an enemy's shared combat state (hp, points, xp, dead flag) and turns damage into death and
 * scoring. Start registers the enemy with the Player2 named Player and, in multiplayer, with the
 * two MultiPlayer objects named Player0 and Player1, then finds the wave manager. When hp reaches
 * zero, a Die message is broadcast to sibling scripts, and a Die coroutine credits the killer,
 * clears the closest-enemy link and hides the object. Spawn reactivates the object and arms a 40 s
 * timeout that removes it without scoring.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Enemy  : MonoBehaviour{
	public Player2 player ;
	/// <summary>
	/// In multiplayer, Start writes slots 0 and 1, so the array must already hold at least two
	/// entries.
	/// </summary>
	public MultiPlayer[] targets ;
	public MultiPlayer closestPlayer ;
	public bool multiplayer ;
	public int points ;
	public int xp  = 1;
	public float hp ;
	public bool dead ;
	public GameObject thisGO ;
	public Transform objectCenterPoint ;
	public Renderer meshRenderer ;
	public Color colorID ;
	public WaveManagerIPad waveManager ;
	public bool disappearWhenDead  = true;
	public bool acceptDamage  = true;
	public bool pilgrim ;
	public Data enemyID ;
	private int livingEnemiesArrayIndexPoint ;
	public bool doubledHealth ;

	public virtual void  Start (){
		if (multiplayer){
			// Refreshes closestPlayer every 1.5 s; Update only fills it while it is null.
			InvokeRepeating("UpdateClosestPlayer",1.5f,1.5f);
		}
		
		if (GameObject.Find("Player"))
			player  = (Player2)GameObject.Find("Player").GetComponent(typeof(Player2));
		
		if (multiplayer){
			targets[0]  = (MultiPlayer)GameObject.Find("Player0").GetComponent(typeof(MultiPlayer));
			targets[1]  = (MultiPlayer)GameObject.Find("Player1").GetComponent(typeof(MultiPlayer));
			targets[0].AddEnemy(this);
			targets[1].AddEnemy(this);
		}
		if (player) {
			player.AddEnemy(this);
		}
		if (waveManager  ==  null && GameObject.FindWithTag("GameController")){
			waveManager  = (WaveManagerIPad)GameObject.FindWithTag("GameController").GetComponent(typeof(WaveManagerIPad));
			
		}
	}

	public virtual void  UpdateClosestPlayer (){
		closestPlayer  = FindClosestPlayer();
	}

	public virtual void  ApplyDamage (float damage){
		// A dead body that stays for its 4 s takes no more hits, so it is not killed again.
		if (acceptDamage && !dead){

			hp  -=  damage;
		
			// For non-pilgrims, the player records the kill and siblings get Die; the spider's
			// handler starts Die() itself, so the local start runs only if the object is still
			// active. Pilgrims play a death sequence, and a surviving pilgrim teleports.
			if (hp  <=  0){
				if (!pilgrim){
					player.Killed(this);
					BroadcastMessage("Die");
				
					if (gameObject.active){
						StartCoroutine(Die());
					}
				}else{
					BroadcastMessage("StartDeathSequence");
				}
			}else{
				if (pilgrim){
					BroadcastMessage("Teleport");				
				} 
			}
		
		}
	}

	public virtual void  ApplyDamage (int[] damageData){
		
		if (acceptDamage && !dead){
			hp  -=  damageData[0];
		
			if (hp  <=  0){
				// damageData[0] is the damage amount, and damageData[1] is the index into targets
				// of the player who gets the credit; the broadcast hands it to Die(int).
				BroadcastMessage("Die", damageData[1]);
			}
		}
	}

	public virtual void  Spawn (){
		// Respawn goes out before dead is cleared, so receivers such as the spider's Respawn still
		// see dead as true and restore hp.
		BroadcastMessage("Respawn", SendMessageOptions.DontRequireReceiver);
		gameObject.SetActiveRecursively(true);
		// Cancelling first keeps a single pending 40 s timeout across repeated spawns.
		CancelInvoke("DieWithoutComboAddition");
		Invoke("DieWithoutComboAddition", 40);
		dead  = false;
		
		// Past level 15, hp is multiplied by 4, so 50 becomes 200; nothing here clears
		// doubledHealth, so this happens at most once per object.
		if (!doubledHealth && waveManager.level > 15){
			hp  *= 4;
			doubledHealth  = true;			
		}
	}

	public virtual void  Update (){
		if (closestPlayer  ==  null){
			closestPlayer  = FindClosestPlayer();	
		}
	}

	/// <summary>
	/// Marks dead before awarding points and clears the player's closestEnemy link so the player
	/// drops this enemy, then hides the object at once or after a 4 s corpse delay.
	/// </summary>
	public virtual IEnumerator  Die (){
		
		// The kill's broadcast, the AI's Die and ApplyDamage can each start this; it runs once.
		if (dead) yield break;
		CancelInvoke("DieWithoutComboAddition");
		
		if (multiplayer){
			if (closestPlayer.closestEnemy  ==  this){
				closestPlayer.closestEnemy  = null;
			}
		}else{
			if (player.closestEnemy  ==  this){
				player.closestEnemy  = null;
			}
		}
		
		dead  = true;
		if (player) {
			player.AddPoints( this, colorID, points, xp);
		}
		
		if (disappearWhenDead){
			gameObject.SetActiveRecursively(false);	
		}else{
			yield return new WaitForSeconds(4);
			gameObject.SetActiveRecursively(false);	
		}
	}

	/// <summary>
	/// playerID indexes targets and picks who loses the closestEnemy link and gets the points;
	/// unlike Die(), this has no dead guard.
	/// </summary>
	public virtual IEnumerator  Die ( int playerID){
		
		CancelInvoke("DieWithoutComboAddition");
		
		if (targets[playerID].closestEnemy  ==  this){
			targets[playerID].closestEnemy  = null;
		}
		
		dead  = true;
		if (targets[playerID]) {
			targets[playerID].AddPoints( this, colorID, points, xp);
		}
		
		if (disappearWhenDead){
			gameObject.SetActiveRecursively(false);	
		}else{
			yield return new WaitForSeconds(4);
			gameObject.SetActiveRecursively(false);	
		}
	}

	/// <summary>
	/// Timeout path run by Spawn's 40 s Invoke: the same cleanup as Die(), but no points and no
	/// Killed call.
	/// </summary>
	public virtual IEnumerator  DieWithoutComboAddition (){
		
		CancelInvoke("DieWithoutComboAddition");
		
		if (multiplayer){
			if (closestPlayer.closestEnemy  ==  this){
				closestPlayer.closestEnemy  = null;
			}
		}else{
			if (player.closestEnemy  ==  this){
				player.closestEnemy  = null;
			}
		}
		
		dead  = true;
		
		if (disappearWhenDead){
			gameObject.SetActiveRecursively(false);	
		}else{
			yield return new WaitForSeconds(4);
			gameObject.SetActiveRecursively(false);	
		}
	}

	/// <summary>
	/// Always shows the red flash and ignores acceptDamage; at zero hp it broadcasts Die and starts
	/// the local coroutine itself.
	/// </summary>
	public virtual void  DoDamage (float damage){
		
		hp  -=  damage;	
		
		BroadcastMessage("ShowRedness");
		
		if (hp  <=  0 && !dead){
			BroadcastMessage("Die");
			StartCoroutine(Die());
		}
	}

	public virtual void  DoDamage (int[] damageData){
		
		hp  -=  damageData[0];	
		
		BroadcastMessage("ShowRedness");
		
		if (hp  <=  0 && !dead){
			BroadcastMessage("Die", damageData[1]);
		}
	}

 	/// <summary>
 	/// Compares squared distances, which order the targets the same as true distances without a
 	/// square root; null slots are skipped, and null is returned if no target exists.
 	/// </summary>
 	public virtual MultiPlayer FindClosestPlayer (){
   		MultiPlayer closest  = null;
   		float distance  = Mathf.Infinity;
   		Vector3 position  = transform.position;
		
		
		foreach (MultiPlayer potentialTarget in targets){
			if (potentialTarget  !=  null){
				Vector3 diff  = (potentialTarget.transform.position - position);
				float curDistance  = diff.sqrMagnitude;
				if (curDistance  <  distance) {
					closest = potentialTarget;
					distance = curDistance;
				}
			}
		}
     	return closest;
 	} 
}
