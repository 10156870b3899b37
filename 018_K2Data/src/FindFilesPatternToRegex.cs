using System.Text.RegularExpressions;

namespace K2Data
{
    /// <summary>
    /// Turns a simple file mask into a regular expression: '*' any run of characters, '?' one
    /// character, the rest literal; the whole name must match, ignoring case ("*.*" also matches a
    /// name without a dot, as a directory mask does).
    /// </summary>
    public static class FindFilesPatternToRegex
    {
        public static Regex Convert(string pattern)
        {
            if (pattern == "*.*")
                pattern = "*";
            string regex = Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".");
            return new Regex("^" + regex + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
    }
}
