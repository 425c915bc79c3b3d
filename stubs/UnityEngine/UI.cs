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
		public int fontSize { get; set; } = 14;
	}
	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}
	public class Button : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}
	public class Slider : MonoBehaviour
	{
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public float value { get; set; }
	}
}
