// Stand-in for the Unity engine: the UI components the scripts name.
namespace UnityEngine.UI
{
	public class Image : Behaviour { public Sprite sprite; }
	public class Button : Behaviour { }
}
