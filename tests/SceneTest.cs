using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scripts share static state (the scene, PlayerPrefs, NoticeManager's instance), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Sets the screen, the frame time and a repaint event as the host would, catches what the stand-in
// prints, and leaves the scene as it found it.
public abstract class SceneTest : IDisposable {
	readonly int sceneSize = Object.scene.Count;
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected SceneTest() {
		Screen.width = 800;
		Screen.height = 600;
		Time.deltaTime = 0.25f;
		Event.current = new Event { type = EventType.Repaint };
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
		foreach (NoticeManager manager in Object.FindObjectsOfType(typeof(NoticeManager)))
			manager.OnApplicationQuit();
		while (Object.scene.Count > sceneSize)
			Object.Destroy(Object.scene[Object.scene.Count - 1]);
	}

	protected static GameObject Make(string name, float x, float z) {
		GameObject made = new GameObject(name);
		made.transform.position = new Vector3(x, 0, z);
		return made;
	}

	protected static NoticeManager Manager() {
		new GUISkin();
		GameObject notices = new GameObject("Notices");
		AudioSource audioSource = (AudioSource)notices.AddComponent(typeof(AudioSource));
		NoticeManager manager = (NoticeManager)notices.AddComponent(typeof(NoticeManager));
		manager.audioSource = audioSource;
		return manager;
	}

	// Runs the manager's OnGUI for that many repaints and returns what they drew and played.
	protected string Frames(NoticeManager manager, int count) {
		output.GetStringBuilder().Clear();
		for (int frame = 0; frame < count; frame++)
			manager.OnGUI();
		return output.ToString();
	}

	// The last box drawn with that title, or null where none is.
	protected static Rect? Box(string drawn, string title) {
		Match box = Regex.Matches(drawn, "GUI.Box \"" + title + "\" at \\(x:(-?\\d+), y:(-?\\d+), width:(\\d+), height:(\\d+)\\)").LastOrDefault();
		if (box == null) return null;
		float[] values = box.Groups.Values.Skip(1).Select(group => float.Parse(group.Value)).ToArray();
		return new Rect(values[0], values[1], values[2], values[3]);
	}

	protected static int Count(string drawn, string text) {
		return Regex.Matches(drawn, Regex.Escape(text)).Count;
	}
}
