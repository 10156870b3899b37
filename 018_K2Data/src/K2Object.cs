/*
 * Models an application server that holds apps, each with a service login and a list of named
 * users whose slots expire four hours after being granted or renewed. K2App.User first renews a
 * user of that name and drops expired ones, then adds a new user only while the count is under the
 * limit. Copy constructors clone servers, apps and users. The Decrypt helpers turn token-encrypted
 * fields back into plain text in place.
 */
namespace K2Data
{
    public class K2AppServer
    {
        public static readonly string defaultName = "2C Service";

        public string[] GetAppList()
        {
            // Gives an empty array when apps is null, otherwise the app names in collection order.
            return apps is not null ? apps.Select(a => a.name).ToArray() : [];
        }
        public string name { get; set; } = string.Empty;
        public string remote { get; set; } = string.Empty;
        public string websfx { get; set; } = string.Empty;
        public ICollection<K2App> apps { get; set; } = null!;

        public K2AppServer() { }

        /// <summary>
        /// Each app is cloned through K2App's copy constructor, and apps stays null when the source
        /// has none. Every append rebuilds the collection as a new list.
        /// </summary>
        public K2AppServer(K2AppServer refSrv)
        {
            name = refSrv.name;
            remote = refSrv.remote;
            websfx = refSrv.websfx;
            if (refSrv.apps is not null)
            {
                foreach (K2App a in refSrv.apps)
                {
                    if (apps is not null)
                        apps = [.. apps.Append(new K2App(a))];
                    else
                        apps = [new K2App(a)];
                }
            }
        }

        /// <summary>
        /// Decrypts name, remote and websfx, and each app's name and login, in place; app users are
        /// not touched.
        /// </summary>
        static internal void Decrypt(K2AppServer srv, string Key)
        {
            if (!string.IsNullOrWhiteSpace(srv.name))
                srv.name = K2Crypt.DecryptString(srv.name, Key);
            if (!string.IsNullOrWhiteSpace(srv.remote))
                srv.remote = K2Crypt.DecryptString(srv.remote, Key);
            if (!string.IsNullOrWhiteSpace(srv.websfx))
                srv.websfx = K2Crypt.DecryptString(srv.websfx, Key);
            if (srv.apps != null)
            {
                foreach (K2App app in srv.apps)
                    K2App.Decrypt(app, Key);
            }
        }
    }

    public class K2App
    {
        public string name { get; set; } = string.Empty;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool? m_Web = null;
        public bool? web { get => m_Web; set => m_Web = value; }
        public K2Login user { get; set; } = null!;
        /// <summary>
        /// Only this class replaces users. Each grant assigns a fresh list built by a collection
        /// expression, which is a List, so Remove works on it.
        /// </summary>
        public ICollection<K2AppUser> users { get; private set; } = null!;
        public K2App() { }

        public K2App(K2App refApp)
        {
            name = refApp.name;
            web = refApp.web;
            if (refApp.users is not null)
            {
                foreach (K2AppUser u in refApp.users)
                {
                    if (users is not null)
                        users = [.. users, new K2AppUser(u)];
                    else
                        users = [new K2AppUser(u)];
                }
            }
        }

        /// <summary>
        /// The name and the user's login and password come encrypted with the token, as the
        /// token check of the remote server sends them.
        /// </summary>
        static internal void Decrypt(K2App app, string Key)
        {
            if (!string.IsNullOrWhiteSpace(app.name))
                app.name = K2Crypt.DecryptString(app.name, Key);
            if (app.user != null)
            {
                if (!string.IsNullOrWhiteSpace(app.user.login))
                    app.user.login = K2Crypt.DecryptString(app.user.login, Key);
                if (!string.IsNullOrWhiteSpace(app.user.password))
                    app.user.password = K2Crypt.DecryptString(app.user.password, Key);
            }
        }

        /// <summary>
        /// Enumerable.Reverse buffers the users before yielding them, so removing from users inside
        /// the loop is allowed. A user named ToBeRenewed gets a new four-hour expiry, and any other
        /// user whose expiry has passed is removed. Example: with A expired and B live, calling
        /// with "B" removes A, renews B and returns true.
        /// </summary>
        private bool PurgeExpired(string ToBeRenewed)
        {
            bool rebound = false;
            if (users is not null)
            {
                foreach (K2AppUser u in users.Reverse())
                    if (u.name == ToBeRenewed)
                    {
                        u.Renew();
                        rebound = true;
                    }
                    else
                    if (u.expiry < DateTime.Now)
                        users.Remove(u);
            }
            return rebound;
        }

        /// <summary>
        /// A known name is renewed and succeeds without being counted against MaxUsers; otherwise a
        /// new user is added only while the count is below MaxUsers. With MaxUsers 2 and two live
        /// users, a third name gets false; with MaxUsers 0 or less, nobody new is admitted.
        /// </summary>
        public bool User(string User, int MaxUsers)
        {
            if (PurgeExpired(User))
                return true;
            else
            {
                if ((users is not null && users.Count < MaxUsers) || (users is null && MaxUsers > 0))
                {
                    K2AppUser? newUser = new K2AppUser() { name = User };
                    if (newUser != null)
                    {
                        if (users is not null)
                            users = [.. users, newUser];
                        else
                            users = [newUser];
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every user with that name, expired or not; does nothing when users is null.
        /// </summary>
        public void Remove(string User)
        {
            if (users is not null)
                foreach (K2AppUser u in users.Reverse())
                    if (u.name == User)
                        users.Remove(u);
        }
    }

    /// <summary>
    /// A new user expires four hours after creation in local time. The copy constructor keeps the
    /// source's expiry, so the copy expires at the same moment.
    /// </summary>
    public class K2AppUser()
    {
        public string name { get; internal set; } = "";
        public DateTime expiry { get; private set; } = DateTime.Now.AddHours(4);

        public K2AppUser(K2AppUser refUser) : this() { name = refUser.name; expiry = refUser.expiry; }
        internal void Renew() { expiry = DateTime.Now.AddHours(4); }
    }
}
