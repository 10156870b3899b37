/*
 * Matches strings against SQL LIKE patterns, and carries a request naming an app-data folder.
 */
using System;
using System.Text.RegularExpressions;

namespace K2Data
{
    public class InfoRequest
    {
        public string AppDataFolder;
        public override string ToString() { return $"{nameof(AppDataFolder)}: {AppDataFolder}"; }
    }

    public static class Data
    {
        public static bool Like(string toSearch, string toFind)
        {
            // Regex metacharacters are escaped first; then _ stands for one character and % for
            // any run, anchored to the whole string: "a_c%" matches "abcde" but not "xabc".
            return new Regex(@"\A" + new Regex(@"\.|\$|\^|\{|\[|\(|\||\)|\*|\+|\?|\\").Replace(toFind, ch => @"\" + ch).Replace('_', '.').Replace("%", ".*") + @"\z", RegexOptions.Singleline).IsMatch(toSearch);
        }
    }
}
