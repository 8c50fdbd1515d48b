// Stands in for 2D Toolkit's tk2dRuntime.TileMap.LayerInfo: a tile map layer's settings.
using System;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class LayerInfo
	{
		/// <summary>Whether the layer's tiles take the colour channel's colours.</summary>
		public bool useColor = true;
	}
}
