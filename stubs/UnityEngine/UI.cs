// Part of the stand-in for the Unity engine: the UnityEngine.UI widgets the game names. They keep what is set and draw nothing.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}
	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}
	public class Image : Graphic { }
	public class Button : MonoBehaviour { }
	public class Slider : MonoBehaviour { }
}
