// Stand-in for the NGUI widget library, not NGUI itself: only the widget members that the game's
// scripts call, as components of the engine stand-in. The host reads them to print the screen.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UIButtonScale : MonoBehaviour
{
	public Vector3 hover;
	public Vector3 pressed;
}

public class UISlider : MonoBehaviour
{
	public float value;
}
