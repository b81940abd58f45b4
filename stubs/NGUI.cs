// Stand-in for NGUI: only the members the game calls.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIButton : MonoBehaviour
{
	// a disabled button takes no click
	public bool isEnabled = true;
	internal bool hovered;

	public void OnHover(bool isOver) { hovered = isOver; }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
