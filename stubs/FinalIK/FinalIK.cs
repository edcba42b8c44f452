// Stand-in for the Final IK package: the game only imports the namespace, so it holds one internal marker type.
namespace RootMotion.FinalIK
{
    internal static class FinalIKNamespace { }
}
