/*
 * A host and its network addresses, decrypted in place field by field with a token key; blank
 * fields stay as they are.
 */
namespace K2Data
{
    public class K2Host
    {
        public string name { get; set; } = null!;
        public IEnumerable<K2HostIP> ips { get; set; } = null!;

        /// <summary>
        /// Mutates the host and each K2HostIP it holds. An error in any field propagates and leaves
        /// the earlier fields already decrypted.
        /// </summary>
        static internal void Decrypt(K2Host host, string Key)
        {
            if (!string.IsNullOrWhiteSpace(host.name))
                host.name = K2Crypt.DecryptString(host.name, Key);
            if (host.ips != null)
            {
                foreach (K2HostIP IP in host.ips)
                    K2HostIP.Decrypt(IP, Key);
            }
        }
    }

    public class K2HostIP
    {
        public string mac { get; set; } = null!;
        public string dnssuffix { get; set; } = null!;
        public string address { get; set; } = null!;

        static internal void Decrypt(K2HostIP IP, string Key)
        {
            if (!string.IsNullOrWhiteSpace(IP.mac))
                IP.mac = K2Crypt.DecryptString(IP.mac, Key);
            if (!string.IsNullOrWhiteSpace(IP.dnssuffix))
                IP.dnssuffix = K2Crypt.DecryptString(IP.dnssuffix, Key);
            if (!string.IsNullOrWhiteSpace(IP.address))
                IP.address = K2Crypt.DecryptString(IP.address, Key);
        }
    }
}
