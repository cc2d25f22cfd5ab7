// Stand-in for the office suite's document filters: reads a document's text, writes its text
// back and sets its open password. Every document is treated as plain UTF-8 text; a password
// is set by encrypting the whole file with it (AES, key derived from the password).
namespace Hnc.Filter
{
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public static class DocumentFilter
    {
        public static string GetText(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        public static void PutText(string path, string text)
        {
            File.WriteAllText(path, text, Encoding.UTF8);
        }

        public static void SetOpenPassword(string path, string password)
        {
            byte[] plain = File.ReadAllBytes(path);
            using (Aes aes = Aes.Create())
            using (Rfc2898DeriveBytes key = new Rfc2898DeriveBytes(password, aes.IV, 10000))
            {
                aes.Key = key.GetBytes(32);
                using (FileStream file = File.Create(path))
                {
                    file.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(file, aes.CreateEncryptor(), CryptoStreamMode.Write))
                        crypto.Write(plain, 0, plain.Length);
                }
            }
        }
    }
}
