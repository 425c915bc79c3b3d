// Stand-in for Typogenic's TypogenicText (text renderer): keeps the text, its size and its colour as
// set, and draws nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class TypogenicText : MonoBehaviour
{
	public string Text = "";
	public float Size = 16f;
	public Color ColorTopLeft = Color.white;

	public void Set(string text)
	{
		Text = text;
	}

	public void setColor(Color color)
	{
		ColorTopLeft = color;
	}
}
