using UnityEngine;
using System.Collections.Generic;

// Exists in the HUD of a paged swipe container.
// To be used to show the user which page they are on, and how many pages are
public class PromotionSwipePages : MonoBehaviour {
	// Use this for initialization
	public CrossPagedSwipeContainer pagedSwipe;
	public List<CrossSwipePageBall> pageBalls;
	public float ballDistance = 0.1f;

	private int currentPage;
	private int pageCount;
	private float originX;
	void Start () {
		// Starts at -1 so the first Update activates the current page's ball.
		currentPage = -1;
		pageCount = pageBalls.Count;
		originX = transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(pageBalls.Count <= 0)
		{
			return;
		}
		
		// Re-centres the row whenever the number of balls changes.
		if(pageCount != pageBalls.Count)
		{
			UpdateBallsPosition();
			
			pageCount = pageBalls.Count;
		}
	
		if(currentPage != pagedSwipe.GetCurrentPage())
		{
			if(currentPage >= 0)
			{
				pageBalls[currentPage].SetActive(false);
			}

			currentPage = pagedSwipe.GetCurrentPage();
			pageBalls[currentPage].SetActive(true);
		}
	}
	
	private void UpdateBallsPosition()
	{
		var lastBallX =  pageBalls[pageBalls.Count-1].transform.localPosition.x;
		
		var finalX = originX - lastBallX;
		var ballPosition = transform.localPosition;
		// Places the row at half of the origin minus the last ball's x. With origin 0 and the last
		// ball at 0.4, the row sits at -0.2.
		ballPosition.x = finalX * 0.5f;
		transform.localPosition = ballPosition;
	}
}
