// Stands in for 2D Toolkit's tk2dTileMap: a grid of tiles from a sprite collection, in layers
// split into chunks of partitionSizeX by partitionSizeY tiles, with an optional colour channel.
// tk2dRuntime.TileMap.RenderMeshBuilder builds the chunks' meshes from it.
using UnityEngine;
using tk2dRuntime.TileMap;

public class tk2dTileMap : MonoBehaviour
{
	public tk2dTileMapData data;
	public tk2dSpriteCollectionData spriteCollection;

	public int partitionSizeX = 32;
	public int partitionSizeY = 32;

	/// <summary>Whether the built meshes are kept with the scene (they then get normals).</summary>
	public bool serializeRenderData;

	[SerializeField]
	private Layer[] layers;
	[SerializeField]
	private ColorChannel colorChannel;

	public Layer[] Layers
	{
		get { return layers; }
		set { layers = value; }
	}

	public ColorChannel ColorChannel
	{
		get { return colorChannel; }
		set { colorChannel = value; }
	}

	public Mesh GetOrCreateMesh()
	{
		return new Mesh();
	}

	/// <summary>
	/// Marks a rebuilt mesh as changed for the editor to save; nothing to do at run time.
	/// </summary>
	public void TouchMesh(Mesh mesh)
	{
	}
}
