/*
 * SMG that launches preallocated Bullet objects from a ring buffer, tracks ammo with a timed
 * reload, and levels up from XP. Start fills the pool; Shoot places and launches one to three
 * pooled bullets per pull depending on level. LateUpdate runs every frame to fade the muzzle
 * flash, refresh the ammo text and XP bar, auto-reload when empty, and derive currentLevel and
 * spread from fakeXP. levelAttributes is indexed by currentLevel minus one and needs at least six
 * entries for the fixed threshold checks.
 */
using UnityEngine;

[System.Serializable]
public class MachineGun : MonoBehaviour {

public AudioSource playerAudio;
public AudioClip fireAudioClip;
public AudioClip reloadAudioClip;

public AttributesSMG[] levelAttributes;
public int currentLevel = 1;
public float xp;
/// <summary>
/// Displayed XP that climbs one unit per frame toward xp; the level is derived from it, not from xp
/// directly.
/// </summary>
private float fakeXP;
public WeaponShopDetails weaponShopDetails;
public WeaponXPBar xpBar;

public int clipSize;
public int ammoLeft;
public float reloadTime;
public TextMesh ammoText;
public bool reloading;
private float lastShot;
public Rigidbody bullet;
public int cache;
private int index = 0;
private Bullet[] bulletArray;
private int activeIndex;
private Rigidbody newBullet;
private Rigidbody thisBullet;
private int m_LastFrameShot = -1; 
public Transform[] muzzles;
public Transform cleanUpParent;
public Transform restPoint;
public Renderer muzzleFlash;
public WaveManagerIPad waveScript;
public Perks perks;

public Transform weapon;

public bool multiplayer;

public Animation meshAnimation;

public ReloadCircle reloadCircle;
public float finalInaccuracy;
public float inaccuracyDecrease;


public void Start() {

if (perks.perks == AllPerks.Generosity)
ammoLeft = clipSize + 20;
else
ammoLeft = clipSize;

weapon = this.transform;

// Preallocates cache inactive bullets at restPoint under cleanUpParent so Shoot reuses them
// instead of instantiating.
bulletArray = new Bullet[cache];

for (int i = 0; i < cache; i++) {
newBullet = (Rigidbody)Instantiate(bullet, restPoint.position, bullet.transform.rotation);
bulletArray[i] = newBullet.GetComponent<Bullet>();

// Rage scales and truncates: 10 damage becomes 18, 7 becomes 12 (12.6).
if (perks.perks == AllPerks.Rage)
bulletArray[i].damage = (int)(bulletArray[i].damage * 1.8f);

newBullet.transform.parent = cleanUpParent;
bulletArray[i].waveScript = waveScript;

// Multiplayer bullets carry the shooter number for the int pair damage message; otherwise they get
// the Player2 reference.
if (multiplayer)
bulletArray[i].multiplayerNumber = this.transform.root.GetComponent<MultiPlayer>().multiplayerNumber;
else
bulletArray[i].player = this.transform.root.GetComponent<Player2>();

newBullet.gameObject.active = false;
}

}

public void LateUpdate() {

// Shoot sets alpha to 1.5; fading at 15 per second it reaches 0 after about 0.1 s, and the first
// frame it is negative the flash is hidden.
if (muzzleFlash.material.color.a >= 0) {
float colorFade = muzzleFlash.material.color.a - 15 * Time.deltaTime; //decrease alpha over time...
Color myColor = muzzleFlash.material.color;
myColor.a = colorFade; //update the color property..
muzzleFlash.material.color = myColor; //update our renderer
} else {
muzzleFlash.enabled = false;
}

xpBar.curWeaponName = "SMG";
if (!reloading)
ammoText.text = ammoLeft + "";
else
ammoText.text = "Reloading...";

// The reloading check stops the reload from being restarted every frame while empty.
if (ammoLeft <= 0 && !reloading)
Reload();

// The bar shows progress within the level: with thresholds 100, 250, 450 and fakeXP 300, level 3
// gives curXP 50 of curMaxXP 200.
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

// Checked in rising order so the last threshold exceeded wins.
if (fakeXP > levelAttributes[0].xpRequired) 
currentLevel = 2;
if (fakeXP > levelAttributes[1].xpRequired)
currentLevel = 3;
if (fakeXP > levelAttributes[2].xpRequired)
currentLevel = 4;
if (fakeXP > levelAttributes[3].xpRequired)
currentLevel = 5;
if (fakeXP > levelAttributes[4].xpRequired)
currentLevel = 6;
if (fakeXP > levelAttributes[5].xpRequired)
currentLevel = 7;

// Keeps currentLevel minus one a valid index when fewer levels are defined.
if (currentLevel > levelAttributes.Length)
currentLevel = levelAttributes.Length;

// Caps fakeXP at the last threshold so the bar stops full at the top level.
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
}

/// <summary>
/// Reloads only below the perk-adjusted clip and when no reload is pending, so AddBullets is not
/// scheduled twice.
/// </summary>
public void SendReload () {
if (perks.perks == AllPerks.Generosity) {
if (ammoLeft < clipSize + 20)
if (!reloading)
Reload();
}
else {
if (ammoLeft < clipSize)
if (!reloading)
Reload();
}
}

public void Shoot () {
// Fires only when more than fireRate seconds have passed since lastShot, ammo remains and no
// reload is running.
if (Time.time > (levelAttributes[currentLevel - 1].fireRate + lastShot) && ammoLeft > 0 && !reloading) {
meshAnimation.Stop("ShootGun");
meshAnimation.CrossFade("ShootGun");
playerAudio.PlayOneShot(fireAudioClip);
// Level 5 skips the centre shot and fires only the two muzzles; levels 6 and up fire all three,
// lower levels only the centre.
if (currentLevel != 5) {
Quaternion currentRotation = weapon.rotation;
// Spread is applied to the transform temporarily and restored afterwards; zeroing the x and z
// quaternion components leaves only a turn about the vertical axis.
weapon.rotation = Quaternion.Euler(Random.insideUnitSphere * finalInaccuracy) * weapon.rotation; 
Quaternion tempsmg1 = weapon.rotation;
tempsmg1.x = 0;
weapon.rotation = tempsmg1;
Quaternion tempsmg = weapon.rotation;
tempsmg.z = 0;
weapon.rotation = tempsmg;
bulletArray[activeIndex].gameObject.active = true;
bulletArray[activeIndex].transform.position = weapon.position;
bulletArray[activeIndex].transform.rotation = weapon.rotation;
bulletArray[activeIndex].rigidbody.velocity = weapon.TransformDirection(Vector3.forward) * levelAttributes[currentLevel - 1].bulletSpeed;
bulletArray[activeIndex].Fire();
weapon.rotation = currentRotation;
}
activeIndex = (activeIndex + 1) % cache;
if (activeIndex >= cache)
activeIndex = 0;

if (currentLevel > 4) {
Quaternion currentRotation2 = muzzles[0].rotation;
muzzles[0].rotation = Quaternion.Euler(Random.insideUnitSphere * finalInaccuracy) * muzzles[0].rotation; 
Quaternion tempsmg2 = muzzles[0].rotation;
tempsmg2.x = 0;
muzzles[0].rotation = tempsmg2;
Quaternion tempsmg3 = muzzles[0].rotation;
tempsmg3.z = 0;
muzzles[0].rotation = tempsmg3;
bulletArray[activeIndex].gameObject.active = true;
bulletArray[activeIndex].transform.position = muzzles[0].position;
bulletArray[activeIndex].transform.rotation = muzzles[0].rotation;
bulletArray[activeIndex].rigidbody.velocity = muzzles[0].TransformDirection(Vector3.forward) * levelAttributes[currentLevel - 1].bulletSpeed;
bulletArray[activeIndex].Fire();
muzzles[0].rotation = currentRotation2;
activeIndex = (activeIndex + 1) % cache;
if (activeIndex >= cache)
activeIndex = 0;

Quaternion currentRotation3 = muzzles[1].rotation;
muzzles[1].rotation = Quaternion.Euler(Random.insideUnitSphere * finalInaccuracy) * muzzles[1].rotation; 
Quaternion tempsmg4 = muzzles[1].rotation;
tempsmg4.x = 0;
muzzles[1].rotation = tempsmg4;
Quaternion tempsmg5 = muzzles[1].rotation;
tempsmg5.z = 0;
muzzles[1].rotation = tempsmg5;
bulletArray[activeIndex].gameObject.active = true;
bulletArray[activeIndex].transform.position = muzzles[1].position;
bulletArray[activeIndex].transform.rotation = muzzles[1].rotation;
bulletArray[activeIndex].rigidbody.velocity = muzzles[1].TransformDirection(Vector3.forward) * levelAttributes[currentLevel - 1].bulletSpeed;
bulletArray[activeIndex].Fire();
muzzles[1].rotation = currentRotation3;
activeIndex = (activeIndex + 1) % cache;
if (activeIndex >= cache)
activeIndex = 0;
}
lastShot = Time.time;
m_LastFrameShot = Time.frameCount + 1;
float colorFade = 1.5f;
Color myColor = muzzleFlash.material.color;
myColor.a = colorFade; //update the color property..
muzzleFlash.material.color = myColor; //update our renderer
muzzleFlash.enabled = true; 
// One round is spent per pull however many bullets were launched.
ammoLeft--;
}
}

public void AddGunXP (int amount) {
xp += amount;

if (fakeXP > levelAttributes[0].xpRequired) 
currentLevel = 2;
if (fakeXP > levelAttributes[1].xpRequired)
currentLevel = 3;
if (fakeXP > levelAttributes[2].xpRequired)
currentLevel = 4;
if (fakeXP > levelAttributes[3].xpRequired)
currentLevel = 5;
if (fakeXP > levelAttributes[4].xpRequired)
currentLevel = 6;
if (fakeXP > levelAttributes[5].xpRequired)
currentLevel = 7;
}

public void Reload () {
reloading = true;
Invoke("AddBullets", reloadTime);
reloadCircle.Reload(reloadTime / 8);
meshAnimation.CrossFade("Reload");
playerAudio.PlayOneShot(reloadAudioClip);
}

/// <summary>
/// Switching away mid-reload discards the pending refill; if the clip is still empty, LateUpdate
/// restarts the reload once the gun is active again.
/// </summary>
public void OnDisable() {
CancelInvoke("AddBullets");
reloading = false;
}

public void AddBullets() {
if (perks.perks == AllPerks.Generosity)
ammoLeft = clipSize + 20;
else
ammoLeft = clipSize;
reloading = false;
}


}
