// The example plays the engine's part on the stand-in in stubs/: it builds one scene in code, runs its
// frames as Unity would and prints what the scripts do.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The static fields carry state between Main's frame loop and ReportNPCs; an instance exists only
/// so UPMessenger has a target on which to call OnPostedNotice.
/// </summary>
public class Program {

	static NoticeItem posted; // the last notice announced on "upmhelper_postednotice"
	/// <summary>
	/// Filled once, after frame 0, when the spawners' Start has already run; respawning moves the
	/// same NPC objects, so the array stays valid.
	/// </summary>
	static NPCScript[] npcs;
	/// <summary>
	/// Parallel to npcs: targets[i] is the last currentTarget printed for npcs[i], so a change in
	/// target is reported only once.
	/// </summary>
	static GameObject[] targets;

	public static void Main() {
		// The notices lay themselves out against these sizes.
		Screen.width = 800;
		Screen.height = 600;
		// Each frame counts as a quarter second, so the 48 frames cover 12 seconds and a 2-second
		// notice lasts 8 frames.
		Time.deltaTime = 0.25f;
		// A Repaint event, so OnGUI passes draw.
		Event.current = new Event { type = EventType.Repaint };

		Transform level = new GameObject("Level").transform;
		// NPC spawn points; the last one's path is too short to walk, so an NPC there keeps the prefab's.
		for (int i = 0; i < 4; i++) {
			GameObject point = Make("npc spawn " + i, i * 10, 0);
			point.tag = "npc_spawnPoint";
			NPC_Path path = (NPC_Path)point.AddComponent(typeof(NPC_Path));
			// For i = 0, 1, 2 this gives paths of 2, 3 and 4 nodes; i = 3 gets a single node.
			path.PathNodes = new GameObject[i == 3 ? 1 : i + 2];
			for (int n = 0; n < path.PathNodes.Length; n++)
				path.PathNodes[n] = Make("node " + i + "." + n, i * 10 + n, 2 + n);
		}

		// The prefabs are assets: taken out of the scene, only their copies join it.
		GameObject npcPrefab = new GameObject("Villager");
		NPCScript npcScript = (NPCScript)npcPrefab.AddComponent(typeof(NPCScript));
		npcScript.NpcPath = new GameObject[0];
		npcScript.SpawnPoints = new GameObject[0];
		GameObject body = new GameObject("NPC");
		body.transform.parent = npcPrefab.transform;
		body.AddComponent(typeof(Animation));
		body.AddComponent(typeof(Renderer));
		MaterialSelector selector = (MaterialSelector)body.AddComponent(typeof(MaterialSelector));
		selector.materials = new Material[] { new Material { name = "red" }, new Material { name = "green" }, new Material { name = "blue" } };
		GameObject wormPrefab = new GameObject("Worm");
		wormPrefab.AddComponent(typeof(WormScript));
		wormPrefab.AddComponent(typeof(Animation));
		// Each GameObject joins the scene on construction, so the child body has to be removed as
		// well as the root; otherwise FindObjectsOfType would hand the prefab's scripts frames of
		// their own.
		Object.scene.Remove(npcPrefab);
		Object.scene.Remove(body);
		Object.scene.Remove(wormPrefab);

		NPCSpawner npcSpawner = (NPCSpawner)new GameObject("NPC spawner").AddComponent(typeof(NPCSpawner));
		npcSpawner.MinLvlNCPs = 2;
		npcSpawner.MaxLvlNCPs = 5;
		npcSpawner.levelRoot = level;
		npcSpawner.NPCPrefabs = new GameObject[] { npcPrefab };

		// The three spots lie at x = -5 and z = 0, 5 and 10.
		for (int i = 0; i < 3; i++)
			Make("worm spot " + i, -5, i * 5).tag = "worm_spawnPoint";
		WormSpawner wormSpawner = (WormSpawner)new GameObject("Worm spawner").AddComponent(typeof(WormSpawner));
		wormSpawner.wormPrefab = wormPrefab;
		wormSpawner.levelRoot = level;

		// Constructing a skin adds it to the scene's object list, where FindObjectOfType can reach
		// it.
		new GUISkin();
		GameObject notices = new GameObject("Notices");
		AudioSource audioSource = (AudioSource)notices.AddComponent(typeof(AudioSource));
		NoticeManager manager = (NoticeManager)notices.AddComponent(typeof(NoticeManager));
		// AddComponent has already run the manager's Awake and OnEnable, so the audio source is
		// assigned only after them.
		manager.audioSource = audioSource;

		// Gizmos are drawn once, before any frame runs.
		foreach (NPC_Path path in Object.FindObjectsOfType(typeof(NPC_Path)))
			path.OnDrawGizmos();

		UPMessenger.AddListener("upmhelper_postednotice", new Program(), "OnPostedNotice");
		// Start is sent once to each behaviour, just before its first message; the set also
		// catches behaviours spawned partway through the loop.
		HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		for (int frame = 0; frame < 48; frame++) {
			Console.WriteLine("-- frame {0}", frame);
			if (frame == 0) {
				NoticeManager.GetInstance().postNotice("Welcome", "Find the worms before dark").SetSoundEffect(new AudioClip { name = "chime" });
				Post(new PeekingNoticeItem(), "Peek", NoticeAppearanceLocation.TopRight);
				Post(new ScrollingNoticeItem(), "Scroll", NoticeAppearanceLocation.BottomLeft);
			}
			if (frame == 4) {
				Hashtable contents = new Hashtable();
				contents["Title"] = "Messenger";
				contents["Message"] = "Posted through UPMessenger";
				// The contents are strings, including the duration and the position name.
				contents["Duration"] = "10";
				contents["Position"] = "CenterLeft";
				UPMessenger.Broadcast("display_notice", contents);
			}
			// Frame 12 is three seconds in; this expires whichever notice was last announced on
			// "upmhelper_postednotice" by then.
			if (frame == 12) UPMessenger.Broadcast("expire_notice", posted);
			if (frame == 14) UPMessenger.Broadcast("blank_notice");

			// The scene is queried again for each message, so an object spawned in one pass gets
			// Start and the message in the next.
			foreach (string message in new string[] { "FixedUpdate", "Update", "LateUpdate", "OnGUI" }) {
				foreach (MonoBehaviour behaviour in Object.FindObjectsOfType(typeof(MonoBehaviour))) {
					if (started.Add(behaviour)) behaviour.Send("Start");
					behaviour.Send(message);
				}
				// NPC targets are compared right after the FixedUpdate pass.
				if (message == "FixedUpdate" && npcs != null) ReportNPCs();
			}

			if (frame == 0) {
				npcs = (NPCScript[])Object.FindObjectsOfType(typeof(NPCScript));
				targets = new GameObject[npcs.Length];
				for (int i = 0; i < npcs.Length; i++)
					Console.WriteLine("NPC {0} stands at {1}", i, npcs[i].transform.position);
				foreach (WormScript worm in Object.FindObjectsOfType(typeof(WormScript)))
					Console.WriteLine("Worm stands at {0}", worm.transform.position);
			}
		}

		AchievementProgressStorageUserPrefs storage = (AchievementProgressStorageUserPrefs)new GameObject("Achievements").AddComponent(typeof(AchievementProgressStorageUserPrefs));
		storage.SaveUnlockedAchievement(new Achievement { achievementID = "FirstWorm", goal = 1 });
		storage.SaveAchievementProgress(new Achievement { achievementID = "Wanderer", goal = 5, progress = 3 });
		// Restored once while both achievements are saved, then again after Wanderer's progress is
		// deleted.
		RestoreAchievements(storage);
		storage.DeleteAchievementProgress(new Achievement { achievementID = "Wanderer" });
		RestoreAchievements(storage);

		// Sent to every behaviour still in the scene, as the engine does when the game closes.
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType(typeof(MonoBehaviour)))
			behaviour.Send("OnApplicationQuit");
	}

	/// <summary>
	/// Places a new scene object on the ground plane (y = 0).
	/// </summary>
	static GameObject Make(string name, float x, float z) {
		GameObject made = new GameObject(name);
		made.transform.position = new Vector3(x, 0, z);
		return made;
	}

	static void Post(NoticeItem item, string title, NoticeAppearanceLocation location) {
		item.SetTitle(title);
		item.SetMessage(title + " slides in and out");
		item.SetDisplayLocation(location);
		// Two seconds, that is 8 frames at 0.25 s each.
		item.SetDisplayDuration(2);
		item.post();
	}

	/// <summary>
	/// Public and taking one parameter, so UPMessenger's Broadcast passes it the notice.
	/// </summary>
	public void OnPostedNotice(System.Object notice) {
		posted = notice as NoticeItem;
		Console.WriteLine("upmhelper_postednotice: \"{0}\" at {1} for {2} s", posted.GetTitle(), posted.GetDisplayLocation(), posted.GetDisplayDuration());
	}

	/// <summary>
	/// Prints only when an NPC's currentTarget has changed since the last call.
	/// </summary>
	static void ReportNPCs() {
		for (int i = 0; i < npcs.Length; i++) {
			NPCScript npc = npcs[i];
			if (npc.currentTarget == targets[i]) continue;
			// A target index back at 0 after an earlier target means the NPC has finished its path
			// and been placed again at a spawn point.
			if (targets[i] != null && npc.currentTargetIndex == 0) {
				MaterialSelector selector = (MaterialSelector)npc.GetComponentInChildren(typeof(MaterialSelector));
				// The MaterialSelector sits on the child "NPC", so its renderer is that child's
				// Renderer.
				Console.WriteLine("NPC {0} respawns at {1} with material {2}", i, npc.transform.position, selector.renderer.material.name);
			}
			Console.WriteLine("NPC {0} heads for {1}", i, npc.currentTarget.name);
			targets[i] = npc.currentTarget;
		}
	}

	static void RestoreAchievements(AchievementProgressStorageUserPrefs storage) {
		// Fresh achievements with progress 0 and earned false, so every printed value comes from
		// ConfigureLoadedAchievements.
		ArrayList loaded = new ArrayList { new Achievement { achievementID = "FirstWorm", goal = 1 }, new Achievement { achievementID = "Wanderer", goal = 5 } };
		storage.ConfigureLoadedAchievements(loaded);
		foreach (Achievement achievement in loaded)
			Console.WriteLine("{0}: earned {1}, progress {2}", achievement.GetAchievementID(), achievement.earned, achievement.GetProgress());
	}
}
