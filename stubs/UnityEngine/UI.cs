// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): graphics with real CrossFadeAlpha fades, buttons, scroll rects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.RemoveAll(c => c == call);
		public void RemoveAllListeners() => calls.Clear();
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : Behaviour {
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

		// Fades canvasRenderer's alpha from where it is now to alpha over duration, frame by frame.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => World.StartFade(this, alpha, duration, ignoreTimeScale);
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	public class Image : Graphic {
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get; set; } = 1;
	}

	public class Selectable : Behaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		// Listeners are added at run time, so a copy starts with none.
		[field: NonSerialized] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class ScrollRect : Behaviour {
		public bool vertical { get; set; } = true;
		public bool horizontal { get; set; } = true;
	}
}
