// Stands in for 2D Toolkit's tk2dSpriteAnimation (a library of animation clips),
// tk2dSpriteAnimationClip (frames played at fps with a wrap mode) and tk2dSpriteAnimationFrame
// (one frame: a sprite of a collection).
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	/// <summary>
	/// Loop: repeats; Once: plays to the last frame and stops; Single: shows the first frame.
	/// </summary>
	public enum WrapMode
	{
		Loop,
		Once,
		Single,
	}

	public string name = "Default";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30.0f;
	public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	/// <summary>
	/// Index of the first clip with this name, or -1.
	/// </summary>
	public int GetClipIdByName(string name)
	{
		for (int i = 0; i < clips.Length; ++i)
		{
			if (clips[i].name == name)
			{
				return i;
			}
		}
		return -1;
	}
}
