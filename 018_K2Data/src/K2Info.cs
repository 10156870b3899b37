/*
 * A name/value pair whose name and value are decrypted in place with a key; oldvalue is never
 * touched.
 */
namespace K2Data
{
    public class K2Info
    {
        public string name { get; set; } = null!;
        public string value { get; set; } = null!;
        public string oldvalue { get; set; } = null!;

        /// <summary>
        /// Null or whitespace fields are skipped. If value fails after name succeeded, name stays
        /// decrypted.
        /// </summary>
        static internal void Decrypt(K2Info info, string Key)
        {
            if (!string.IsNullOrWhiteSpace(info.name))
                info.name = K2Crypt.DecryptString(info.name, Key);
            if (!string.IsNullOrWhiteSpace(info.value))
                info.value = K2Crypt.DecryptString(info.value, Key);
        }

        /// <summary>
        /// Decrypts with the token; a failure is logged and thrown on.
        /// </summary>
        public static void Decrypt(K2Info info, string Key, K2ServiceLog? Log)
        {
            try { Decrypt(info, Key); }
            catch (Exception exc) { K2ServiceLog.LogException(Log, null, nameof(K2Info), nameof(Decrypt), exc); throw; }
        }
    }
}
