/*
 * Puts a randomly chosen entry of materials on this object's Renderer, each entry equally likely.
 */
using UnityEngine;

[System.Serializable]
public class MaterialSelector : MonoBehaviour {
	public Material[] materials;
	
	public virtual void SelectNewMaterial()
	{
		renderer.material = materials[Random.Range(0, materials.Length)];
	}
}
