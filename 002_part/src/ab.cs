/*
 * UnitData is a plain set of fields describing one unit or object type. FileCipher encrypts and
 * decrypts whole files with AES, deriving key and IV through Rfc2898DeriveBytes from
 * GetPassphrase, with the UTF-16 bytes of that same text as salt. Both methods derive identical
 * values, so DecryptFile recovers what EncryptFile wrote. ReadLines gathers a reader's lines into
 * a list.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public sealed class UnitData
{
    public string Name;
    public ObjectCategory Stats;
    public int Level;
    public int Cost;
    public int Range;
    public int Speed;
    public int Damage;
    public int Armor;
    public int Width;
    public int Height;
    public int Sight;
    public int Mana;
    public int Lives;
    public float Scale;
    public int MinLevel;
    public int MaxLevel;
    public bool IsActive;
    public Vector3 Offset;
    public Ability[] Abilities;
    /// <summary>
    /// Defaults to 1, so Size is 1 until set.
    /// </summary>
    public int Scale2 = 1;
    // The footprint in cells, as the placement and block-grid code calls it.
    public int Size { get { return Scale2; } }
    public AttackPattern Team;
    public string Icon;
    public string Model;
    public string Sound;
    public string Description;
    public float Weight;
    public Vector3 Velocity;
    public float Cooldown;
    public float Duration;
    public string Tag;
}

public sealed class FileCipher
{
    /// <summary>
    /// Returns one fixed string, so every file shares the same derived key and IV.
    /// </summary>
    public static string GetPassphrase()
    {
        return "ENCRYPTION_KEY_PLACEHOLDER";
    }

    /// <summary>
    /// Reads until EndOfStream; an empty stream yields an empty list, and the reader is left open.
    /// </summary>
    public static List<string> ReadLines(System.IO.StreamReader reader)
    {
        List<string> lines = new List<string>();
        while (!reader.EndOfStream)
        {
            lines.Add(reader.ReadLine());
        }
        return lines;
    }

    public static void EncryptFile(string inputFile, string outputFile)
    {

        byte[] salt = Encoding.Unicode.GetBytes(GetPassphrase());
        Rfc2898DeriveBytes bytes = new Rfc2898DeriveBytes(GetPassphrase(), salt);
        System.Security.Cryptography.AesCryptoServiceProvider aes = new System.Security.Cryptography.AesCryptoServiceProvider();
        // Key bytes are taken first from the derived stream, then the IV bytes; DecryptFile takes
        // them in the same order and sizes so they match. With the default 256-bit key that is 32
        // bytes, then 16 for the IV.
        aes.Key = bytes.GetBytes(aes.KeySize / 8);
        aes.IV = bytes.GetBytes(aes.BlockSize / 8);

        System.Security.Cryptography.ICryptoTransform encryptor = aes.CreateEncryptor();

        System.IO.FileStream fsOut = new System.IO.FileStream(inputFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        byte[] pBytes = new byte[fsOut.Length];
        // The whole input is loaded into memory, so its length must fit in an int.
        fsOut.Read(pBytes, 0, (int)fsOut.Length);

        System.IO.FileStream fsIn = new System.IO.FileStream(outputFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
        System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(fsIn, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);
        cryptoStream.Write(pBytes, 0, (int)fsOut.Length);
        // Writes the final block with padding, so the output is rounded up to a whole 16-byte
        // block: 20 bytes in become 32 out.
        cryptoStream.FlushFinalBlock();

        aes.Clear();
        cryptoStream.Close();
        fsOut.Close();
        fsIn.Close();
    }

    public static void DecryptFile(string inputFile, string outputFile)
    {

        byte[] salt = Encoding.Unicode.GetBytes(GetPassphrase());
        Rfc2898DeriveBytes bytes = new Rfc2898DeriveBytes(GetPassphrase(), salt);
        System.Security.Cryptography.AesCryptoServiceProvider aes = new System.Security.Cryptography.AesCryptoServiceProvider();
        aes.Key = bytes.GetBytes(aes.KeySize / 8);
        aes.IV = bytes.GetBytes(aes.BlockSize / 8);

        System.Security.Cryptography.ICryptoTransform decryptor = aes.CreateDecryptor();
        System.IO.FileStream fsIn = new System.IO.FileStream(inputFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(fsIn, decryptor, System.Security.Cryptography.CryptoStreamMode.Read);

        // Padding only adds bytes, so a buffer the size of the cipher text always holds the plain
        // text.
        byte[] readBytes = new byte[fsIn.Length];
        // .NET's CryptoStream may hand the plain text over in several reads, so it reads to the end.
        int read = cryptoStream.ReadAtLeast(readBytes, (int)fsIn.Length, false);

        System.IO.FileStream fsOut = new System.IO.FileStream(outputFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
        // Only the bytes actually read are written, so the unused tail of the buffer, 12 bytes in
        // the 32-to-20 example, is dropped.
        fsOut.Write(readBytes, 0, read);
        fsOut.Flush();

        aes.Clear();
        cryptoStream.Close();
        fsIn.Close();
        fsOut.Close();
    }

}
