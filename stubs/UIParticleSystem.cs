// Stand-in for the UI particle renderer (UIParticleSystem): keeps whether it is stopped.
using UnityEngine;

public class UIParticleSystem : MonoBehaviour {
	public bool IsStopped;

	public void Stop() => IsStopped = true;
	public void Play() => IsStopped = false;
}
