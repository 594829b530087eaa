// Stand-ins for namespaces the game imports but does not use (SimpleJSON, Unity's image effects): each
// holds one empty type, because a namespace with no type does not exist for `using`.
namespace SimpleJSON
{
	// Placeholder: MatchController imports SimpleJSON and uses none of it.
	internal class EmptyNamespacePlaceholder { }
}

namespace UnityStandardAssets.ImageEffects
{
	// Placeholder: MatchController imports the image effects and uses none of them.
	internal class EmptyNamespacePlaceholder { }
}
