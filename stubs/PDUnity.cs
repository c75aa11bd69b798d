// Stand-in for the particle-emitter renderer (SeventyOneSquared.PDUnity): keeps its state only.
using UnityEngine;

namespace SeventyOneSquared {
	public class PDUnity : MonoBehaviour {
		public bool Running;
		public bool RunInEditor;
		public int ReloadCount;   // LoadEmitterFileAfterFact calls

		public void LoadEmitterFileAfterFact() => ReloadCount++;
	}
}
