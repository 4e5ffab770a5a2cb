// Stand-in for the RTLService plug-in: RTL.Convert and ConvertWordWrap turn logical right-to-left
// text into the visual order a left-to-right renderer shows. Each line is a right-to-left paragraph:
// right-to-left runs are reversed, left-to-right runs (latin words, digit groups) keep their reading
// order, brackets in right-to-left runs are mirrored. Letters are not shaped.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace RTLService
{
    public static class RTL
    {
        /// <summary>Digits in the result: ForceEnglish 0-9; Native the Arabic-Indic digits; Farsi and
        /// Solar (the digits of Iran's solar calendar) the Persian digits; Mirror 0-9 and VisualFarsi
        /// the Persian digits with each number's digits reversed like the letters around it.</summary>
        public enum NumberFormat { ForceEnglish, Native, Farsi, VisualFarsi, Solar, Mirror }

        /// <summary>showTashkeel false drops the Arabic vowel marks, which unshaped letters cannot carry.</summary>
        public static string Convert(string text, NumberFormat numberFormat, bool showTashkeel = false)
        {
            var lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++) lines[i] = Visual(showTashkeel ? lines[i] : DropTashkeel(lines[i]), numberFormat);
            return string.Join("\n", lines);
        }

        /// <summary>Breaks each line between words where it would pass width, a character being half the
        /// style's font size wide, then converts every line.</summary>
        public static string ConvertWordWrap(string text, float width, GUIStyle style, NumberFormat numberFormat, bool showTashkeel = false)
        {
            float advance = style.fontSize * 0.5f;
            var lines = new List<string>();
            foreach (var paragraph in text.Split('\n'))
            {
                string line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    if (line != "" && (line.Length + 1 + word.Length) * advance > width) { lines.Add(line); line = word; }
                    else line = line == "" ? word : line + " " + word;
                }
                lines.Add(line);
            }
            return Convert(string.Join("\n", lines), numberFormat, showTashkeel);
        }

        static string DropTashkeel(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s) if (!(c >= '\u064B' && c <= '\u065F') && c != '\u0670') sb.Append(c);
            return sb.ToString();
        }

        const char R = 'R', L = 'L', D = 'D', N = 'N';

        static int DigitValue(char c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= '\u0660' && c <= '\u0669') return c - '\u0660';
            if (c >= '\u06F0' && c <= '\u06F9') return c - '\u06F0';
            return -1;
        }

        static char Type(char c)
        {
            if (DigitValue(c) >= 0) return D;
            if ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF')) return R;
            return char.IsLetter(c) ? L : N;
        }

        static char Mirror(char c)
        {
            const string pairs = "()[]{}<>\u00AB\u00BB";
            int i = pairs.IndexOf(c);
            return i < 0 ? c : pairs[i ^ 1];
        }

        /// <summary>One line in visual order. numberFormat null keeps the digits as written.</summary>
        internal static string Visual(string line, NumberFormat? numberFormat)
        {
            int n = line.Length;
            var t = new char[n];
            for (int i = 0; i < n; i++) t[i] = Type(line[i]);
            // A single separator between two digits belongs to the number.
            for (int i = 1; i < n - 1; i++) if (t[i] == N && ".,:/".IndexOf(line[i]) >= 0 && t[i - 1] == D && t[i + 1] == D) t[i] = D;
            // Digits after a latin letter join its run; mirrored digits run with the letters.
            char strong = R;
            for (int i = 0; i < n; i++)
            {
                if (t[i] == R || t[i] == L) strong = t[i];
                else if (t[i] == D) t[i] = strong == L ? L : numberFormat == NumberFormat.Mirror || numberFormat == NumberFormat.VisualFarsi ? R : D;
            }
            // Neutrals between two left-to-right neighbours are left-to-right, all others right-to-left.
            for (int i = 0; i < n; i++)
            {
                if (t[i] != N) continue;
                int j = i;
                while (j < n && t[j] == N) j++;
                char before = i > 0 ? t[i - 1] : R, after = j < n ? t[j] : R;
                char resolved = before == L && after == L ? L : R;
                for (int k = i; k < j; k++) t[k] = resolved;
                i = j - 1;
            }
            // Reverse the line, then turn each left-to-right run (latin or digits) back.
            var visual = new char[n];
            for (int i = 0; i < n; i++)
            {
                int from = n - 1 - i;
                visual[i] = t[from] == R ? Mirror(line[from]) : line[from];
            }
            for (int i = 0; i < n; i++)
            {
                if (t[n - 1 - i] == R) continue;
                int j = i;
                while (j < n && t[n - 1 - j] != R) j++;
                System.Array.Reverse(visual, i, j - i);
                i = j - 1;
            }
            // Vowel marks follow their letter again.
            for (int i = 0; i < n; i++)
            {
                if (t[n - 1 - i] != R || char.GetUnicodeCategory(visual[i]) != System.Globalization.UnicodeCategory.NonSpacingMark) continue;
                int j = i;
                while (j < n && char.GetUnicodeCategory(visual[j]) == System.Globalization.UnicodeCategory.NonSpacingMark) j++;
                if (j == n) break;
                char letter = visual[j];
                System.Array.Copy(visual, i, visual, i + 1, j - i);
                visual[i] = letter;
                i = j;
            }
            if (numberFormat != null)
                for (int i = 0; i < n; i++)
                {
                    int d = DigitValue(visual[i]);
                    if (d < 0) continue;
                    var f = numberFormat.Value;
                    visual[i] = (char)(d + (f == NumberFormat.Native ? '\u0660' : f == NumberFormat.Farsi || f == NumberFormat.Solar || f == NumberFormat.VisualFarsi ? '\u06F0' : '0'));
                }
            return new string(visual);
        }
    }
}
