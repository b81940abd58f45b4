/*
 * Represents one light globe whose material colour shows its state: grey when off and the
 * configured colour when on. Awake builds that colour from the red, green, blue and alpha fields
 * and starts the light off. SwitchLight picks the colour from a state value.
 */
using System;
using UnityEngine;

[Serializable]
public class TSS_Globe : MonoBehaviour {
	public int lightState; 
	public Color lightColour; //Colour of the light.
	public float red;
	public float green;
	public float blue;
	public float alpha;
	
	/// <summary>
	/// These defaults make a globe light white unless the fields are set otherwise.
	/// </summary>
	public TSS_Globe ()
	{
		 red = 1f;
		 green = 1f;
		 blue = 1f;
		 alpha = 1f;	
	}
	
	// Use this for initialization
	public void Awake () 
	{
    		lightState = TSS_GLB.LIGHT_OFF;
    		renderer.material.color = new Color(0.5f,0.5f,0.5f,1);
    		lightColour = new Color(red,green,blue,alpha);	    	
	}
	
	public void SwitchLight (int currentLightState) 
	{
		// A state that is neither off nor on leaves the colour unchanged.
		if (currentLightState == TSS_GLB.LIGHT_OFF)
		{
		    		renderer.material.color = new Color(0.5f,0.5f,0.5f,1);	
		}
		else if (currentLightState == TSS_GLB.LIGHT_ON)
		{
		    		renderer.material.color = lightColour;
		}
	}
}
