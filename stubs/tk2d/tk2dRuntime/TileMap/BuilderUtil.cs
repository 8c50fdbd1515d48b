// Stands in for 2D Toolkit's tk2dRuntime.TileMap.BuilderUtil: the order in which a tile map's
// tiles are laid into a chunk's mesh.
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	public static class BuilderUtil
	{
		/// <summary>
		/// Loop bounds over a w by h chunk that start at the sort method's corner: x runs from x0
		/// while x != x1 in steps of dx, y likewise. BottomLeft gives x 0..w-1 and y 0..h-1;
		/// TopRight gives x w-1..0 and y h-1..0.
		/// </summary>
		public static void GetLoopOrder(tk2dTileMapData.SortMethod sortMethod, int w, int h, out int x0, out int x1, out int dx, out int y0, out int y1, out int dy)
		{
			switch (sortMethod)
			{
				case tk2dTileMapData.SortMethod.BottomLeft:
					x0 = 0; x1 = w; dx = 1;
					y0 = 0; y1 = h; dy = 1;
					break;
				case tk2dTileMapData.SortMethod.BottomRight:
					x0 = w - 1; x1 = -1; dx = -1;
					y0 = 0; y1 = h; dy = 1;
					break;
				case tk2dTileMapData.SortMethod.TopLeft:
					x0 = 0; x1 = w; dx = 1;
					y0 = h - 1; y1 = -1; dy = -1;
					break;
				case tk2dTileMapData.SortMethod.TopRight:
					x0 = w - 1; x1 = -1; dx = -1;
					y0 = h - 1; y1 = -1; dy = -1;
					break;
				default:
					Debug.LogError("Unhandled sort method");
					goto case tk2dTileMapData.SortMethod.BottomLeft;
			}
		}
	}
}
