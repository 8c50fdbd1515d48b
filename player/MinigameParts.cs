using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// What the minigame scenes share: animals at minigame size (the step manager's camera shows two
	/// units of height), sparks, and the end scene that shows the animals that played.
	/// </summary>
	public static class MinigameParts
	{
		public const float AnimalScale = 0.3f;

		public static readonly AnimalType[] AllAnimals =
		{
			AnimalType.Hippo, AnimalType.Coon, AnimalType.Cow, AnimalType.Bear, AnimalType.Monkey, AnimalType.Elephant
		};

		/// <summary>
		/// The shared animal with its points and collider brought to minigame size at scale one, so
		/// that its bottom point is where its feet are, as the scripts that place animals expect;
		/// its arms have the happy clip that the minigames' moods play.
		/// </summary>
		public static T Animal<T>(AnimalType type, GameObject parent, float x, float y, float z) where T : AirportAnimalBase
		{
			T animal = Animals.Animal<T>(type, parent, x, y, z);
			Build.Animation(animal.transform.Find("Animal/Arms").gameObject, "HappyArms", 0.5f).playAutomatically = false;
			Shrink(animal.transform);
			animal.GetComponent<BoxCollider>().size = new Vector3(Animals.Width * AnimalScale, Animals.Height * AnimalScale, 1f);
			return animal;
		}

		static void Shrink(Transform parent)
		{
			foreach (Transform child in parent)
			{
				Vector3 p = child.localPosition;
				child.localPosition = new Vector3(p.x * AnimalScale, p.y * AnimalScale, p.z);
				Shrink(child);
			}
		}

		/// <summary>
		/// An animal of each type as a prefab, for the scripts that copy animals from a list.
		/// </summary>
		public static List<AirportAnimal> Prefabs(LuggageGroup[] luggageGroups)
		{
			List<AirportAnimal> prefabs = new List<AirportAnimal>();
			for (int i = 0; i < AllAnimals.Length; i++)
			{
				AirportAnimal animal = Host.Prefab(Animal<AirportAnimal>(AllAnimals[i], null, 0f, 0f, 0f));
				animal.animalLuggageGroup = luggageGroups[i];
				prefabs.Add(animal);
			}
			return prefabs;
		}

		/// <summary>
		/// AreaSparks with the sound and particles it looks up.
		/// </summary>
		public static AreaSparks Sparks(string name, GameObject parent, float x, float y, float z)
		{
			GameObject go = Build.Object(name, parent, x, y, z);
			Build.Sound(name + "Sound", go, 1f);
			Build.Object(name + "Particles", go).AddComponent<ParticleSystem>().playOnAwake = false;
			return go.AddComponent<AreaSparks>();
		}

		/// <summary>
		/// The end scene: a dark mask fades in, the animals of the types added stand on the spawn
		/// group of their number, lights turn, and three seconds later it is done.
		/// </summary>
		public static EndCustomAnimalsScript EndScene(GameObject parent, float x, float y)
		{
			GameObject end = Build.Object("EndAnimals", parent, x, y, -2f);
			Build.Animation(end, "EndAnimalsShow", 1f, 0.9f, "OnAnimalsShowed").playAutomatically = false;
			GameObject objects = Build.Object("Objects", end);
			GameObject groups = Build.Object("SpawnGroups", objects);
			for (int count = 1; count <= AllAnimals.Length; count++)
			{
				GameObject group = Build.Object("SpawnGroup" + count, groups);
				group.AddComponent<EndAnimalSpawnGroup>().amountAnimalsRequired = count;
				for (int i = 0; i < count; i++)
				{
					Build.Object("SpawnPos" + i, group, (i - (count - 1) * 0.5f) * 0.4f, -0.6f, 0f).AddComponent<EndAnimalSpawnPos>();
				}
			}
			Build.Sprite("Lights", objects, 0f, 0.2f, 0.5f, 2f, 2f);

			GameObject mask = Build.Object("DarkMask", end, 0f, 0f, 1f);
			Build.Sprite(mask, "DarkMask", 2.7f, 2f);
			Build.Animation(mask, "DarkMaskFadeIn", 0.5f, 0.45f, "OnFadedIn").playAutomatically = false;
			mask.AddComponent<EndDarkMask>();

			GameObject particles = Build.Object("EndParticles", end);
			Build.Object("Particles", particles).AddComponent<ParticleSystem>();
			Build.Sound("EndSound", particles, 2f);
			particles.AddComponent<EndParticles>();

			EndCustomAnimalsScript script = end.AddComponent<EndCustomAnimalsScript>();
			script.available_airportAnimals = new List<AirportAnimalEnd>();
			GameObject waiting = Build.Object("Animals", end, 0f, 20f, 0f);
			foreach (AnimalType type in AllAnimals)
			{
				script.available_airportAnimals.Add(Animal<AirportAnimalEnd>(type, waiting, 0f, 0f, 0f));
			}
			return script;
		}
	}
}
