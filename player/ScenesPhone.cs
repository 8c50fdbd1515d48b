using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The phone minigame. Its steps are seen through the step manager's camera, which
	/// GameStepManager sets to orthographic size 1: the screen is 2.67 by 2 units here. Step one
	/// (id 0): the animal stands at the pay phone and six coins fall; the child drags them into the
	/// slot. Step two (id 1): the phone moves along and the child dials the number shown.
	/// </summary>
	public static class ScenesPhone
	{
		static readonly string[] Keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "*", "0", "#" };

		[Scene("minigame10phone")]
		static void Phone()
		{
			Minigames.Tester();

			GameObject step1 = Step("Step1", 0, 0f);
			step1.AddComponent<Game10Step1>();
			Build.Sprite("Background", step1, 0f, 0f, 5f, 2.67f, 2f);
			GameObject floor = Build.Object("Floor", step1, 0f, -0.85f, -1f);
			CapsuleCollider ground = floor.AddComponent<CapsuleCollider>();
			ground.direction = 0;
			ground.height = 2.6f;
			ground.radius = 0.05f;
			Build.Sprite("phone", step1, -0.9f, 0.6f, -0.4f, 0.1f, 0.25f);
			Phone(step1);
			Coins(step1);

			GameObject step2 = Step("Step2", 1, 10f);
			step2.AddComponent<Game10Step2>();
			Build.Sprite("Background", step2, 0f, 0f, 5f, 2.67f, 2f);
			Build.Sound("DialingSound", step2, 1f);
			GameObject hello = Build.Object("HelloInLanguages", step2);
			foreach (string language in new string[] { "HelloEnglish", "HelloSpanish", "HelloChinese" })
			{
				Build.Sound(language, hello, 1f);
			}

			GameObject spawner = Build.Object("AnimalSpawner", null, -1f, -0.6f, 0f);
			AnimalSpawnerGame10 animals = spawner.AddComponent<AnimalSpawnerGame10>();
			animals.animalPrefabList = new List<AirportAnimal>();
			foreach (AnimalType type in new AnimalType[] { AnimalType.Hippo, AnimalType.Coon, AnimalType.Cow, AnimalType.Bear, AnimalType.Monkey, AnimalType.Elephant })
			{
				animals.animalPrefabList.Add(Host.Prefab(Animal(type, null)));
			}
			GameObject walker = Build.Object("AnimalWalker", spawner);
			Build.Point("AnimalWalkPoint", walker, 0f, 0f, 0f);
			AnimalWalkScript walk = walker.AddComponent<AnimalWalkScript>();
			walk.scaleAnimal = true;
			walk.scaleValue = 0.45f;

			GameObject end = Build.Object("CustomEndParticles", null, 10f, 0f, -2f);
			Build.Object("EndParticles", end).AddComponent<ParticleSystem>();
			Build.Sound("EndSound", end, 2f);
			end.AddComponent<CustomEndParticles>();
		}

		/// <summary>
		/// A step with its id, its camera and the high (for the bear) and low phone points.
		/// </summary>
		static GameObject Step(string name, int id, float x)
		{
			GameObject step = Build.Object(name, null, x, 0f, 0f);
			GameStepInfo info = step.AddComponent<GameStepInfo>();
			info.id = id;
			info.camera = Build.Camera("Camera", step, 0f, 0f, 1f, 0f, false);
			Build.Object("PhonePointHigh", step, -0.5f, 0.3f, -0.4f).AddComponent<PhonePoint>().phonePosition = "High";
			Build.Object("PhonePointLow", step, -0.5f, 0.1f, -0.4f).AddComponent<PhonePoint>().phonePosition = "Low";
			return step;
		}

		/// <summary>
		/// An animal of the airport, scaled down by its walker; its arms wave with a clip.
		/// </summary>
		public static AirportAnimal Animal(AnimalType type, GameObject parent)
		{
			AirportAnimal animal = Animals.Animal<AirportAnimal>(type, parent, 0f, 0f, 0f);
			Build.Animation(animal.transform.Find("Animal/Arms").gameObject, "HappyArms", 0.5f).playAutomatically = false;
			return animal;
		}

		/// <summary>
		/// The pay phone: its display, the number to dial that slides down into view, the coin slot
		/// and the twelve keys.
		/// </summary>
		static void Phone(GameObject step)
		{
			GameObject phone = Build.Object("PhoneManager", step, 0.85f, 0.05f, -0.1f);
			Build.Sprite("PhoneSprite", phone, 0f, 0f, 0.05f, 0.7f, 1.5f);
			Build.Text("numberToDial", phone, string.Empty).transform.localPosition = new Vector3(0f, 1.2f, 0f);
			Build.Text("numberDialed", phone, string.Empty).gameObject.AddComponent<NumberDialed>().transform.localPosition = new Vector3(0f, 0.45f, 0f);
			Build.Sound("BlinkingKeysSound", phone, 1.5f);
			Build.Object("HintCounter", phone).AddComponent<HintCounter>();

			GameObject gate = Build.Object("CoinGate", phone, 0.22f, 0.3f, -0.9f);
			Build.Trigger(gate, 0.16f, 0.16f);
			Build.Sprite("Sprite", gate, 0f, 0f, 0f, 0.16f, 0.05f);
			Build.Object("Sparkles", gate).AddComponent<ParticleSystem>().playOnAwake = false;
			CoinGate slot = gate.AddComponent<CoinGate>();
			slot.coinEnterPosition = Build.Point("EnterPosition", gate, 0f, 0.05f, 0f);
			slot.coinInsidePosition = Build.Point("InsidePosition", gate, 0f, 0f, 0.1f);
			slot.coinInsideDownPosition = Build.Point("InsideDownPosition", gate, 0f, -0.12f, 0.1f);

			for (int i = 0; i < Keys.Length; i++)
			{
				Key(phone, Keys[i], -0.16f + 0.16f * (i % 3), 0.2f - 0.16f * (i / 3));
			}
			phone.AddComponent<PhoneManager>().numberToDialFinalPosition = Build.Point("NumberToDialPosition", phone, 0f, 0.62f, 0f);
		}

		static void Key(GameObject phone, string value, float x, float y)
		{
			GameObject key = Build.Object("Key" + value, phone, x, y, 0f);
			Build.Box(key, 0.14f, 0.14f);
			key.AddComponent<UnityInputDetectorBehaviour>();
			Build.Animation(key, "KeyBlink", 1.5f).playAutomatically = false;
			GameObject number = Build.Object("number", key);
			Build.Sprite(Build.Object("keySprite", number), "button-2", 0.14f, 0.14f);
			Build.Sprite(Build.Object("numberSprite", number), "2-" + value, 0.08f, 0.08f);
			GameObject highlight = Build.Object("numberHighlight", key);
			Build.Sprite(Build.Object("keySprite", highlight), "button-1", 0.14f, 0.14f).renderer.enabled = false;
			Build.Sprite(Build.Object("numberSprite", highlight), value == "*" ? "11" : value, 0.08f, 0.08f).renderer.enabled = false;
			Build.ArtId("button-3", 0.14f, 0.14f);
			Build.ArtId(value == "*" ? "3-11" : "3-" + value, 0.08f, 0.08f);
			Build.Sound("CorrectKeySound", key, 0.3f);
			Build.Sound("WrongKeySound", key, 0.3f);
			key.AddComponent<Button>().buttonValue = value;
		}

		/// <summary>
		/// The coin area: limits on top, left, right and bottom, and the coins that fall from the
		/// top, each with a touch point to drag it by and a model that must meet the slot.
		/// </summary>
		static void Coins(GameObject step)
		{
			GameObject coins = Build.Object("CoinManager", step, 0f, 0f, -1f);
			Build.Sound("CoinsFallingSound", coins, 1f);
			Build.Point("coinUpLimit", coins, 0f, 0.9f, 0f);
			Build.Point("coinLeftLimit", coins, -1.2f, 0f, 0f);
			Build.Point("coinRightLimit", coins, 1.2f, 0f, 0f);
			Build.Point("coinDownLimit", coins, 0f, -0.75f, 0f);
			CoinManager manager = coins.AddComponent<CoinManager>();
			foreach (float value in new float[] { 0.25f, 0.5f, 1f })
			{
				manager.coinPrefabList.Add(Host.Prefab(Coin(value)));
			}
		}

		static CoinBehavior Coin(float value)
		{
			GameObject coin = Build.Object("Coin" + value, null);
			coin.AddComponent<Rigidbody>();
			coin.AddComponent<Drag>();
			GameObject touch = Build.Object("touchPoint", coin);
			Build.Trigger(touch, 0.24f, 0.24f).size = new Vector3(0.24f, 0.24f, 0.1f);
			touch.AddComponent<UnityInputDetectorBehaviour>();
			GameObject model = Build.Object("3dmodel", coin);
			Build.Box(model, 0.14f, 0.14f).size = new Vector3(0.14f, 0.14f, 0.1f);
			Build.Sprite(model, "Coin" + value, 0.14f, 0.14f);
			Build.Sound("CoinInsertSound", coin, 0.4f);
			Build.Sound("CoinFallingSound", coin, 0.4f);
			Build.Sound("CoinPickedSound", coin, 0.3f);
			CoinBehavior behaviour = coin.AddComponent<CoinBehavior>();
			behaviour.value = value;
			return behaviour;
		}
	}
}
