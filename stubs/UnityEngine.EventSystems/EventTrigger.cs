// Stand-in for the Unity event system (not the real library): drag events run the entries the scene attached.
namespace UnityEngine.EventSystems
{
	using System;
	using System.Collections.Generic;

	public class PointerEventData
	{
		public PointerEventData(Vector2 position) { this.position = position; }

		public Vector2 position { get; set; }
	}

	/// <summary>Runs the entries that the scene attached for each drag event.</summary>
	public class EventTrigger : MonoBehaviour
	{
		public enum EventTriggerType { BeginDrag, Drag, EndDrag }

		internal readonly List<KeyValuePair<EventTriggerType, Action<PointerEventData>>> entries =
			new List<KeyValuePair<EventTriggerType, Action<PointerEventData>>>();

		/// <summary>Host-side: attaches an entry, as the scene's EventTrigger list does in Unity.</summary>
		public void AddEntry(EventTriggerType type, Action<PointerEventData> callback) {
			entries.Add(new KeyValuePair<EventTriggerType, Action<PointerEventData>>(type, callback));
		}

		void Run(EventTriggerType type, PointerEventData eventData) {
			foreach (var entry in entries.ToArray()) if (entry.Key == type) entry.Value(eventData);
		}

		public virtual void OnBeginDrag(PointerEventData eventData) { Run(EventTriggerType.BeginDrag, eventData); }

		public virtual void OnDrag(PointerEventData eventData) { Run(EventTriggerType.Drag, eventData); }

		public virtual void OnEndDrag(PointerEventData eventData) { Run(EventTriggerType.EndDrag, eventData); }
	}
}
