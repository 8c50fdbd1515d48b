// Stands in for 2D Toolkit's tk2dRuntime.TileMap.SpriteChunk (one chunk's tile sprite ids, its
// object and mesh) and Layer (a tile map layer: a grid of sprite chunks).
using System;
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class SpriteChunk
	{
		/// <summary>
		/// Sprite id per tile, row by row (index y * width + x); an id outside the collection is
		/// an empty tile. Empty array: the chunk has no tiles.
		/// </summary>
		public int[] spriteIds = new int[0];
		/// <summary>The chunk's object, with the MeshFilter and renderer that show it.</summary>
		public GameObject gameObject;
		public Mesh mesh;

		public bool Dirty { get; set; }

		public bool IsEmpty
		{
			get { return spriteIds.Length == 0; }
		}
	}

	[Serializable]
	public class Layer
	{
		public int hash;
		public int numColumns;
		public int numRows;
		/// <summary>Tiles per chunk across and up.</summary>
		public int divX;
		public int divY;

		private SpriteChunk[] chunks;

		/// <summary>
		/// A layer of width by height tiles in chunks of divX by divY tiles, all chunks empty.
		/// </summary>
		public Layer(int hash, int width, int height, int divX, int divY)
		{
			this.hash = hash;
			this.divX = divX;
			this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			chunks = new SpriteChunk[numColumns * numRows];
			for (int i = 0; i < chunks.Length; ++i)
			{
				chunks[i] = new SpriteChunk();
			}
		}

		public bool IsEmpty
		{
			get { return chunks.Length == 0; }
		}

		public SpriteChunk GetChunk(int x, int y)
		{
			return chunks[y * numColumns + x];
		}
	}
}
