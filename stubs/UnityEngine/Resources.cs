// Stand-in for Unity's Resources: loads from the folder the host sets. A path has no extension:
// .prefab (a view, JSON) gives a GameObject asset that is not in the scene, .txt/.json/.bytes a
// TextAsset, .png a Texture2D (or a Sprite when one is asked for), .mat a Material, .wav an
// AudioClip, .asset (JSON naming its "type") a ScriptableObject. Missing files give null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] Extensions = { ".prefab", ".txt", ".json", ".bytes", ".png", ".mat", ".wav", ".asset" };

		internal static string folder;
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Reset(string resourcesFolder)
		{
			folder = resourcesFolder;
			cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (folder == null || string.IsNullOrEmpty(path)) return null;
			Type wanted = systemTypeInstance ?? typeof(Object);
			foreach (string ext in Extensions)
			{
				string file = Path.Combine(folder, path + ext);
				if (!File.Exists(file)) continue;
				Type kind = KindOf(ext, wanted);
				if (kind != typeof(ScriptableObject) && !wanted.IsAssignableFrom(kind)) continue;
				string key = file + "|" + kind.Name;
				Object asset;
				if (!cache.TryGetValue(key, out asset) || asset == null)
				{
					asset = LoadFile(file, ext, kind, path, key);
					if (asset == null) continue;
					cache[key] = asset;
				}
				if (wanted.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		static Type KindOf(string ext, Type wanted)
		{
			switch (ext)
			{
				case ".prefab": return typeof(GameObject);
				case ".png": return wanted == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D);
				case ".mat": return typeof(Material);
				case ".wav": return typeof(AudioClip);
				case ".asset": return typeof(ScriptableObject);
				default: return typeof(TextAsset);
			}
		}

		static Object LoadFile(string file, string ext, Type kind, string path, string key)
		{
			Object asset;
			string name = Path.GetFileNameWithoutExtension(file);
			if (kind == typeof(GameObject))
			{
				asset = Views.Build(file, name, root => cache[key] = root);
			}
			else if (kind == typeof(Sprite))
			{
				Texture2D tex = (Texture2D)Load(path, typeof(Texture2D));
				if (tex == null) return null;
				asset = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100f);
			}
			else if (kind == typeof(Texture2D))
			{
				Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
				if (!tex.LoadImage(File.ReadAllBytes(file)))
				{
					Debug.LogError("Resources: " + file + " is not a PNG this stand-in can read.");
					return null;
				}
				asset = tex;
			}
			else if (kind == typeof(Material))
			{
				string shader = "Standard";
				string text = File.ReadAllText(file).Trim();
				if (text.StartsWith("{"))
					using (JsonDocument doc = JsonDocument.Parse(text))
					{
						JsonElement s;
						if (doc.RootElement.TryGetProperty("shader", out s)) shader = s.GetString();
					}
				asset = new Material(Shader.Find(shader));
			}
			else if (kind == typeof(AudioClip))
			{
				asset = AudioClip.FromWav(File.ReadAllBytes(file));
			}
			else if (kind == typeof(ScriptableObject))
			{
				asset = Views.BuildAsset(file);
			}
			else
			{
				asset = new TextAsset(File.ReadAllBytes(file));
			}
			if (asset == null) return null;
			if (!(asset is GameObject)) asset.name = name;
			asset.isAsset = true;
			return asset;
		}

		/// <summary>
		/// Nothing is unloaded here. The cache keeps every asset it has loaded, and the returned
		/// operation is already done with progress 1. Unity instead frees the assets that nothing
		/// references any longer.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.progressValue = 1f;
			op.done = true;
			return op;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal float progressValue;
		internal bool done;
		internal string scenePath;

		public bool isDone { get { return done; } }

		public float progress { get { return progressValue; } }

		public bool allowSceneActivation { get; set; } = true;
	}
}
