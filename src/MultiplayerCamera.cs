/*
 * Keeps the camera centred between the first two players, 3.75 units back in z, easing to
 * cameraHeight during the first second and holding it exactly after.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MultiplayerCamera : MonoBehaviour
{
	public Transform[] players;
	public float cameraHeight = 0.0f;
	
	public bool goToCameraHeight = true;
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(1);
		goToCameraHeight = false;
	}
	public virtual void Update()
	{
		if(goToCameraHeight)
		{
			Vector3 position = transform.position;
			position.y = Mathf.Lerp(transform.position.y, cameraHeight, 3 * Time.deltaTime);
			transform.position = position;
		}
		else
		{
			Vector3 position = transform.position;
			position.y = cameraHeight;
			transform.position = position;
		}
		// Needs at least two entries in players; only the first two are followed.
		transform.position = new Vector3((players[0].position.x + players[1].position.x) / 2, transform.position.y, (players[0].position.z + players[1].position.z) / 2 - 3.75f);
	}
}
