using UnityEngine;

[System.Serializable]
public class ScrollingNoticeItem : NoticeItem {

	public bool animatedIn = false;
	public bool animatedOut = false;

	public override 
	bool shouldContinueDisplaying (){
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
		
		//animatedIn hasn't been achieved: lerp the coords towards the right of the screen, 
		//so that the transition is from the left side of the screen to the right over the box's size. frame to frame.
		//for the origin, use to (left, ->right)
		
		//for the origin, revise the coords to be outside of the view (to a distance of -boxWidth or -boxHeight)
		
		if (!animatedIn) { //then we want to be ANIMATING (!animatedIn) --> ORIGIN
			//calculate the destination - current - elapsed - total
			xOffset = Mathf.Lerp( (boxWidth * -1.0f), xOffset, GetElapsedDisplayDuration() );
			
			//if we've gotten to where we want to be, don't animate anymore. if the time goes past 1.0, the lerp will animate
			//the transition back off again.
			if (GetElapsedDisplayDuration() >= 1.0f)
				animatedIn = true;
			
		} else if (!base.shouldContinueDisplaying() && !animatedOut) {
			//scroll backwards to the end of the container
			float revisedElapsed = GetElapsedDisplayDuration() - GetDisplayDuration();
			// The exit lerps toward Screen.width, so the box ends just off the right edge one
			// second after its duration.
			xOffset = Mathf.Lerp( xOffset, Screen.width, revisedElapsed );
			
			if (revisedElapsed >= 1.0f)
				animatedOut = true;
		}
		
		return new Vector2(xOffset, yOffset);
	}
}
