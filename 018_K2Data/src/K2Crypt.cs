using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace K2Data
{
    public static class K2Crypt
    {
        static readonly string ConfigValueKey = "CONFIG_VALUE_KEY_PLACEHOLDER_32B";

        public static string EncryptString(string plainText, string Key)
        {
            Key = Key.Replace("-", "");
            byte[] bIV = new byte[16];
            byte[] encrypted;
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.IV = bIV;
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            return Convert.ToBase64String(encrypted);
        }

        public static string DecryptString(string cipherText, string Key)
        {
            Key = Key.Replace("-", "");
            byte[] bIV = new byte[16];
            byte[] values = Convert.FromBase64String(cipherText);
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.IV = bIV;
                ICryptoTransform encryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msDecrypt = new MemoryStream(values))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, encryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            return srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
        }

        public static string EncryptConfigValue(string plainText)
        {
            return EncryptString(plainText, ConfigValueKey);
        }

        public static string DecryptConfigValue(string cipherText)
        {
            return DecryptString(cipherText, ConfigValueKey);
        }

        public static XElement DecryptElement(XElement xElement, string Key)
        {
            string val = string.Empty;
            foreach (XNode node in xElement.Nodes())
            {
                if (node.NodeType == XmlNodeType.Text)
                    val += node.ToString();
            }
            return XElement.Parse(DecryptString(val, Key));
        }
    }
}
