/*
 * Moves the worm to a random tagged worm spawn point at start, when any exist, and slows its idle
 * animation to half speed.
 */
using UnityEngine;

[System.Serializable]
public class WormScript : MonoBehaviour {
	public float rotationAmount = 1.0f;
	
	private GameObject[] wormPoints;
	
	private Transform hidingSpot;
	
	public virtual void Start () 
	{
		wormPoints = GameObject.FindGameObjectsWithTag ("worm_spawnPoint");
				
		if(wormPoints.Length > 0)
		GoHide();
		
		animation["idle"].speed = 0.5f;
	}
	
		
	public virtual void GoHide()
	{		
		this.hidingSpot = wormPoints[Random.Range(0, wormPoints.Length)].transform;
		
		this.transform.position = this.hidingSpot.position;
	}
}
