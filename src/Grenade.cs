/*
 * Thrown grenade that is lobbed upward, waits lifeTime, spawns an explosion effect and deals
 * distance-scaled damage to every collider in a sphere before parking itself inactive.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Grenade : MonoBehaviour {

public float lifeTime;
public Transform explosion;
public Transform explosionNoDistortion;

public float explosionRadius = 5.0f;
public float explosionPower = 10.0f;
public float explosionDamage = 100.0f;
public float explosionTimeout = 2.0f;

public bool sticky;
private bool stuck = false;
private GameObject stuckPos;


/// <summary>
/// Coroutine, so the delay only runs when started with StartCoroutine.
/// </summary>
public IEnumerator Fire () {
Vector3 velocity = rigidbody.velocity;
// Keeps the horizontal velocity but replaces the vertical part with 15 to lob it.
velocity.y = 15;
rigidbody.velocity = velocity;
yield return new WaitForSeconds(lifeTime);

Vector3 newPos = new Vector3();
newPos.x = transform.position.x;
newPos.y = transform.position.y + 0.5f;
newPos.z = transform.position.z;

if (PlayerPrefs.GetInt("Distortion") == 2) 
Instantiate(explosion, newPos, Quaternion.identity); 
else
Instantiate(explosionNoDistortion, newPos, Quaternion.identity); 

Explode();
}

public void Update () {
if (stuck) {
if (stuckPos)
transform.position = stuckPos.transform.position;
}
}

public void Explode () {
Camera.main.GetComponent<SexyImageEffectsController>().Explode();

Vector3 explosionPos = transform.position;
Collider[] colliders = Physics.OverlapSphere (explosionPos, explosionRadius);

Vector3 closestPoint;
float distance;
float hitBy;

// Linear falloff: with radius 5 and damage 100, a collider whose nearest bounds point is 2 away
// gets 100 × (1 − 0.4) = 60; at the edge it gets 0.
for (int i = 0; i < colliders.Length; i++) {
closestPoint = colliders[i].ClosestPointOnBounds(explosionPos);
distance = Vector3.Distance(closestPoint, explosionPos);
hitBy = 1.0f - Mathf.Clamp01(distance / explosionRadius);
hitBy *= explosionDamage;
// Each collider gets its own message, so an object with several colliders inside the sphere is
// damaged once per collider.
colliders[i].SendMessageUpwards("ApplyDamage", hitBy, SendMessageOptions.DontRequireReceiver);
}

CancelInvoke();
RemoveBullet();
}

public void RemoveBullet() {
transform.position = new Vector3(-61.80394f, 0.0f, -0.03922749f);
gameObject.active = false;
}
}
