using UnityEngine;

/// <summary>
/// One queued message: its content, where it sits on screen, and timing state that NoticeManager
/// advances while it is at the front of its queue.
/// </summary>
[System.Serializable]
public class NoticeItem {

	public bool playedEffect = false;  //did we play the sound effect for this item yet?

	//foundational graphical information
	public GUISkin noticeSkin = null;  //skin containing a style to apply to our components

	//if given, should appear within the notice box before the text
	public Texture2D icon = null;
	public AudioClip soundEffect = null;

	//display & controller options
	public NoticeAppearanceLocation displayLocation;

	//how long should the notice last? in relative seconds... assumes Time.deltaTime
	//if it's -1, it'll display forever, if some mechanism requests its removal.
	public static int DisplayDurationInfinite = -1;
	/// <summary>
	/// This is compared against elapsed seconds with &lt;=, so 5 keeps the notice up until elapsed
	/// passes 5.0.
	/// </summary>
	public int displayDuration;

	public string title;
	public string message;

	//default values
	public NoticeItem() {
		// Construction reads NoticeManager defaults, so creating an item finds or creates the
		// manager.
		setDefaults();
	}

	public virtual GUISkin GetNoticeSkin () {
		// The manager's skin is fetched once and cached, so later changes to defaultSkin do not
		// reach this item.
		if (noticeSkin == null) {
			noticeSkin = NoticeManager.GetInstance().defaultSkin;
		}
		
		return noticeSkin;
	}

	public virtual void SetNoticeSkin ( GUISkin newSkin ){
		noticeSkin = newSkin;
	}

	public virtual Texture2D GetIcon(){
		return icon;
	}

	public virtual void SetIcon ( Texture2D newIcon ){
		icon = newIcon;
	}

	public virtual AudioClip GetSoundEffect(){
		return soundEffect;
	}

	public virtual void SetSoundEffect ( AudioClip newEffect ){
		soundEffect = newEffect;
	}

	public virtual NoticeAppearanceLocation GetDisplayLocation(){
		return displayLocation;
	}

	public virtual void SetDisplayLocation ( NoticeAppearanceLocation newLocation ){
		displayLocation = newLocation;
	}

	public virtual 
	int GetDisplayDuration(){
		
		return displayDuration;
	}

	public virtual 
	void SetDisplayDuration ( int newDuration )
	{
		displayDuration = newDuration;
	}

	public virtual 
	string GetTitle()
	{
		return title;
	}

	public virtual 
	void SetTitle ( string newTitle ) {
		title = newTitle;
	}
	public virtual 
	string GetMessage (){
		
		return message;
	}

	public virtual 
	void SetMessage ( string newMessage ){
		message = newMessage;
	}

	//set/modify these values with extreme caution!!
	//these values are used internally to determine appearance timing

	public float elapsedDisplayDuration = 0.0f; //how long has this notice been displayed so far?
	public bool expired = false; //should this notice no longer be displayed, as a result of successful completion?


	public virtual 
	float GetElapsedDisplayDuration (){
		return elapsedDisplayDuration;
	}
	public virtual 
	void SetElapsedDisplayDuration ( float newDuration ){
		elapsedDisplayDuration = newDuration;
	}
	public virtual 
	bool GetExpired (){
		
		return expired;
	}

	public virtual 
	void SetExpired ( bool newValue ){
		expired = newValue;
	}



	//useful methods 
	public static NoticeItem newItem(){
		// When the manager has a template item, its skin, icon, sound and text carry over. Clone
		// then resets duration and location from the manager defaults.
		NoticeItem item = null;
		
		//check the notice manager for a default item.
		if (NoticeManager.GetInstance().GetDefaultItem() != null) {
			item =  NoticeManager.GetInstance().GetDefaultItem().Clone() as NoticeItem;
		} else {
			item = new NoticeItem();
		}
		
		return item;
	}
	
	public virtual 
	System.Object Clone() {
		// MemberwiseClone shares references, so skin, icon, sound and strings are the same objects
		// as the template's.
		NoticeItem clone = MemberwiseClone() as NoticeItem;
		//avoid a shallow copy of referential fields.
		clone.setDefaults();
		return clone;
	}
	
	//copies default values from the NoticeManager into *this* item's null fields
	public virtual 
	void setDefaults() {
		// These overwrite duration and location unconditionally, including values copied by Clone.
		SetDisplayDuration( NoticeManager.GetInstance().GetDefaultDuration() );
		SetDisplayLocation( NoticeManager.GetInstance().GetDefaultLocation() );
	}
	
