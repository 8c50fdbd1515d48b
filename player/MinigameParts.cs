using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// What the passport queue and security check scenes share: animals at minigame size (the step
	/// manager's camera shows two units of height) and sparks.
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
	}
}
