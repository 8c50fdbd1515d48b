/*
 * Builds a tile map by hand, with one layer and one 2x2 chunk of unit tiles, and has
 * RenderMeshBuilder.Build make the chunk's mesh, whose vertices, triangles and colours the tests
 * then check. A chunk's spriteIds hold one id per tile, x first, then y, and -1 marks an empty
 * tile. Sprite 1 is given a prefab and sprite 0 is not, which the prefab test relies on.
 * TileCentres turns each group of four vertices back into the centre of its tile.
 */
using System.Linq;
using tk2dRuntime.TileMap;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// RenderMeshBuilder lays a 2x2 chunk of unit tiles, each a quad sprite centred on its tile.
	/// </summary>
	public class TileMapTests
	{
		static tk2dTileMap Map(int[] spriteIds, bool withColors)
		{
			Fresh.Install();
			tk2dSpriteCollectionData collection = new GameObject("Tiles").AddComponent<tk2dSpriteCollectionData>();
			collection.materials = new Material[] { new Material("Tiles") };
			collection.spriteDefinitions = new tk2dSpriteDefinition[] { Quad(), Quad() };
			GameObject prefab = new GameObject("TreePrefab");

			tk2dTileMap map = new GameObject("TileMap").AddComponent<tk2dTileMap>();
			map.spriteCollection = collection;
			map.partitionSizeX = 2;
			map.partitionSizeY = 2;
			map.data = new tk2dTileMapData();
			map.data.tileSize = new Vector3(1f, 1f, 0f);
			map.data.Layers = new LayerInfo[] { new LayerInfo() };
			map.data.tilePrefabs = new GameObject[] { null, prefab };
			map.Layers = new Layer[] { new Layer(0, 2, 2, 2, 2) };
			SpriteChunk chunk = map.Layers[0].GetChunk(0, 0);
			chunk.spriteIds = spriteIds;
			chunk.gameObject = new GameObject("Chunk");
			chunk.gameObject.AddComponent<MeshFilter>();
			chunk.gameObject.AddComponent<MeshRenderer>();
			map.ColorChannel = new ColorChannel(2, 2, 2, 2);
			if (withColors)
			{
				ColorChunk colors = new ColorChunk();
				// Nine colours make the 3x3 grid of corners for 2x2 tiles; corner i has red i*20,
				// so corner 4 is 80 and corner 8 is 160.
				colors.colors = Enumerable.Range(0, 9).Select(i => new Color32((byte)(i * 20), 0, 0, 255)).ToArray();
				map.ColorChannel.chunks = new ColorChunk[] { colors };
			}
			return map;
		}

		static tk2dSpriteDefinition Quad()
		{
			tk2dSpriteDefinition quad = new tk2dSpriteDefinition();
			quad.positions = new Vector3[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
			quad.uvs = new Vector2[4];
			quad.indices = new int[] { 0, 1, 2, 2, 1, 3 };
			return quad;
		}

		static Mesh Built(tk2dTileMap map, bool editMode)
		{
			tk2dRuntime.TileMap.RenderMeshBuilder.Build(map, editMode, true);
			return map.Layers[0].GetChunk(0, 0).gameObject.GetComponent<MeshFilter>().sharedMesh;
		}

		static Vector3[] TileCentres(Mesh mesh)
		{
			Vector3[] v = mesh.vertices;
			// In Quad, vertex 0 is bottom-left and vertex 3 is top-right, so their midpoint is the
			// tile's centre; for tile (1,1) the corners (0.5,0.5) and (1.5,1.5) give (1,1).
			return Enumerable.Range(0, v.Length / 4).Select(t => (v[4 * t] + v[4 * t + 3]) * 0.5f).ToArray();
		}

		[Fact]
		public void AnEmptyTileAddsNothingAndTheOthersLieAtTheirTiles()
		{
			Mesh mesh = Built(Map(new int[] { 0, -1, 0, 0 }, false), false);

			// Tile 1, at x 1 and y 0, is empty, so only tiles (0,0), (0,1) and (1,1) remain, in
			// that order, and the quad's indices 0,1,2,2,1,3 shift by four for each kept tile.
			Assert.Equal(new[] { Vector3.zero, new Vector3(0f, 1f, 0f), new Vector3(1f, 1f, 0f) }, TileCentres(mesh));
			Assert.Equal(new[] { 0, 1, 2, 2, 1, 3, 4, 5, 6, 6, 5, 7, 8, 9, 10, 10, 9, 11 }, mesh.GetTriangles(0));
			Assert.All(mesh.colors, c => Assert.Equal(Color.white, c));
		}

		[Fact]
		public void TileCornersTakeTheColoursOfTheCornerGrid()
		{
			// Only the last tile, at (1,1), has a sprite, so all four vertices of the mesh belong
			// to it.
			Color[] colors = Built(Map(new int[] { -1, -1, -1, 0 }, true), false).colors;

			// Tile (1,1) reads corners 4, 5, 7 and 8 of the 3-wide grid.
			Assert.Equal((Color)new Color32(80, 0, 0, 255), colors[0]);
			Assert.Equal((Color)new Color32(100, 0, 0, 255), colors[1]);
			Assert.Equal((Color)new Color32(140, 0, 0, 255), colors[2]);
			Assert.Equal((Color)new Color32(160, 0, 0, 255), colors[3]);
		}

		[Fact]
		public void PrefabTilesAreLeftOutOfTheMeshOnlyOutsideEditMode()
		{
			// The tile using sprite 1 has a prefab: outside edit mode it is left out and three
			// quads remain, while in edit mode all four tiles get one.
			Assert.Equal(3, TileCentres(Built(Map(new int[] { 1, 0, 0, 0 }, false), false)).Length);
			Assert.Equal(4, TileCentres(Built(Map(new int[] { 1, 0, 0, 0 }, false), true)).Length);
		}
	}
}
