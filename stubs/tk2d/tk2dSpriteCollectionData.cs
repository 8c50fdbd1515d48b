// Stands in for 2D Toolkit's tk2dSpriteCollectionData and tk2dSpriteDefinition: a sprite
// collection's definitions (name, bounds, geometry, material) and its materials. Placeholder
// collections hold definitions without pixels: names and bounds set by the scene builders.
using System;
using UnityEngine;

/// <summary>
/// One sprite of a collection. boundsData and untrimmedBoundsData hold the centre [0] and the
/// size [1] in the sprite's local space; positions, uvs and indices are its geometry.
/// </summary>
[Serializable]
public class tk2dSpriteDefinition
{
	public string name;

	public Vector3[] boundsData = new Vector3[2];
	public Vector3[] untrimmedBoundsData = new Vector3[2];

	public Vector3[] positions = new Vector3[0];
	public Vector2[] uvs = new Vector2[0];
	public int[] indices = new int[0];

	public Material material;
	public int materialId;
}

/// <summary>
/// A sprite collection: its sprite definitions and the materials they use.
/// </summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material[] materials = new Material[0];

	/// <summary>1 / the orthographic size the collection was made for.</summary>
	public float invOrthoSize = 1.0f;

	/// <summary>
	/// Index of the first definition with this name, or 0 (the first sprite) when none has it.
	/// </summary>
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; ++i)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
			{
				return i;
			}
		}
		return 0;
	}
}
