using System.Security.Cryptography;
using System.Text;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// MD5 digests as ids: the UTF-8 bytes of the text, hashed, as 32 lowercase hex digits.
    /// </summary>
    public static class MD5Util
    {
        public static string GetMd5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty));
                var builder = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
