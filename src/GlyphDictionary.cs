/// <summary>
/// A dictionary of <see cref="TGlyph"/> keyed by character code. This type is serializable.
/// </summary>
[System.Serializable]
public class GlyphDictionary : SerializedDictionary<int, TGlyph> {}	
