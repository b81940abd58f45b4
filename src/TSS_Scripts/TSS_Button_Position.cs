/*
 * Records the object's world X and Y position when StoreCurrentPos is called and hands them back
 * through the getters, which return 0 until the first store.
 */
using UnityEngine;

[System.Serializable]
public class TSS_Button_Position : MonoBehaviour {
	private float initialButtonX;
	private float initialButtonY;

	public virtual void  StoreCurrentPos (){
		initialButtonX = gameObject.transform.position.x;
		initialButtonY = gameObject.transform.position.y;
	}

	public virtual float  GetInitialX (){
		return initialButtonX;
	}

	public virtual float  GetInitialY (){
		return initialButtonY;
	}
}
