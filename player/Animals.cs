/*
 * Builds one animal as a tree of named placeholder objects under a new root in the given parent,
 * and returns the animal script added to that root. Every child, sprite, point and sound is made
 * first. The script T is added last and only then given its type, so the whole tree already exists
 * when it arrives. The arms component TArms goes on the Arms child.
 */
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The animal that every scene shares, with the children that AirportAnimalBase, AnimalHead,
	/// AnimalEyes and AnimalArms look up: body (front and side), head with eyes, mouth clips and
	/// points, arms with open and closed hands, bottom, luggage and forbidden-item points, shadow,
	/// and the walk and mood sounds. The root takes touches.
	/// </summary>
	public static class Animals
	{
		/// <summary>
		/// The root's collider is Width by Height (1.2 by 1.6), and the offsets below are fractions
		/// of these: the head sits 0.48 up, the body sprites are 0.96 high, and the bottom point
		/// and shadow sit 0.8 down.
		/// </summary>
		public const float Width = 1.2f;
		public const float Height = 1.6f;

		/// <summary>
		/// Uses the plain AnimalArms, so no HandUp sprites are made.
		/// </summary>
		public static T Animal<T>(AnimalType type, GameObject parent, float x, float y, float z) where T : AirportAnimalBase
		{
			return Animal<T, AnimalArms>(type, parent, x, y, z);
		}

		public static T Animal<T, TArms>(AnimalType type, GameObject parent, float x, float y, float z) where T : AirportAnimalBase where TArms : AnimalArms
		{
			string name = type.ToString();
			GameObject root = Build.Object(name, parent, x, y, z);
			Build.Box(root, Width, Height);
			root.AddComponent<UnityInputDetectorBehaviour>();

			GameObject animal = Build.Object("Animal", root);
			GameObject body = Build.Object("Body", animal);
			Build.Sprite("BodySprite", body, 0f, 0f, 0f, Width, Height * 0.6f);
			Build.Sprite("SideBodySprite", body, 0f, 0f, 0f, Width, Height * 0.6f);

			GameObject head = Build.Object("Head", animal, 0f, Height * 0.3f, -0.1f);
			head.AddComponent<AnimalHead>();
			GameObject eyes = Build.Object("Eyes", head, 0f, 0.1f, -0.1f);
			eyes.AddComponent<AnimalEyes>();
			Build.Sprite("Eyeballs", eyes, 0f, 0f, 0f, 0.4f, 0.15f).gameObject.AddComponent<FingerFollowingEyeBalls>();
			Build.Sprite("ClosedEyes", eyes, 0f, 0f, 0f, 0.4f, 0.15f);
			Build.Sprite("HappyEyes", eyes, 0f, 0f, 0f, 0.4f, 0.15f);
			GameObject mouth = Build.Object("Mouth", head, 0f, -0.15f, -0.1f);
			// The mouth's sprite is named after the type, such as HippoMouth, but its clip frames
			// are named happy0, happy1 and so on, so every animal type shares those frames. All
			// three clips loop, since each once flag is false.
			Build.AnimatedSprite(Build.Object(name + "Mouth", mouth), 0.3f, 0.15f, "normal", 1, 1f, false, "happy", 2, 8f, false, "curious", 2, 8f, false);
			Build.Point("PhonePoint", head, 0.3f, 0f, -0.1f);
			Build.Point("headmarker", head, 0f, 0.4f, 0f);

			GameObject arms = Build.Object("Arms", animal, 0f, 0f, -0.2f);
			arms.AddComponent<TArms>();
			foreach (string side in new string[] { "LeftArm", "RightArm" })
			{
				GameObject arm = Build.Object(side, arms, side == "LeftArm" ? -0.5f : 0.5f, 0f, 0f);
				Build.Sprite("HandClosed", arm, 0f, 0f, 0f, 0.25f, 0.25f);
				Build.Sprite("HandOpen", arm, 0f, 0f, 0f, 0.25f, 0.25f);
				// An exact type match: a subclass of AnimalArmsIntro gets no HandUp sprite.
				if (typeof(TArms) == typeof(AnimalArmsIntro))
				{
					Build.Sprite("HandUp", arm, 0f, 0.3f, 0f, 0.25f, 0.25f);
				}
			}
			Build.Point("ItemInHandPosition", arms.transform.Find("RightArm").gameObject, 0f, 0.1f, -0.1f);
			Build.Point("BottomPoint", animal, 0f, -Height * 0.5f, 0f);
			Build.Object("ForbiddenItemPoints", animal, 0f, 0f, -0.3f);

			GameObject shadow = Build.Object("Shadow", root, 0f, -Height * 0.5f, 0.1f);
			Build.Sprite("ShadowSprite", shadow, 0f, 0f, 0f, Width, 0.2f);
			Build.Point("LuggagePoint", root, Width * 0.5f, -Height * 0.3f, -0.3f);

			GameObject sounds = Build.Object("Sounds", root);
			Build.Sound("WalkSound", sounds, 0.8f).loop = true;
			GameObject moods = Build.Object("AnimalSounds", sounds);
			Build.Sound("happy", moods, 1f);
			Build.Sound("curious", moods, 1f);
			Build.Sound("waving", moods, 1f);

			// Unity runs Awake inside AddComponent, so the script's Awake still sees the default
			// animalType, which is set only after it returns.
			T script = root.AddComponent<T>();
			script.animalType = type;
			return script;
		}
	}
}
