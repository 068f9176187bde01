// Stands in for ParadoxNotion's StringUtils (ParadoxNotion): SplitCamelCase, which puts a space before each word of a camel-cased name.
using System.Text;

namespace ParadoxNotion
{
    public static class StringUtils
    {
        /// <summary>"someCamelCase" and "SomeCamelCase" become "Some Camel Case"; runs of capitals stay together ("HTTPServer" becomes "HTTP Server").</summary>
        public static string SplitCamelCase(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            var result = new StringBuilder(s.Length + 8);
            for (var i = 0; i < s.Length; i++)
            {
                var c = s[i];
                if (i > 0 && char.IsUpper(c))
                {
                    var previous = s[i - 1];
                    var nextIsLower = i + 1 < s.Length && char.IsLower(s[i + 1]);
                    if (char.IsLower(previous) || char.IsDigit(previous) || (char.IsUpper(previous) && nextIsLower))
                        result.Append(' ');
                }
                result.Append(i == 0 ? char.ToUpperInvariant(c) : c);
            }
            return result.ToString().Trim();
        }
    }
}
