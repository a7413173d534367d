/*
 * Makes a GUI texture drift around its starting inset: Start records that point as the center and
 * keeps picking new targets near it, and Update eases the inset toward the latest target.
 */
using UnityEngine;

[System.Serializable]
public class FloatToRandomPosition : MonoBehaviour
{
	public Vector2 center;
	public Vector2 nextPosition;
	public FloatToRandomPosition()
	{
	}
	
	public virtual void Start()
	{
		center.x = guiTexture.pixelInset.x;
		center.y = guiTexture.pixelInset.y;
		// Two repeating calls with separately randomised intervals change the target on two
		// overlapping rhythms.
		InvokeRepeating("NewPosition", 0, Random.Range(0.8f, 1.4f));
		InvokeRepeating("NewPosition", 0, Random.Range(0.8f, 1.4f));
	}
	
	public virtual void Update()
	{
		Rect inset = guiTexture.pixelInset;
		inset.x = Mathf.Lerp(inset.x, nextPosition.x, (5 * Time.deltaTime));
		guiTexture.pixelInset = inset;
		inset = guiTexture.pixelInset;
		inset.y = Mathf.Lerp(inset.y, nextPosition.y, (5 * Time.deltaTime));
		guiTexture.pixelInset = inset;
	}
	
	public virtual void NewPosition()
	{
		// Random.Range with int arguments excludes the maximum, so offsets run from -10 to 9.
		nextPosition.x = (center.x + Random.Range(-10, 10));
		nextPosition.y = (center.y + Random.Range(-10, 10));
	}
}
