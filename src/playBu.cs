using UnityEngine;

/// <summary>
/// The play button's place inside its holder, with and without the native ad on screen.
/// </summary>
public class playBu : MonoBehaviour {

	public Vector3 nativePosition;
	public Vector3 noNativePosition;

	public void PositionBuNative() {
		transform.localPosition = nativePosition;
	}

	public void PositionBuNoNative() {
		transform.localPosition = noNativePosition;
	}
}
