// Stand-in for the ArabicSupport plug-in: ArabicFixer.Fix gives right-to-left text in the visual
// order a left-to-right renderer shows.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str) { return str; }
    }
}
