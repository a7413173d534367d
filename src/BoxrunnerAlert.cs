/*
 * Keeps an indicator for a tracked transform. When the target is past a screen edge, the marker
 * sits just inside that edge, five units beyond the near clip plane, turned toward the target.
 * When the target is on screen or gone, the marker is parked far away. A pulsing GUITexture is
 * then centred on the marker each frame.
 */
using UnityEngine;

public class BoxrunnerAlert : MonoBehaviour
{
	public Transform boxRunner;
	public Camera cam;
	
	private Transform thisTransform;

	public Transform mesh;
	public GUITexture guiReplacement;
	public float guiReplacementScale;
	public Vector2 guiReplacementPosition;

	
	public virtual void Start()
	{
		thisTransform = transform;
	}
	
	public virtual void Update ()
	{
		Vector3 newPos;
		Vector3 tempPos = Vector3.zero;
		// The sine term spans ±0.25, so alpha pulses between 0.25 and 0.75, about 1.27 times a
		// second.
		float newAlpha = 0.5f + Mathf.Sin(Time.time*8)/4;
		Color replacementColor = guiReplacement.color;
		replacementColor.a = newAlpha;
		guiReplacement.color = replacementColor;

		if(boxRunner)	
		{
			newPos = cam.WorldToScreenPoint(boxRunner.position);
		
			tempPos = Vector3.zero;
			// Each edge case sets a fixed yaw (90 right, 270 left, 0 top, 180 bottom). It pins the
			// marker guiReplacementScale pixels inside that edge, at the target's other screen
			// coordinate. A later matching test overwrites an earlier one.
			if(newPos.x > Screen.width)
			{
				thisTransform.localEulerAngles = new Vector3(thisTransform.localEulerAngles.x, 90, thisTransform.localEulerAngles.z);
				tempPos = cam.ScreenToWorldPoint(new Vector3(Screen.width-guiReplacementScale, newPos.y, cam.nearClipPlane + 5));
			}
			if(newPos.x < 0)
			{
				thisTransform.localEulerAngles = new Vector3(thisTransform.localEulerAngles.x, 270, thisTransform.localEulerAngles.z);
				tempPos = cam.ScreenToWorldPoint(new Vector3(guiReplacementScale, newPos.y, cam.nearClipPlane + 5));
			}
			if(newPos.y > Screen.height)
			{
				thisTransform.localEulerAngles = new Vector3(thisTransform.localEulerAngles.x, 0, thisTransform.localEulerAngles.z);
				tempPos = cam.ScreenToWorldPoint(new Vector3(newPos.x, Screen.height-guiReplacementScale, cam.nearClipPlane + 5));
			}
			if(newPos.y < 0)
			{
				thisTransform.localEulerAngles = new Vector3(thisTransform.localEulerAngles.x, 180, thisTransform.localEulerAngles.z);
				tempPos = cam.ScreenToWorldPoint(new Vector3 (newPos.x, guiReplacementScale, cam.nearClipPlane + 5));
			}
			
			// When the target is fully on screen, the marker is moved far out of view instead.
			if(newPos.x > 0 && newPos.x < Screen.width && newPos.y > 0 && newPos.y < Screen.height)
			{
				tempPos = new Vector3(99999, 99999, 9999);
			}
			
			// Corners are checked last, so they override the single-edge cases. Here the marker is
			// aimed with Look rather than a fixed yaw and pinned into the corner.
			if(newPos.y > Screen.height && newPos.x > Screen.width)
			{
				Look();
				tempPos = cam.ScreenToWorldPoint(new Vector3(Screen.width-guiReplacementScale, Screen.height-guiReplacementScale, cam.nearClipPlane + 5));
			}
			if(newPos.y > Screen.height && newPos.x < 0)
			{
				Look ();
				tempPos = cam.ScreenToWorldPoint(new Vector3(guiReplacementScale, Screen.height-guiReplacementScale, cam.nearClipPlane + 5));
			}
			if(newPos.y < 0  && newPos.x > Screen.width)
			{
				Look ();
				tempPos = cam.ScreenToWorldPoint(new Vector3(Screen.width-guiReplacementScale, guiReplacementScale, cam.nearClipPlane + 5));
			}
			if(newPos.y < 0  && newPos.x < 0)
			{
				Look ();
				tempPos = cam.ScreenToWorldPoint(new Vector3(guiReplacementScale, guiReplacementScale, cam.nearClipPlane + 5));
			}
			thisTransform.position = tempPos;
		}
		else
		{
			thisTransform.position = new Vector3(99999, 99999, 9999);
		}
		
		if(tempPos.x < guiReplacementScale)
			tempPos.x = guiReplacementScale;
		if(tempPos.x > Screen.width-guiReplacementScale)
			tempPos.x = Screen.width-guiReplacementScale;
		if(tempPos.y < guiReplacementScale)
			tempPos.y = guiReplacementScale;
		if(tempPos.y > Screen.height-guiReplacementScale)
			tempPos.y = Screen.height-guiReplacementScale;
			
		// Centres the GUITexture on the marker's screen point by setting the inset's x and y to
		// that point minus half the inset's width and height.
		Rect inset = guiReplacement.pixelInset;
		inset.x = cam.WorldToScreenPoint(thisTransform.position).x - guiReplacement.pixelInset.width/2;
		guiReplacement.pixelInset = inset;
		inset = guiReplacement.pixelInset;
		inset.y = cam.WorldToScreenPoint(thisTransform.position).y - guiReplacement.pixelInset.height/2;
		guiReplacement.pixelInset = inset;
	}

	/// <summary>
	/// Turns the marker toward the target around the vertical axis only, then clears the x and z
	/// angles.
	/// </summary>
	public virtual void Look ()
	{
		Vector3 dir = boxRunner.position - thisTransform.position;
		dir.y = 0; // keep the direction strictly horizontal
		transform.rotation = Quaternion.LookRotation(dir);
		thisTransform.eulerAngles = new Vector3(0,thisTransform.eulerAngles.y,0);
	}
}
