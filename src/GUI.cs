/*
 * Defines text alignment options with explicit values 0 to 2, and fill modes.
 */
using UnityEngine;

public enum TTextAlignment { Left = 0, Center = 1, Right = 2 };
public enum TFillMode { SingleColor, VerticalGradient, HorizontalGradient, QuadGradient, ProjectedTexture, StretchedTexture };
