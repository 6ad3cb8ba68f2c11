/*
 * Encrypts a string into a file and decrypts it back with AES, taking the key and IV from a single
 * password derivation.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Services
{
  public static class AES
  {
    // Key and IV derived from the password.
    private static Aes Create(string password)
    {
      Aes aes = Aes.Create();
      // The salt and the 1000 iterations are fixed, so a password yields the same key and IV on
      // every run; the IV is the 16 bytes that follow the 32-byte key.
      using (Rfc2898DeriveBytes derived = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes("_Lock.gcr"), 1000))
      {
        aes.Key = derived.GetBytes(32);
        aes.IV = derived.GetBytes(16);
      }
      return aes;
    }

    public static void EncryptStringToFile(string content, string filename, string password)
    {
      // Disposing the writer also disposes the CryptoStream, which writes the final padded block.
      using (Aes aes = Create(password))
      using (StreamWriter writer = new StreamWriter(new CryptoStream(File.Create(filename), aes.CreateEncryptor(), CryptoStreamMode.Write)))
        writer.Write(content);
    }

    public static string DecryptFileToString(string filename, string password)
    {
      using (Aes aes = Create(password))
      using (StreamReader reader = new StreamReader(new CryptoStream(File.OpenRead(filename), aes.CreateDecryptor(), CryptoStreamMode.Read)))
        return reader.ReadToEnd();
    }
  }
}
