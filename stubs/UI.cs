// Stand-in for the game engine (UnityEngine): UI components, events and pointer handlers.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
		internal UnityEvent copy() => new UnityEvent { calls = new List<UnityAction>(calls) };
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour { public string text = ""; public Color color = Color.white; }
	public class Image : MonoBehaviour { public Sprite sprite; public Color color = Color.white; }
	/// <summary>
	/// The value is a bare field, neither clamped nor raising onValueChanged as Unity's Slider
	/// does.
	/// </summary>
	public class Slider : MonoBehaviour { public float value; }
	public class Button : MonoBehaviour {
		public Events.UnityEvent onClick = new Events.UnityEvent();
		public bool IsActive() => enabled && gameObject.activeInHierarchy;
		internal override void cloned() => onClick = onClick.copy();
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
