/*
 * Maps the JSON replies of two web logins into plain classes. It also defines K2Company, a company
 * record built on K2CompanySql, whose M4GO flag records which constructor made it: true for a new
 * record, false for one copied from a K2CompanySql.
 */
namespace K2Data
{
    #region MAGO WEB Login mapping
    public class Mago4LoginResponse
    {
        public string subscription { get; set; } = null!;
        public string token { get; set; } = null!;
        public bool isAdmin { get; set; }
    }


    /// <summary>
    /// Every field is nullable or starts as null!, so fields missing from the reply stay null; the
    /// bool? and int? fields tell an absent value from false or zero.
    /// </summary>
    public class MagoWebLoginResponse
    {
        public string AccountName { get; set; } = null!;
        public string? NickName { get; set; }
        public string? FullName { get; set; } = null!;
        public string Email { get; set; } = null!;
        public string AskingProcess { get; set; } = null!;
        public string SubscriptionKey { get; set; } = null!;
        public string SubscriptionDesc { get; set; } = null!;
        public string SubscriptionCountry { get; set; } = null!;
        public bool? IsAdmin { get; set; }
        public bool? IsDevelopUser { get; set; }
        public bool? HasDeveloperRole { get; set; }
        public bool? CanAccessWebSitePrivateArea { get; set; }
        /// <summary>
        /// Stays null when the reply carries no roles.
        /// </summary>
        public IEnumerable<MagoWebLoginRoleResponse> Roles { get; set; } = null!;
        public DateTime? ExpirationDate { get; set; }
        public bool? Result { get; set; }
        public string Message { get; set; } = null!;
        public int? ResultCode { get; set; }
        public string JwtToken { get; set; } = null!;
        public string LoginKey { get; set; } = null!;
        public string Language { get; set; } = null!;
        public string RegionalSettings { get; set; } = null!;
        public MagoWebLoginExtraResponse? ExtraInfo { get; set; }
        public DateTime? LastModified { get; set; }
        public bool? Is2FALogin { get; set; }
    }

    public class MagoWebLoginExtraResponse
    {
        public string AccountName { get; set; } = null!;
        public string Email { get; set; } = null!;
        public string MobilePhoneNr { get; set; } = null!;
        public string MobilePhonePrefix { get; set; } = null!;
        public int? TwoFactorType { get; set; }
        public bool? TOTPConfigured { get; set; }
    }

    public class MagoWebLoginRoleResponse
    {
        public string RoleName { get; set; } = null!;
        public string AccountName { get; set; } = null!;
        public string EntityKey { get; set; } = null!;
        public string RoleLevel { get; set; } = null!;
    }
    #endregion

    public class K2Company : K2CompanySql
    {
        public bool M4GO { get; set; } = true;

        public enum K2Errors
        {
            none,
            noDBOwnerLogin,
            noDBServerLoginPassword
        }
        /// <summary>
        /// Holds a K2Errors value as an int, starting at none (0), so comparing it with the enum
        /// needs a cast.
        /// </summary>
        public int error { get; set; } = (int)K2Errors.none;

        public K2Company() : base() { M4GO = true; }
        /// <summary>
        /// Copies through the K2CompanySql base constructor and then sets M4GO to false, replacing
        /// the initialiser's true.
        /// </summary>
        public K2Company(K2CompanySql sql) : base(sql) { M4GO = false; }
    }
}
