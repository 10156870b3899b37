/*
 * Caches product and functionality check results in memory, and wraps a single ODBC, OLE DB or SQL
 * Server connection behind string-based calls. UserCache maps upper-cased product names to
 * ProductCache entries. Each entry holds a product check result that reads as NotChecked an hour
 * after its last renewal, plus lists of functionalities that passed or failed. K2Database keeps at
 * most one provider connection: each Open method calls Close first, and the other methods pick the
 * provider by testing the ODBC, OLE DB and SQL fields in that order. Queries hand out numeric
 * handles into a shared reader array, so QueryOpen must come before QueryNext, QueryValue and
 * QueryClose on a handle. Each public method clears LastErrorMsg on entry, and those that catch
 * exceptions store the message there.
 */
using System;

namespace K2Data
{
    /// <summary>
    /// Holds one product's check result with a one-hour lifetime, plus two disjoint lists of
    /// upper-cased functionality names that passed or failed. Only the product result is hidden by
    /// expiry; the flag and both lists are returned as stored.
    /// </summary>
    internal class ProductCache
    {
        /// <summary>
        /// Local time after which Checked reports NotChecked. The constructor and Renew both set it
        /// to one hour ahead.
        /// </summary>
        private DateTime m_Expiry;
        private ProductCheckType m_Checked;
        /// <summary>
        /// Not subject to expiry. Within this file it is only OR-ed with new values, so once true
        /// it stays true for that entry.
        /// </summary>
        private bool m_NoCALMsg;
        /// <summary>
        /// Names last recorded as passed, stored upper-cased. AddFunctionality removes a name from
        /// one list before adding it to the other, so a name is never in both this list and
        /// m_FailedFunctionalities.
        /// </summary>
        private System.Collections.Specialized.StringCollection m_CheckedFunctionalities = new System.Collections.Specialized.StringCollection();
        private System.Collections.Specialized.StringCollection m_FailedFunctionalities = new System.Collections.Specialized.StringCollection();

        /// <summary>
        /// Compares against local DateTime.Now, so an entry renewed at 10:00 counts as expired from
        /// just after 11:00.
        /// </summary>
        internal bool Expired => m_Expiry < DateTime.Now;
        internal void Renew()
        {
            // Extends validity to one hour from now, not one hour from the previous expiry.
            m_Expiry = DateTime.Now.AddHours(1);
        }
        /// <summary>
        /// Masks the stored result once expired but keeps it, so a later Renew makes the original
        /// value visible again.
        /// </summary>
        internal ProductCheckType Checked
        {
            get
            {
                if (this.Expired) return ProductCheckType.NotChecked;
                return m_Checked;
            }
        }
        internal bool NoCALMsg
        {
            get
            {
                return m_NoCALMsg;
            }
            set
            {
                m_NoCALMsg = value;
            }
        }
        /// <summary>
        /// Upper-cases the argument the same way AddFunctionality stored it, which makes the match
        /// case-insensitive. A null name throws from ToUpper.
        /// </summary>
        internal bool IsChecked(string Functionality)
        {
            if (this.m_CheckedFunctionalities.IndexOf(Functionality.ToUpper()) >= 0) return true;
            return false;
        }
        /// <summary>
        /// Same lookup in the failed list. Together with IsChecked it separates a failed name from
        /// one that was never checked.
        /// </summary>
        internal bool IsFailed(string Functionality)
        {
            if (this.m_FailedFunctionalities.IndexOf(Functionality.ToUpper()) >= 0) return true;
            return false;
        }

        #region Constructors
        /// <summary>
        /// Starts the hour of validity and records the first functionality result through
        /// AddFunctionality.
        /// </summary>
        internal ProductCache(bool NoCALMsg,
                              ProductCheckType ProductChecked,
                              bool FunctionalityChecked, string Functionality)
        {
            m_Expiry = DateTime.Now.AddHours(1);
            m_Checked = ProductChecked;
            m_NoCALMsg = NoCALMsg;
            this.AddFunctionality(FunctionalityChecked, Functionality);
        }
        #endregion
        /// <summary>
        /// Moves the name into the list that matches the result. For example, 'Print' with true
        /// removes 'PRINT' from the failed list and adds it to the checked list once. Repeated
        /// calls never create duplicates, and the latest result wins.
        /// </summary>
        internal void AddFunctionality(bool FunctionalityChecked, String Functionality)
        {
            string sFunctionality = Functionality.ToUpper();
            if (FunctionalityChecked)
            {
                this.m_FailedFunctionalities.Remove(sFunctionality);
                if (this.m_CheckedFunctionalities.IndexOf(sFunctionality) == -1)
                {
                    this.m_CheckedFunctionalities.Add(sFunctionality);
                }
            }
            else
            {
                m_CheckedFunctionalities.Remove(sFunctionality);
                if (this.m_FailedFunctionalities.IndexOf(sFunctionality) == -1)
                {
                    this.m_FailedFunctionalities.Add(sFunctionality);
                }
            }
        }       

    }

    /// <summary>
    /// Per-user cache keyed by upper-cased product name. Values are ProductCache objects stored as
    /// plain objects in an OrderedDictionary and cast back on read.
    /// </summary>
    internal class UserCache
    {
        private System.Collections.Specialized.OrderedDictionary m_cacheProducts = new System.Collections.Specialized.OrderedDictionary();
        /// <summary>
        /// Returns the live dictionary itself, so callers can add or remove entries directly.
        /// </summary>
        internal System.Collections.Specialized.OrderedDictionary cacheProducts
        {
            get
            {
                return this.m_cacheProducts;
            }
        }