	//time-keeping/display controller methods
	public virtual 
	void incrementElapsedTime(){
		// The manager calls this once per repaint for the front item only, so queued items behind
		// it do not age.
		SetElapsedDisplayDuration( GetElapsedDisplayDuration() + Time.deltaTime );
	}
	
	public virtual 
	void resetElapsedTime(){
		SetElapsedDisplayDuration( 0.0f );
	}
	
	public virtual 
	void reset(){
		// This runs when an item is newly queued, so a reposted item replays its sound and
		// restarts its timing.
		resetElapsedTime();
		SetExpired( false );
		playedEffect = false;
	}
	
	public virtual 
	bool shouldContinueDisplaying (){
		// Infinite items stay until SetExpired(true); expiry ends any item regardless of time
		// left.
		return 
		((GetElapsedDisplayDuration() <= GetDisplayDuration())
		|| GetDisplayDuration() == DisplayDurationInfinite)
			&& !GetExpired();
	}

	public virtual 
	void post(){
		NoticeManager.GetInstance().postNotice( this );
	}

	//drawing methods
	//calculates what the box dimensions should be
	public virtual 
	Vector2 calculateBoxSize() {
		float height = 0;
		float width = 0;
		// The box is capped at 99% of screen width, e.g. 990 px on a 1000 px screen.
		float maxWidth = Screen.width * .99f;
		
		GUIStyle l_currStyle = GetNoticeSkin().label;
		
		//calculate required width for box
		width = l_currStyle.CalcSize( new GUIContent( GetMessage() ) ).x + 15f;
		
		//store the size of the title, so we can test whether the title would get clipped
		//by a size smaller than it.
		//the height increases dynamically as needed by the title's height.
		Vector2 titleSize = l_currStyle.CalcSize( new GUIContent( GetTitle() ) );
		width = Mathf.Max( width, titleSize.x );

		//default box height is 75px
		height = 75f;
		
		//if an icon is present, account for its space as well:
		/// First, add its width to the box width
		/// Then, if its height exceeds the box height, adjust for that
		if (GetIcon() != null) {
			width += GetIcon().width + 5;
			// Height grows only when icon plus title exceeds 75, e.g. a 64 px icon and a 20 px
			// title give 84.
			height = Mathf.Max( height, GetIcon().height + titleSize.y );
		}
		
		//finally, adjust the box height and width to account for the border
		RectOffset theBorder = GetNoticeSkin().box.border;
		width += (theBorder.left + theBorder.right);
		// The border is added before the width cap, so the 99% limit includes it.
		height += (theBorder.top + theBorder.bottom);
		
		//cap off final width
		width = Mathf.Min( maxWidth, width );
		
		return new Vector2(width, height);
	}
	
	//display configuration: sets box origin based on calculated height and words
	//be called after height is calculated
	public virtual 
	Vector2 calculateBoxOrigin( float boxHeight, float boxWidth ) {
		// Unspecified is centered horizontally and bottom-aligned, e.g. a 200 px box on an 800 px
		// screen starts at x 300.
		float xOffset = 0;
		float yOffset = 0;
		
		//calculate xOffset
		switch (GetDisplayLocation()) {
			case NoticeAppearanceLocation.TopCenter:
			case NoticeAppearanceLocation.BottomCenter:
			case NoticeAppearanceLocation.Centered:
			case NoticeAppearanceLocation.Unspecified:
				xOffset = Screen.width/2f - boxWidth/2f;
				break;
				
			case NoticeAppearanceLocation.TopLeft:
			case NoticeAppearanceLocation.BottomLeft:
			case NoticeAppearanceLocation.CenterLeft:
				xOffset = 0;
				break;
				
			case NoticeAppearanceLocation.TopRight:
			case NoticeAppearanceLocation.BottomRight:
			case NoticeAppearanceLocation.CenterRight:
				xOffset = Screen.width - boxWidth;
				break;
		}
		
		//calculate yOffset
		switch (GetDisplayLocation()) {
			case NoticeAppearanceLocation.BottomCenter:
			case NoticeAppearanceLocation.BottomLeft:
			case NoticeAppearanceLocation.BottomRight:
			case NoticeAppearanceLocation.Unspecified:
				yOffset = Screen.height - boxHeight;
				break;
				
			case NoticeAppearanceLocation.TopLeft:
			case NoticeAppearanceLocation.TopCenter:
			case NoticeAppearanceLocation.TopRight:
				yOffset = 0;
				break;
				
			case NoticeAppearanceLocation.Centered:
			case NoticeAppearanceLocation.CenterLeft:
			case NoticeAppearanceLocation.CenterRight:
				yOffset = Screen.height/2f - boxHeight/2f;
				break;
		}
		
		return new Vector2(xOffset, yOffset);
	}

