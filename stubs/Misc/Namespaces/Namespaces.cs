// Stand-in for namespaces src imports but never uses: one internal type makes each visible.
namespace ProCore
{
	internal class Placeholder { }
}

namespace ProCore.NetworkCore
{
	internal class Placeholder { }
}

namespace ProCore.LevelEditorCore
{
	internal class Placeholder { }
}

namespace ProCore.UtilityBelt
{
	internal class Placeholder { }
}

namespace MatchWords.GameBasic
{
	internal class Placeholder { }
}

namespace Sett
{
	internal class Placeholder { }
}
