/*
 * Pooled laser shot that counts itself as fired, sends damage on every trigger contact and is
 * parked inactive only when its destroyTimer runs out.
 */
using UnityEngine;

[System.Serializable]
public class Laser : MonoBehaviour {

public float destroyTimer;
public int damage;
public WaveManagerIPad waveScript;
public Player2 player;
public int multiplayerNumber = -1;
public ParticleEmitter bits;

public void Fire () {
waveScript.shotsFired++;
CancelInvoke();
Invoke("RemoveBullet", destroyTimer);
}

/// <summary>
/// Unlike Bullet, a hit does not remove the laser, so it can damage several targets until the Fire
/// timer removes it.
/// </summary>
public void OnTriggerEnter (Collider collision) {
int[] tempDamage = new int[2];
tempDamage[0] = damage;
tempDamage[1] = multiplayerNumber;
if (multiplayerNumber > -1)
collision.transform.SendMessageUpwards("ApplyDamage", tempDamage, SendMessageOptions.DontRequireReceiver);
else
collision.transform.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);

if (collision.gameObject.layer == 10 || collision.gameObject.layer == 17)
waveScript.shotsHit++;
}

public void RemoveBullet() {
transform.position = new Vector3(-61.80394f, 0.0f, -0.03922749f);
gameObject.active = false;
}
}
