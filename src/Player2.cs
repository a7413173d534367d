/*
 * Drives the player in the survival mode: movement, facing, shooting, hearts, XP bar, points and
 * death. Start sets up animation layers and perk stats, then waits out a 3.5-second countdown.
 * FixedUpdate reads the on-screen joysticks, moves and turns the rigidbody, and broadcasts Shoot
 * messages to child weapons. It also fades the warp, grenade, hurt and XP overlays and advances
 * the level. Other objects call Hurt, AddPoints, AddXP, GetBonus, Grenade and Warp to change the
 * shared hp, xp, points and warp state that FixedUpdate then shows. When hp reaches 0, Die saves
 * the XP and disables this component.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

[System.Serializable]

public class Player2 : MonoBehaviour 
{
	Vector3 inputMovement;
	Vector3 inputRotation;
	public float moveSpeed;
	float currentSpeed;
	public OuyaController ouyaInput;
	public bool onOuya = true;
	public int normalSpeed;
	public Joystick moveJoystick;
	public Joystick aimJoystick;
	bool countingDown = true;
	
	public Perks perks;

	public Transform enemyTarget;
	public WeaponSwitcher weaponSwitcher;
	public WaveManagerIPad survivalManager;
	public UnityScript.Lang.Array enemies = new UnityScript.Lang.Array();
	public GameUnlocks unlocks;
	public int hp;
	public bool dead;
	public Transform thisTransform;
	public float shieldTime = 3;
	public float currentShield;
	public ParticleEmitter blood;
	public Texture deathImage;
	public Texture normalImage;
	public Renderer rendererMesh;
	public Renderer hearts;
	public Texture[] heartImages;
	public Texture[] heartImagesTank;
	public bool fiveHearts;
	public ParticleSystem heartParticle;
	public Material mesh;
	public Renderer hurtFlash;
	public GUITexture grenadeFlash;
	public Animation meshAnimation;
	public GUITexture timeWarpGUI;
	public DeathFade deathFade;
	public SexyImageEffectsController vignetting;
	public GUIShake guiShake;
	public int points;
	public TextMesh pointsGUI;
	public GUIText colorMultiplier;
	public int xp;
	public float[] xpLevels;
	public int currentLevel;
	public int xpEarnedThisGame;
	public GUITexture xpBar;
	public GUIText level;
	public GUITexture block;
	public GUIText xpIncrease;
	private int lastXpIncrease;

	public SpecialButtonOuya streakBar;
	public XPSaver xpSaver;

	int xpBarMaxWidth;
	public int width480p;
	public int width720p;
	public int width1080p;

	public Enemy closestEnemy;
	public Transform cameraFollowPoint;
	public float warp = 1;
	public AudioSource warpAu;
	public AudioClip[] painSounds;

	public bool warping;
	bool shotLastFrame;

	public LayerMask mask;

	public bool standingStill = true;
	public float timeStoodStill;
	public ShowAds ads;

	ObjectivesMessenger objMessenger;

	public Notice mutationAnimation;
	public NoticeQueue noticeQueue;
	public float lastFootStep;
	public bool takenStep;
	public float lastKill;
	public int matchMultiplier = 1;

	/// <summary>
	/// Runs as a coroutine, so the countdown wait below does not block the frame.
	/// </summary>
	public IEnumerator  Start (){
        // Ad initialization
        Advertisement.allowPrecache = true;
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        
        
		// Hold clips sit on layer 1 and shoot or reload clips on layer 2, so firing plays over the
		// hold pose. ClampForever keeps the last frame after the clip ends.
		meshAnimation["ShootGun"].wrapMode = WrapMode.ClampForever;
		meshAnimation["ShootPistol"].layer = 2;
		meshAnimation["ShootGun"].layer = 2;
		meshAnimation["GunHold"].layer = 1;
		meshAnimation["ShootShotgun"].layer = 2;
		meshAnimation["Reload"].wrapMode = WrapMode.ClampForever;
		meshAnimation["Reload"].layer = 2;
		
		// The Tank perk raises hp to 5 and switches the heart display to the five-heart texture
		// set.
		if(perks.perks == AllPerks.Tank)
		{
			hp = 5;
			fiveHearts = true;
		}
		
		// The heart textures are indexed by hp-1, so hp 3 shows element 2.
		if(fiveHearts)hearts.material.mainTexture = heartImagesTank[hp-1];
		else if(hp < 5)hearts.material.mainTexture = heartImages[hp-1];
		
		// The Boots bonus is added before normalSpeed is recorded, so normalSpeed holds the
		// boosted value.
		if(perks.perks == AllPerks.Boots) moveSpeed += 5000;

		normalSpeed = (int)moveSpeed;

		Color meshColor = mesh.color;
		meshColor.a = 1f;
		mesh.color = meshColor;

		mesh.color = Color.grey;
		
		// Until countingDown clears, FixedUpdate applies no force and no rotation and fires
		// nothing.
		yield return new WaitForSeconds(3.5f);
		
		countingDown = false;
		
		StartCoroutine(weaponSwitcher.EnableThis());
	}
	
	public void  Awake (){

		// If the stored resolution matches none of the three strings, xpBarMaxWidth stays 0 and
		// the XP bar never widens.
		if(PlayerPrefs.GetString("Resolution") == "480p") xpBarMaxWidth = width480p;
		if(PlayerPrefs.GetString("Resolution") == "720p") xpBarMaxWidth = width720p;
		if(PlayerPrefs.GetString("Resolution") == "1080p") xpBarMaxWidth = width1080p;

		xpLevels = xpSaver.levels;
		xp = xpSaver.LoadXP();
		// currentLevel is 1-based, so xpLevels[currentLevel-1] is the XP needed to reach the next
		// level.
		currentLevel = xpSaver.LoadLevel(xp) + 1;

		mesh.mainTexture = normalImage;
		
		thisTransform = transform;
		level.text = "LEVEL " + currentLevel;
	}
	
	public void  FixedUpdate (){
		// Dead enemies are never removed from the array here, so this counts every enemy added
		// through AddEnemy.
		survivalManager.livingEnemies = enemies.length;
		
		// Time Warp_______
		if(warping)
		{
			// Warp falls by 1 per second to a floor of 0.2 while warping, and climbs back to 1
			// afterwards.
			warp -= 1 * Time.deltaTime;
			if(warp < 0.2f) warp = 0.2f;
		}
		else
		{
			warp += 1 * Time.deltaTime;
			if(warp > 1) warp =1;
		}
		
		if(timeWarpGUI)
		{
			if(warp < 1)	timeWarpGUI.enabled = true;
			else	timeWarpGUI.enabled = false;
			
			Color warpColor = timeWarpGUI.color;
			// At warp 0.2 the base alpha is 0.4. The sine factor swings it between about 0.27 and
			// 0.53. At warp 1 the alpha is negative and the texture is disabled.
			warpColor.a = ( 1 - warp - 0.4f ) * ( Mathf.Sin(Time.time * 2) / 3 + 1 );
			timeWarpGUI.color = warpColor;
		}
		
		// The warp sound follows the overlay's alpha, so an alpha of 0.5 gives volume 0.2 and
		// pitch 0.5.
		warpAu.volume = timeWarpGUI.color.a - 0.3f;
		warpAu.pitch = timeWarpGUI.color.a;
		
		// Grenade______________
		if(grenadeFlash.color.a > 0)
		{
			Color flashColor = grenadeFlash.color;
			flashColor.a = grenadeFlash.color.a - Time.deltaTime * 3;
			grenadeFlash.color = flashColor;
		}
		else
		{
			grenadeFlash.enabled = false;
			Color flashColor = grenadeFlash.color;
			flashColor.a = 0;
			grenadeFlash.color = flashColor;
		}
			
		pointsGUI.text = "" + points;
		
		// The lookup by name repeats until it finds the object. Killed depends on objMessenger.
		if(!objMessenger) objMessenger = GameObject.Find("ObjectivesMessenger").GetComponent(typeof(ObjectivesMessenger)) as ObjectivesMessenger;

		inputMovement = new Vector3(moveJoystick.position.x, 0, moveJoystick.position.y);
		
		cameraFollowPoint.position = thisTransform.position;
		
		// The angle is taken against the current facing, before this step's rotation is applied.
		var angle = Vector3.Angle(inputMovement, transform.forward);
		
		if(dead == false)
		{
			if(inputMovement.magnitude <= 0.1f) 
			{
				meshAnimation.CrossFade("Idle");
			}
			else
			{
				// Below 45° plays Walk, 45–135° plays SideStepR, and above 135° plays Walk.
				// Exactly 45° or 135° starts no new fade.
				if(angle<45)meshAnimation.CrossFade("Walk");
				if(angle>45 && angle<135)meshAnimation.CrossFade("SideStepR");
				if(angle>135)meshAnimation.CrossFade("Walk");
			}
				
			inputRotation = new Vector3(aimJoystick.position.x, 0, aimJoystick.position.y);
			
			if(countingDown == false && dead == false) rigidbody.AddForce(inputMovement * moveSpeed * Time.deltaTime);
			
			// Pitch and roll are reset and height is pinned to 0, which keeps physics from tipping
			// or lifting the player.
			thisTransform.eulerAngles = new Vector3(0, thisTransform.eulerAngles.y, 0);
			thisTransform.position = new Vector3(thisTransform.position.x, 0, thisTransform.position.z);
	
			if(countingDown == false && dead == false)
			{
				// Aim takes priority: the player faces the aim stick when it is past the 0.03 dead
				// zone, and otherwise faces the move direction.
				if(Mathf.Abs(inputRotation.x) > 0.03f || Mathf.Abs(inputRotation.z) > 0.03f) thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(inputRotation), 20 * Time.deltaTime);
				else if(Mathf.Abs(inputMovement.x) > 0.03f || Mathf.Abs(inputMovement.z) > 0.03f)thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(inputMovement), 20 * Time.deltaTime);
				
				// Shoot is broadcast in every step the stick is held. ShootSemiAuto is sent only
				// on the first step, and shotLastFrame resets when the stick drops below 0.25.
				if(inputRotation.magnitude>=0.25f)
				{
					meshAnimation.CrossFade("GunHold");
					BroadcastMessage("Shoot", SendMessageOptions.DontRequireReceiver);
					if(shotLastFrame == false)
					{
						BroadcastMessage("ShootSemiAuto", SendMessageOptions.DontRequireReceiver);
						shotLastFrame = true;
					}
				}
				else shotLastFrame = false;
			}
            
            // The keyboard fallback fires without checking the countdown.
            if (Input.GetKey("m"))
            {
                BroadcastMessage("Shoot", SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetKeyDown("m"))
            {
                BroadcastMessage("ShootSemiAuto", SendMessageOptions.DontRequireReceiver);
            }
			
		
			if(hurtFlash.material.color.a > 0)
			{
				Color hurtColor = hurtFlash.material.color;
				hurtColor.a = hurtFlash.material.color.a - 2 * Time.deltaTime;
				hurtFlash.material.color = hurtColor;
			} else hurtFlash.enabled = false;
				
			if(xpIncrease.material.color.a > 0)
			{
				Color increaseColor = xpIncrease.material.color;
				increaseColor.a = xpIncrease.material.color.a - 2 * Time.deltaTime;
				xpIncrease.material.color = increaseColor;
			} else
			{
				// Clearing the running total once the "+N" text has faded starts a new sum for the
				// next gain. Gains made while the text is visible add together.
				lastXpIncrease = 0;
				xpIncrease.enabled = false;
			}
		
			if(currentLevel > 1) // If past level 1
			{
				Rect barInset = xpBar.pixelInset;
				// Past level 1 the bar shows progress within the current band. With
				// xpLevels[0]=100, xpLevels[1]=300, level 2 and xp 200, the fraction is 0.5, so
				// xMax eases toward xMin + half the width.
				barInset.xMax = Mathf.Lerp(xpBar.pixelInset.xMax, xpBar.pixelInset.xMin + xpBarMaxWidth * Mathf.Clamp01(((float)xp - xpLevels[currentLevel - 2])/(xpLevels[currentLevel - 1] - xpLevels[currentLevel - 2])),  10 * Time.deltaTime);
				xpBar.pixelInset = barInset;
			} else
			{
				// At level 1 the bar eases outward when the target is ahead of it and snaps when
				// the target is behind.
				if(xpBar.pixelInset.xMin + xpBarMaxWidth * Mathf.Clamp01(xp/xpLevels[currentLevel - 1]) > xpBar.pixelInset.xMax) // When clamped is greater than xMax
				{
					// Do XP bar growth
					Rect barInset = xpBar.pixelInset;
					barInset.xMax = Mathf.Lerp(xpBar.pixelInset.xMax, xpBar.pixelInset.xMin + xpBarMaxWidth * Mathf.Clamp01(xp/xpLevels[currentLevel - 1]),  10 * Time.deltaTime);
					xpBar.pixelInset = barInset;
				} else
				{
					// Do not fade to reach
					Rect barInset = xpBar.pixelInset;
					barInset.xMax = xpBar.pixelInset.xMin + xpBarMaxWidth * Mathf.Clamp01(xp/xpLevels[currentLevel - 1]);
					xpBar.pixelInset = barInset;
				}
			}
				
			
			// The block and the "+N" text are pinned to the bar's current right edge.
			Rect blockInset = block.pixelInset;
			blockInset.xMax = xpBar.pixelInset.xMax;
			block.pixelInset = blockInset;
			Vector2 increaseOffset = xpIncrease.pixelOffset;
			increaseOffset.x = xpBar.pixelInset.xMax;
			xpIncrease.pixelOffset = increaseOffset;
			
			// Only one level is gained per step. A gain that jumps several thresholds levels up
			// over several steps. No level-up happens once xp reaches the last threshold.
			if(xp >= xpLevels[currentLevel - 1] && xp < xpLevels[xpLevels.Length - 1])
			{
				block.enabled = false;
				Rect levelBlockInset = block.pixelInset;
				// Resetting the block to the bar start highlights the whole bar after a level-up.
				levelBlockInset.xMin = xpBar.pixelInset.xMin;
				block.pixelInset = levelBlockInset;
				currentLevel ++;
				unlocks.LevelUp(currentLevel);
				level.text = "LEVEL " + currentLevel;
				noticeQueue.AddToQueue(mutationAnimation);
			}	
		}
		
		if(xp >= 21000) xp = 21015;
		
		// xp is capped at the final threshold, which stops the bar and the level check there.
		if(xp >= xpLevels[xpLevels.Length - 1]) xp = (int)xpLevels[xpLevels.Length - 1];
		Color blockColor = block.color;
		// The block alpha is set to 2 on a gain, so it takes about one second to drop below fully
		// opaque and another second to vanish.
		blockColor.a = block.color.a - 1 * Time.deltaTime;
		block.color = blockColor;
		
		// currentShield counts down without limit. Hurt treats any value at or below 0 as
		// unshielded.
		currentShield -= Time.deltaTime;
		
		// Die disables this component, so FixedUpdate stops and Die is not started again.
		if(hp == 0) StartCoroutine(Die());
	
		if(warping) vignetting.on = true;
		else vignetting.on = false;
		
		if(inputMovement.x == 0 && inputMovement.z == 0)
		{
			standingStill = true;
			timeStoodStill += Time.deltaTime;
		}
		else
		{
			standingStill = false;
			timeStoodStill = 0;
		}
	}
	
	/// <summary>
	/// Broadcast to this object and its children, where the weapon scripts would receive it.
	/// </summary>
	public void  SendGunXP ( float amount  ){
		BroadcastMessage("AddGunXP", amount);
	}
	
	public void  GetBonus ( int type  ){
		if(type == 0) // XP
			xp += 50;
		if(type == 1) // Grenade
			xp += 50;
		if(type == 2) // Health
		{
			// Healing is applied only below 4 hp.
			if(hp < 4)
				Heal();
		}
		if(type == 3) // Points
			points += 200;
	}
	
	/// <summary>
	/// The flash is set fully opaque at once, and FixedUpdate then fades it by 3 alpha per second.
	/// </summary>
	public IEnumerator  Grenade (){
		grenadeFlash.enabled = true;
		Color flashColor = grenadeFlash.color;
		flashColor.a = 1f;
		grenadeFlash.color = flashColor;
		
		// Waits one frame so the flash shows before the kills run.
		yield return null;
		foreach(Enemy enemy in enemies)
		{
			if(enemy.meshRenderer && enemy.meshRenderer.isVisible)
			 StartCoroutine(enemy.DieWithoutComboAddition());
		}
	}
	
	public void  Hurt (){
		// After each hit, currentShield blocks further damage for shieldTime seconds.
		if(currentShield <= 0)
		{
			survivalManager.perfectWave = false;
			// Random.Range with ints excludes the upper bound, so Length picks any pain sound.
			audio.PlayOneShot(painSounds[Random.Range(0,painSounds.Length)]);
			currentShield = shieldTime;
			heartParticle.Emit(1);
			hp -= 1;
			blood.Emit();
			// The hearts are not updated at 0 hp, since index hp-1 would be -1. The death path
			// handles it.
			if(hp > 0)
				if(fiveHearts)
					hearts.material.mainTexture = heartImagesTank[hp-1];
				else
					hearts.material.mainTexture = heartImages[hp-1];
		}
	}
	
	/// <summary>
	/// No cap is applied here, so the caller must keep hp within the heart texture arrays.
	/// </summary>
	public void  Heal (){
		hp += 1;
		if(fiveHearts)
			hearts.material.mainTexture = heartImagesTank[hp-1];
		else
			hearts.material.mainTexture = heartImages[hp-1];
	}
	
	public void  ApplyDamage ( float damage  ){
		guiShake.StartShake(damage);
	}
	
	/// <summary>
	/// A kill within 1 second of the last one raises matchMultiplier. A slower kill resets it to 1
	/// and moves the block's start to the bar's current end, so the block highlights only the newly
	/// gained XP.
	/// </summary>
	public void  AddPoints ( Enemy enemy ,   Color colorID ,   int addition ,   int xpAddition  ){
		streakBar.AddPoints(addition);

		xp += xpAddition;
		xpEarnedThisGame += xpAddition;
		
		lastXpIncrease += xpAddition;
		xpIncrease.text = "+" + lastXpIncrease;
		xpIncrease.enabled = true;
		
		Color increaseColor = xpIncrease.material.color;
		// With an alpha of 2 fading at 2 per second, the "+N" text stays about one second.
		increaseColor.a = 2;
		xpIncrease.material.color = increaseColor;
		
		if(Time.time < lastKill + 1)
		{
			matchMultiplier ++;
			points += addition;
		}
		else
		{
			Rect blockInset = block.pixelInset;
			blockInset.xMin = xpBar.pixelInset.xMax;
			block.pixelInset = blockInset;
			matchMultiplier = 1;
			points += addition;
		}
		
		BroadcastMessage("AddGunXP", addition, SendMessageOptions.DontRequireReceiver);
		
		block.enabled = true;
		Color blockColor = block.color;
		blockColor.a = 2;
		block.color = blockColor;
		
		lastKill = Time.time;
	}
	
	public void  Killed ( Enemy enemy  ){
		objMessenger.KilledEnemy(enemy.transform.name);
	}
	
	/// <summary>
	/// When a single addition exceeds the next threshold, the block covers the whole bar. Otherwise
	/// it starts at the bar's current end.
	/// </summary>
	public void  AddXP ( float xpAddition  ){
		xp = (int)(xp + xpAddition);
		xpEarnedThisGame = (int)(xpEarnedThisGame + xpAddition);
		
		lastXpIncrease = (int)(lastXpIncrease + xpAddition);
		xpIncrease.text = "+" + lastXpIncrease;
		xpIncrease.enabled = true;
		
		Color increaseColor = xpIncrease.material.color;
		increaseColor.a = 2;
		xpIncrease.material.color = increaseColor;
		
		block.enabled = true;
		Color blockColor = block.color;
		blockColor.a = 2;
		block.color = blockColor;
		
		Rect blockInset = block.pixelInset;
		if(xpAddition > xpLevels[currentLevel - 1])
			blockInset.xMin = xpBar.pixelInset.xMin;
		else
			blockInset.xMin = xpBar.pixelInset.xMax;
		block.pixelInset = blockInset;
	}
	
	/// <summary>
	/// Removing the hold and shoot clips stops their layers from overriding the death animation.
	/// </summary>
	public IEnumerator  Die (){
		hearts.enabled = false;
		hurtFlash.enabled = false;
		warp = 0;
		meshAnimation.RemoveClip("PistolHold");
		meshAnimation.RemoveClip("GunHold");
		meshAnimation.RemoveClip("ShootPistol");
		meshAnimation.RemoveClip("ShootGun");
		mesh.mainTexture = deathImage;
		if(Random.value > 0.5f)meshAnimation.Play("Die");
		else meshAnimation.Play("Die2");
		streakBar.enabled = false;
		// Only this game's earnings are passed to SaveXP, not the running total.
		xpSaver.SaveXP(xpEarnedThisGame);
		Destroy(survivalManager);
		// Disabling stops FixedUpdate but not this coroutine, so the ad and the fade still follow
		// at 2-second intervals.
		enabled = false;
		
		unlocks.SetScore(points, xpEarnedThisGame);
		
		yield return new  WaitForSeconds (2f);
        ads.ShowAd();
		
		yield return new  WaitForSeconds (2f);
		deathFade.DoFade();
	}
	
	/// <summary>
	/// Sets warping for 8 seconds. FixedUpdate then eases warp down and back up on either side of
	/// that window.
	/// </summary>
	public IEnumerator  Warp (){
		warpAu.Play();
		warping = true;
		yield return new  WaitForSeconds (8f);
		warping = false;
		warpAu.Stop();
	}
	
	public void  AddEnemy ( Enemy enemy  ){
		enemies.Add(enemy);
	}
	
	public void  Main (){
	}
}
