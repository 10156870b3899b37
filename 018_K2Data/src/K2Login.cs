namespace K2Data
{
    public class K2Login
    {
        public string login { get; set; } = null!;
        public string password { get; set; } = null!;

        public K2Login() { }
        public K2Login(K2Login refLogin) => Merge(refLogin);

        public void Merge(K2Login envLogin)
        {
            if (envLogin != null)
            {
                if (!string.IsNullOrEmpty(envLogin.login))
                    login = envLogin.login;
                if (!string.IsNullOrEmpty(envLogin.password))
                    password = envLogin.password;
            }
        }
    }
}
