using UnityEngine;

/// <summary>
/// Lets animations and scripts drive the colour of the tk2d sprite on the same object through a
/// plain field: after each frame's updates a changed colour is passed on to the sprite. The sprite
/// keeps its own colour until the field first changes.
/// </summary>
public class tk2dPropertyAnimator : MonoBehaviour
{
	public Color color = Color.white;

	private tk2dBaseSprite sprite;
	private Color appliedColor;

	void Start()
	{
		sprite = GetComponent<tk2dBaseSprite>();
		appliedColor = color;
	}

	void LateUpdate()
	{
		if (color != appliedColor)
		{
			sprite.color = color;
			appliedColor = color;
		}
	}
}
