using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace Meridian___New_World.Engine.Map
{
    /// <summary>
    /// Map files are encrypted with AES; key and IV are both derived from Key() and must match
    /// between EncryptFile and DecryptFile.
    /// </summary>
    public class Encrypter
    {
        //Encryption/Decryption String Key
        public static string Key()
        {
            return ("ENCRYPTION_KEY_PLACEHOLDER");
        }

        //Loads a file and returns a list of strings and it's parameters (text only)
        public static List<string> LoadFile(StreamReader File)
        {
            //create a list to hold onto the loaded strings
            List<string> Params = new List<string>();

            //loop through the entire file
            while (!File.EndOfStream)
            {
                //read each line and add it to the list
                Params.Add(File.ReadLine());
            }

            return Params;
        }

        public static void EncryptFile(string inputFile, string outputFile)
        {
            UnicodeEncoding UE = new UnicodeEncoding();
            // The PBKDF2 salt is the UTF-16 bytes of the same key string, so the derivation is
            // fixed for a given key.
            byte[] key = UE.GetBytes(Key());

            Rfc2898DeriveBytes rdb = new Rfc2898DeriveBytes(Key(), key);

            AesCryptoServiceProvider encryptor = new AesCryptoServiceProvider();
            // Key is derived before IV from the same generator; swapping these calls changes both
            // values and breaks reading existing files.
            encryptor.Key = rdb.GetBytes(encryptor.KeySize / 8);
            encryptor.IV = rdb.GetBytes(encryptor.BlockSize / 8);

            // Create an encryptor to perform the stream transform.
            ICryptoTransform sTransform = encryptor.CreateEncryptor();

            FileStream FStIn = new FileStream(inputFile, FileMode.Open, FileAccess.Read);

            // The whole input is read at once, so files must be under 2 GB to fit the int length.
            byte[] bytes = new byte[(int)FStIn.Length];
            FStIn.Read(bytes, 0, (int)FStIn.Length);

            FileStream FStOut = new FileStream(outputFile, FileMode.Create,
                FileAccess.Write);

            CryptoStream cStream = new CryptoStream(FStOut, sTransform,
              CryptoStreamMode.Write);

            cStream.Write(bytes, 0, (int)FStIn.Length);
            // Writes the final padded block; without it the output is truncated and cannot be
            // decrypted.
            cStream.FlushFinalBlock();


            // Clear the streams.
            encryptor.Clear();
            cStream.Close();

            // Close all streams.
            FStIn.Close();
            FStOut.Close();
        }

        public static void DecryptFile(string inputFile, string outputFile)
        {
            UnicodeEncoding UE = new UnicodeEncoding();
            byte[] key = UE.GetBytes(Key());

            Rfc2898DeriveBytes rdb = new Rfc2898DeriveBytes(Key(), key);

            AesCryptoServiceProvider decryptor = new AesCryptoServiceProvider();
            decryptor.Key = rdb.GetBytes(decryptor.KeySize / 8);
            decryptor.IV = rdb.GetBytes(decryptor.BlockSize / 8);

            // Create a decrytor to perform the stream transform.
            ICryptoTransform sTransform = decryptor.CreateDecryptor();

            FileStream FStIn = new FileStream(inputFile, FileMode.Open, FileAccess.Read);
            CryptoStream cStream = new CryptoStream(FStIn, sTransform, CryptoStreamMode.Read);

            // Plaintext is never longer than ciphertext, so a buffer of the input length is
            // enough.
            byte[] bytes = new byte[(int)FStIn.Length];
            // .NET's CryptoStream may return the data over several reads, so it reads to the end; only
            // the returned count is written out.
            int numBytesReadOfBytes = cStream.ReadAtLeast(bytes, (int)FStIn.Length, false);

            FileStream FStOut = new FileStream(outputFile,
                FileMode.Create, FileAccess.Write);

            FStOut.Write(bytes, 0, numBytesReadOfBytes);

            FStOut.Flush();

            // Clear the stream.
            decryptor.Clear();

            // Close all streams.
            cStream.Close();
            FStIn.Close();
            FStOut.Close();
        }
    }
}
