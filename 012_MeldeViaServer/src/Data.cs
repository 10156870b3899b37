/*
 * Declares the request and response shapes the server exchanges, and K2Crypt, which turns strings
 * into Base64 AES ciphertext and back. EncryptString and DecryptString are the core pair. The
 * config-value helpers call them with the class's own static key, and DecryptElement decrypts the
 * text held inside an XML element and parses the result as a new element. A value encrypted under
 * one key string can only be read back through DecryptString with the same key string, ignoring
 * dashes, because dashes are stripped first.
 */
namespace MeldeVia.Server {
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml.Linq;
    using System.Linq;
    using Newtonsoft.Json.Linq;
    using System.Xml;

    public class PingRequest {
        public string From;
        public bool? Force;
        public override string ToString() { return $"{nameof(From)}: {From}, {nameof(Force)}: {Force}"; } }

    public class InfoRequest {
        public string AppDataFolder;
        public override string ToString() { return $"{nameof(AppDataFolder)}: {AppDataFolder}"; } }

    public class ResyncRequest {
        public string[] MF; }

    public class ResyncResponse {
        public bool Done; }

    public class LockCALRequest {
        public string User;
        public short? MaxUsers;
        public string App;
        public override string ToString() { return $"{nameof(User)}: {User}, {nameof(MaxUsers)}: {MaxUsers}, {nameof(App)}: {App}"; } }

    public class LocksResponse {
        public bool Done; }

    /// <summary>
    /// Its configurationID, clientToken, escapeTo and serverToken fields share names with
    /// properties of K2Configuration.
    /// </summary>
    public class EscapeCheckRequest {
        public string configurationID;
        public string hostID;
        public string clientToken;
        public DateTime escapeTo;
        public string serverToken;
        public override string ToString() { return $"{nameof(configurationID)}: {configurationID}, {nameof(hostID)}: {hostID}, {nameof(clientToken)}: {clientToken}, {nameof(escapeTo)}: {escapeTo}, {nameof(serverToken)}: {serverToken}"; } }

    public class K2Crypt {

        private static readonly string ConfigValueKey = "CONFIG_VALUE_KEY_PLACEHOLDER_32B";

        /// <summary>
        /// Dashes are stripped and the remaining characters become the UTF-8 key bytes, so they
        /// must total 16, 24 or 32 bytes or setting Key throws; for example a 36-character key with
        /// four dashes leaves 32 ASCII characters and selects AES-256.
        /// </summary>
        public static string EncryptString(string plainText, string Key) {
            Key = Key.Replace("-", "");
            byte[] IV = new byte[16];

            byte[] encrypted;
            using (Aes aesAlg = Aes.Create()) {
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.IV = IV;
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msEncrypt = new MemoryStream()) {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write)) {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt)) {
                            swEncrypt.Write(plainText); }
                        // ToArray runs only after the writer, and with it the CryptoStream, has
                        // been disposed, because that disposal writes the final padded block;
                        // MemoryStream.ToArray still works on the closed stream.
                        encrypted = msEncrypt.ToArray(); } } }
            return Convert.ToBase64String(encrypted); }

        /// <summary>
        /// Reverses EncryptString with the same dash stripping and IV; a wrong key or corrupted
        /// text normally surfaces as a padding CryptographicException, while invalid Base64 throws
        /// FormatException.
        /// </summary>
        public static string DecryptString(string cipherText, string Key) {
            Key = Key.Replace("-", "");
            byte[] IV = new byte[16];

            byte[] buffer = Convert.FromBase64String(cipherText);
            using (Aes aesAlg = Aes.Create()) {
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.IV = IV;
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msDecrypt = new MemoryStream(buffer)) {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read)) {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt)) {
                            return srDecrypt.ReadToEnd(); } } } } }

        public static string EncryptConfigValue(string cipherText) {
            return EncryptString(cipherText, ConfigValueKey); }

        /// <summary>
        /// Any failure returns the input unchanged, so values stored without encryption read
        /// through as they are.
        /// </summary>
        public static string DecryptConfigValue(string cipherText) {
            try {
                return DecryptString(cipherText, ConfigValueKey);
            } catch (Exception) {
                return cipherText; } }

        /// <summary>
        /// Only direct text children are concatenated, while child elements, comments and CDATA are
        /// ignored; the decrypted string must be one well-formed XML element or Parse throws.
        /// </summary>
        public static XElement DecryptElement(XElement xElement, string Key) {
            string val = string.Empty;
            foreach (XNode node in xElement.Nodes()) {
                if (node.NodeType == XmlNodeType.Text)
                    val += node.ToString(); }
            return XElement.Parse(DecryptString(val, Key)); }
    }
}
