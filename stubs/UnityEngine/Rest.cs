// Plain stand-in for the Unity engine: the parts that only keep the state their callers set or
// read. Time and Input are fed by the host; Gizmos and Debug print one line to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode { Escape, P, LeftControl }

	/// <summary>Key presses and axes last one frame; held buttons last until released.</summary>
	public static class Input
	{
		static readonly HashSet<string> keys = new HashSet<string>(), buttons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
		public static bool GetKeyDown(string name) => keys.Contains(name);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key.ToString());

		public static void PressKey(string name) => keys.Add(name);
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		public static void SetButton(string buttonName, bool held)
		{
			if (held) buttons.Add(buttonName);
			else buttons.Remove(buttonName);
		}

		internal static void EndFrame()
		{
			keys.Clear();
			axes.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			buttons.Clear();
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static bool lockCursor, fullScreen;
		public static Resolution currentResolution = new Resolution { width = 1280, height = 720 };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			currentResolution = new Resolution { width = width, height = height };
			fullScreen = fullscreen;
		}
	}

	/// <summary>The levels are the project's settings, which the host sets.</summary>
	public static class QualitySettings
	{
		public static string[] names = new string[0];
		static int level;

		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		/// <summary>
		/// Once set, isPlaying stays true in this stub, while in Unity it turns false when the clip
		/// ends or the source is stopped.
		/// </summary>
		public void Play() => isPlaying = true;
		/// <summary>
		/// Both bodies are empty, so nothing plays, while in Unity PlayOneShot plays the clip once
		/// on this source and PlayClipAtPoint makes a temporary object that plays it.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Animation : Behaviour
	{
		string playing;

		public bool Play(string animation)
		{
			// Any name is accepted and true is returned, while Unity's Play returns false when no
			// clip of that name can be played.
			playing = animation;
			return true;
		}

		public void Stop(string name)
		{
			if (playing == name) playing = null;
		}

		public bool IsPlaying(string name) => playing == name;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		/// <summary>Particles emitted so far.</summary>
		public int particleCount;

		public void Emit(int count) => particleCount += count;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class GUIText : Behaviour
	{
		public string text;
		public Material material = new Material();
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}

	public class Camera : Behaviour
	{
		public float fov = 60;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		public Vector3 ScreenToViewportPoint(Vector3 position) =>
			new Vector3(position.x / Screen.currentResolution.width, position.y / Screen.currentResolution.height, position.z);
	}

	public static class Gizmos
	{
		public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"Gizmos.DrawWireSphere center {center} radius {radius}");
	}

	public static class Debug
	{
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
}
