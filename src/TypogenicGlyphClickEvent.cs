/*
 * Defines the data passed along when a character of a TypogenicText is clicked: the sending text,
 * the click point and the character's index.
 */
using UnityEngine;

/// <summary>
/// Event raised when a character is clicked on a <see cref="TypogenicText"/>.
/// </summary>
public struct TypogenicGlyphClickEvent {

	/// <summary>
	/// The <see cref="TypogenicText"/> source that sent this event.
	/// </summary>
	public TypogenicText source;
	/// <summary>
	/// The point that was clicked.
	/// </summary>
	public Vector3 point;
	/// <summary>
	/// The index of the character that was clicked.
	/// </summary>
	public int index;

	/// <param name="clickSource">The source (typogenic text) that raised this event.</param>
	/// <param name="clickPoint">The exact point clicked.</param>
	/// <param name="clickIndex">The index of the character that was clicked.</param>
	public TypogenicGlyphClickEvent(TypogenicText clickSource, Vector3 clickPoint, int clickIndex) {
		// As a struct, the event is copied by value, so each receiver gets its own copy of these
		// three fields.
		this.source = clickSource;
		this.point = clickPoint;
		this.index = clickIndex;
	}
}
