// Stand-in for the UnityEngine.UI and UnityEngine.SocialPlatforms namespaces, which the game names
// in a using directive and takes nothing from.
namespace UnityEngine.UI { internal static class Namespace { } }
namespace UnityEngine.SocialPlatforms { internal static class Namespace { } }
