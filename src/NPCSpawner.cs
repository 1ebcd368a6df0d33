/*
 * Picks a random number of distinct tagged spawn points and puts one random NPC prefab on each,
 * parented under levelRoot. Each NPC is given its spawn point's path when that path has more than
 * one node.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NPCSpawner : MonoBehaviour {
	
	private GameObject[] allNPCSpawnPoints;
	private GameObject[] activeNPCSpawnPoints;
	
	public int MinLvlNCPs = 5;
	public int MaxLvlNCPs = 10;
	
	private NPC_Path pathS;
	private NPCScript npcS;
	
	public Transform levelRoot;
	public GameObject[] NPCPrefabs;
	
	public virtual void Start () 
	{
		allNPCSpawnPoints = GameObject.FindGameObjectsWithTag ("npc_spawnPoint");
		SpawnNPCs();
	}
	
	public virtual void Update () 
	{
	}
	
	public virtual void SpawnNPCs()
	{
		// The integer Random.Range excludes the maximum, so the defaults 5 and 10 give 5 to 9
		// NPCs.
		int nNPCs = Random.Range(MinLvlNCPs,MaxLvlNCPs);
		List<int> availableNPCSpawns = new List<int>();
		activeNPCSpawnPoints = new GameObject[nNPCs];
		
		for(int i = 0;i < allNPCSpawnPoints.Length;i++)
		{
			availableNPCSpawns.Add(i);
		}

		//Chose spawn points
		for(int x = 0;x<nNPCs;x++)
		{
			// Drawing an index from the remaining indices and removing it means no point is chosen
			// twice; nNPCs must not exceed the spawn point count, or the list runs empty.
			int pos = Random.Range(0,availableNPCSpawns.Count);
			int val=availableNPCSpawns[pos];
			GameObject sPoint=allNPCSpawnPoints[val];
			activeNPCSpawnPoints[x]=sPoint;
			availableNPCSpawns.RemoveAt(pos);
		}
		
		//Spawn NCPs on spawn points
		foreach(GameObject sp in activeNPCSpawnPoints)
		{
			GameObject npcObject=(GameObject)GameObject.Instantiate(this.NPCPrefabs[Random.Range(0, NPCPrefabs.Length)], sp.transform.position, sp.transform.rotation);
			npcObject.transform.parent = this.levelRoot.transform;
			//Assign Ths NPCS's paths
			pathS = sp.GetComponent(typeof(NPC_Path)) as NPC_Path;
			npcS=npcObject.GetComponent(typeof(NPCScript)) as NPCScript;
			//If both components was found
			if (pathS && npcS)			
				if (pathS.PathNodes.Length > 1)
					npcS.NpcPath = pathS.PathNodes;
		}
	}
}
