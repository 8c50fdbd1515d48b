/*
 * Static helpers that pose or retime every state of a legacy Animation component. The SetTo
 * methods start playback if needed, write a time into each state, then Sample to apply that pose
 * at once; the plain variants Stop afterwards so the pose stays frozen, while the AndPlay variants
 * reset speed to 1 and keep playing.
 */
using UnityEngine;

public static class AnimationHelper {
	
	public static void SetPlaySpeed(this Animation animation, float speed) {
		
		foreach (AnimationState animState in animation) {
			animState.speed = speed;
		}
		
	}
	
	public static void SetPlaySpeed(Animation animation, float speed, string animationName) {
		SetPlaySpeed(animation, speed, animationName, false);
	}
	
	public static void SetToTime(Animation animation, float time) {
		
		if (!animation.isPlaying) {
			animation.Play();
		}
		
		foreach (AnimationState animState in animation) {
			animState.time = time;
		}
		
		
		animation.Sample();
		
		animation.Stop();

	}
	
	
	/// <summary>
	/// With notAnimationName false only the state with that name is changed; with true every other
	/// state is changed and the named one is left alone.
	/// </summary>
	public static void SetPlaySpeed(Animation animation, float speed, string animationName, bool notAnimationName) {
		
		foreach (AnimationState animState in animation) {
			if (animState.name == animationName) {
				if (!notAnimationName) {
					animState.speed = speed;
				}
			} else {
				if (notAnimationName) {
					animState.speed = speed;
				}
			}
		}
	
	}
	
	public static void SetToEnd(Animation animation) {
		SetToPercentage(animation, 1);
	}
	
	
	
	public static void SetToPercentage(this Animation animation, float percentage) {
		
		if (!animation.isPlaying) {
			animation.Play();
		}
		
		foreach (AnimationState animState in animation) {
			// Normalized time runs from 0 at a clip's start to 1 at its end, so SetToEnd passes 1
			// and 0.5 would pose each clip halfway.
			animState.normalizedTime = percentage;
		}
		
		
		animation.Sample();
		
		animation.Stop();
	}
	
	public static void SetToPercentageAndPlay(this Animation animation, float percentage) {
		
		animation.Play();
		
		foreach (AnimationState animState in animation) {
			animState.normalizedTime = percentage;
		}
		
		SetPlaySpeed(animation, 1);
		
		animation.Sample();
		
		
	}
	
	public static void SetToTimeAndPlay(Animation animation, float time) {
		
		animation.Play();
		
		foreach (AnimationState animState in animation) {
			animState.time = time;
		}
		
		SetPlaySpeed(animation, 1);
		
		animation.Sample();
		
	}
	
	
	
}
