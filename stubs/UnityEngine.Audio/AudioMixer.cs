// Stand-in for the Unity engine's audio mixer (not the real library): keeps the exposed values.
namespace UnityEngine.Audio
{
	using System.Collections.Generic;

	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) {
			values[name] = value;
			return true;
		}

		/// <summary>Host-side: reads back an exposed parameter.</summary>
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
