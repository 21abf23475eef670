// Stand-in for the Unity engine's Animator and legacy Animation (not the real library): a store of
// parameters and states, the state machine behaviours the scene attaches, and clip events that send
// a message to the object after a time, as clip events in Unity do.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string stateName;

		public bool IsName(string name) { return stateName == name; }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		internal readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		internal string state = "";
		internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		// (parameter hash, value that fires it or null for a trigger) -> (function, delay)
		internal readonly List<KeyValuePair<KeyValuePair<int, object>, KeyValuePair<string, float>>> events =
			new List<KeyValuePair<KeyValuePair<int, object>, KeyValuePair<string, float>>>();

		public static int StringToHash(string name) {
			unchecked {
				int hash = (int)2166136261;
				foreach (byte b in Encoding.UTF8.GetBytes(name)) hash = (hash ^ b) * 16777619;
				return hash;
			}
		}

		// Only a trigger or a change of value plays a clip; a parameter never set holds false.
		void Set(int id, object value, bool trigger) {
			object old;
			bool changed = trigger || !value.Equals(parameters.TryGetValue(id, out old) ? old : false);
			parameters[id] = value;
			if (!changed) return;
			foreach (var e in events) {
				if (e.Key.Key == id && (trigger ? e.Key.Value == null : value.Equals(e.Key.Value)))
					Engine.AddClipEvent(gameObject, e.Value.Key, e.Value.Value);
			}
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { Set(id, value, false); }
		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { Set(id, value, false); }
		public void SetInteger(int id, int value) { Set(id, value, false); }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { Set(id, true, true); }
		public void ResetTrigger(int id) { parameters[id] = false; }
		public void SetLayerWeight(int layerIndex, float weight) { }

		/// <summary>Host-side: a parameter's value, or null when it was never set.</summary>
		public object GetParameter(string name) {
			object value;
			return parameters.TryGetValue(StringToHash(name), out value) ? value : null;
		}

		/// <summary>Host-side: a clip event fired when the parameter is set (a trigger, or a bool to the value).</summary>
		public void AddEvent(string parameter, object value, float delay, string function) {
			events.Add(new KeyValuePair<KeyValuePair<int, object>, KeyValuePair<string, float>>(
				new KeyValuePair<int, object>(StringToHash(parameter), value), new KeyValuePair<string, float>(function, delay)));
		}

		public void AddBehaviour(StateMachineBehaviour behaviour) { behaviours.Add(behaviour); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = state }; }

		public void Play(string stateName) {
			var old = new AnimatorStateInfo { stateName = state };
			foreach (StateMachineBehaviour b in behaviours.ToArray()) b.OnStateExit(this, old, 0);
			state = stateName;
			var next = new AnimatorStateInfo { stateName = state };
			foreach (StateMachineBehaviour b in behaviours.ToArray()) b.OnStateEnter(this, next, 0);
		}
	}

	public sealed class AnimationState { }

	public sealed class Animation : Behaviour
	{
		public string clip = "";
		internal readonly List<string> played = new List<string>();
		internal readonly List<KeyValuePair<string, KeyValuePair<float, string>>> events = new List<KeyValuePair<string, KeyValuePair<float, string>>>();

		public bool Play() { return Play(clip); }

		public bool Play(string animation) {
			played.Add(animation);
			foreach (var e in events) if (e.Key == animation) Engine.AddClipEvent(gameObject, e.Value.Value, e.Value.Key);
			return true;
		}

		public AnimationState PlayQueued(string animation) {
			Play(animation);
			return new AnimationState();
		}

		/// <summary>Host-side: a clip event that sends the function to this object the time after the clip starts.</summary>
		public void AddEvent(string clip, float time, string function) {
			events.Add(new KeyValuePair<string, KeyValuePair<float, string>>(clip, new KeyValuePair<float, string>(time, function)));
		}

		/// <summary>Host-side: the last clip played, or null.</summary>
		public string lastPlayed { get { return played.Count == 0 ? null : played[played.Count - 1]; } }
	}
}
