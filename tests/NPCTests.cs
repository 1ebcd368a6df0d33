/*
 * Drives the NPC and worm scripts by hand in a scene built for each test. The NPC prefab is kept
 * out of the scene the way an asset would be. The tests cover how the spawner places NPCs and
 * picks their paths, how an NPC walks its path, then respawns at a spawn point with that point's
 * path and a reselected material. They also cover what a path draws as gizmos and where worms
 * spawn and hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class NPCTests : SceneTest {
	/// <summary>
	/// The only material on offer, so the random selection can only pick this one and the test can
	/// check for it by reference.
	/// </summary>
	readonly Material material = new Material();

	// A tagged spawn point whose path has that many nodes.
	static NPC_Path SpawnPoint(float x, int nodes) {
		GameObject point = Make("spawn point", x, 0);
		point.tag = "npc_spawnPoint";
		NPC_Path path = (NPC_Path)point.AddComponent(typeof(NPC_Path));
		// Node n sits at (x + n, 0, 2 + n), so each point's nodes are easy to tell apart.
		path.PathNodes = Enumerable.Range(0, nodes).Select(n => Make("node " + n, x + n, 2 + n)).ToArray();
		return path;
	}

	// An asset, out of the scene: NPCScript on the root, and a child "NPC" with an Animation, a Renderer and a MaterialSelector.
	GameObject Prefab(GameObject[] path) {
		GameObject prefab = new GameObject("Villager");
		NPCScript script = (NPCScript)prefab.AddComponent(typeof(NPCScript));
		script.NpcPath = path;
		script.SpawnPoints = new GameObject[0];
		GameObject body = new GameObject("NPC");
		body.transform.parent = prefab.transform;
		body.AddComponent(typeof(Animation));
		body.AddComponent(typeof(Renderer));
		((MaterialSelector)body.AddComponent(typeof(MaterialSelector))).materials = new Material[] { material };
		// Both the root and the child are removed, because each GameObject joins the scene when it
		// is built.
		Object.scene.Remove(prefab);
		Object.scene.Remove(body);
		return prefab;
	}

	[Fact]
	public void SpawnerPlacesNPCsAtTheirOwnPointsAndHandsOnLongPaths() {
		GameObject[] prefabPath = { Make("a", 0, 1), Make("b", 1, 1) };
		// One point with a two-node path and one with a single node; the test expects an NPC at
		// each point, the first taking the point's path and the second keeping the prefab's.
		NPC_Path walked = SpawnPoint(0, 2), tooShort = SpawnPoint(10, 1);
		Transform level = new GameObject("Level").transform;
		NPCSpawner spawner = (NPCSpawner)new GameObject("Spawner").AddComponent(typeof(NPCSpawner));
		spawner.MinLvlNCPs = 2;
		spawner.MaxLvlNCPs = 3;
		spawner.levelRoot = level;
		spawner.NPCPrefabs = new GameObject[] { Prefab(prefabPath) };

		spawner.Start();

		NPCScript[] npcs = (NPCScript[])Object.FindObjectsOfType(typeof(NPCScript));
		Assert.Equal(2, npcs.Length);
		Assert.All(npcs, npc => Assert.Same(level, npc.transform.parent));
		// Each NPC is identified by standing exactly on its spawn point.
		Assert.Same(walked.PathNodes, npcs.Single(npc => npc.transform.position.Equals(walked.transform.position)).NpcPath);
		Assert.Same(prefabPath, npcs.Single(npc => npc.transform.position.Equals(tooShort.transform.position)).NpcPath);
	}

	[Fact]
	public void NPCWalksItsPathThenRespawnsWithThePointsPathAndANewMaterial() {
		GameObject[] path = { Make("a", 0, 1), Make("b", 1, 1) };
		NPC_Path point = SpawnPoint(10, 2);
		// Instantiate already ran Awake and OnEnable on the copy, so only Start is called by hand.
		GameObject made = (GameObject)Object.Instantiate(Prefab(path), Vector3.zero, Quaternion.identity);
		NPCScript npc = (NPCScript)made.GetComponent(typeof(NPCScript));
		npc.Start();

		List<GameObject> targets = new List<GameObject>();
		// Records each new currentTarget and stops after 40 frames or once three targets have been
		// seen, whichever comes first.
		for (int frame = 0; frame < 40 && targets.Count < 3; frame++) {
			npc.LateUpdate();
			npc.FixedUpdate();
			if (npc.currentTarget != targets.LastOrDefault()) targets.Add(npc.currentTarget);
		}

		// The prefab path's two nodes in order, then the spawn point's first node, which shows the
		// NPC moved over to that point's path.
		Assert.Equal(new[] { path[0], path[1], point.PathNodes[0] }, targets);
		Assert.Equal(point.transform.position, npc.transform.position);
		Assert.Same(point.PathNodes, npc.NpcPath);
		// The reselected material is checked on the child "NPC", where the MaterialSelector and
		// Renderer live.
		Assert.Same(material, made.transform.FindChild("NPC").renderer.material);
	}

	[Fact]
	public void PathDrawsItselfItsNodesAndTheLinesBetweenThem() {
		// Three nodes give the point's sphere, one sphere per node and two lines between
		// neighbouring nodes, with no line from the point to its first node.
		SpawnPoint(0, 3).OnDrawGizmos();

		Assert.Equal(new[] {
			"Gizmos sphere at (0.0, 0.0, 0.0) radius 0.5",
			"Gizmos sphere at (0.0, 0.0, 2.0) radius 0.5",
			"Gizmos sphere at (1.0, 0.0, 3.0) radius 0.5",
			"Gizmos sphere at (2.0, 0.0, 4.0) radius 0.5",
			"Gizmos line from (0.0, 0.0, 2.0) to (1.0, 0.0, 3.0)",
			"Gizmos line from (1.0, 0.0, 3.0) to (2.0, 0.0, 4.0)",
		}, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void WormsSpawnUnderTheLevelAndHideAtASpot() {
		GameObject prefab = new GameObject("Worm");
		prefab.AddComponent(typeof(WormScript));
		prefab.AddComponent(typeof(Animation));
		Object.scene.Remove(prefab);
		Transform level = new GameObject("Level").transform;
		WormSpawner spawner = (WormSpawner)new GameObject("Spawner").AddComponent(typeof(WormSpawner));
		spawner.wormPrefab = prefab;
		spawner.minWorms = 2;
		spawner.maxWorms = 3;
		spawner.levelRoot = level;

		spawner.Start();

		WormScript[] worms = (WormScript[])Object.FindObjectsOfType(typeof(WormScript));
		Assert.Equal(2, worms.Length);
		worms[0].Start(); // no spot is tagged yet
		// With no tagged spot the worm stays where it was made.
		Assert.Equal(Vector3.zero, worms[0].transform.position);
		GameObject[] spots = { Make("spot 0", 3, 0), Make("spot 1", 6, 0) };
		foreach (GameObject spot in spots) spot.tag = "worm_spawnPoint";
		worms[1].Start();
		// Once spots exist, Start moves the worm onto one of them.
		Assert.Contains(worms[1].transform.position, spots.Select(spot => spot.transform.position));
		Assert.All(worms, worm => Assert.Same(level, worm.transform.parent));
		// Each worm's idle animation state is expected at half speed.
		Assert.All(worms, worm => Assert.Equal(0.5f, worm.animation["idle"].speed));
	}
}
