/*
 * Drives one player of a twin-stick game. Each physics step it reads movement and aim from an
 * OuyaController, pushes the rigidbody, turns the body, picks walk or side-step animations and
 * broadcasts Shoot. Other objects call AddPoints, AddXP, GetBonus, Hurt, AddEnemy and Grenade,
 * which change hp, points, credits and xp. FixedUpdate then redraws the XP bar, fades the overlays
 * and handles level-ups. Awake loads xp and level, Start applies perks and holds movement and
 * aiming for a 3.5 second countdown, and hp reaching zero calls Die.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerBounds
{
	public float[] x;
	public float[] y;
}
[System.Serializable]
public class MultiPlayer : MonoBehaviour
{
	private Vector3 inputMovement;
	private Vector3 inputRotation;
	public PlayerBounds playerBounds = new PlayerBounds();
	public float moveSpeed = 0.0f;
	private float currentSpeed = 0.0f;
	
	public OuyaController ouyaInput;
	public bool onOuya = true;
	
	public int normalSpeed = 0;
	private Transform playerCamera;
	public float cameraHeight = 0.0f;
	/// <summary>
	/// While true, FixedUpdate applies no force, no turning and no stick shooting.
	/// </summary>
	private bool countingDown = true;
	public Perks perks;
public SpecialButton specialButton;
	public Transform enemyTarget;
	public WeaponSwitcher weaponSwitcher;
	public UnityScript.Lang.Array enemies = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array enemyTransforms = new UnityScript.Lang.Array();
	public int multiplayerNumber = 0;
	public int hp = 0;
	public bool dead = false;
	public Transform thisTransform;
	public float shieldTime = 3.0f;
	/// <summary>
	/// Seconds of invulnerability left. Hurt resets it to shieldTime and FixedUpdate lowers it
	/// every step, so it goes negative while idle, which still reads as unshielded.
	/// </summary>
	public float currentShield = 0.0f;
	public ParticleEmitter blood;
	public Texture deathImage;
	
	public Renderer rendererMesh;
	
	public Renderer hearts;
	public Texture[] heartImages;
	public ParticleSystem heartParticle;
	
	public Material mesh;
	public Renderer hurtFlash;
	public Animation meshAnimation;
	public int points = 0;
	public TextMesh pointsGUI;
	public ComboWithTimer comboMain;
	public int credits = 0;
	public GUIText creditsGUI;
	public GUIText colorMultiplier;
	public double xp = 0;
	public float[] xpLevels;
	public int currentLevel;
	public GUITexture xpBar;
	public GUIText level;
	
	public GUITexture block;
	
	public GUIText xpIncrease;
	/// <summary>
	/// Running total shown in the "+N" label; it is zeroed only once the label has faded, so quick
	/// gains add up.
	/// </summary>
	private int lastXpIncrease;
	
	public XPSaver xpSaver;
	public Enemy closestEnemy;
	public Transform enemyIndicator;
	public Renderer enemyIndicatorRenderer;
	public Transform cameraFollowPoint;
	
	public GUITexture flash;
	public float warp = 1;
	private bool warping;
	public Notice mutationAnimation;
	public NoticeQueue noticeQueue;
	public float lastFootStep = 0.0f;
	public bool takenStep;
	public float lastKill;
	public int matchMultiplier = 1;
	
	/// <summary>
	/// Sets up the mesh animation and enables the weapons after the countdown.
	/// </summary>
	public virtual IEnumerator Start()
	{
		// The shooting clips sit on layer 1 so they play over idle and walk clips on the default
		// layer 0.
		meshAnimation["ShootGun"].wrapMode = WrapMode.Once;
		meshAnimation["ShootPistol"].layer = 1;
		meshAnimation["ShootGun"].layer = 1;
		meshAnimation["ShootShotgun"].layer = 1;
		if(perks.perks == AllPerks.Tank)
			hp = 5;
		if(perks.perks == AllPerks.Boots)
			moveSpeed += 12000.0f;
		normalSpeed = (int)moveSpeed;
		Color meshColor = mesh.color;
		meshColor.a = 1.0f;
		mesh.color = meshColor;
		mesh.color = Color.grey;
		yield return new WaitForSeconds(3.5f);
		countingDown = false;
		StartCoroutine(weaponSwitcher.EnableThis());
	}

	/// <summary>
	/// Awake for some init values
	/// </summary>
	public virtual void Awake()
	{
		xpLevels = xpSaver.levels;
		xp = xpSaver.LoadXP();
		// currentLevel counts from 1, matching the currentLevel - 1 indexing into xpLevels.
		currentLevel = xpSaver.LoadLevel((int)xp) + 1;
		playerCamera = Camera.main.transform;
		thisTransform = transform;
	
	}

	/// <summary>
	/// Runs at the physics interval since movement is driven by physics forces.
	/// </summary>
	public virtual void FixedUpdate()
	{
		
		creditsGUI.text = "" + credits;
		if(warping)
		{
			// Time.deltaTime inside FixedUpdate is the fixed step, so warp moves one unit per
			// second; from 1 it reaches the 0.2 floor in 0.8 seconds.
			warp -= 1 * Time.deltaTime;
			if (warp < 0.2f)
				warp = 0.2f;
		}
		else
		{
			warp += 1 * Time.deltaTime;
			if (warp > 1)
				warp = 1;
		}
		pointsGUI.text = "" + points;
		inputMovement = new Vector3(ouyaInput.movement.x, 0, ouyaInput.movement.y);
		inputRotation = new Vector3(ouyaInput.rotation.x, 0, ouyaInput.rotation.y);
		// Vector3.Angle gives 0 to 180 degrees between stick direction and facing.
		float angle = Vector3.Angle(inputMovement, transform.forward);
		if(!dead)
		{
		
			if(inputMovement.magnitude <= 0.1f)
				meshAnimation.CrossFade("Idle");
			else
			{
				// Under 45 degrees Walk plays at velocity / 3.5, so 7 units per second gives speed
				// 2. Exactly 45 or 135 degrees matches no branch, so no clip is started that step.
				if(angle < 45)
				{
					meshAnimation.Play("Walk");
					meshAnimation["Walk"].speed = rigidbody.velocity.magnitude / 3.5f;
				}
				if(angle > 45 && angle < 135)
				{
					meshAnimation.Play("SideStepR");
					
					meshAnimation["SideStepR"].speed = rigidbody.velocity.magnitude / 3.5f;
				}
				if(angle > 135)
				{
					// Above 135 degrees the same Walk clip runs at negative speed, playing
					// backwards.
					meshAnimation.Play("Walk");
					meshAnimation["Walk"].speed = (rigidbody.velocity.magnitude / 3.5f) * -1;
				}
			}
				
		if(!countingDown && !dead)
			rigidbody.AddForce(inputMovement * moveSpeed * Time.deltaTime);
			
		// Pitch, roll and height are forced back every step so the rigidbody stays upright on the
		// y = 0 plane.
		thisTransform.eulerAngles = new Vector3(0, thisTransform.eulerAngles.y, 0);
		thisTransform.position = new Vector3(thisTransform.position.x, 0, thisTransform.position.z);
		if(!countingDown && !dead)
		{
			// The aim stick has priority over the move stick for facing, both ignoring deflection
			// under 0.03; at a 0.02 s step the Slerp covers 40 percent of the remaining turn.
			if(Mathf.Abs(inputRotation.x) > 0.03f || Mathf.Abs(inputRotation.z) > 0.03f)
				thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(inputRotation), 20 * Time.deltaTime);
			else if(Mathf.Abs(inputMovement.x) > 0.03f || Mathf.Abs(inputMovement.z) > 0.03f)
				thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(inputMovement), 20 * Time.deltaTime);
			
		// Firing needs 0.25 deflection, more than turning, so small aim changes turn without
		// shooting.
		if(inputRotation.magnitude >= 0.25f)
			BroadcastMessage("Shoot", SendMessageOptions.DontRequireReceiver);
		
		}
		// The G key fires whenever the player is alive, including during the countdown.
		if(Input.GetKey(KeyCode.G))
			BroadcastMessage("Shoot", SendMessageOptions.DontRequireReceiver);
		
		if(flash.gameObject.active)
		{
			Color flashColor = flash.color;
			// At 6 alpha per second a full grenade flash is gone in about a sixth of a second,
			// then its object is switched off.
			flashColor.a = flash.color.a - 6 * Time.deltaTime;
			flash.color = flashColor;
			if (flash.color.a <= 0)
				flash.gameObject.active = false;
		}
	if(hurtFlash.material.color.a > 0)
	{
		Color hurtColor = hurtFlash.material.color;
		hurtColor.a = hurtFlash.material.color.a - 2 * Time.deltaTime;
		hurtFlash.material.color = hurtColor;
	}
	else
		hurtFlash.enabled = false;
	// Gains set this alpha to 2, so the label stays above 1 for half a second before fading out
	// over the next half.
	if(xpIncrease.material.color.a > 0)
	{
		Color increaseColor = xpIncrease.material.color;
		increaseColor.a = xpIncrease.material.color.a - 2 * Time.deltaTime;
		xpIncrease.material.color = increaseColor;
	}
	else
	{
		lastXpIncrease = 0;
		xpIncrease.enabled = false;
	}
	// Past level 1 the bar shows progress between the previous and current threshold across 426
	// pixels; thresholds 100 and 300 with 200 xp give a target end of xMin + 213, approached by
	// Lerp.
	if(currentLevel > 1)
	{
		float barEnd = Mathf.Lerp(xpBar.pixelInset.xMax, xpBar.pixelInset.xMin + 426 * Mathf.Clamp01((float)((xp - xpLevels[currentLevel - 2]) / (xpLevels[currentLevel - 1] - xpLevels[currentLevel - 2]))), 10 * Time.deltaTime);
		Rect barInset = xpBar.pixelInset;
		barInset.xMax = barEnd;
		xpBar.pixelInset = barInset;
	}
	else
	{
		// At level 1 the bar eases forward when growing but snaps straight to the target when it
		// would shrink.
		if(xpBar.pixelInset.xMin + 426 * Mathf.Clamp01((float)(xp / xpLevels[currentLevel - 1])) > xpBar.pixelInset.xMax)
		{
			float barEnd = Mathf.Lerp(xpBar.pixelInset.xMax, xpBar.pixelInset.xMin + 426 * Mathf.Clamp01((float)(xp / xpLevels[currentLevel - 1])), 10 * Time.deltaTime);
			Rect barInset = xpBar.pixelInset;
			barInset.xMax = barEnd;
			xpBar.pixelInset = barInset;
		}
		else
		{
			float barEnd = xpBar.pixelInset.xMin + 426 * Mathf.Clamp01((float)(xp / xpLevels[currentLevel - 1]));
			Rect barInset = xpBar.pixelInset;
			barInset.xMax = barEnd;
			xpBar.pixelInset = barInset;
		}
	}
	// The block ends at the bar's current end, so it covers the span from where AddPoints or AddXP
	// set its start, marking the newest gain.
	Rect blockInset = block.pixelInset;
	blockInset.xMax = xpBar.pixelInset.xMax;
	block.pixelInset = blockInset;
	Vector2 increaseOffset = xpIncrease.pixelOffset;
	increaseOffset.x = xpBar.pixelInset.xMax;
	xpIncrease.pixelOffset = increaseOffset;
	// Only one level is gained per step; the next steps catch up if xp passed several thresholds.
	if(xp >= xpLevels[currentLevel - 1])
	{
		block.enabled = false;
		Rect levelBlockInset = block.pixelInset;
		levelBlockInset.xMin = xpBar.pixelInset.xMin;
		block.pixelInset = levelBlockInset;
		currentLevel++;
		credits += 100;
		BroadcastMessage("LevelUp", SendMessageOptions.DontRequireReceiver);
		level.text = "LEVEL " + currentLevel;
		noticeQueue.AddToQueue(mutationAnimation);
	}
}
	Color blockColor = block.color;
	blockColor.a = block.color.a - 1 * Time.deltaTime;
	block.color = blockColor;
	currentShield -= Time.deltaTime;
	// Die destroys this component, so this check stops running after the first call.
	if (hp == 0) Die();
}

/// <summary>
/// Gets the bonus.
/// </summary>
public virtual void GetBonus(int type)
{
	// Types 0 and 1 give 50 xp, 2 heals one heart up to 4, 3 gives 200 points; other values do
	// nothing.
	if(type == 0)
		xp += 50;
	if(type == 1)
		xp += 50;
	if(type == 2)
		if(hp < 4)	
		{
			hp++;
			// heartImages is indexed by hp - 1, so it needs an entry for each hp from 1 to 4.
			hearts.material.mainTexture = heartImages[hp - 1];
		}
	if(type == 3)
		points += 200;
}

/// <summary>
/// Flashes the screen and kills every visible enemy.
/// </summary>
public virtual void Grenade()
{
	flash.gameObject.active = true;
	Color flashColor = flash.color;
	flashColor.a = 1.0f;
	flash.color = flashColor;
	// Only enemies with a currently visible mesh renderer die, without adding to the combo; others
	// are only logged.
	foreach (object item in enemies)
	{
		Enemy enemy = (Enemy)item;
		if (enemy.meshRenderer)
		{
			if (enemy.meshRenderer.isVisible)
			{
				StartCoroutine(enemy.DieWithoutComboAddition());
			}
			else
			{
				Debug.Log(enemy.gameObject);
			}
		}
	}
}

/// <summary>
/// Hurt the player.
/// </summary>
public virtual void Hurt()
{
	// A hit counts only once the shield has expired and then restarts it. At hp 0 the heart
	// texture is left unchanged and the next FixedUpdate calls Die.
	if(currentShield <= 0)
	{
		currentShield = shieldTime;
		heartParticle.Emit(1);
		hp--;
		blood.Emit();
		if(hp >= 1)
			hearts.material.mainTexture = heartImages[hp - 1];
	}
}

/// <summary>
/// Adds the enemy.
/// </summary>
public virtual void AddEnemy(Enemy enemy)
{
	enemies.Add(enemy);
}

/// <summary>
/// Adds the points other than the credits.
/// </summary>
public virtual void AddPoints(Enemy enemy, Color colorID, int addition, int xpAddition)
{
	xp += xpAddition;
	lastXpIncrease += xpAddition;
	xpIncrease.text = "+" + lastXpIncrease;
	xpIncrease.enabled = true;
	Color increaseColor = xpIncrease.material.color;
	increaseColor.a = 2.0f;
	xpIncrease.material.color = increaseColor;
	// A kill within a second of the last raises matchMultiplier and scores addition times combo
	// times chain: 10, combo 2, third quick kill gives 60. A slower kill resets the chain, scores
	// the bare addition and restarts the block at the bar's end.
	if(Time.time < lastKill + 1)
	{
		matchMultiplier++;
		colorMultiplier.text = "" + matchMultiplier;
		
		points += addition * comboMain.multiplier * matchMultiplier;
	}
	else
	{
		Rect blockInset = block.pixelInset;
		blockInset.xMin = xpBar.pixelInset.xMax;
		block.pixelInset = blockInset;
		matchMultiplier = 1;
		points += addition;
	}
	block.enabled = true;
	Color blockColor = block.color;
	blockColor.a = 2.0f;
	block.color = blockColor;
	lastKill = Time.time;
}

/// <summary>
/// Adds the xp.
/// </summary>
public virtual void AddXP(float xpAddition)
{
	xp += xpAddition;
	lastXpIncrease = (int)(lastXpIncrease + xpAddition);
	xpIncrease.text = "+" + lastXpIncrease;
	xpIncrease.enabled = true;
	Color increaseColor = xpIncrease.material.color;
	increaseColor.a = 2.0f;
	xpIncrease.material.color = increaseColor;
	block.enabled = true;
	Color blockColor = block.color;
	blockColor.a = 2.0f;
	block.color = blockColor;
	// A gain above the current threshold makes the block cover the whole bar; otherwise it starts
	// at the bar's current end.
	if(xpAddition > xpLevels[currentLevel - 1])
	{
		Rect blockInset = block.pixelInset;
		blockInset.xMin = xpBar.pixelInset.xMin;
		block.pixelInset = blockInset;
	}
	else
	{
		Rect blockInset = block.pixelInset;
		blockInset.xMin = xpBar.pixelInset.xMax;
		block.pixelInset = blockInset;
	}
}

/// <summary>
/// Adds the multiplier.
/// </summary>
public virtual void AddMultiplier()
{
	if(comboMain)
		comboMain.Increase();
}

/// <summary>
/// Plays the death animation and quits the game.
/// </summary>
public virtual void Die()
{
	hearts.enabled = false;
	hurtFlash.enabled = false;
	warp = 0;
	// With the holding and shooting clips removed, none of them plays alongside Die.
	meshAnimation.RemoveClip("PistolHold");
	meshAnimation.RemoveClip("GunHold");
	meshAnimation.RemoveClip("ShootPistol");
	meshAnimation.RemoveClip("ShootGun");
	enemyIndicatorRenderer.enabled = false;
	meshAnimation.Play("Die");
	// Application.Quit does nothing in the editor, where destroying the component still stops
	// updates.
	Application.Quit();
	Destroy(this);
}

/// <summary>
/// Warp this instance 20 seconds
/// </summary>
public virtual IEnumerator Warp()
{
	// Run via StartCoroutine; for 20 seconds FixedUpdate eases warp toward 0.2, then back to 1.
	warping = true;
	yield return new WaitForSeconds(20);
	warping = false;
}
}
