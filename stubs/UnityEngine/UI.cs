// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement):
// not Unity's code; written from the game's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {
		internal readonly List<Delegate> calls = new List<Delegate>();
		public void RemoveAllListeners() => calls.Clear();
	}

	// A listener that throws is recorded in EngineLoop.Errors; the others still run.
	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void Invoke() {
			foreach (UnityAction call in calls.ToArray())
				EngineLoop.Guard(call, () => call());
		}
	}

	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in calls.ToArray())
				EngineLoop.Guard(call, () => call(arg0));
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : Behaviour {
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	public class Image : Graphic {
		float fill = 1f;
		public Sprite sprite { get; set; }
		public float fillAmount { get => fill; set => fill = value < 0f ? 0f : value > 1f ? 1f : value; }
	}

	public class Selectable : Behaviour {
		public bool interactable { get; set; } = true;	// the host refuses a player's input when false
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	// value stays within [minValue, maxValue] (whole when wholeNumbers); onValueChanged fires when it changes.
	public class Slider : Selectable {
		public class SliderEvent : UnityEvent<float> { }
		float min = 0f, max = 1f, current;
		bool whole;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get => min; set { min = value; Set(current); } }
		public float maxValue { get => max; set { max = value; Set(current); } }
		public bool wholeNumbers { get => whole; set { whole = value; Set(current); } }
		public float value { get => current; set => Set(value); }

		void Set(float v) {
			v = v < min ? min : v > max ? max : v;
			if (whole)
				v = MathF.Round(v);
			if (v == current)
				return;
			current = v;
			onValueChanged.Invoke(v);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	// The load happens at the end of the current frame.
	public static class SceneManager {
		public static void LoadScene(string sceneName) => EngineLoop.pendingScene = sceneName;
		public static Scene GetActiveScene() => new Scene { name = EngineLoop.ActiveScene };
	}
}
