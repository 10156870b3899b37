/*
 * Handles login sessions for the logins table by keeping a per-login session GUID. LogIn checks
 * the credentials on an enabled account, an optional saved client IP and the password expiry, then
 * stores a fresh GUID and sets the GUID field to it. CheckGUID and LogOut then use the Login/GUID
 * pair: CheckGUID accepts it only when exactly one enabled row matches, and LogOut blanks the
 * stored GUID. Each method opens the local database, sets Error through its queries and closes the
 * database passing whether Error is blank.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Collections;
using System.Globalization;

public class LocalDBLoginCmd : LocalDBBaseCommand
{
    public string Login;
    public string Password;
    public string IPAddress;
    public string GUID;
    public bool PwdExpired;
    
    public bool LogIn()
    {
        if (String.IsNullOrWhiteSpace(Login))
        {
            Error = LocalDBManager.msgNoEmptyLogin; 
            return false;
        }
        if (String.IsNullOrWhiteSpace(Password))
        {
            Error = LocalDBManager.msgNoEmptyPassword;
            return false;
        }
        // Cleared before any query, so a failed or expired login leaves GUID blank.
        GUID = "";

        LocalDB_Open(true);
        // Single quotes are doubled inside the login and password literals, and only rows whose
        // disabled flag is '0' can match.
        string sqlSelect = LocalDBManager.BuildSelect(LocalDBManager.tblLogins, 
                                        new string[] { "ISNULL(UP_WOXSIPAddress,'')", "UP_WOXSPwdExpiration" },
                                        "[UP_WOXSLogin]='" + Login.Replace("'", "''") + "' AND [UP_WOXSPassword]='" + Password.Replace("'", "''") + "' AND [UP_WOXSDisabled]='0'", 
                                        ""); 
        SqlDataReader SQLReader = LocalDB_Select(sqlSelect, out Error);
        if (String.IsNullOrWhiteSpace(Error))
        {
            if (SQLReader.Read())
            {
                // A missing saved IP is read as an empty string through ISNULL, and that means no
                // IP restriction.
                string savedIPAddress = SQLReader.GetString(0);
                DateTime pwdExpiration = SQLReader.GetDateTime(1);
                PwdExpired = (DateTime.Now > pwdExpiration);

                SQLReader.Close();
                if (!String.IsNullOrWhiteSpace(savedIPAddress) && !IPAddress.Contains("§" + savedIPAddress + "§"))
                {
                    Error = LocalDBManager.msgBadClientIP;
                }
                else if (!PwdExpired)
                {
                    string newGUID = Guid.NewGuid().ToString();
                    sqlSelect = LocalDBManager.BuildUpdate(LocalDBManager.tblLogins,
                                    new ArrayList
                                    {
                                        new DictionaryEntry("UP_WOXSLastGUID", "'" + newGUID + "'"),
                                        new DictionaryEntry("UP_WOXSLastGUIDDate", "'" + DateTime.Now.ToString("s", DateTimeFormatInfo.InvariantInfo) + "'")
                                    },
                                    "[UP_WOXSLogin]='" + Login.Replace("'", "''") + "'");
                    int updateCount = LocalDB_Execute(sqlSelect, out Error);
                    // GUID is published only when exactly one row took the update.
                    if (String.IsNullOrWhiteSpace(Error) && updateCount == 1)
                    {
                        GUID = newGUID;
                    }
                }
            }
            else
            {
                Error = LocalDBManager.msgInvalidCredentials;
            }

        }
        // The reader is closed here on the paths that skipped the close inside the read branch,
        // such as a failed select or no matching row.
        if (SQLReader != null && !SQLReader.IsClosed)
        {
            SQLReader.Close();
        }
        LocalDB_Close(String.IsNullOrWhiteSpace(Error));

        return String.IsNullOrWhiteSpace(Error);
    }
    public bool LogOut()
    {
        // Without both Login and GUID nothing runs, and the result depends only on the Error value
        // already held.
        if (String.IsNullOrWhiteSpace(Login) == false && String.IsNullOrWhiteSpace(GUID) == false)
        {
            LocalDB_Open(true);
            int count = LocalDB_SelectCount(LocalDBManager.tblLogins, "[UP_WOXSLogin]='" + Login.Replace("'", "''") + "' AND [UP_WOXSLastGUID]='" + GUID.Replace("'", "''") + "' AND [UP_WOXSDisabled]='0'", out Error);
            // The stored GUID is cleared only if the pair still matches an enabled account; when
            // there is no match nothing changes and the call returns true.
            if (String.IsNullOrWhiteSpace(Error) && count > 0)
            {
                string sqlSelect = LocalDBManager.BuildUpdate(LocalDBManager.tblLogins,
                                new ArrayList
                                {
                                    new DictionaryEntry("UP_WOXSLastGUID", "''")
                                },
                                "[UP_WOXSLogin]='" + Login.Replace("'", "''") + "'");
                LocalDB_Execute(sqlSelect, out Error);
            }
            LocalDB_Close(String.IsNullOrWhiteSpace(Error));
        }
        return String.IsNullOrWhiteSpace(Error);
    }
    public bool CheckGUID()
    {
        if (String.IsNullOrWhiteSpace(Login) == false && String.IsNullOrWhiteSpace(GUID) == false)
        {
            LocalDB_Open(true);
            if (Connection != null)
            {
                int count = LocalDB_SelectCount(LocalDBManager.tblLogins, "[UP_WOXSLogin]='" + Login.Replace("'", "''") + "' AND [UP_WOXSLastGUID]='" + GUID.Replace("'", "''") + "' AND [UP_WOXSDisabled]='0'", out Error);
                // Both zero and several matches are rejected, so only exactly one enabled row with
                // this GUID passes.
                if (count < 1)
                {
                    Error = "No login with the specified GUID";
                }
                else if (count > 1)
                {
                    Error = "Multiple logins with the specified GUID";
                }
            }
            else
            {
                Error = "No database connection";
            }
        }
        else
        {
            Error = "No login or GUID";
        }
        // Close is called on every path, including the one where no open was attempted.
        LocalDB_Close(String.IsNullOrWhiteSpace(Error));

        return String.IsNullOrWhiteSpace(Error);
    }
}
