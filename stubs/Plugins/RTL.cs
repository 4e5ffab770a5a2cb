// Stand-in for the RTLService plug-in: RTL.Convert and ConvertWordWrap give right-to-left text
// in the visual order a left-to-right renderer shows.
using UnityEngine;

namespace RTLService
{
    public static class RTL
    {
        public enum NumberFormat { ForceEnglish, Native, Farsi, VisualFarsi, Solar, Mirror }
        public static string Convert(string text, NumberFormat numberFormat = NumberFormat.ForceEnglish, bool wrap = false) { return text; }
        public static string ConvertWordWrap(string text, float width, GUIStyle style, NumberFormat numberFormat = NumberFormat.ForceEnglish, bool wrap = false) { return text; }
    }
}
