// Stand-in for the ArabicSupport plug-in: ArabicFixer.Fix gives right-to-left text in the visual
// order a left-to-right renderer shows (the reordering of RTL.Convert, digits as written).
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str)
        {
            var lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++) lines[i] = RTLService.RTL.Visual(lines[i], null);
            return string.Join("\n", lines);
        }
    }
}
