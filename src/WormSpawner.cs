/*
 * Creates a random number of worm prefabs at the origin under levelRoot; the integer Random.Range
 * excludes maxWorms, so the defaults give 3 to 9.
 */
using UnityEngine;

[System.Serializable]
public class WormSpawner : MonoBehaviour {
	public GameObject wormPrefab;
	
	public int minWorms = 3, maxWorms = 10;
	
	public Transform levelRoot;
	
	public virtual void Start () 
	{
		int nWorms = Random.Range(this.minWorms,this.maxWorms);
		for(int w = 0; w < nWorms; w++)
			{
				GameObject worm = (GameObject)GameObject.Instantiate(this.wormPrefab, Vector3.zero, Quaternion.identity);
				worm.transform.parent = this.levelRoot.transform;
			}
	}
}
