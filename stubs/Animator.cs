// Stand-in for the game engine (UnityEngine): an animator whose states the host gives.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct AnimatorStateInfo { }
	public struct AnimatorClipInfo { public AnimationClip clip; }

	public class StateMachineBehaviour : ScriptableObject {
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour {
		class State { public string name, ev; public float length; public bool isDefault; public StateMachineBehaviour[] bs; }
		List<State> states = new List<State>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		State cur;
		float t;
		bool fired;

		public void AddState(string name, float length = 0f, string animationEvent = null, bool isDefault = false, params StateMachineBehaviour[] behaviours) =>
			states.Add(new State { name = name, length = length, ev = animationEvent, isDefault = isDefault, bs = behaviours });
		/// <summary>
		/// A trigger, and SetInteger too, jumps straight to the state of that name, whereas Unity
		/// changes state only through the controller's transitions.
		/// </summary>
		public void SetTrigger(string name) => enter(states.Find(s => s.name == name));
		public void SetInteger(string name, int value) { ints[name] = value; SetTrigger(name); }
		public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
			new[] { new AnimatorClipInfo { clip = new AnimationClip { length = cur?.length ?? 0f } } };

		void OnEnable() => enter(states.Find(s => s.isDefault));
		internal override void cloned() { ints = new Dictionary<string, int>(ints); cur = null; }

		void enter(State s) {
			if (s == null) return;
			cur = s; t = 0; fired = false;
			foreach (var b in s.bs) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
		}
		internal void advance(float dt) {
			if (cur == null || fired) return;
			t += dt;
			if (t < cur.length) return;
			// The event fires once, when the state's length has passed, not at its own time in the
			// clip as in Unity.
			fired = true;
			if (cur.ev != null)
				foreach (var b in gameObject.comps.OfType<MonoBehaviour>().ToArray()) Engine.call(b, cur.ev);
		}
	}
}
