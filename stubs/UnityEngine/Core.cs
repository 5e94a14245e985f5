// Stand-in for Unity's small types: Vector3, Rect, Time, Input, Random, Debug, Screen, the
// scripting attributes, WaitForEndOfFrame and SceneManager.
using System;

namespace UnityEngine
{
	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	public record struct Rect(float x, float y, float width, float height);

	public static class Time
	{
		// Simulated: a fixed step a frame, exact in binary, so game timers land on whole frames.
		public static readonly float deltaTime = 1f / 32;
		public static float time;
	}

	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		static KeyCode? pressed, down;

		// The player presses a key; GetKeyDown is true for the one frame after.
		public static void Press(KeyCode key)
		{
			pressed = key;
		}

		internal static void NextFrame()
		{
			down = pressed;
			pressed = null;
		}

		public static bool GetKeyDown(KeyCode key) => down == key;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
	}

	public class WaitForEndOfFrame
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The scene is built at the end of the frame, after the objects of the old one are gone.
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.nextScene = sceneBuildIndex;
		}
	}
}
