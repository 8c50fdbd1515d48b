// Stands in for 2D Toolkit's tk2dTileMapData: a tile map's settings (tile size, the order in
// which tiles are laid into the mesh, prefab tiles, layer settings). In 2D Toolkit it is a
// ScriptableObject asset; here an engine object, shared by reference as an asset is.
using UnityEngine;
using tk2dRuntime.TileMap;

public class tk2dTileMapData : Object
{
	/// <summary>The corner at which the mesh starts laying tiles.</summary>
	public enum SortMethod
	{
		BottomLeft,
		TopLeft,
		BottomRight,
		TopRight,
	}

	public Vector3 tileSize;
	public SortMethod sortMethod = SortMethod.BottomLeft;

	/// <summary>Per sprite id: the prefab placed instead of a tile with that sprite, or null.</summary>
	public GameObject[] tilePrefabs = new GameObject[0];

	private LayerInfo[] layers = new LayerInfo[0];

	public int NumLayers
	{
		get { return layers.Length; }
	}

	public LayerInfo[] Layers
	{
		get { return layers; }
		set { layers = value; }
	}
}
