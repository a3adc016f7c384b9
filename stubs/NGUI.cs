// Stand-in for NGUI, the menus' UI kit: the label, sprite and helper members that the game uses.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public static class NGUITools
{
	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max) => Random.Range(min, max + 1);
}
