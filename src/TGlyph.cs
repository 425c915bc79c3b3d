/*
 * Holds one glyph's atlas rectangle, offsets and advance, plus optional kerning keyed by the
 * preceding character's code.
 */
using System;
using UnityEngine;

/// <summary>
/// Represents a single character Glyph, which is the visual shape of the character. This contains all data needed 
/// to move the glyph properly, create a new glyph with accurate information.
/// </summary>
[Serializable]
public class TGlyph {
	
	/// <summary>
	/// The rectangle of this glyph on the atlas.
	/// </summary>
	public Rect rect;
	/// <summary>
	/// The amount of space to leave on the left to render this glyph, relative to the origin of this glyph.
	/// </summary>
	public float xOffset;
	/// <summary>
	/// The amount of space to leave above this glyph to render it, relative to the origin of this glyph.
	/// </summary>
	public float yOffset;
	/// <summary>
	/// The amount of space to move forward before rendering another glyph.
	/// </summary>
	public float xAdvance;
	/// <summary>
	/// The kerning values of this Glyph.
	/// </summary>
	public KerningDictionary kerning;

	
	/// <summary>
	/// kerning is left unset here, so GetKerning returns 0 until a dictionary is assigned.
	/// </summary>
	public TGlyph(Rect rect, float xOffset, float yOffset, float xAdvance) {
		this.rect = rect;
		this.xOffset = xOffset;
		this.yOffset = yOffset;
		this.xAdvance = xAdvance;
	}

	/// <summary>
	/// Returns 0 when there is no kerning dictionary or no entry for previousChar, because
	/// TryGetValue writes default(float) on a miss. A lookup on mismatched lists also empties this
	/// glyph's kerning.
	/// </summary>
	public float GetKerning(int previousChar) {
		float value = 0f;
		if (this.kerning == null) {
			return value;
		}
		this.kerning.TryGetValue(previousChar, out value);
		return value;
	}
}
