using System.Collections;
using System.Reflection;

/// <summary>
/// Named events between scripts. A listener is a target and the name of one of its methods, which
/// Broadcast calls with the argument where the method takes one.
/// </summary>
public class UPMessenger {
	
	private static Hashtable listeners = new Hashtable(); //event name -> ArrayList of (target, method name)
	
	public static void AddListener ( string eventName, System.Object target, string methodName ) {
		if (!listeners.ContainsKey( eventName ))
			listeners[eventName] = new ArrayList();
		(listeners[eventName] as ArrayList).Add( new DictionaryEntry( target, methodName ) );
	}
	
	public static void RemoveListener ( string eventName, System.Object target, string methodName ) {
		if (listeners.ContainsKey( eventName ))
			(listeners[eventName] as ArrayList).Remove( new DictionaryEntry( target, methodName ) );
	}
	
	public static void Broadcast ( string eventName ) {
		Broadcast( eventName, null );
	}
	
	public static void Broadcast ( string eventName, System.Object argument ) {
		if (!listeners.ContainsKey( eventName )) return;
		
		// A copy, so a listener may add or remove listeners while it is called.
		foreach (DictionaryEntry listener in new ArrayList( listeners[eventName] as ArrayList )) {
			MethodInfo method = listener.Key.GetType().GetMethod( listener.Value as string );
			method.Invoke( listener.Key, method.GetParameters().Length > 0 ? new System.Object[] { argument } : null );
		}
	}
}
