/*
 * Each frame, turns this object to face the current camera position reported by
 * TSS_Camera_Control.
 */
using UnityEngine;

using UnityScript.Lang;

[System.Serializable]
public class TSS_Rotate_Object_To_Cam : MonoBehaviour
{
	private Transform currentCamPos;
	private Transform targetPosition;
	private GameObject cameraControl;

	public virtual void Start ()
	{
		cameraControl = GameObject.Find ("TSS_Camera_Control");
	}

	public virtual void Update ()
	{
		currentCamPos = ((TSS_Camera_Control)cameraControl.GetComponent (typeof(TSS_Camera_Control))).GetCurrentCamPos ();
		Vector3 tempTargetVectTwo;
		tempTargetVectTwo.x = currentCamPos.position.x;
		// Using this object's own height keeps the look target level, so it turns only around the
		// vertical axis and never tilts.
		tempTargetVectTwo.y = this.transform.position.y;
		tempTargetVectTwo.z = currentCamPos.position.z;
		this.transform.LookAt (tempTargetVectTwo);
	}
}
