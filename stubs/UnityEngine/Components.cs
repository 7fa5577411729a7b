// Stand-in for Unity's built-in components (Unity engine): camera, physics, animation, audio and renderers hold their state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		// The screen mapped around the camera: orthographic, or at depth z along its forward axis.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfH = orthographic ? orthographicSize : position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			float halfW = halfH * pixelWidth / pixelHeight;
			Vector3 local = new Vector3((position.x / pixelWidth * 2f - 1f) * halfW, (position.y / pixelHeight * 2f - 1f) * halfH, position.z);
			return transform.TransformPoint(local);
		}
	}

	public class Collider : Component
	{
		bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
	}

	public sealed class Physics
	{
		// No colliders are simulated: nothing is ever hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct LayerMask
	{
		static readonly string[] s_builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// Only the built-in names are known, so the name of one of Unity's user layers gives -1
		/// here, where Unity gives its layer number.
		/// </summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(s_builtin, layerName); }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		// Linear between keys, clamped at the ends.
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					// Unity follows each key's tangents instead. With keys (0,0) and (1,10), a
					// time of 0.25 gives 2.5 here, but generally not in Unity.
					return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			return keys[keys.Length - 1].value;
		}
	}
	public struct Keyframe
	{
		public float time;
		public float value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		public static int StringToHash(string name)
		{
			// The numbers are not Unity's hashes: "ab" gives 97*31+98 = 3105, so hash values taken
			// from Unity will not match.
			int h = 0;
			foreach (char c in name) h = h * 31 + c;
			return h;
		}
		public void SetBool(string name, bool value) { m_bools[name] = value; }
	}

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		/// <summary>
		/// The delay is ignored and no sound plays. isPlaying stays true until Stop, where Unity
		/// clears it when the clip ends.
		/// </summary>
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		public Texture mainTexture { get { Texture t; return m_textures.TryGetValue("_MainTex", out t) ? t : null; } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
	}

	public class Renderer : Component
	{
		Material m_material;
		/// <summary>
		/// The first read makes a blank Material, where Unity returns a copy of the renderer's
		/// shared material.
		/// </summary>
		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
	}
	public class MeshRenderer : Renderer
	{
	}
	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		// Reads the size from a PNG header; other data leaves the blank texture as it is.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public enum RenderTextureFormat { ARGB32 }

	public class RenderTexture : Texture
	{
		bool m_created;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
		public bool Create() { m_created = true; return true; }
		public bool IsCreated() { return m_created; }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset(byte[] bytes) { m_bytes = bytes; }
		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
	}
}
