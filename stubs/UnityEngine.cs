// Stand-in for the parts of Unity that Power.cs uses. Unity is the host and can't be had here.
using System;

namespace UnityEngine
{
	public class AudioClip
	{
	}

	public class Sprite
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public static class Application
	{
		/// <summary>Set by the host, since no real scene is loaded here.</summary>
		public static string loadedLevelName = string.Empty;
	}

	public static class Debug
	{
		public static void LogWarning(object message)
		{
			Console.WriteLine(message);
		}
	}
}

namespace UnityEngine.UI
{
}
