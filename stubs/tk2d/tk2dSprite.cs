// Stands in for 2D Toolkit's tk2dSprite: a sprite from a sprite collection, drawn by the mesh
// renderer beside it. Building the sprite's mesh is drawing and left out; the renderer gets the
// sprite's material.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class tk2dSprite : tk2dBaseSprite
{
	protected void Awake()
	{
		if (collection != null)
		{
			if (_spriteId < 0 || _spriteId >= collection.spriteDefinitions.Length)
			{
				_spriteId = 0;
			}
			UpdateMaterial();
		}
	}
}
