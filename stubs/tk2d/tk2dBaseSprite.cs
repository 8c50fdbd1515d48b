// Stands in for 2D Toolkit's tk2dBaseSprite: the part every tk2d sprite shares. It keeps the
// sprite's collection, sprite id, colour and scale; its bounds come from the current sprite
// definition, scaled by the sprite's scale. The colour is the sprite's vertex colour, as in
// 2D Toolkit: it does not touch the renderer's material.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;

	[SerializeField]
	protected Color _color = Color.white;
	[SerializeField]
	protected Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);
	[SerializeField]
	protected int _spriteId = 0;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>
	/// The shown sprite's index in the collection; a new id is clamped to the collection's range.
	/// </summary>
	public int spriteId
	{
		get { return _spriteId; }
		set
		{
			if (value != _spriteId)
			{
				value = (value < 0) ? 0 : value;
				value = (value >= collection.spriteDefinitions.Length) ? (collection.spriteDefinitions.Length - 1) : value;
				_spriteId = value;
				UpdateMaterial();
			}
		}
	}

	public int GetSpriteIdByName(string name)
	{
		return collection.GetSpriteIdByName(name);
	}

	/// <summary>
	/// Local bounds of the current sprite definition, scaled by the sprite's scale.
	/// </summary>
	public Bounds GetBounds()
	{
		tk2dSpriteDefinition sprite = collection.spriteDefinitions[_spriteId];
		Vector3 center = new Vector3(sprite.boundsData[0].x * _scale.x, sprite.boundsData[0].y * _scale.y, sprite.boundsData[0].z * _scale.z);
		Vector3 size = new Vector3(Mathf.Abs(sprite.boundsData[1].x * _scale.x), Mathf.Abs(sprite.boundsData[1].y * _scale.y), Mathf.Abs(sprite.boundsData[1].z * _scale.z));
		return new Bounds(center, size);
	}

	/// <summary>
	/// Shows sprite newSpriteId of newCollection, as an animation frame does.
	/// </summary>
	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		if (collection != newCollection)
		{
			collection = newCollection;
			_spriteId = -1;
		}
		spriteId = newSpriteId;
	}

	/// <summary>
	/// Gives the renderer the material of the current sprite definition. A placeholder
	/// definition without a material leaves the renderer's material as it is.
	/// </summary>
	protected void UpdateMaterial()
	{
		Material material = collection.spriteDefinitions[_spriteId].material;
		if (material != null && renderer.sharedMaterial != material)
		{
			renderer.sharedMaterial = material;
		}
	}
}