        #region Constructors
        internal UserCache(string Product,
                           bool NoCALMsg,
                           ProductCheckType ProductChecked,
                           bool FunctionalityChecked, string Functionality)
        {
            // Delegates to AddProduct, so building a cache with one product is the same as adding
            // that product to an empty cache.
            this.AddProduct(Product, NoCALMsg, ProductChecked, FunctionalityChecked, Functionality);
        }
        #endregion
        
        /// <summary>
        /// Creates the entry the first time a product is seen. For a known product it moves the
        /// expiry to an hour from now, ORs in the message flag and records the functionality
        /// result. The stored product check result stays as first given.
        /// </summary>
        internal void AddProduct(string Product,
                                 bool NoCALMsg,
                                 ProductCheckType ProductChecked,
                                 bool FunctionalityChecked, string Functionality)
        {
            string sProduct = Product.ToUpper();
            // The non-generic OrderedDictionary indexer returns null for a missing key, which
            // selects the creation branch.
            ProductCache cache = (ProductCache)m_cacheProducts[sProduct];
            if (cache == null)
            {
                m_cacheProducts.Add(sProduct, new ProductCache(NoCALMsg, ProductChecked, FunctionalityChecked, Functionality));
            }
            else
            {
                cache.Renew();
                cache.NoCALMsg |= NoCALMsg;
                cache.AddFunctionality(FunctionalityChecked, Functionality);
            }
        }
        /// <summary>
        /// Answers from the cache without recording anything. The return value is the product
        /// result, NotChecked when the product is absent or expired. The functionality result is
        /// filled only when the product result is Checked, so a functionality on an expired or
        /// failed product reads as NotChecked.
        /// </summary>
        internal ProductCheckType FindProduct(string Product, out bool NoCALMsg,
                                              string Functionality, out ProductCheckType FunctionalityChecked)
        {
            // Outputs get defaults first because an unknown product returns without touching them.
            FunctionalityChecked = ProductCheckType.NotChecked;
            NoCALMsg = false;

            ProductCache cacheProduct = (ProductCache)this.m_cacheProducts[Product.ToUpper()];
            if (cacheProduct != null)
            {
                // The flag is copied even from an expired entry, since NoCALMsg does not expire.
                NoCALMsg = cacheProduct.NoCALMsg;
                if (cacheProduct.Checked == ProductCheckType.Checked)
                {
                    // Example: a checked product with 'EXPORT' in its failed list returns Checked
                    // with FunctionalityChecked set to Failed. A name in neither list gives
                    // NotChecked, which tells the caller it still has to be checked.
                    if (cacheProduct.IsChecked(Functionality))
                        FunctionalityChecked = ProductCheckType.Checked;
                    else if (cacheProduct.IsFailed(Functionality))
                        FunctionalityChecked = ProductCheckType.Failed;
                    else FunctionalityChecked = ProductCheckType.NotChecked;
                }
                return cacheProduct.Checked;
            }
            return ProductCheckType.NotChecked;
        }

    }

    /// <summary>
    /// Wraps one connection from one of three providers. Most methods catch exceptions and return
    /// false or 0 with the text in LastErrorMsg. GetTables and GetColumns let GetSchema exceptions
    /// reach the caller.
    /// </summary>
    public class K2Database
    {
#region Members
        
        /// <summary>
        /// Cleared at the start of each public call, so it only describes the most recent call.
        /// Read it right after a call returns false or 0.
        /// </summary>
        public string LastErrorMsg { get; protected set; } = string.Empty;

#endregion

        // Constructor / Destructor
#region Constructors / Destructor
        public K2Database()
        {
        }

