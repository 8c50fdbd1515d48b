using UnityEngine;

namespace Player
{
	/// <summary>
	/// The collection board that the loader adds to the hub: it waits below the screen, slides up
	/// (OnCollectionBoardReady, where it waits) and back down (OnCollectionBoardHidden). On it the
	/// border that placed items must lie on, the item bar with its holders that slides up from the
	/// bottom, the sparks for a placed item; the back button slides in from the right. Its own
	/// camera sees the same part of the world as the hub's, nearer than the hub.
	/// </summary>
	public static class ScenesCollection
	{
		const int ItemCount = 30;

		[Scene("collection")]
		static void Collection()
		{
			Camera camera = Build.Camera("CollectionCamera", null, 0f, 0f, 3.84f, 5f, false);

			GameObject board = Build.Object("CollectionBoard", null, 0f, -9f, -5f);
			AnimationClip slide = Build.Animation(board, "CollectionBoardAnimation", 2.4f,
				1f, "OnCollectionBoardReady",
				2.4f, "OnCollectionBoardHidden").clip;
			Slide(slide, "", "localPosition.y", 0f, -9f, 1f, 0f, 1.4f, 0f, 2.4f, -9f);
			board.animation.playAutomatically = false;
			Build.Box(Build.Object("TouchBlockCollider", board, 0f, 0f, 1f), 10.24f, 7.68f);
			Build.Sound("SlideinSound", board, 0.8f);
			Build.Sprite("BoardSprite", board, 0f, 0f, 0.9f, 10.24f, 7.68f);

			GameObject collection = Build.Object("CollectionStep1", board);
			GameObject border = Build.Object("Border", collection, 0f, 0.6f, 0.5f);
			Mesh area = new Mesh();
			area.vertices = new Vector3[] { new Vector3(-4.2f, -2.6f, -0.05f), new Vector3(4.2f, 2.6f, 0.05f) };
			border.AddComponent<MeshCollider>().sharedMesh = area;
			border.AddComponent<CollectionBorder>();
			Build.Sound("clickSound", collection, 0.3f);
			GameObject sparks = Build.Object("AreaSparks", collection, 0f, 0f, -0.5f);
			Build.Sound("SparksSound", sparks, 1f);
			Build.Object("Sparks", sparks).AddComponent<ParticleSystem>().playOnAwake = false;
			sparks.AddComponent<AreaSparks>();

			GameObject bar = Build.Object("Uibar", collection, 0f, -5.1f, -0.5f);
			Build.Sprite("BarSprite", bar, 0f, 0f, 0.2f, 9f, 1.4f);
			AnimationClip barSlide = Build.Animation(bar, "UibarAnimation", 1.6f, 0.6f, "OnUIReady").clip;
			Slide(barSlide, "", "localPosition.y", 0f, -5.1f, 0.6f, -3.1f, 0.8f, -3.1f, 1.6f, -5.1f);
			bar.animation.playAutomatically = false;
			for (int i = 0; i < 4; i++)
			{
				GameObject holder = Build.Object("ItemHolder", bar, -3f + 2f * i, 0f, 0f);
				holder.AddComponent<ItemHolder>();
				BoxCollider box = holder.GetComponent<BoxCollider>();
				box.size = new Vector3(1.2f, 1.2f, 1f);
				box.center = new Vector3(0f, 0f, 0.5f);
			}
			bar.AddComponent<Uibar>();

			CollectionStep1 step = collection.AddComponent<CollectionStep1>();
			step.collectionCamera = camera;
			step.itemPrefab = Item();
			board.AddComponent<CollectionBoard>();

			GameObject back = Build.Object("CollectionBackButton", null, 4.4f, 3.2f, -6f);
			GameObject button = Build.Object("Button", back, 2f, 0f, 0f);
			Build.Sprite(button, "CollectionBackButton", 1f, 1f);
			Build.Box(button, 1f, 1f);
			button.AddComponent<UnityInputDetectorBehaviour>();
			Build.Sound("ClickSound", back, 0.3f);
			AnimationClip backSlide = Build.Animation(back, "BackButtonAnimation", 1f, 0.4f, "OnButtonAppeared").clip;
			Slide(backSlide, "Button", "localPosition.x", 0f, 2f, 0.4f, 0f, 0.5f, 0f, 1f, 2f);
			back.animation.playAutomatically = false;
			CollectionBackButton backButton = back.AddComponent<CollectionBackButton>();
			backButton.buttonCamera = camera;
			backButton.leftPadding = 0.7f;
		}

		/// <summary>
		/// A collection item: its sprite shows one of the collection's pictures (a frame each), it
		/// is dragged by its rigidbody, and its collider follows the sprite's size.
		/// </summary>
		static CollectionItem Item()
		{
			GameObject item = Build.Object("CollectionItem", null);
			Build.Box(item, 1.4f, 1.4f);
			Rigidbody body = item.AddComponent<Rigidbody>();
			body.isKinematic = true;
			item.AddComponent<PhysicDrag>().maxPower = 60f;
			item.AddComponent<OutOfScreenPrevention>().enabled = false;
			Build.AnimatedSprite(Build.Object("ItemSprite", item), 1.4f, 1.4f, "Items", ItemCount, 1f, true);
			Build.Object("ItemCollider", item, 0f, 0f, 0.6f).AddComponent<CollectionitemCollider>();
			return Host.Prefab(item.AddComponent<CollectionItem>());
		}

		/// <summary>
		/// A curve through the (time, value) pairs given, for one axis of the object at the path.
		/// </summary>
		static void Slide(AnimationClip clip, string path, string property, params float[] keys)
		{
			Keyframe[] frames = new Keyframe[keys.Length / 2];
			for (int i = 0; i < frames.Length; i++)
			{
				frames[i] = new Keyframe(keys[2 * i], keys[2 * i + 1]);
			}
			clip.SetCurve(path, typeof(Transform), property, new AnimationCurve(frames));
		}
	}
}
