// Part of the plain stand-in for the Unity engine: textures (decoded and encoded by StbImageSharp/StbImageWriteSharp), asset bundles, curves and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get => w; set => w = value; }
		public virtual int height { get => h; set => h = value; }
	}

	public sealed class Texture2D : Texture
	{
		byte[] rgba;
		/// <summary>
		/// Only the size is used here: the format and mipChain arguments are ignored, unlike Unity,
		/// which creates the texture in that format and with mipmaps when asked.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			w = width; h = height;
			rgba = new byte[Math.Max(0, w * h * 4)];
		}

		/// <summary>Decodes PNG/JPG data and takes its size; false on bad data.</summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				var img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				w = img.Width; h = img.Height; rgba = img.Data;
				return true;
			}
			catch (Exception) { return false; }
		}
		public byte[] EncodeToPNG() => Encode((wr, s) => wr.WritePng(rgba, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s));
		public byte[] EncodeToJPG() => Encode((wr, s) => wr.WriteJpg(rgba, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s, 75));
		byte[] Encode(Action<ImageWriter, Stream> write)
		{
			var s = new MemoryStream();
			write(new ImageWriter(), s);
			return s.ToArray();
		}
	}

	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets;
		internal AssetBundle(Dictionary<string, Object> assets) { this.assets = new Dictionary<string, Object>(assets); }
		public Object mainAsset => assets.Values.FirstOrDefault();
		public Object LoadAsset(string name) => assets.TryGetValue(name, out var o) ? o : null;
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			Object o = LoadAsset(name);
			// The request is complete at once, with isDone already true, whereas in Unity the load
			// finishes over later frames.
			return new AssetBundleRequest { done = true, result = type.IsInstanceOfType(o) ? o : null };
		}
		public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects) foreach (var o in assets.Values) o.m_Destroyed = true; assets.Clear(); }
	}

	/// <summary>A curve without keys, as one is without the editor that sets them: it has no length and evaluates to 0.</summary>
	public class AnimationCurve
	{
		public int length => 0;
		public float Evaluate(float time) => 0;
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame, kind;
		internal float until;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone => done;
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal Object result;
		public Object asset => result;
	}
}
