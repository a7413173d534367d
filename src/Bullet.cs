/*
 * Pooled projectile that counts itself as fired, deactivates after destroyTimer or on its first
 * trigger contact, and sends its damage up the hit object's hierarchy.
 */
using UnityEngine;

[System.Serializable]
public class Bullet : MonoBehaviour {

public float destroyTimer;
public int damage;
public WaveManagerIPad waveScript;
public Player2 player;
public int multiplayerNumber = -1;
public ParticleEmitter bits;

public void Fire () {
waveScript.shotsFired++;
// Cancelling first lets a bullet reused from the pool start a fresh lifetime instead of keeping an
// earlier pending removal.
CancelInvoke();
Invoke("RemoveBullet", destroyTimer);
}

public void OnTriggerEnter (Collider collision) {

int[] tempDamage = new int[2];
tempDamage[0] = damage;
tempDamage[1] = multiplayerNumber;

bits.Emit();

// In multiplayer receivers get an int pair of damage and shooter number; otherwise a plain int
// plus a Blood message at the bullet's position.
if (multiplayerNumber > -1)
collision.transform.SendMessageUpwards("ApplyDamage", tempDamage, SendMessageOptions.DontRequireReceiver);
else {
collision.transform.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
collision.transform.SendMessageUpwards("Blood", transform.position, SendMessageOptions.DontRequireReceiver);
}

if (collision.gameObject.layer == 10 || collision.gameObject.layer == 17)
waveScript.shotsHit++;

CancelInvoke();
RemoveBullet();
}

public void RemoveBullet() {
transform.position = new Vector3(-61.80394f, 0.0f, -0.03922749f);
gameObject.active = false;
}
}
