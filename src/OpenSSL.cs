/*
 * Decrypts text in the format of "openssl enc -aes-256-cbc -salt -base64": base64 of "Salted__",
 * an 8-byte salt, then the AES-256-CBC cipher text with PKCS#7 padding. Key and IV come from the
 * password and salt as EVP_BytesToKey derives them with MD5 and one round: each block is the MD5
 * of the previous block, the password and the salt, until 32 key and 16 IV bytes are filled.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class OpenSSL
{
    private const string SaltedPrefix = "Salted__";

    public static string OpenSSLDecrypt(string encrypted, string password)
    {
        byte[] data = Convert.FromBase64String(encrypted.Trim());
        if (data.Length < 16 || Encoding.ASCII.GetString(data, 0, 8) != SaltedPrefix)
        {
            throw new FormatException("The text is not in OpenSSL salted format.");
        }

        byte[] salt = new byte[8];
        Buffer.BlockCopy(data, 8, salt, 0, 8);

        byte[] key;
        byte[] iv;
        DeriveKeyAndIV(Encoding.UTF8.GetBytes(password), salt, out key, out iv);

        using (var aes = Aes.Create())
        {
            aes.Key = key;
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;

            using (var decryptor = aes.CreateDecryptor())
            {
                byte[] plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }

    private static void DeriveKeyAndIV(byte[] password, byte[] salt, out byte[] key, out byte[] iv)
    {
        byte[] derived = new byte[48];
        byte[] block = new byte[0];
        int filled = 0;

        using (var md5 = MD5.Create())
        {
            while (filled < derived.Length)
            {
                byte[] input = new byte[block.Length + password.Length + salt.Length];
                Buffer.BlockCopy(block, 0, input, 0, block.Length);
                Buffer.BlockCopy(password, 0, input, block.Length, password.Length);
                Buffer.BlockCopy(salt, 0, input, block.Length + password.Length, salt.Length);

                block = md5.ComputeHash(input);
                int count = Math.Min(block.Length, derived.Length - filled);
                Buffer.BlockCopy(block, 0, derived, filled, count);
                filled += count;
            }
        }

        key = new byte[32];
        iv = new byte[16];
        Buffer.BlockCopy(derived, 0, key, 0, 32);
        Buffer.BlockCopy(derived, 32, iv, 0, 16);
    }
}
