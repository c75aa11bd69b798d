// Stand-in for the iOS haptic feedback plugin: prints the haptic it would play.
using System;

public class iOSHapticFeedback {
	public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure, None }

	static iOSHapticFeedback instance;
	public static iOSHapticFeedback Instance => instance ??= new iOSHapticFeedback();

	public bool IsEnabled = true;

	public void Trigger(iOSFeedbackType type) {
		if (IsEnabled) Console.WriteLine("[haptic] " + type);
	}
}
