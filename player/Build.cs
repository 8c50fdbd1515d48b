using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// What the scene builders make their objects with: named objects in a hierarchy, blank
	/// placeholder art (sprites with bounds but no pixels), colliders, cameras, animation clips with
	/// a length and events, sounds with a length, and prefabs.
	/// </summary>
	public static class Build
	{
		static tk2dSpriteCollectionData art;

		public static GameObject Object(string name, GameObject parent, float x, float y, float z)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
			}
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static GameObject Object(string name, GameObject parent)
		{
			return Object(name, parent, 0f, 0f, 0f);
		}

		/// <summary>
		/// A child at a local position, for the points and paths that scripts find by name.
		/// </summary>
		public static Transform Point(string name, GameObject parent, float x, float y, float z)
		{
			return Object(name, parent, x, y, z).transform;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		public static BoxCollider Box(GameObject go, float width, float height)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(width, height, 1f);
			return box;
		}

		public static BoxCollider Trigger(GameObject go, float width, float height)
		{
			BoxCollider box = Box(go, width, height);
			box.isTrigger = true;
			return box;
		}

		/// <summary>
		/// The shared placeholder collection: a blank definition per sprite name, of the size that
		/// it was first asked for, centred on its object.
		/// </summary>
		public static int ArtId(string spriteName, float width, float height)
		{
			if (art == null)
			{
				art = Host.Prefab(new GameObject("Placeholder Art")).AddComponent<tk2dSpriteCollectionData>();
			}
			int id = Array.FindIndex(art.spriteDefinitions, d => d.name == spriteName);
			if (id >= 0)
			{
				return id;
			}
			tk2dSpriteDefinition definition = new tk2dSpriteDefinition();
			definition.name = spriteName;
			definition.boundsData = new Vector3[] { Vector3.zero, new Vector3(width, height, 0f) };
			definition.untrimmedBoundsData = new Vector3[] { Vector3.zero, new Vector3(width, height, 0f) };
			List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition>(art.spriteDefinitions);
			definitions.Add(definition);
			art.spriteDefinitions = definitions.ToArray();
			return definitions.Count - 1;
		}

		public static T Sprite<T>(GameObject go, string spriteName, float width, float height) where T : tk2dBaseSprite
		{
			T sprite = go.AddComponent<T>();
			sprite.collection = ArtCollection();
			sprite.spriteId = ArtId(spriteName, width, height);
			return sprite;
		}

		public static tk2dSprite Sprite(GameObject go, string spriteName, float width, float height)
		{
			return Sprite<tk2dSprite>(go, spriteName, width, height);
		}

		/// <summary>
		/// A child object showing a blank sprite.
		/// </summary>
		public static tk2dSprite Sprite(string name, GameObject parent, float x, float y, float z, float width, float height)
		{
			return Sprite(Object(name, parent, x, y, z), name, width, height);
		}

		static tk2dSpriteCollectionData ArtCollection()
		{
			ArtId("blank", 1f, 1f);
			return art;
		}

		/// <summary>
		/// An animated sprite with a clip library: each clip is (name, frame count, fps, once).
		/// </summary>
		public static tk2dAnimatedSprite AnimatedSprite(GameObject go, float width, float height, params object[] clips)
		{
			tk2dAnimatedSprite sprite = Sprite<tk2dAnimatedSprite>(go, go.name, width, height);
			tk2dSpriteAnimation library = Host.Prefab(new GameObject(go.name + " Animation")).AddComponent<tk2dSpriteAnimation>();
			List<tk2dSpriteAnimationClip> list = new List<tk2dSpriteAnimationClip>();
			for (int i = 0; i + 3 < clips.Length; i += 4)
			{
				tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
				clip.name = (string)clips[i];
				int frames = (int)clips[i + 1];
				clip.fps = Convert.ToSingle(clips[i + 2]);
				clip.wrapMode = (bool)clips[i + 3] ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop;
				clip.frames = new tk2dSpriteAnimationFrame[frames];
				for (int f = 0; f < frames; f++)
				{
					clip.frames[f] = new tk2dSpriteAnimationFrame();
					clip.frames[f].spriteCollection = sprite.collection;
					clip.frames[f].spriteId = ArtId(clip.name + f, width, height);
				}
				list.Add(clip);
			}
			library.clips = list.ToArray();
			sprite.anim = library;
			return sprite;
		}

		public static tk2dTextMesh Text(string name, GameObject parent, string text)
		{
			tk2dTextMesh mesh = Object(name, parent).AddComponent<tk2dTextMesh>();
			mesh.text = text;
			return mesh;
		}

		/// <summary>
		/// An orthographic camera; the first tagged camera is Camera.main.
		/// </summary>
		public static Camera Camera(string name, GameObject parent, float x, float y, float size, float depth, bool main)
		{
			GameObject go = Object(name, parent, x, y, -10f);
			Camera camera = go.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = size;
			camera.depth = depth;
			if (main)
			{
				go.tag = "MainCamera";
				go.AddComponent<AudioListener>();
			}
			return camera;
		}

		/// <summary>
		/// A legacy animation whose default clip has a length and events given as pairs of time and
		/// function name.
		/// </summary>
		public static Animation Animation(GameObject go, string clipName, float length, params object[] events)
		{
			Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			AnimationClip clip = Clip(clipName, length, events);
			if (animation.clip == null)
			{
				animation.clip = clip;
			}
			animation.AddClip(clip, clipName);
			return animation;
		}

		public static AnimationClip Clip(string clipName, float length, params object[] events)
		{
			AnimationClip clip = Host.AnimationClip(clipName, length);
			for (int i = 0; i + 1 < events.Length; i += 2)
			{
				AnimationEvent e = new AnimationEvent();
				e.time = Convert.ToSingle(events[i]);
				e.functionName = (string)events[i + 1];
				clip.AddEvent(e);
			}
			return clip;
		}

		/// <summary>
		/// A child object with an audio source whose clip lasts the given seconds.
		/// </summary>
		public static AudioSource Sound(string name, GameObject parent, float length)
		{
			AudioSource source = Object(name, parent).AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = Host.AudioClip(name, length);
			return source;
		}

		public static AudioSource Sound(GameObject go, float length)
		{
			AudioSource source = go.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = Host.AudioClip(go.name, length);
			return source;
		}
	}
}
