/*
 * GZip helpers for strings. Zip encodes a string as UTF-8 and compresses it into a byte array, and
 * Unzip reverses that. Both pump data through CopyTo in 4096-byte chunks until Read returns 0.
 */
using Unity.IO.Compression;
using System.Text;
using System.IO;
using UnityEngine;

public class ZipTool
{

    public static void CopyTo(Stream src, Stream dest)
    {

        byte[] bytes = new byte[4096];
        int cnt;
        while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
        {
            dest.Write(bytes, 0, cnt);
        }
    }

    public static byte[] Zip(string str)
    {
        var bytes = Encoding.UTF8.GetBytes(str);

        using (var msi = new MemoryStream(bytes))
        using (var mso = new MemoryStream())
        {
            // The GZipStream is disposed before mso.ToArray so its final block is flushed into mso
            // first.
            using (var gs = new GZipStream(mso, CompressionMode.Compress))
            {
                CopyTo(msi, gs);
            }
            return mso.ToArray();
        }
    }

    public static string Unzip(byte[] bytes)
    {
        using (var msi = new MemoryStream(bytes))
        using (var mso = new MemoryStream())
        {
            using (var gs = new GZipStream(msi, CompressionMode.Decompress))
            {
                CopyTo(gs, mso);
            }

            return Encoding.UTF8.GetString(mso.ToArray());
        }
    }
}
