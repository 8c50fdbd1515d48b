/*
 * Builds the find item minigame's scene: a step with its own camera, a walker that brings each
 * customer in from the left edge and back out, a thought balloon with three item sizes, a grid of
 * item places and one template per item kind parked far to the right. Minigame11Step1 gets its
 * customers from ScenesFindLuggage.Customers, and the end animals come from
 * ScenesFindLuggage.EndAnimals, so both minigames share the same animals and ending.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The find item minigame: animals walk in one by one, each thinking of one of the items put
	/// at random places; the child picks the item out, the animal takes it and leaves, and the
	/// end animals show after the last one. Built, as every minigame, for the step manager's camera
	/// (orthographic size 1: the screen is 2 units high).
	/// </summary>
	public static class ScenesFindItem
	{
		/// <summary>
		/// How many item templates are built, one per sprite named "finditem0" to "finditem5".
		/// </summary>
		const int ItemKinds = 6;

		[Scene("minigame11finditem")]
		static void FindItem()
		{
			GameObject step = Build.Object("Minigame11Step1", null);
			GameStepInfo info = step.AddComponent<GameStepInfo>();
			info.camera = Build.Camera("StepCamera", step, 0f, 0f, 1f, 0f, true);

			GameObject walker = Build.Object("AnimalWalker", step, -1.9f, -0.7f, -0.2f);
			Build.Object("AnimalWalkPoint", walker);
			AnimalWalkScript walk = walker.AddComponent<AnimalWalkScript>();
			walk.scaleAnimal = true;
			// Uses the find luggage scale, so customers here are the same size as in that
			// minigame.
			walk.scaleValue = ScenesFindLuggage.AnimalScale;
			// The customer walks from the walker's start at x -1.9 to x -0.95, then back out to
			// the same start x.
			Build.Point("animalMoveToPos", step, -0.95f, -0.7f, -0.2f);
			Build.Point("animalMoveAwayPos", step, -1.9f, -0.7f, -0.2f);

			// Starts at y 5, above a screen that reaches only to y 1, so it stays hidden until
			// moved.
			GameObject balloon = Build.Object("ThinkBalloon", step, 0f, 5f, -0.5f);
			Build.Sprite(balloon, "ThinkBalloon", 0.5f, 0.4f);
			Build.Animation(balloon, "ThinkBalloonAnimation", 1f, 0.4f, "OnBalloonAppear").playAutomatically = false;
			GameObject thinkItem = Build.Object("thinkItem", balloon, 0f, 0.05f, -0.1f);
			Build.Sprite("smallSprite", thinkItem, 0f, 0f, 0f, 0.15f, 0.15f);
			Build.Sprite("normalSprite", thinkItem, 0f, 0f, 0f, 0.25f, 0.25f);
			Build.Sprite("bigSprite", thinkItem, 0f, 0f, 0f, 0.35f, 0.35f);
			Build.Point("bottomPoint", balloon, 0f, -0.25f, 0f);
			balloon.AddComponent<FindItemThinkBalloon>();

			GameObject sparks = Build.Object("AreaSparks", step, 0f, 0f, -1f);
			Build.Sound("SparksSound", sparks, 1f);
			Build.Object("SparksParticles", sparks).AddComponent<ParticleSystem>().playOnAwake = false;
			sparks.AddComponent<AreaSparks>();

			Build.Sound("clickitemSound", step, 0.3f);
			Build.Sound("CorrectItemSound", step, 1f);
			Build.Sound("IncorrectItemSound", step, 1f);

			GameObject places = Build.Object("ItemPlaces", step);
			for (int i = 0; i < 15; i++)
			{
				// A 5 by 3 grid: i % 5 picks the column, i / 5 the row. For i = 7: x = -0.3 + 2 *
				// 0.38 = 0.46, y = 0.55 - 0.62 = -0.07; the rows sit at 0.55, -0.07 and -0.69.
				GameObject place = Build.Object("FindItemPlace" + i, places, -0.3f + (i % 5) * 0.38f, 0.55f - (i / 5) * 0.62f, 0f);
				Build.Sprite("Cube", place, 0f, 0f, 0f, 0.25f, 0.25f);
				place.AddComponent<FindItemPlace>().allowedType = FindItemType.Normal;
			}

			// Parked at x 10, far outside the step camera's view, so the templates are never seen
			// where they are built.
			GameObject templates = Build.Object("ItemTemplates", null, 10f, 0f, 0f);
			for (int i = 0; i < ItemKinds; i++)
			{
				GameObject item = Build.Object("Item" + i, templates, i * 0.4f, 0f, 0f);
				Build.Sprite(item, "finditem" + i, 0.25f, 0.25f);
				Build.Animation(item, "shakeitem", 0.5f).playAutomatically = false;
				Build.Animation(item, "highlightitem", 1f);
				item.AddComponent<Drag>();
				GameObject hit = Build.Object("ItemCollider", item);
				Build.Box(hit, 0.25f, 0.25f);
				hit.AddComponent<UnityInputDetectorBehaviour>();
				hit.AddComponent<FindItemCollider>();
				item.AddComponent<ItemBehaviour>().type = FindItemType.Normal;
			}
			Build.Object("FindItemMostForwardZ", null, 0f, 0f, -2f).AddComponent<FindItemMostForwardZ>();

			step.AddComponent<ItemsCaster>();
			Minigame11Step1 game = step.AddComponent<Minigame11Step1>();
			game.animalPrefabs = ScenesFindLuggage.Customers();

			ScenesFindLuggage.EndAnimals();
			Minigames.Tester();
		}
	}
}
