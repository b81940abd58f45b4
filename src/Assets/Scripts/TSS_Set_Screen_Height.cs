/*
 * Sets the UIRoot manual height from the screen's width-to-height ratio when the object wakes. The
 * ratio is rounded to one decimal and compared as text, with an unsupported ratio only printing a
 * message.
 */
using UnityEngine;
using System.Globalization;

using UnityScript.Lang;

[System.Serializable]
public class TSS_Set_Screen_Height : MonoBehaviour
{
	public int defaultScreenWidth = 1000;
	public int defaultScreenHeight = 625;

	public virtual void Awake ()
	{
		SetScreenHeight ();
	}

	public virtual void SetScreenHeight ()
	{
		UIRoot uiRoot = (UIRoot)gameObject.GetComponent (typeof(UIRoot));
		float ratio;
		ratio = UnityBuiltins.parseFloat (Screen.width) / UnityBuiltins.parseFloat (Screen.height);
		// Invariant culture keeps the decimal point a dot; for example, 1920×1080 gives "1.8" and
		// 1024×768 gives "1.3".
		string stringRatio = ratio.ToString ("f1", CultureInfo.InvariantCulture);
		if (stringRatio == "1.3" || stringRatio == "1.4") {
			uiRoot.manualHeight = 720;
		} else if (stringRatio == "1.5") {
			uiRoot.manualHeight = 640;
		} else if (stringRatio == "1.6" || stringRatio == "1.7" || stringRatio == "1.8" || stringRatio == "1.9") {
			uiRoot.manualHeight = defaultScreenHeight;
		} else {
			print ("Ratio not supported");
		}
	}

}
