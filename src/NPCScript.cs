/*
 * Walks an NPC along an ordered chain of node objects. On the first LateUpdate with at least two
 * nodes it aims at node 0; after that it moves forward one unit per second, and FixedUpdate
 * switches to the next node once within 0.25 units. After the last node it jumps to a random
 * tagged spawn point, takes that point's path if it has more than one node, picks a new material,
 * and starts again at node 0.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class NPCScript : MonoBehaviour {
	public string anim = "walk";

	public GameObject[] NpcPath;
	public GameObject[] SpawnPoints;
	
	public GameObject currentTarget; 
	/// <summary>
	/// Stays -1 until StartAI sets it to 0.
	/// </summary>
	public int currentTargetIndex = -1;
	
	public bool hasStartedAI = false;
	public bool isTraveling = false;
	public Vector3 moveDir = Vector3.zero;
	GameObject npc;
	
	
	public virtual void Start () 
	{
		npc = transform.FindChild("NPC").gameObject;
		npc.animation.wrapMode = WrapMode.Loop;
		npc.animation.Play(anim);
		SpawnPoints=GameObject.FindGameObjectsWithTag ("npc_spawnPoint");
	}
	
	
	public virtual void LateUpdate () 
	{
		if(!hasStartedAI)
			StartAI();
		else
		{
			// Moves along local forward, which the LookAt calls keep pointed at the current node.
			transform.Translate(Vector3.forward*Time.deltaTime);
		}
	}
	
	public virtual void FixedUpdate () 
	{
		
		if(currentTarget && hasStartedAI && Vector3.Distance(currentTarget.transform.position, transform.position) < .25f)
		{
			currentTargetIndex++;
			
			if(currentTargetIndex >= NpcPath.Length)
			{
				GameObject spawnPoint=SpawnPoints[Random.Range(0, SpawnPoints.Length)];
				NPC_Path spawnPath = spawnPoint.GetComponent(typeof(NPC_Path)) as NPC_Path;
				if (spawnPath)
					if (spawnPath.PathNodes.Length>1)
						NpcPath = spawnPath.PathNodes;
				transform.position=spawnPoint.transform.position;
				MaterialSelector mSelector = transform.GetComponentInChildren(typeof(MaterialSelector)) as MaterialSelector;
				mSelector.SelectNewMaterial();
				currentTargetIndex=0;
			}
			
			// If the spawn point has no usable path, the old path is reused from index 0.
			currentTarget = NpcPath[currentTargetIndex];
			
			transform.LookAt( currentTarget.transform );
		}
		
	}
	
	public virtual void StartAI()
	{
		if(NpcPath.Length > 1)
		{
			currentTargetIndex = 0;
			currentTarget = NpcPath[currentTargetIndex];
			
			transform.LookAt( currentTarget.transform );
			
			this.hasStartedAI = true;
		}
	}
}
