// Stand-in for HOTween: TweenDelegate, and the sub-namespaces that the game only imports.
namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Plugins
{
	internal class PluginsNamespace
	{
	}
}

namespace Holoville.HOTween.Core.Enums
{
	internal class EnumsNamespace
	{
	}
}