	public virtual 
	void playSoundEffect(){
		//play sound effect - test if it's been played, then allow the AudioSource to play it
		if (GetSoundEffect() != null && !playedEffect && NoticeManager.GetInstance().audioSource != null) {
			NoticeManager.GetInstance().audioSource.PlayOneShot( GetSoundEffect() );
			// This flag makes the clip play once per posting; reset clears it.
			playedEffect = true;
		}
	}


	//can this notice be drawn right now?
	public virtual 
	void drawNotice(){
		if (GetNoticeSkin() == null) return;
		// Drawing happens only on repaint, which also keeps the sound from firing on layout and
		// input events.
		if (Event.current.type != EventType.Repaint) return;
		
		playSoundEffect();
		
		doDrawNotice();
	}
	
	public virtual 
	void doDrawNotice(){
		//get box size
		float boxHeight = 0;
		float boxWidth = 0;
		
		Vector2 boxSize = calculateBoxSize();
		boxHeight = boxSize.y;
		boxWidth = boxSize.x;
		
		//calculate box origin using box width and height
		float boxXOffset = 0;
		float boxYOffset = 0;
		
		Vector2 boxOrigin = calculateBoxOrigin(boxHeight, boxWidth);
		boxXOffset = boxOrigin.x;
		boxYOffset = boxOrigin.y;
		
		//calculate box rectangle
		Rect boxRect = new Rect(boxXOffset, boxYOffset, boxWidth, boxHeight);
		
		//start drawing
		//background background box
		GUI.Box(boxRect,GetTitle(), GetNoticeSkin().box);
		
		//get the borders, so we can essentially pad within the content box ourselves
		
		RectOffset theBorder = GetNoticeSkin().box.border;
		float labelBuffer = 2;
		
		//lay out message text
		//calculate message text size
		GUIContent content = new GUIContent();
		content.text = GetMessage();
		if (GetIcon() != null)
			content.image = GetIcon();
			
		Vector2 contentSize = GetNoticeSkin().label.CalcSize( content );
		// Icon and message are drawn as one label, bottom-aligned inside the border; the box
		// itself draws the title.
		GetNoticeSkin().label.Draw( 
			new Rect(boxRect.x + labelBuffer + theBorder.left, boxRect.y + (boxHeight - contentSize.y - theBorder.bottom), contentSize.x, contentSize.y), 
			content, 0 
		);
		
	}

	//MARK - displayLocation.ToString() and NoticeManager accessors mismatch. 
	//These following methods prepare the displayLocation for presentation by a Notice Manager.
	public virtual 
	void SetDisplayLocationFromString( string desc ) {
		// Unknown strings leave the current location unchanged; names must match the enum members
		// exactly.
		if (desc == "Unspecified") SetDisplayLocation( NoticeAppearanceLocation.Unspecified );
		else if (desc == "TopLeft") SetDisplayLocation( NoticeAppearanceLocation.TopLeft );
		else if (desc == "TopCenter") SetDisplayLocation( NoticeAppearanceLocation.TopCenter );
		else if (desc == "TopRight") SetDisplayLocation( NoticeAppearanceLocation.TopRight );
		else if (desc == "BottomLeft") SetDisplayLocation( NoticeAppearanceLocation.BottomLeft );
		else if (desc == "BottomCenter") SetDisplayLocation( NoticeAppearanceLocation.BottomCenter );
		else if (desc == "BottomRight") SetDisplayLocation( NoticeAppearanceLocation.BottomRight );
		else if (desc == "CenterLeft") SetDisplayLocation( NoticeAppearanceLocation.CenterLeft );
		else if (desc == "CenterRight") SetDisplayLocation( NoticeAppearanceLocation.CenterRight );
		else if (desc == "Centered") SetDisplayLocation( NoticeAppearanceLocation.Centered );
	}
}
