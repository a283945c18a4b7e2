// Stand-in for the libraries whose namespaces some files import without using anything from them. A
// namespace exists for `using` only while it holds a type, so each holds one empty internal marker.
namespace DalraTec { internal static class NamespaceMarker {} }

namespace DG.Tweening { internal static class NamespaceMarker {} }

namespace IntegerTypes { internal static class NamespaceMarker {} }

namespace MiniJSON { internal static class NamespaceMarker {} }

namespace TycoonCloudSave { internal static class NamespaceMarker {} }

namespace Valteren.Util { internal static class NamespaceMarker {} }

namespace VELVOTEC_RUNNER { internal static class NamespaceMarker {} }
