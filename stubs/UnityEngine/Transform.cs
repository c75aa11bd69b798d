// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (positions compose by parent scale; parent rotation is ignored).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lpos, leuler, lscale = Vector3.one;

		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Vector3 localScale { get => lscale; set => lscale = value; }
		public Vector3 lossyScale => parentT is null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);

		public Vector3 position {
			get => parentT is null ? lpos : parentT.position + Vector3.Scale(parentT.lossyScale, lpos);
			set => lpos = parentT is null ? value : Divide(value - parentT.position, parentT.lossyScale, Vector3.zero);
		}

		// Angles are kept in [0, 360).
		public Vector3 localEulerAngles { get => leuler; set => leuler = Wrap(value); }
		public Vector3 eulerAngles {
			get => parentT is null ? leuler : Wrap(parentT.eulerAngles + leuler);
			set => leuler = Wrap(parentT is null ? value : value - parentT.eulerAngles);
		}
		public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p is null || p.destroyed) p = null;
			for (var a = p; a != null; a = a.parentT) if (a == this) return;   // no cycles
			Vector3 wp = position, we = eulerAngles, ws = lossyScale;
			bool was = go.activeInHierarchy;
			SceneData scene = root.go.scene;
			parentT?.children.Remove(this);
			parentT = p;
			if (p is null) go.scene = scene; else p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				eulerAngles = we;
				if (p != null) lscale = Divide(ws, p.lossyScale, lscale);
			}
			if (was != go.activeInHierarchy) World.ActivationChanged(go, !was);
		}

		/// <summary>
		/// This stub adds the angles axis by axis to the local Euler angles, while Unity composes
		/// the turn as a rotation in the object's own frame, which matches this only when all
		/// turning is about one axis.
		/// </summary>
		public void Rotate(Vector3 eulers) => localEulerAngles = leuler + eulers;
		public void Translate(Vector3 translation) => position += translation;
		public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

		// a / b per axis; an axis with a zero divisor takes the fallback's value.
		static Vector3 Divide(Vector3 a, Vector3 b, Vector3 fallback) => new Vector3(
			b.x == 0 ? fallback.x : a.x / b.x, b.y == 0 ? fallback.y : a.y / b.y, b.z == 0 ? fallback.z : a.z / b.z);

		internal static Vector3 Wrap(Vector3 e) => new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
		static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return a >= 360 ? 0 : a; }
	}

	// anchoredPosition is localPosition's x and y here (no anchors).
	public class RectTransform : Transform {
		public Vector2 anchoredPosition { get => new Vector2(lpos.x, lpos.y); set => lpos = new Vector3(value.x, value.y, lpos.z); }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
	}
}
