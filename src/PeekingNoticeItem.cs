using UnityEngine;

[System.Serializable]
public class PeekingNoticeItem : NoticeItem {
	
	public bool animatedIn = false;
	public bool animatedOut = false;

	public override 
	bool shouldContinueDisplaying (){
		// The item stays displayed after the base time runs out, until the slide-out completes.
		return
			!animatedOut || base.shouldContinueDisplaying();
	}
	
	public override 
	void reset(){
		animatedIn = false;
		animatedOut = false;
		base.reset();
	}
	
	public override 
	Vector2 calculateBoxOrigin( float boxHeight, float boxWidth ) {
		
		//call the original, so we have the "rest position" stored in case we need it
		float xOffset = 0;
		float yOffset = 0;
		
		Vector2 fOrigin = base.calculateBoxOrigin( boxHeight, boxWidth );
		xOffset = fOrigin.x;
		yOffset = fOrigin.y;
		
		//animatedIn hasn't been achieved: lerp the coords towards the origin in the same position, offset by boxWidth or boxHeight
		//so that the transition is either side to side or peeking from the center. frame to frame.
		
		//for the origin, revise the coords to be outside of the view (to a distance of *_origin + box*_)
		float xFinalPosition = xOffset;
		float yFinalPosition = yOffset;
		
		//calculate xFinalPosition
		switch (GetDisplayLocation()) {
			case NoticeAppearanceLocation.TopLeft:
			case NoticeAppearanceLocation.BottomLeft:
			case NoticeAppearanceLocation.CenterLeft:
				// TopCenter, BottomCenter and Unspecified move only vertically, CenterLeft and
				// CenterRight only horizontally, and Centered does not move.
				xFinalPosition = 0 - boxWidth;
				break;
				
			case NoticeAppearanceLocation.TopRight:
			case NoticeAppearanceLocation.BottomRight:
			case NoticeAppearanceLocation.CenterRight:
				xFinalPosition = Screen.width + boxWidth;
				break;
		}
		
		//calculate yFinalPosition
		switch (GetDisplayLocation()) {
			case NoticeAppearanceLocation.BottomCenter:
			case NoticeAppearanceLocation.BottomLeft:
			case NoticeAppearanceLocation.BottomRight:
			case NoticeAppearanceLocation.Unspecified:
				yFinalPosition = Screen.height + boxHeight;
				break;
				
			case NoticeAppearanceLocation.TopLeft:
			case NoticeAppearanceLocation.TopCenter:
			case NoticeAppearanceLocation.TopRight:
				yFinalPosition = 0 - boxHeight;
				break;
		}
		
		if (!animatedIn) { //then we want to be ANIMATING (!animatedIn) --> ORIGIN
			//calculate the destination - current - elapsed - total
			xOffset = Mathf.Lerp( xFinalPosition, xOffset, GetElapsedDisplayDuration() );
			yOffset = Mathf.Lerp( yFinalPosition, yOffset, GetElapsedDisplayDuration() );
			
			//if we've gotten to where we want to be, don't animate anymore. if the time goes past 1.0, the lerp will animate
			//the transition back off again.
			if (GetElapsedDisplayDuration() >= 1.0f)
				animatedIn = true;
		} else if (!base.shouldContinueDisplaying() && !animatedOut) {
			//scroll backwards to the end of the container
			float revisedElapsed = GetElapsedDisplayDuration() - GetDisplayDuration();
			xOffset = Mathf.Lerp( xOffset, xFinalPosition, revisedElapsed );
			yOffset = Mathf.Lerp( yOffset, yFinalPosition, revisedElapsed );
			
			if (revisedElapsed >= 1.0f)
				animatedOut = true;
		}
		
		return new Vector2(xOffset, yOffset);
	}
}
