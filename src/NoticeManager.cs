/*
 * Keeps one global manager that queues NoticeItems by display location and draws them from OnGUI.
 * Each location has its own queue: on every repaint only the head of each nonempty queue is drawn
 * and its elapsed time advanced, and it is removed once shouldContinueDisplaying turns false,
 * letting the next one show. Notices come in through postNotice or through UPMessenger messages
 * whose handlers fill items from Hashtable keys. Awake keeps the first instance, destroys later
 * duplicates and keeps the survivor across scene loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NoticeManager : MonoBehaviour {
	
	// visual configuration: skin defaults
	public GUISkin defaultSkin;
	public AudioSource audioSource; // where our notices come from...
	
	//each position gets its own queue
	private ArrayList[] noticeQueues = new ArrayList[10]; //MAKE SURE THIS IS THE SIZE OF NOTICE APP LOCATIONS!
	/// <summary>
	/// Set by every post and cleared only when a full update pass finds all queues empty, so OnGUI
	/// can skip work cheaply.
	/// </summary>
	private bool queuesAreEmpty = true;
	public virtual void OnGUI () {
		
		// Drawing only on Repaint means elapsed time advances once per rendered frame, not once
		// per layout or input event.
		if (Event.current.type != EventType.Repaint) return;
		if (queuesAreEmpty) return;
		
		doUpdateNoticeDisplay();
	}
	
	private NoticeAppearanceLocation defaultLocation = NoticeAppearanceLocation.TopCenter;
	public virtual 
	NoticeAppearanceLocation GetDefaultLocation(){
		
		return defaultLocation;
	}
	
	public virtual 
	void SetDefaultLocation ( NoticeAppearanceLocation newLocation ){
		defaultLocation = newLocation;
	}
	
	public int defaultDuration = 5;
	public virtual 
	int GetDefaultDuration (){
		
		return defaultDuration;
	}
	
	public virtual 
	void SetDefaultDuration ( int newDuration )
	{
		defaultDuration = newDuration;
	}
	
	
	//Singleton Access
	private static NoticeManager instance;
	public static NoticeManager GetInstance ()
	{
		if (instance == null) {
			// If no manager exists, one is created; its Awake runs during AddComponent and sets
			// instance, which is what gets returned.
			instance  = FindObjectOfType(typeof(NoticeManager)) as NoticeManager;
			if (instance == null) {
				GameObject notifications = new GameObject("NoticeManager");
				notifications.AddComponent("NoticeManager");
			}
		}
		
		return instance;
	}
	
	/// <summary>
	/// Only fills an empty slot; replacing a live instance throws.
	/// </summary>
	public static void SetInstance (NoticeManager newInstance){
		if (instance != null) 
			throw new System.InvalidOperationException("Cannot replace global instance of NoticeManager!");
		
		instance = newInstance;
	}
	
	private NoticeItem defaultItem;
	public virtual 
	NoticeItem GetDefaultItem (){
		
		return defaultItem;
	}

	public virtual 
	void SetDefaultItem ( NoticeItem newItem ){
		defaultItem = newItem;
	}

	public virtual 
	void Awake () 
	{
		if ( instance != null && instance != this) {
			//there can be only one
			GameObject.Destroy(this.gameObject);
		} else {
			// A manager already in the scene is preferred over this one; if none is found, this
			// becomes the instance.
			instance = FindObjectOfType(typeof(NoticeManager)) as NoticeManager;
			if (instance == null) instance = this;
			
			DontDestroyOnLoad( this.gameObject );
			
			if (defaultSkin == null) {
				
				// With no skin assigned, the first GUISkin found is used; notices draw nothing
				// without a skin.
				GUISkin[] skins = FindObjectsOfType(typeof(GUISkin)) as GUISkin[];
				if (skins.Length > 0) {
					defaultSkin = skins[0];
					Debug.Log("NoticeManager chose the first available skin as its default");
				}
				else {
					Debug.Log("NoticeManager could not find a GUISkin to use! Notices may not be displayed");
				}
			}
			
			// Queues are created only on the surviving instance.
			InitializeQueues();
		}
	}
	
	public virtual 
	void InitializeQueues (){
		for (int queue = 0; queue < noticeQueues.Length; queue++)
			noticeQueues[queue] = new ArrayList();
	}

	public virtual 
	void OnEnable (){
		if (noticeQueues[0] == null) return; // a duplicate that Awake destroyed has no queues and must not listen
		UPMessenger.AddListener("display_notice",this,"UPPostNotice");
		UPMessenger.AddListener("expire_notice",this,"UPExpireNotice");
		UPMessenger.AddListener("blank_notice",this,"UPObtainBlankNotice");
	}

	public virtual 
	void OnDisable () {
		UPMessenger.RemoveListener("display_notice",this,"UPPostNotice");
		UPMessenger.RemoveListener("expire_notice",this,"UPExpireNotice");
		UPMessenger.RemoveListener("blank_notice",this,"UPObtainBlankNotice");
	}
	
	
	public virtual
	void OnApplicationQuit(){
		Debug.Log("Destroy NoticeManager");
		instance = null;
	}
	
	//Enqueue a notice. OOP
	public virtual 
	NoticeItem postNotice( string title, string content ) {
		NoticeItem item = NoticeItem.newItem();
		
		item.SetTitle(title);
		item.SetMessage(content);
		
		postNotice(item);
		
		return item;
	}
	//Enqueue a notice. OOP
	public virtual 
	void postNotice ( NoticeItem item) {
		AddNoticeToDisplay( item );
	}
	
	public virtual 
	void AddNoticeToDisplay( NoticeItem theNotice ){
		queuesAreEmpty = false;
		// The location enum value indexes the ten-slot array, so its values must lie in 0 to 9.
		ArrayList queueForLocation = noticeQueues[(int)theNotice.GetDisplayLocation()];
		
		// Reposting an item already in its queue only restarts its timer; a new item gets a full
		// reset, including its expired and sound flags.
		if ( !queueForLocation.Contains( theNotice ) ) {
			queueForLocation.Add( theNotice );
			theNotice.reset();
		} else {
			theNotice.resetElapsedTime();
		}
	}

	public virtual 
	void doUpdateNoticeDisplay(){
		bool hasElements = false;
		
		for (int i = 0; i < noticeQueues.Length; i++) {
			ArrayList queueForLocation = noticeQueues[i];
			if (queueForLocation.Count > 0) {
				hasElements = true;
				
				NoticeItem item = queueForLocation[0] as NoticeItem;
				if (item.shouldContinueDisplaying() ) {
					item.drawNotice();
				} else {
					// The next item in this queue shows from the next repaint on.
					queueForLocation.Remove( item );
				}
				
				// Time is added after drawing, even for an item that was just removed.
				item.incrementElapsedTime();
			}
		}
		
		if (!hasElements) queuesAreEmpty = true;
	}

	//REPLICATION FUNCTIONS
	
	public virtual
	void UPPostNotice ( System.Object content )
	{
		Hashtable contents = content as Hashtable;
		
		NoticeItem item = null;
		if ( contents.ContainsKey("Notice"))
			item = contents["Notice"] as NoticeItem;
		else
			item = NoticeItem.newItem();
		
		if ( contents.ContainsKey("Title") )
		item.SetTitle( contents["Title"] as string );
		if ( contents.ContainsKey("Message") )
		item.SetMessage( contents["Message"] as string );
		if ( contents.ContainsKey("Duration") ) {
			// Duration must arrive as a string; a value such as "-3" becomes -1, which displays
			// until expired.
			int newDuration = int.Parse( contents["Duration"] as string );
			
			//negative values are interpreted as infinite
			if (newDuration < 0) newDuration = NoticeItem.DisplayDurationInfinite;
			
			item.SetDisplayDuration( newDuration );
		}
		if ( contents.ContainsKey("Icon") )
		item.SetIcon( contents["Icon"] as Texture2D );
		if ( contents.ContainsKey("Effect") )
		item.SetSoundEffect( contents["Effect"] as AudioClip );
		if ( contents.ContainsKey("Position") )
		item.SetDisplayLocationFromString( contents["Position"] as string );
		
		postNotice( item );
		
		// Sends the item back out so a listener can keep it, for example to expire it later
		// through expire_notice.
		UPMessenger.Broadcast("upmhelper_postednotice", item);
	}
	
	public virtual
	void UPObtainBlankNotice()
	{
		// Hands out a default-filled item without queuing it.
		UPMessenger.Broadcast("upmhelper_postednotice", NoticeItem.newItem());
	}

	public virtual
	void UPExpireNotice ( System.Object notice )
	{
		(notice as NoticeItem).SetExpired(true);
	}
}
