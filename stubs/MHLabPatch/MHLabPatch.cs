// Stand-in for the MHLab Patch launcher: the game only imports these namespaces, so each holds one internal marker type.
namespace MHLab.Patch.Core.Utilities { internal static class PatchNamespace { } }
namespace MHLab.Patch.Core.Client { internal static class PatchNamespace { } }
namespace MHLab.Patch.Core.Client.Model { internal static class PatchNamespace { } }
namespace MHLab.Patch.Core.Client.Originators.Model { internal static class PatchNamespace { } }
namespace MHLab.Patch.Core.Model { internal static class PatchNamespace { } }
namespace MHLab.Patch.Core.Client.Utilities { internal static class PatchNamespace { } }
namespace MHLab.Patch.Core.Client.Background { internal static class PatchNamespace { } }
namespace Patch { internal static class PatchNamespace { } }
