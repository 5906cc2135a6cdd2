/*
 * SHA-1 of a string's UTF-8 bytes, as 40 lowercase hex digits. The server's hashes are compared
 * against this text.
 */
using System.Security.Cryptography;
using System.Text;

public static class SHA1Tool
{
    public static string SHA1(string input)
    {
        byte[] hash;
        using (var sha1 = System.Security.Cryptography.SHA1.Create())
        {
            hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(input));
        }

        var result = new StringBuilder(hash.Length * 2);
        for (int i = 0; i < hash.Length; i++)
        {
            result.Append(hash[i].ToString("x2"));
        }

        return result.ToString();
    }
}
