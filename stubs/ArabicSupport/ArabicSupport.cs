// Stand-in for the "Arabic Support" Unity plug-in (namespace ArabicSupport), which no package
// registry here serves. The game scripts only name the namespace (FloatingText: using ArabicSupport;),
// so this empty class only makes the namespace exist.
namespace ArabicSupport
{
    public static class ArabicSupportNamespace
    {
    }
}
