// Stand-in for the Unity engine (UnityEngine.Audio, UnityEngine.Profiling): empty namespaces the scripts name in `using`; a namespace needs a type to exist.
namespace UnityEngine.Audio {
	internal static class Placeholder { }
}

namespace UnityEngine.Profiling {
	internal static class Placeholder { }
}
