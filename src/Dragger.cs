/*
 * Drags a row of selection grids and stars sideways with touches, then snaps them to pages 1024
 * pixels apart. Start records each star's starting x. While a touch is active, Update moves
 * everything by the touch delta. On release it counts a page change if the finger travelled more
 * than 256 pixels. While no touch is dragging, it eases the grids and stars toward the current
 * page's positions.
 */
using UnityEngine;

[System.Serializable]
public class Dragger : MonoBehaviour
{
	public GUITexture[] selectionGrids;
	public GameObject[] stars;
	public UnityScript.Lang.Array starsNeutralPositions;
	private bool dragging;
	private int gridIndex;
	private int starIndex;
	private int currentSelectionIndex;
	private float startingTouchPosition;
	private float lastTouchPosition;
	private float[] starStartX;
	public Dragger()
	{
		starsNeutralPositions = (new UnityScript.Lang.Array());
	}
	
	public virtual void Start()
	{
		// Each star's own starting offset is kept so that snapping can add the page offset to it
		// rather than to a shared origin.
		foreach(GameObject star in stars) starsNeutralPositions.Add(star.guiTexture.pixelInset.x);
		starStartX = (float[])starsNeutralPositions.ToBuiltin(typeof(float));
	}
	
	public virtual void Update()
	{
		for(int i = 0;
		i < Input.touchCount;
		i++)
		{
			if(Input.GetTouch(i).phase == TouchPhase.Began) startingTouchPosition = Input.GetTouch(i).position.x;
		}
		foreach(Touch touch in Input.touches)
		{
			if(((touch.phase != TouchPhase.Ended) && (touch.phase != TouchPhase.Canceled)))
			{
				dragging = true;
				foreach(GUITexture g in selectionGrids)
				{
					// Grids ignore moves of one pixel or less, but the stars below always take the
					// full delta.
					if(!(Mathf.Abs(touch.deltaPosition.x) <= 1))
					{
						Rect gridInset = g.pixelInset;
						gridInset.x = (gridInset.x + touch.deltaPosition.x);
						g.pixelInset = gridInset;
					}
					lastTouchPosition = touch.position.x;
				}
				foreach(GameObject star in stars)
				{
					Rect starInset = star.guiTexture.pixelInset;
					starInset.x = (starInset.x + touch.deltaPosition.x);
					star.guiTexture.pixelInset = starInset;
				}
			}
			else 
			{
				if(dragging)
				{
					// Example: a touch starting at 100 and last seen at 400 passes 356, so the
					// index goes up by one; last seen at -200 falls below -156, so it goes down by
					// one.
					if(!(lastTouchPosition <= (startingTouchPosition + 256))) currentSelectionIndex++;
					if(!(lastTouchPosition >= (startingTouchPosition - 256))) currentSelectionIndex--;
				}
				startingTouchPosition = 0;
				dragging = false;
			}
		}
		if(!dragging)
		{
			gridIndex = 0;
			foreach(GUITexture selectionGrid in selectionGrids)
			{
				gridIndex++;
				Rect gridInset = selectionGrid.pixelInset;
				// Grid n, counted from 1, targets -512 + 1024*(n-1+index); for example, the second
				// grid at index -1 targets -512. The 10*deltaTime factor makes the easing depend
				// on frame time.
				gridInset.x = Mathf.Lerp(gridInset.x, (-512 + (1024 * ((gridIndex - 1) + currentSelectionIndex))), (10 * Time.deltaTime));
				selectionGrid.pixelInset = gridInset;
			}
			starIndex = 0;
			foreach(GameObject star in stars)
			{
				starIndex++;
				Rect starInset = star.guiTexture.pixelInset;
				starInset.x = Mathf.Lerp(starInset.x, (starStartX[(starIndex - 1)] + (1024 * currentSelectionIndex)), (10 * Time.deltaTime));
				star.guiTexture.pixelInset = starInset;
			}
		}
	}
}
