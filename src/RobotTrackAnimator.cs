/*
 * Plays the track's move animation while the robot's position has changed since the previous
 * frame, and stops it on a still frame. lastPosition is refreshed even while following is off, so
 * turning following back on compares against the latest position.
 */
using UnityEngine;

public class RobotTrackAnimator : MonoBehaviour
{
	public Transform robot;
    tk2dAnimatedSprite animatedSprite;

	Vector3 lastPosition;
	
	bool followRobot;
	
	void Start ()
	{
        animatedSprite = GetComponentInChildren<tk2dAnimatedSprite>();
		lastPosition = robot.position;
		
		ToggleFollow(true);
	}
	
	void Update ()
	{
		if(followRobot)
		{
			if(lastPosition != robot.position)
			{
                if (!animatedSprite.isPlaying())
                {
                    animatedSprite.Play("move");
                }
			}
			else
			{
                if (animatedSprite.isPlaying())
                {
                    animatedSprite.Stop();
                }
			}
		}
		lastPosition = robot.position;
	}
	
	public void ToggleFollow(bool follow)
	{
		followRobot = follow;
	}
}
