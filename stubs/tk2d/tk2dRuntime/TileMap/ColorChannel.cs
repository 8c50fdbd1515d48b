// Stands in for 2D Toolkit's tk2dRuntime.TileMap.ColorChunk (one chunk's tile-corner colours)
// and ColorChannel (a tile map's colours: a grid of colour chunks over the layers' chunks).
using System;
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class ColorChunk
	{
		/// <summary>
		/// Colour per tile corner, row by row: (divX + 1) * (divY + 1) entries. Empty array: no
		/// colours.
		/// </summary>
		public Color32[] colors = new Color32[0];

		public bool Dirty { get; set; }
	}

	[Serializable]
	public class ColorChannel
	{
		/// <summary>The colour of tiles without colour data.</summary>
		public Color clearColor = Color.white;
		/// <summary>Chunks row by row; an empty array until colours are set.</summary>
		public ColorChunk[] chunks = new ColorChunk[0];
		public int numColumns;
		public int numRows;

		/// <summary>
		/// A channel over width by height tiles in chunks of divX by divY tiles, without colours.
		/// </summary>
		public ColorChannel(int width, int height, int divX, int divY)
		{
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
		}

		public bool IsEmpty
		{
			get { return chunks.Length == 0; }
		}

		/// <summary>The chunk at column x, row y, or null while the channel is empty.</summary>
		public ColorChunk GetChunk(int x, int y)
		{
			if (chunks.Length == 0)
			{
				return null;
			}
			return chunks[y * numColumns + x];
		}
	}
}
