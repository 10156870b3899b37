namespace K2Data
{
    public class K2Info
    {
        public string name { get; set; } = null!;
        public string value { get; set; } = null!;
        public string oldvalue { get; set; } = null!;

        static internal void Decrypt(K2Info info, string Key)
        {
            if (!string.IsNullOrWhiteSpace(info.name))
                info.name = K2Crypt.DecryptString(info.name, Key);
            if (!string.IsNullOrWhiteSpace(info.value))
                info.value = K2Crypt.DecryptString(info.value, Key);
        }
    }
}
