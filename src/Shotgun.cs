/*
 * Shotgun that fires several pooled Bullet pellets per shot and reloads one shell at a time.
 * OnEnable starts a repeating AddBullets timer at the current level's reloadTime; Reload only
 * raises the reloading flag, each tick then adds a shell until finalClipSize is reached, and Fire
 * clears the flag so shooting interrupts reloading. LateUpdate drives the muzzle flash, ammo text,
 * XP bar, level, and the clip size and spread derived from it.
 */
using UnityEngine;

[System.Serializable]
public class Shotgun : MonoBehaviour {

public Transform weapon;
public float bulletSpeed;
public Rigidbody bullet;
private float lastShot;
public Animation meshAnimation;
public Renderer muzzleFlash;
public AudioSource playerAudio;
public AudioClip fireAudioClip;
public AudioClip reloadAudioClip;
private int m_LastFrameShot = -1;
public int cache;
private int index = 0;
private Bullet[] bulletArray;
private int activeIndex;
private Rigidbody newBullet;
private Rigidbody thisBullet;
public Transform cleanUpParent;
public Transform restPoint;
private GameObject rootGO;
private WeaponSwitcher rootWeaponScript;
public WaveManagerIPad waveScript;
public OuyaController ouyaInput;
private Vector3 inputRotation;
public Perks perks;

public AttributesShotgun[] levelAttributes;
public int currentLevel = 1;
public float xp;
private float fakeXP;
public WeaponXPBar xpBar;
public float finalInaccuracy;
public float inaccuracyDecrease;
public WeaponShopDetails weaponShopDetails;
public ParticleEmitter smoke;

public int ammoLeft;
public int shellsLeft;
public TextMesh ammoText;
public int finalClipSize;
public bool reloading;


public void Start() {
if (perks.perks == AllPerks.Generosity) {
// Generosity adds four shells to the current level's clip.
ammoLeft = levelAttributes[currentLevel - 1].clipSize + 4;
finalClipSize = levelAttributes[currentLevel - 1].clipSize + 4;
}
else {
ammoLeft = levelAttributes[currentLevel - 1].clipSize;
finalClipSize = levelAttributes[currentLevel - 1].clipSize;
}

weapon = this.transform;
rootGO = this.transform.root.gameObject;
rootWeaponScript = rootGO.GetComponent<WeaponSwitcher>();


bulletArray = new Bullet[cache];

for (int i = 0; i < cache; i++) {
newBullet = (Rigidbody)Instantiate(bullet, restPoint.position, bullet.transform.rotation);
bulletArray[i] = newBullet.GetComponent<Bullet>();

if (perks.perks == AllPerks.Rage)
bulletArray[i].damage = (int)(bulletArray[i].damage * 1.4f);

newBullet.transform.parent = cleanUpParent;
bulletArray[i].waveScript = waveScript;
bulletArray[i].player = this.transform.root.GetComponent<Player2>();
newBullet.gameObject.active = false;
}
}

public void LateUpdate () {

// Fire sets m_LastFrameShot two frames ahead, so the flash shows in the firing frame and the next
// two.
if (m_LastFrameShot >= Time.frameCount)
muzzleFlash.enabled = true; 
else 
muzzleFlash.enabled = false;

xpBar.curWeaponName = "Shotgun";
ammoText.text = ammoLeft + "";

// An empty clip only raises the flag; shells arrive on the following AddBullets ticks.
if (ammoLeft <= 0)
Reload();

if (currentLevel > 1) {
xpBar.curXP = fakeXP - levelAttributes[currentLevel - 2].xpRequired;
xpBar.curMaxXP = levelAttributes[currentLevel - 1].xpRequired - levelAttributes[currentLevel - 2].xpRequired;
}

else {
xpBar.curXP = fakeXP;
xpBar.curMaxXP = levelAttributes[currentLevel - 1].xpRequired;
}

xpBar.level = currentLevel;

if (fakeXP < xp)
fakeXP += 1;
if (fakeXP >= xp)
fakeXP = xp;

// Checked before currentLevel is raised: when fakeXP passes the current threshold at levels 1 to
// 3, the clip is refilled to the next level's size.
if (currentLevel < 4 && currentLevel < levelAttributes.Length && fakeXP > levelAttributes[currentLevel - 1].xpRequired)
ammoLeft = levelAttributes[currentLevel].clipSize + (perks.perks == AllPerks.Generosity ? 4 : 0);

// Only the first three thresholds are read, so the level tops out at 4 and at least three entries
// are needed.
if (fakeXP > levelAttributes[0].xpRequired) 
currentLevel = 2;
if (fakeXP > levelAttributes[1].xpRequired)
currentLevel = 3;
if (fakeXP > levelAttributes[2].xpRequired)
currentLevel = 4;

if (currentLevel > levelAttributes.Length)
currentLevel = levelAttributes.Length;

if (fakeXP > levelAttributes[levelAttributes.Length - 1].xpRequired)
fakeXP = levelAttributes[levelAttributes.Length - 1].xpRequired;

if (perks.perks == AllPerks.Suppression) {
finalInaccuracy = levelAttributes[currentLevel - 1].inaccuracy - inaccuracyDecrease;
if (finalInaccuracy < 0)
finalInaccuracy = 0;
}

else {
finalInaccuracy = levelAttributes[currentLevel - 1].inaccuracy;
}

// Recomputed each frame so AddBullets and SendReload use the current level's clip size.
if (perks.perks == AllPerks.Generosity)
finalClipSize = levelAttributes[currentLevel - 1].clipSize + 4;
else
finalClipSize = levelAttributes[currentLevel - 1].clipSize;
}

public void SendReload () {
if (ammoLeft < finalClipSize)
Reload();
}

public void Shoot ()
{
Fire();
}

public void Fire () {
if (Time.time > (levelAttributes[currentLevel - 1].fireRate + lastShot) && ammoLeft > 0) {
reloading = false;
meshAnimation.Stop("ShootGun");
meshAnimation.Play("ShootGun");
playerAudio.PlayOneShot(fireAudioClip);

// Each pellet gets its own random spread, limited to a turn about the vertical axis by zeroing the
// x and z quaternion components, and the rotation is restored after each.
for (int i = 0; i < levelAttributes[currentLevel - 1].pellets; i++) {
Quaternion currentRotation = weapon.rotation;
weapon.rotation = Quaternion.Euler(Random.insideUnitSphere * finalInaccuracy) * weapon.rotation; 
Quaternion tempsg = weapon.rotation;
tempsg.x = 0;
weapon.rotation = tempsg;
Quaternion tempsg2 = weapon.rotation;
tempsg2.z = 0;
weapon.rotation = tempsg2;
bulletArray[activeIndex].gameObject.active = true;
bulletArray[activeIndex].transform.position = weapon.position;
bulletArray[activeIndex].transform.rotation = weapon.rotation;
// Pellet speed comes from the shotgun's own bulletSpeed, not from the level stats.
bulletArray[activeIndex].rigidbody.velocity = weapon.TransformDirection(Vector3.forward) * bulletSpeed;
bulletArray[activeIndex].Fire();
activeIndex = (activeIndex + 1) % cache;
if (activeIndex >= cache)
activeIndex = 0;
weapon.rotation = currentRotation;
}
// One shell per shot regardless of pellet count.
ammoLeft--;

lastShot = Time.time;
m_LastFrameShot = Time.frameCount + 2;
}
}

public void OnEnable() {

//temporarily stop the reload event, in case the player jumped weapons during reload...
CancelInvoke("AddBullets");

// The interval is taken from the level at enable time; a level change takes effect only after the
// next disable and enable.
InvokeRepeating ("AddBullets",levelAttributes[currentLevel - 1].reloadTime,levelAttributes[currentLevel - 1].reloadTime);

} 

public void Reload () {
reloading = true;
}

/// <summary>
/// Each tick adds one shell while reloading and below finalClipSize; once full, or when not
/// reloading, it clears the flag.
/// </summary>
public void AddBullets() {
if (ammoLeft < finalClipSize && reloading) {
ammoLeft++;
shellsLeft--;
playerAudio.PlayOneShot(reloadAudioClip);
}
else
reloading = false;
}

public void OnDisable() {
CancelInvoke("AddBullets");
reloading = false;
}

public void AddGunXP (int amount) {
xp += amount;
}


}
