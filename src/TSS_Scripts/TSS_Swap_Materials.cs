/*
 * Sets the renderer's material to rollOverMaterial while the mouse is over this object's collider,
 * and back to originalMaterial when it leaves.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Swap_Materials : MonoBehaviour {
	public Material originalMaterial;
	public Material rollOverMaterial;
	
	public virtual void  OnMouseEnter (){
	renderer.material = rollOverMaterial;
	}
	
	public virtual void  OnMouseExit (){
		renderer.material = originalMaterial;
	}
}
