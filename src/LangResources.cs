// The translation tables ship as Resources/Lang/<language>.json (read by UserService); this namespace
// is imported by several views and holds nothing they use.
namespace IXNETEC.Common.LangResources {
	internal static class LangResourcesNamespace {
	}
}
