using UnityEngine;

/// <summary>
/// Puts the particle system's renderer on sorting layer LayerName with order SortingOrder when
/// UpdateSortingLayer is called.
/// </summary>
public class ParticleSystemSortingLayerScript : MonoBehaviour {

	public string LayerName;
	public int SortingOrder;

	public void UpdateSortingLayer()
	{
		renderer.sortingLayerName = LayerName;
		renderer.sortingOrder = SortingOrder;
	}
}
