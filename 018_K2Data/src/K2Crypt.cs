/*
 * Encrypts and decrypts strings with AES, using the UTF-8 bytes of a hyphen-stripped key, an IV of
 * zeros and base64 text. The same primitive serves config values, XML elements, request documents
 * and reply nodes. The plain methods throw on failure, while the overloads that take a
 * K2ServiceLog hand the exception to K2ServiceLog.LogException and return an empty string or null.
 * Text from EncryptString or EncryptNode is read back by DecryptString with the same key.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;

namespace K2Data
{
    public static class K2Crypt
    {
        /// <summary>
        /// This fixed key is shared by EncryptConfigValue and DecryptConfigValue, so values stored
        /// with one are read by the other. Its UTF-8 byte count must be a valid AES key size.
        /// </summary>
        static readonly string ConfigValueKey = "CONFIG_VALUE_KEY_PLACEHOLDER_32B";

        public static string EncryptString(string plainText, string Key)
        {
            // After hyphens are removed, the UTF-8 bytes must number 16, 24 or 32, or setting Key
            // throws. For example, a 36-character GUID string loses four hyphens and leaves 32
            // bytes, an AES-256 key.
            Key = Key.Replace("-", "");
            // Sixteen zero bytes; DecryptString uses the same IV, so no IV travels with the
            // ciphertext.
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
                        // This is read only after the writer's using block ends. Disposing the
                        // writer closes the CryptoStream, which writes the final padded block, and
                        // ToArray still works on the closed MemoryStream.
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
            // Invalid base64 throws FormatException here, before any AES work.
            byte[] values = Convert.FromBase64String(cipherText);
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.IV = bIV;
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msDecrypt = new MemoryStream(values))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Decodes the plaintext as UTF-8, matching the StreamWriter used by
                            // EncryptString.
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

        /// <summary>
        /// Joins only the element's direct text nodes into one base64 string, skipping child
        /// elements, then decrypts it and parses the plaintext as a new XElement. For example,
        /// &lt;v&gt;base64&lt;/v&gt; yields the element that was encrypted inside it.
        /// </summary>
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

        /// <summary>
        /// The overloads with a log write a failure there and give the empty string (null for an
        /// element or a node) instead of throwing.
        /// </summary>
        public static string EncryptConfigValue(string plainText, K2ServiceLog? Log)
        {
            return EncryptString(plainText, ConfigValueKey, Log);
        }

        public static string EncryptString(string plainText, string Key, K2ServiceLog? Log)
        {
            try { return EncryptString(plainText, Key); }
            catch (Exception exc) { K2ServiceLog.LogException(Log, null, nameof(K2Crypt), nameof(EncryptString), exc); }
            return string.Empty;
        }

        public static XElement? DecryptElement(XElement xElement, string Key, K2ServiceLog? Log)
        {
            try { return DecryptElement(xElement, Key); }
            catch (Exception exc) { K2ServiceLog.LogException(Log, null, nameof(K2Crypt), nameof(DecryptElement), exc); }
            return null;
        }

        /// <summary>
        /// A request as the service sends it (its XML encrypted with the token, base64): its root.
        /// </summary>
        public static XmlNode? DecryptRequest(string Request, string Token, K2ServiceLog? Log, ILogger? Logger)
        {
            try
            {
                XmlDocument oRequest = new XmlDocument();
                // Both decryption errors and XML that does not parse end in the catch, so the
                // caller gets null.
                oRequest.LoadXml(DecryptString(Request, Token));
                return oRequest.DocumentElement;
            }
            catch (Exception exc) { K2ServiceLog.LogException(Log, Logger, nameof(K2Crypt), nameof(DecryptRequest), exc); }
            return null;
        }

        /// <summary>
        /// A reply node encrypted with the token (base64), as DecryptElement reads it.
        /// </summary>
        public static string EncryptNode(XmlNode Node, string Token, K2ServiceLog? Log, ILogger? Logger)
        {
            try { return EncryptString(Node.OuterXml, Token); }
            catch (Exception exc) { K2ServiceLog.LogException(Log, Logger, nameof(K2Crypt), nameof(EncryptNode), exc); }
            return string.Empty;
        }
    }
}