        /// <summary>
        /// Calls Close when the garbage collector finalizes the object, closing any readers and
        /// connections the caller left open.
        /// </summary>
        ~K2Database()
        {
            this.Close();
        }
#endregion

#region Connection
        /// <summary>
        /// Close runs first so that afterwards only the ODBC field is set, which matters because
        /// other methods use the first non-null provider field. The field is assigned before Open,
        /// so if Open throws it still holds the unopened connection and later calls will still
        /// choose ODBC.
        /// </summary>
        public Boolean OpenOdbc(string Connection )
        {
            this.LastErrorMsg = string.Empty;

            this.Close();

            try
            {
                this.m_OdbcConnection = new System.Data.Odbc.OdbcConnection(Connection);
                if (this.m_OdbcConnection != null)
                {
                    this.m_OdbcConnection.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.LastErrorMsg = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// After an Open call at most one of the three connection fields is non-null, because every
        /// Open method first clears all of them through Close.
        /// </summary>
        System.Data.Odbc.OdbcConnection m_OdbcConnection = null;
        /// <summary>
        /// Same sequence as OpenOdbc for an OLE DB connection string: clear the error, Close,
        /// create, open, and on failure return false with the message in LastErrorMsg.
        /// </summary>
        public Boolean OpenOleDb(string Connection)
        {
            this.LastErrorMsg = string.Empty;

            this.Close();

            try
            {
                this.m_OleDbConnection = new System.Data.OleDb.OleDbConnection(Connection);
                if (this.m_OleDbConnection != null)
                {
                    this.m_OleDbConnection.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.LastErrorMsg = ex.Message;
            }
            return false;
        }

        System.Data.OleDb.OleDbConnection m_OleDbConnection = null;
        /// <summary>
        /// Same sequence as OpenOdbc, except that the connection string is rebuilt with
        /// MultipleActiveResultSets switched on.
        /// </summary>
        public Boolean OpenSql(string Connection)
        {
            this.LastErrorMsg = string.Empty;

            this.Close();

            try
            {
                // The builder throws on a malformed connection string, and the catch reports that
                // exactly like a failed open.
                System.Data.SqlClient.SqlConnectionStringBuilder SqlString = new System.Data.SqlClient.SqlConnectionStringBuilder(Connection);
                // QueryOpen can keep several readers open on this one connection at once. SQL
                // Server permits only one active reader per connection unless MARS is on, and MARS
                // also lets QueryExecute run while readers are open.
                SqlString.MultipleActiveResultSets = true;
                this.m_SqlConnection = new System.Data.SqlClient.SqlConnection(SqlString.ToString());
                if (this.m_SqlConnection != null)
                {
                    this.m_SqlConnection.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.LastErrorMsg = ex.Message;
            }
            return false;
        }
        System.Data.SqlClient.SqlConnection m_SqlConnection = null;
        /// <summary>
        /// Closes every reader still held in m_Queries, then each provider connection, swallowing
        /// exceptions at each step so one failure does not stop the rest. The reader array is
        /// neither cleared nor shrunk, so handle numbers keep counting up after a reopen.
        /// </summary>
        public void Close()
        {
            this.LastErrorMsg = string.Empty;

            // Readers are closed before their connection. IsClosed skips readers already closed,
            // and QueryClose nulls the slots it handles.
            if (this.m_Queries != null)
            {
                for (int i = 0; i < this.m_Queries.Length; i++)
                {
                    if (this.m_Queries[i] != null && this.m_Queries[i] is System.Data.Common.DbDataReader)
                    {
                        System.Data.Common.DbDataReader query = (System.Data.Common.DbDataReader)this.m_Queries[i];
                        if (!query.IsClosed)
                        {
                            try { query.Close(); }
                            catch { }
                        }
                        query = null;
                    }
                }
            }
            try
            {
                // Only an open connection is closed, but the field is set to null either way. The
                // null field is what makes the provider checks in other methods treat the object
                // as disconnected.
                if (this.m_OdbcConnection != null && this.m_OdbcConnection.State == System.Data.ConnectionState.Open)
                {
                    this.m_OdbcConnection.Close();
                }
            }
            catch { }
            this.m_OdbcConnection = null;
            try
            {
                if (this.m_OleDbConnection != null && this.m_OleDbConnection.State == System.Data.ConnectionState.Open)
                {
                    this.m_OleDbConnection.Close();
                }
            }
            catch { }
            this.m_OleDbConnection = null;
            try
            {
                if (this.m_SqlConnection != null && this.m_SqlConnection.State == System.Data.ConnectionState.Open)
                {
                    this.m_SqlConnection.Close();
                }
            }
            catch { }
            this.m_SqlConnection = null;
        }

        /// <summary>
        /// Adds one entry per table to aTables, keyed by table name with the value 'name (type)',
        /// for example key 'Orders' and value 'Orders (TABLE)'. Entries are appended to whatever
        /// aTables already holds. Returns false when there is no connection or the schema is empty,
        /// and true whenever rows exist, even if the expected columns are missing and nothing was
        /// added.
        /// </summary>
        public Boolean GetTables(ref System.Collections.Specialized.NameValueCollection aTables)
        {
            this.LastErrorMsg = string.Empty;

            System.Data.DataTable schemaTable = null;
            if (this.m_OdbcConnection != null)
            {
                schemaTable = this.m_OdbcConnection.GetSchema("Tables");
            }
            else if (this.m_OleDbConnection != null)
            {
                schemaTable = this.m_OleDbConnection.GetSchema("Tables");
            }
            else if (this.m_SqlConnection != null)
            {
                schemaTable = this.m_SqlConnection.GetSchema("Tables");
            }
            if (schemaTable != null && schemaTable.Rows.Count > 0)
            {
                if (schemaTable.Columns["TABLE_NAME"] != null && schemaTable.Columns["TABLE_TYPE"] != null)
                {
                    foreach (System.Data.DataRow row in schemaTable.Rows)
                    {
                        // Rows with a null name or type are skipped rather than added with an
                        // empty part.
                        if (!row.IsNull("TABLE_NAME") && !row.IsNull("TABLE_TYPE"))
                        {
                            aTables.Add(row["TABLE_NAME"].ToString(), (row["TABLE_NAME"].ToString() + " (" + row["TABLE_TYPE"].ToString() + ")"));
                        }
                    }
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// This function returns an array of restrictions from a schema collection, searching for optional value
        /// </summary>
        /// <param name="Collection">Collection to search restrictions</param>
        /// <param name="Name">Optional Restriction Name to match. If null or empty string, no restriction value is set</param>
        /// <param name="Value">String to set the value on the line that matches Name parameter</param>
        /// <param name="Restrictions">If the function returns true, will contain an array of restrictions that can be used on GetSchema calls</param>
        /// <returns>returns true if optional restriction name found or no name provided. Returns false otherwise</returns>
        private Boolean GetRestrictions(string Collection, string Name, string Value, ref string[] Restrictions)
        {
            // The output is reset first so that a false result never leaves behind an array from
            // an earlier call.
            Restrictions = null;

            System.Data.DataTable schemaTable = null;
            if (this.m_OdbcConnection != null)
            {
                schemaTable = this.m_OdbcConnection.GetSchema("Restrictions");
            }
            else if (this.m_OleDbConnection != null)
            {
                schemaTable = this.m_OleDbConnection.GetSchema("Restrictions");
            }
            else if (this.m_SqlConnection != null)
            {
                schemaTable = this.m_SqlConnection.GetSchema("Restrictions");
            }
            if (schemaTable != null && schemaTable.Rows.Count > 0)
            {
                // A blank Name counts as already found, so no slot receives Value and the
                // restrictions stay null. If no row belongs to Collection, the array itself stays
                // null.
                Boolean Found = string.IsNullOrWhiteSpace(Name);
                foreach (System.Data.DataRow row in schemaTable.Rows)
                {
                    // Collection names are compared case-sensitively, so 'Columns' and 'COLUMNS'
                    // do not match.
                    if (String.Compare(row["CollectionName"].ToString(), Collection) == 0)
                    {
                        int RestrictionNumber = 0;
                        // A missing or non-numeric number leaves RestrictionNumber at 0. Such a
                        // row still makes the array at least one slot long, but receives no value.
                        int.TryParse(row["RestrictionNumber"].ToString(), out RestrictionNumber);
                        // Grows the array to the largest restriction number seen. The first pass
                        // creates one slot, and if the number is larger the next pass resizes to
                        // exactly that number. For example, rows numbered 1, 2, 3 and 4 end with
                        // four slots.
                        while (Restrictions == null || Restrictions.Length < RestrictionNumber)
                        {
                            if (Restrictions == null) Restrictions = new string[1];
                            else Array.Resize(ref Restrictions, RestrictionNumber);
                        }
                        // RestrictionNumber is 1-based; a row without a valid number has no slot.
                        if (!Found && RestrictionNumber > 0)
                        {
                            // Name may match either the restriction's name or its default column
                            // name; GetColumns passes 'TABLE_NAME'. Only the first match receives
                            // Value, because Found stops further checks.
                            if (String.Compare(row["RestrictionName"].ToString(), Name) == 0 ||
                                String.Compare(row["RestrictionDefault"].ToString(), Name) == 0)
                            {
                                Found = true;
                                // Example: a match on restriction number 3 stores Value in slot 2
                                // and leaves the other slots null.
                                Restrictions[RestrictionNumber - 1] = Value;
                            }
                        }
                    }
                }
                // False here means Name was given but no restriction of Collection matched it.
                // GetColumns then lists no columns at all.
                return Found;
            }
            return false;
        }

        /// <summary>
        /// Maps a numeric ODBC SQL type code to the short type names GetColumns uses: Integer,
        /// Real, Date, DateTime, Time, Text or String:&lt;length&gt;. For example, (12, 40) gives
        /// 'String:40', and character types of 65536 or more become Text. Unlisted codes give
        /// '?&lt;code&gt;?:&lt;length&gt;', such as '?99?:10', or a bare '?' when the length is 0.
        /// </summary>
        private string GetOdbcSqlType(System.Int16 odbcsqlType, Int32 Length)
        {
            switch (odbcsqlType)
            {
                case 4:     // SQL_INTEGER
                case 5:     // SQL_SMALLINT
                    return "Integer";
                case 2:     // SQL_NUMERIC
                case 3:     // SQL_DECIMAL
                case 6:     // SQL_FLOAT
                case 7:     // SQL_REAL
                case 8:     // SQL_DOUBLE
                    return "Real";
                case 91:    // SQL_TYPE_DATE
                    return "Date";
                case 9:     // SQL_DATETIME
                case 93:    // SQL_TYPE_TIMESTAMP
                    return "DateTime";
                case 92:    // SQL_TYPE_TIME
                    return "Time";
                case 1:     // SQL_CHAR
                case 12:    // SQL_VARCHAR
                    if (Length >= 65536) return "Text";
                    return "String:" + Length.ToString();
                // Unsopported so far
                default:
                    if (Length != 0) return "?" + odbcsqlType.ToString() + "?:" + Length.ToString();
                    return "?";
            }
        }

        /// <summary>
        /// Same mapping keyed by SqlDbType. Unlike the code-based version it returns Logic for Bit,
        /// and it counts binary, GUID and image types as strings sized by Length.
        /// </summary>
        private string GetOdbcSqlType(System.Data.SqlDbType sqlType, Int32 Length)
        {
            switch (sqlType)
            {
                case System.Data.SqlDbType.BigInt:
                case System.Data.SqlDbType.Int:
                case System.Data.SqlDbType.SmallInt:
                case System.Data.SqlDbType.TinyInt:
                    return "Integer";
                case System.Data.SqlDbType.Decimal:
                case System.Data.SqlDbType.Float:
                case System.Data.SqlDbType.Money:
                case System.Data.SqlDbType.Real:
                case System.Data.SqlDbType.SmallMoney:
                    return "Real";
                case System.Data.SqlDbType.Date:
                    return "Date";
                case System.Data.SqlDbType.DateTime:
                case System.Data.SqlDbType.SmallDateTime:
                case System.Data.SqlDbType.Timestamp:
                case System.Data.SqlDbType.DateTime2:
                case System.Data.SqlDbType.DateTimeOffset:
                    return "DateTime";
                case System.Data.SqlDbType.Time:
                    return "Time";
                case System.Data.SqlDbType.Binary:
                case System.Data.SqlDbType.Char:
                case System.Data.SqlDbType.Image:
                case System.Data.SqlDbType.NChar:
                case System.Data.SqlDbType.NText:
                case System.Data.SqlDbType.NVarChar:
                case System.Data.SqlDbType.UniqueIdentifier:
                case System.Data.SqlDbType.Text:
                case System.Data.SqlDbType.VarBinary:
                case System.Data.SqlDbType.VarChar:
                    if (Length >= 65536) return "Text";
                    return "String:" + Length.ToString();
                case System.Data.SqlDbType.Bit:
                    return "Logic";
                // Unsopported so far
                default:
                    if (Length != 0) return "?" + sqlType.ToString() + "?:" + Length.ToString();
                    return "?";
            }
        }

        /// <summary>
        /// Maps a provider OdbcType value. GetColumns reads DATA_TYPE as an ODBC SQL type code instead.
        /// </summary>
        private string GetOdbcType(System.Data.Odbc.OdbcType odbcType, Int32 Length)
        {
            // Uses the same categories as the SqlDbType overload, including Logic for Bit and
            // string handling for binary and GUID types.
            switch (odbcType)
            {
                case System.Data.Odbc.OdbcType.BigInt:
                case System.Data.Odbc.OdbcType.Int:
                case System.Data.Odbc.OdbcType.SmallInt:
                case System.Data.Odbc.OdbcType.TinyInt:
                    return "Integer";
                case System.Data.Odbc.OdbcType.Decimal:
                case System.Data.Odbc.OdbcType.Numeric:
                case System.Data.Odbc.OdbcType.Double:
                case System.Data.Odbc.OdbcType.Real:
                    return "Real";
                case System.Data.Odbc.OdbcType.Date:
                    return "Date";
                case System.Data.Odbc.OdbcType.DateTime:
                case System.Data.Odbc.OdbcType.SmallDateTime:
                case System.Data.Odbc.OdbcType.Timestamp:
                    return "DateTime";
                case System.Data.Odbc.OdbcType.Time:
                    return "Time";
                case System.Data.Odbc.OdbcType.Binary:
                case System.Data.Odbc.OdbcType.Char:
                case System.Data.Odbc.OdbcType.Image:
                case System.Data.Odbc.OdbcType.NChar:
                case System.Data.Odbc.OdbcType.NText:
                case System.Data.Odbc.OdbcType.NVarChar:
                case System.Data.Odbc.OdbcType.UniqueIdentifier:
                case System.Data.Odbc.OdbcType.Text:
                case System.Data.Odbc.OdbcType.VarBinary:
                case System.Data.Odbc.OdbcType.VarChar:
                    if (Length >= 65536) return "Text";
                    return "String:" + Length.ToString();
                case System.Data.Odbc.OdbcType.Bit:
                    return "Logic";
                // Unsopported so far
                default:
                    if (Length != 0) return "?" + odbcType.ToString() + "?:" + Length.ToString();
                    return "?";
            }
        }

        /// <summary>
        /// Maps an OLE DB type to the same names. The length is Int64 because GetColumns parses
        /// CHARACTER_MAXIMUM_LENGTH as Int64. Filetime counts as Integer, DBDate maps to Date, and
        /// Date and DBTimeStamp map to DateTime.
        /// </summary>
        private string GetOleDbType(System.Data.OleDb.OleDbType OleType, Int64 Length)
        {
             switch(OleType)
             {
                 // Signed integer types
                 case System.Data.OleDb.OleDbType.SmallInt:
                 case System.Data.OleDb.OleDbType.Integer:
                 case System.Data.OleDb.OleDbType.TinyInt:
                 case System.Data.OleDb.OleDbType.UnsignedTinyInt:
                 case System.Data.OleDb.OleDbType.UnsignedSmallInt:
                 case System.Data.OleDb.OleDbType.UnsignedInt:
                 case System.Data.OleDb.OleDbType.BigInt:
                 case System.Data.OleDb.OleDbType.UnsignedBigInt:
                 case System.Data.OleDb.OleDbType.Filetime:
                     return "Integer";
                 // Real Number types
                 case System.Data.OleDb.OleDbType.Single:
                 case System.Data.OleDb.OleDbType.Double:
                 case System.Data.OleDb.OleDbType.Currency:   
                 case System.Data.OleDb.OleDbType.Decimal:
                 case System.Data.OleDb.OleDbType.Numeric:
                 case System.Data.OleDb.OleDbType.VarNumeric:
                     return "Real";
                 case System.Data.OleDb.OleDbType.DBDate:
                     return "Date";
                 case System.Data.OleDb.OleDbType.Date:
                 case System.Data.OleDb.OleDbType.DBTimeStamp:
                     return "DateTime";
                 case System.Data.OleDb.OleDbType.DBTime:
                     return "Time";
                 // String types
                 case System.Data.OleDb.OleDbType.BSTR:
                 case System.Data.OleDb.OleDbType.Guid:
                 case System.Data.OleDb.OleDbType.Binary:
                 case System.Data.OleDb.OleDbType.Char:
                 case System.Data.OleDb.OleDbType.WChar:
                 case System.Data.OleDb.OleDbType.VarChar:
                 case System.Data.OleDb.OleDbType.LongVarChar:
                 case System.Data.OleDb.OleDbType.VarWChar:
                 case System.Data.OleDb.OleDbType.LongVarWChar:
                 case System.Data.OleDb.OleDbType.VarBinary:
                 case System.Data.OleDb.OleDbType.LongVarBinary:
                     // Example: VarWChar with length 255 gives 'String:255', and LongVarChar with
                     // length 70000 gives Text.
                     if (Length >= 65536) return "Text";
                     return ("String:" + Length.ToString());
                 case System.Data.OleDb.OleDbType.Boolean:
                     return "Logic";
                 // Unsopported so far
                 default:
                     if (Length != 0) return ("?" + OleType.ToString() + "?:" + Length.ToString());
                     return "?";
             }
         }

        /// <summary>
        /// Fills aColumns with column name to type string, ordered by ORDINAL_POSITION. It builds a
        /// TABLE_NAME restriction, fetches the Columns schema from the active provider and checks
        /// that the provider-specific columns exist. It then converts each row's type,
        /// insertion-sorts the rows into an sColumn array and appends them to aColumns. SQL Server
        /// types are passed through as '§'-prefixed names instead of being mapped.
        /// </summary>
        public Boolean GetColumns(string Table, ref System.Collections.Specialized.NameValueCollection aColumns)
        {
            this.LastErrorMsg = string.Empty;

            string[] Restrictions = null;
            // Without a matching TABLE_NAME restriction the method returns false, rather than
            // listing the columns of every table.
            if (GetRestrictions("Columns", "TABLE_NAME", Table, ref Restrictions))
            {
                System.Data.DataTable schemaTable = null;
                if (this.m_OdbcConnection != null)
                {
                    schemaTable = this.m_OdbcConnection.GetSchema("Columns", Restrictions);
                }
                else if (this.m_OleDbConnection != null)
                {
                    schemaTable = this.m_OleDbConnection.GetSchema("Columns", Restrictions);
                }
                else if (this.m_SqlConnection != null)
                {
                    schemaTable = this.m_SqlConnection.GetSchema("Columns", Restrictions);
                }
                if (schemaTable != null && schemaTable.Rows.Count > 0)
                {
                    bool aux = false;
                    // Each provider names its type and length columns differently, so the required
                    // set is checked per provider. If any of them is missing the method returns
                    // false.
                    if (this.m_OdbcConnection != null)
                    {
                        aux = (schemaTable.Columns["COLUMN_NAME"] != null && schemaTable.Columns["ORDINAL_POSITION"] != null &&
                              schemaTable.Columns["SQL_DATA_TYPE"] != null && schemaTable.Columns["DATA_TYPE"] != null && schemaTable.Columns["COLUMN_SIZE"] != null);
                    }
                    else if (this.m_OleDbConnection != null)
                    {
                        aux = (schemaTable.Columns["COLUMN_NAME"] != null && schemaTable.Columns["ORDINAL_POSITION"] != null &&
                              schemaTable.Columns["DATA_TYPE"] != null && schemaTable.Columns["CHARACTER_MAXIMUM_LENGTH"] != null);
                    }
                    else if (this.m_SqlConnection != null)
                    {
                        aux = (schemaTable.Columns["COLUMN_NAME"] != null && schemaTable.Columns["ORDINAL_POSITION"] != null &&
                                             schemaTable.Columns["DATA_TYPE"] != null && schemaTable.Columns["CHARACTER_MAXIMUM_LENGTH"] != null);
                    }
                    if (aux)
                    {
                        sColumn[] Columns;
                        Columns = null;

                        foreach(System.Data.DataRow row in schemaTable.Rows)
                        {
                            string stype = String.Empty;
                            string o_stype = String.Empty;
                            // ODBC tries SQL_DATA_TYPE first and falls back to DATA_TYPE when that
                            // is null or maps to an unknown '?' result.
                            if (this.m_OdbcConnection != null)
                            {
                                if (!row.IsNull("SQL_DATA_TYPE"))
                                {
                                    stype = this.GetOdbcSqlType((System.Int16)row["SQL_DATA_TYPE"],
                                                                   (row.IsNull("COLUMN_SIZE") ? 0 : (Int32)row["COLUMN_SIZE"]));
                                    // An unknown result is parked in o_stype and stype is emptied,
                                    // so the DATA_TYPE branch below runs.
                                    if (stype != null && stype != string.Empty && stype[0] == '?')
                                    {
                                        o_stype = stype;
                                        stype = String.Empty;
                                    }
                                }
                                if (stype == String.Empty && !row.IsNull("DATA_TYPE"))
                                {
                                    System.Int16 dtype = 0;
                                    if (System.Int16.TryParse(row["DATA_TYPE"].ToString(), out dtype))
                                    {
                                        Int32 ncol = 0;
                                        if (!row.IsNull("COLUMN_SIZE")) Int32.TryParse(row["COLUMN_SIZE"].ToString(), out ncol);
                                        stype = this.GetOdbcSqlType(dtype, ncol);
                                    }
                                }
                                // If DATA_TYPE also gives an unknown result, the one from
                                // SQL_DATA_TYPE is kept. For example, an unknown SQL_DATA_TYPE
                                // with DATA_TYPE 93 yields DateTime, while two unknowns yield the
                                // first '?' string.
                                if (stype != null && stype != string.Empty && stype[0] == '?' && o_stype != String.Empty) stype = o_stype;
                            }
                            else if (this.m_OleDbConnection != null)
                            {
                                // The integer DATA_TYPE is cast to OleDbType. A non-numeric value
                                // leaves stype empty.
                                Int32 ctype = 0;
                                if (Int32.TryParse(row["DATA_TYPE"].ToString(), out ctype))
                                {
                                    Int64 nlen = 0;
                                    if (!row.IsNull("CHARACTER_MAXIMUM_LENGTH")) Int64.TryParse(row["CHARACTER_MAXIMUM_LENGTH"].ToString(), out nlen);
                                    stype = this.GetOleDbType((System.Data.OleDb.OleDbType)ctype, nlen);
                                }
                            }
                            else if (this.m_SqlConnection != null)
                            {
                                // SQL Server keeps the server's own type name, marked with '§' to
                                // set it apart from the mapped names. For example, varchar with
                                // length 50 gives '§varchar:50' and int gives '§int'. A null, zero
                                // or negative length leaves only the name.
                                int nlen = 0;
                                if (!row.IsNull("CHARACTER_MAXIMUM_LENGTH")) Int32.TryParse(row["CHARACTER_MAXIMUM_LENGTH"].ToString(), out nlen);
                                if (nlen > 0)
                                {
                                    stype = ("§" + row["DATA_TYPE"].ToString()) + ":" + nlen.ToString();
                                }
                                else
                                {
                                    stype = ("§" + row["DATA_TYPE"].ToString());
                                }
                            }

                            // The array grows by one slot per row before placement, so the last
                            // slot is free for either an insert shift or an append.
                            if (Columns == null) Columns = new sColumn[1];
                            else Array.Resize(ref Columns, Columns.Length + 1);
                            Int64 pos = -1;
                            // TryParse writes 0 on failure, so pos is reset to -1 explicitly. A
                            // null position also stays -1.
                            if (!row.IsNull("ORDINAL_POSITION") && !Int64.TryParse(row["ORDINAL_POSITION"].ToString(), out pos) ) pos = -1;
                            Boolean added = false;
                            if (pos >= 0)
                            {
                                // The loop stops before the new last slot, which is still empty,
                                // and ends at the first entry with a larger position.
                                for (int i = 0; i < Columns.Length - 1 && added == false; i++)
                                {
                                    // Strictly greater, so a column with an equal position goes
                                    // after the existing one. Example: positions arriving as 3, 1,
                                    // 2 give [3], then [1, 3], then [1, 2, 3].
                                    if (Columns[i].Pos > pos)
                                    {
                                        // Shifts each entry one slot to the right from the insert
                                        // point to the end, filling the free last slot.
                                        for (int j = Columns.Length - 1; j > i; j--)
                                        {
                                            Columns[j].Pos = Columns[j - 1].Pos;
                                            Columns[j].Name = Columns[j - 1].Name;
                                            Columns[j].Type = Columns[j - 1].Type;
                                        }
                                        Columns[i].Pos = pos;
                                        Columns[i].Name = row["COLUMN_NAME"].ToString();
                                        Columns[i].Type = stype;
                                        added = true;
                                    }                                    
                                }
                            }
                            // When no larger position was found, or the position is -1, the row
                            // takes the free last slot at the time it arrives.
                            if (!added)
                            {
                                Columns[Columns.Length - 1].Pos = pos;
                                Columns[Columns.Length - 1].Name = row["COLUMN_NAME"].ToString();
                                Columns[Columns.Length - 1].Type = stype;
                            }
                        }
                        // aColumns is appended to, not cleared. If a name repeats,
                        // NameValueCollection joins its types under one key with commas.
                        for (int i = 0; i < Columns.Length; i++)
                        {
                            aColumns.Add(Columns[i].Name, Columns[i].Type);    
                        }
                        return true;
                    }
                }
            }
            return false;
        }
#endregion
#region Statements
        /// <summary>
        /// Runs a non-query statement on the active provider and returns the affected-row count
        /// through Affected. Returns false with an empty LastErrorMsg when no connection is set,
        /// and false with the exception text when the command fails. Affected stays 0 in both
        /// cases.
        /// </summary>
        public Boolean QueryExecute(string SqlExecute, ref int Affected)
        {
            this.LastErrorMsg = string.Empty;

            Affected = 0;
            try
            {
                if (this.m_OdbcConnection != null)
                {
                    System.Data.Odbc.OdbcCommand cmd = new System.Data.Odbc.OdbcCommand(SqlExecute, this.m_OdbcConnection);
                    Affected = cmd.ExecuteNonQuery();
                    return true;
                }
                else if (this.m_OleDbConnection != null)
                {
                    System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(SqlExecute, this.m_OleDbConnection);
                    Affected = cmd.ExecuteNonQuery();
                    return true;
                }
                else if (this.m_SqlConnection != null)
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(SqlExecute, this.m_SqlConnection);
                    Affected = cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.LastErrorMsg = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Open readers indexed by handle minus one. QueryClose sets a slot to null but the slot is
        /// never reused, so handle values only grow.
        /// </summary>
        private object[] m_Queries = null;

        /// <summary>
        /// Executes a query, registers its reader and returns a 1-based handle, or 0 on failure.
        /// The first row is already read: bRead is true when a current row exists, so callers read
        /// it with QueryValue before calling QueryNext. Example: after two earlier handles, one of
        /// them closed, the next call returns 3.
        /// </summary>
        public UInt32 QueryOpen(string SqlSelect, ref Boolean bRead)
        {
            this.LastErrorMsg = string.Empty;

            bRead = false;
            try
            {
                System.Data.Common.DbDataReader Result = null;
                if (this.m_OdbcConnection != null)
                {
                    System.Data.Odbc.OdbcCommand cmd = new System.Data.Odbc.OdbcCommand(SqlSelect, this.m_OdbcConnection);
                    Result = cmd.ExecuteReader();
                }
                else if (this.m_OleDbConnection != null)
                {
                    System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(SqlSelect, this.m_OleDbConnection);
                    Result = cmd.ExecuteReader();
                }
                else if (this.m_SqlConnection != null)
                {
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(SqlSelect, this.m_SqlConnection);
                    Result = cmd.ExecuteReader();
                }
                if (Result != null)
                {
                    // HasRows guards Read so that an empty result leaves bRead false without
                    // advancing.
                    if (Result.HasRows)
                    {
                        bRead = Result.Read();
                    }
                    if (this.m_Queries == null) this.m_Queries = new object[1];
                    else Array.Resize(ref this.m_Queries, this.m_Queries.Length + 1);
                    this.m_Queries[this.m_Queries.Length - 1] = Result;
                    // The handle equals the array length after growth, which is the reader's index
                    // plus one.
                    return (UInt32)this.m_Queries.Length;
                }
            }
            catch (Exception ex)
            {
                this.LastErrorMsg = ex.Message;
            }
            return 0;
        }

        /// <summary>
        /// Closes and releases one reader, silently ignoring zero, out-of-range or already-closed
        /// handles. The slot stays in the array as null, so later calls with the same handle fail
        /// validation.
        /// </summary>
        public void QueryClose(UInt32 hQuery)
        {
            this.LastErrorMsg = string.Empty;

            if (this.m_Queries != null && hQuery > 0 && this.m_Queries.Length >= hQuery &&
                this.m_Queries[hQuery - 1] != null)
            {
                if (this.m_Queries[hQuery - 1] is System.Data.Common.DbDataReader)
                {
                    ((System.Data.Common.DbDataReader)this.m_Queries[hQuery - 1]).Close();
                }
                this.m_Queries[hQuery - 1] = null;
            }
        }

        /// <summary>
        /// Advances a reader and returns true while a row is available. An invalid or closed
        /// handle, an empty result or the end of the rows all give false. Only an exception from
        /// Read fills LastErrorMsg.
        /// </summary>
        public Boolean QueryNext(UInt32 hQuery)
        {
            this.LastErrorMsg = string.Empty;

            if (this.m_Queries != null && hQuery > 0 && this.m_Queries.Length >= hQuery &&
                this.m_Queries[hQuery - 1] != null && this.m_Queries[hQuery - 1] is System.Data.Common.DbDataReader)
            {
                System.Data.Common.DbDataReader Result = (System.Data.Common.DbDataReader)this.m_Queries[hQuery - 1];
                try
                {
                    if (Result.HasRows)
                        return Result.Read();
                }
                catch (Exception ex)
                {
                    this.LastErrorMsg = ex.Message;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads one column of the current row as text and reports database nulls through IsNull.
        /// Numbers use the invariant culture, and each type has a fixed text for null, so Value is
        /// never null.
        /// </summary>
        public Boolean QueryValue(UInt32 hQuery, string Column, ref string Value, ref Boolean IsNull)
        {
            this.LastErrorMsg = string.Empty;

            Value = "";
            IsNull = false;
            if (this.m_Queries != null && hQuery > 0 && this.m_Queries.Length >= hQuery &&
                this.m_Queries[hQuery - 1] != null && this.m_Queries[hQuery - 1] is System.Data.Common.DbDataReader)
            {
                System.Data.Common.DbDataReader Result = (System.Data.Common.DbDataReader)this.m_Queries[hQuery - 1];
                try
                {
                    int nPos = 0;
                    // GetOrdinal throws for an unknown column name, and the catch below turns that
                    // into false with the message.
                    nPos = Result.GetOrdinal(Column);

                    System.Type mtype = Result.GetFieldType(nPos);
                    // IsNull is set before the type branches, so it holds the real null state even
                    // when the call then returns false for an unsupported type.
                    IsNull = Result.IsDBNull(nPos);

                    if (mtype == typeof(string))
                    {
                        if (IsNull) Value = string.Empty;
                        else Value = Result.GetString(nPos);
                        return true;
                    }
                    else if (mtype == typeof(char))
                    {
                        if (IsNull) Value = string.Empty;
                        else Value = Result.GetChar(nPos).ToString();
                        return true;
                    }
                    else if (mtype == typeof(long))
                    {
                        // A null integer gives '0', the same text as a real zero, so only IsNull
                        // tells them apart.
                        if (IsNull) Value = 0.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        else Value = Result.GetInt64(nPos).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        return true;
                    }
                    else if (mtype == typeof(int))
                    {
                        if (IsNull) Value = 0.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        else Value = Result.GetInt32(nPos).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        return true;
                    }
                    else if (mtype == typeof(short))
                    {
                        if (IsNull) Value = 0.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        else Value = Result.GetInt16(nPos).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        return true;
                    }
                    else if (mtype == typeof(byte))
                    {
                        if (IsNull) Value = 0.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        else Value = Result.GetByte(nPos).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        return true;
                    }
                    else if (mtype == typeof(decimal))
                    {
                        // A null decimal gives '0.0' because the decimal literal keeps its scale.
                        // Null double and float below give '0'.
                        if (IsNull) Value = (0.0m).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        else Value = Result.GetDecimal(nPos).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        return true;
                    }
                    else if (mtype == typeof(double))
                    {
                        if (IsNull) Value = (0.0).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        else Value = Result.GetDouble(nPos).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        return true;
                    }
                    else if (mtype == typeof(float))
                    {
                        if (IsNull) Value = ((float)0.0).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        else Value = Result.GetFloat(nPos).ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        return true;
                    }
                    else if (mtype == typeof(bool))
                    {
                        // Booleans become '1' or '0', and null also gives '0'.
                        if (IsNull) Value = 0.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        else if (Result.GetBoolean(nPos)) Value = 1.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        else Value = 0.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                        return true;
                    }
                    else if (mtype == typeof(DateTime))
                    {
                        // A null DateTime yields a fixed early date in the sortable 's' format
                        // (yyyy-MM-ddTHH:mm:ss), the same format used for real values.
                        if (IsNull) Value = (new DateTime(1799, 12, 31)).ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        else Value = Result.GetDateTime(nPos).ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        return true;
                    }
                    else if (mtype == typeof(Guid))
                    {
                        // A null Guid gives an empty string; non-null values use the default
                        // hyphenated format.
                        if (IsNull) Value = String.Empty;
                        else Value = ((Guid)Result.GetGuid(nPos)).ToString();
                        return true;
                    }
                    else
                    {
                        // Any other field type, such as a byte array, is not converted: the method
                        // returns false with the type name in LastErrorMsg.
                        this.LastErrorMsg = "Unknown type '" + mtype.ToString() + "'";
                    }
                }
                catch (Exception ex)
                {
                    this.LastErrorMsg = ex.Message;
                }
            }
            return false;
        }
#endregion

        /// <summary>
        /// One column during GetColumns ordering. Pos is the ordinal position, or -1 when unknown,
        /// and Type is the converted type string. Because this is a struct, entries are moved by
        /// copying their fields.
        /// </summary>
        private struct sColumn
        {
            public Int64 Pos;
            public string Name;
            public string Type;
        }
    }
}
