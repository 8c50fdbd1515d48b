// Stands in for 2D Toolkit's tk2dAnimatedSprite: a sprite that plays the clips of its clip
// library, stepping through the frames over game time at the clip's fps in its Update, and
// calls animationCompleteDelegate when a Once clip ends.
using System;
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	/// <summary>The clip library.</summary>
	public tk2dSpriteAnimation anim;
	/// <summary>The clip that Play() plays; Play(name) sets it.</summary>
	public int clipId = 0;

	public AnimationCompleteDelegate animationCompleteDelegate;

	[NonSerialized]
	private tk2dSpriteAnimationClip currentClip;
	[NonSerialized]
	private bool playing;
	// Time into the clip, in frames.
	[NonSerialized]
	private float clipTime;
	[NonSerialized]
	private int previousFrame = -1;

	public bool isPlaying()
	{
		return playing;
	}

	/// <summary>Plays the clip clipId from its start.</summary>
	public void Play()
	{
		Play(clipId);
	}

	/// <summary>Plays the named clip from its start.</summary>
	public void Play(string name)
	{
		int id = (anim != null) ? anim.GetClipIdByName(name) : -1;
		Play(id);
	}

	private void Play(int id)
	{
		clipId = id;
		if (id >= 0 && anim != null && id < anim.clips.Length)
		{
			currentClip = anim.clips[id];
			previousFrame = -1;
			clipTime = 0.0f;
			SetFrameInternal(0);
			// A Single clip only swaps the sprite.
			playing = currentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single;
		}
		else
		{
			Debug.LogError("Calling clip.Play() with a clipId out of bounds");
			OnCompleteAnimation();
			playing = false;
		}
	}

	/// <summary>Stops at the frame shown.</summary>
	public void Stop()
	{
		playing = false;
	}

	/// <summary>Shows frame currFrame (wrapped to the clip's length) of the current clip.</summary>
	public void SetFrame(int currFrame)
	{
		if (currentClip == null)
		{
			currentClip = anim.clips[clipId];
		}
		SetFrameInternal(currFrame % currentClip.frames.Length);
	}

	void Update()
	{
		if (currentClip == null || !playing)
		{
			return;
		}
		clipTime += Time.deltaTime * currentClip.fps;
		int frameCount = currentClip.frames.Length;
		switch (currentClip.wrapMode)
		{
			case tk2dSpriteAnimationClip.WrapMode.Loop:
				SetFrameInternal((int)clipTime % frameCount);
				break;
			case tk2dSpriteAnimationClip.WrapMode.Once:
				int currFrame = (int)clipTime;
				if (currFrame >= frameCount)
				{
					SetFrameInternal(frameCount - 1);
					// Stops before the delegate, which may start another clip.
					playing = false;
					OnCompleteAnimation();
				}
				else
				{
					SetFrameInternal(currFrame);
				}
				break;
		}
	}

	private void SetFrameInternal(int currFrame)
	{
		if (previousFrame != currFrame)
		{
			tk2dSpriteAnimationFrame frame = currentClip.frames[currFrame];
			SwitchCollectionAndSprite(frame.spriteCollection, frame.spriteId);
			previousFrame = currFrame;
		}
	}

	private void OnCompleteAnimation()
	{
		previousFrame = -1;
		if (animationCompleteDelegate != null)
		{
			animationCompleteDelegate(this, clipId);
		}
	}
}
