using System;

namespace K2Data
{
	/// <summary>
	/// Proprietà stringa di connessione sql server per la connessione al MagoKernel
	/// </summary>
	public class K2SqlLogin : K2Login
	{
		/// <summary>
		/// Proprietà di connessione del SQLServer presente nella stringa di connessione.
		/// </summary>
		public String server { get; set; }

        /// <summary>
        /// SQL login tied to a specific server, so the same login name can carry different
        /// credentials per server.
        /// </summary>
        public K2SqlLogin()
        {
        }

        public K2SqlLogin(K2SqlLogin refLogin)
        {
            Merge(refLogin);
        }

        /// <summary>
        /// Hides K2Login.Merge; the base login fields merge first, then server, which again changes
        /// only when the layer gives a non-blank value.
        /// </summary>
        new public void Merge(K2SqlLogin envLogin)
        {
            base.Merge(envLogin);
            if (envLogin!=null)
            {
                if (!String.IsNullOrWhiteSpace(envLogin.server)) server = envLogin.server;
            }
        }
	}
}
