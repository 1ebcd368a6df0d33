/*
 * Holds an ordered list of path nodes and, in the editor, draws spheres in gColor at its own
 * position and at each node, with lines joining consecutive nodes.
 */
using UnityEngine;

[System.Serializable]
public class NPC_Path : MonoBehaviour {
	
	public GameObject[] PathNodes;
	
	public float Radius = .5f;
	
	public Color gColor = Color.white;
	
	public virtual void Start () 
	{
		
	}
	
	public virtual void Update () 
	{
	}
	
	public virtual void OnDrawGizmos()
	{
		Gizmos.color = gColor;
		Gizmos.DrawSphere( this.transform.position, this.Radius );
	
		if(PathNodes.Length > 0)
		{
			//draw spheres at nodes
			foreach(GameObject pathNode in PathNodes )
				Gizmos.DrawSphere( pathNode.transform.position, this.Radius );
			
			for(int p = 0; p < PathNodes.Length - 1; p++)
				Gizmos.DrawLine( PathNodes[p].transform.position, PathNodes[p+1].transform.position);
		}
		
	}
}
