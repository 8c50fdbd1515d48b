/*
 * Holds constant level name strings used to refer to scenes.
 */
using UnityEngine;

public class LevelNames
{
	public const string Airport = "airport";
	public const string ParentsPage = "parents";
	public const string IntroPage = "intro";
}
