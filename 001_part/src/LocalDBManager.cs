/*
 * Builds T-SQL text by string concatenation and runs it against the SQL Server database named by
 * the LocalDB app setting. LocalDBManager assembles SELECT, INSERT, UPDATE and DELETE strings.
 * LocalDBBaseCommand owns one connection and an optional transaction that subclasses open, run
 * commands on, and then close with a commit or a rollback. LocalDBDataCmd reads an object into a
 * DataTable, upserts rows into source tables while recording each import in a tracking table, or
 * deletes rows by key. LocalDBCounterCmd reads, and optionally increments under an update lock, a
 * per-year counter row and formats its next number. Public operations report SQL failures through
 * the Error field and a false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Web.Configuration;

/// <summary>
/// Local DB management
/// </summary>
public class LocalDBManager
{
    static public readonly string msgInvalidDBObj = "Invalid databse object definition! Check Category, DBObjName and DBObjType data command members.";
    static public readonly string msgObjectNotSource = "The Command Object is not a data source";
    static public readonly string msgNoEmptyLogin = "La login non può essere vuota";
    static public readonly string msgNoEmptyPassword = "La password non può essere vuota";
    static public readonly string msgBadClientIP = "Indirizzo IP non corretto";
    static public readonly string msgInvalidCredentials = "Credenziali non valide";
    /// <summary>
    /// Counter table read and written by LocalDBCounterCmd; it holds one row per year, counter type
    /// and counter subtype.
    /// </summary>
    static public readonly string tblCounters = "K2_Counters";
    static public readonly string tblLogins = "RM_Workers";
    static public readonly string tblSpeedUPRequests = "UP_OnLine_Requests";

    /// <summary>
    /// Escapes a value for use inside a quoted SQL literal
    /// </summary>
    static internal string SqlLiteral(string Value)
    {
        // Doubles every single quote so that the value stays inside one '...' literal, e.g. O'Neil
        // becomes O''Neil. Null becomes an empty string, so null and empty are stored the same
        // way.
        return Value == null ? "" : Value.Replace("'", "''");
    }

    /// <summary>
    /// TableName is inserted after [dbo]. exactly as given, so callers pass it already bracketed.
    /// WhereCondition and SortExpression are also inserted verbatim. Paging wraps the query and
    /// filters on [No], a column that the inner query has only when SortExpression is given.
    /// </summary>
    static public string BuildSelect(string TableName, string[] Fields, string WhereCondition, string SortExpression, decimal? FirstRecord = null, decimal? LastRecord = null)
    {
        string CmdWhere = "";
        if (!String.IsNullOrWhiteSpace(WhereCondition))
            CmdWhere = string.Format("WHERE {0}", WhereCondition);
        string CmdSort = "";
        string CmdFields = "";
        if (!String.IsNullOrWhiteSpace(SortExpression))
        {
            // The row-number column is placed first and named [No]. Both the paging wrapper below
            // and LocalDBDataCmd.Execute depend on that name.
            CmdFields = string.Format("ROW_NUMBER() OVER(ORDER BY {0}) AS [No]", SortExpression);
            CmdSort = string.Format("ORDER BY {0}", SortExpression);
        }
        string Field;
        foreach (string Item in Fields)
        {
            // Field rules: a leading "@" is stripped and the rest is used raw, for expressions.
            // "*" and items that start with "(" or end with ")" pass through unchanged. Anything
            // else becomes a bracketed identifier with "]" doubled, e.g. a]b gives [a]]b].
            if (Item.StartsWith("@"))
                Field = Item.Substring(1);
            else
                if (Item != "*" && !Item.StartsWith("(") && !Item.EndsWith(")"))
                    Field = "[" + Item.Replace("]", "]]") + "]";
                else
                    Field = Item;
            if (CmdFields == "")
                CmdFields = Field;
            else
                CmdFields = CmdFields + "," + Field;
        }

        string CmdText = string.Format("SELECT {0} FROM [dbo].{1} {2}", CmdFields, TableName, CmdWhere);
        if (FirstRecord != null || LastRecord != null)
        {
            // Example: sort "Name", first 11, last 20 yields SELECT * FROM (SELECT ROW_NUMBER()
            // OVER(ORDER BY Name) AS [No],... FROM [dbo].T ) AS Tbl WHERE [No] BETWEEN 11 AND 20
            // ORDER BY Name. InvariantInfo keeps "." as the decimal separator whatever the server
            // culture.
            if (FirstRecord != null && LastRecord != null)
                CmdText = string.Format("SELECT * FROM ({0}) AS Tbl WHERE [No] BETWEEN {1} AND {2}", CmdText, ((decimal)FirstRecord).ToString(NumberFormatInfo.InvariantInfo), ((decimal)LastRecord).ToString(NumberFormatInfo.InvariantInfo));
            else
                if (LastRecord != null)
                CmdText = string.Format("SELECT * FROM ({0}) AS Tbl WHERE [No]<={1}", CmdText, ((decimal)LastRecord).ToString(NumberFormatInfo.InvariantInfo));
            else
                CmdText = string.Format("SELECT * FROM ({0}) AS Tbl WHERE [No]>={1}", CmdText, ((decimal)FirstRecord).ToString(NumberFormatInfo.InvariantInfo));
        }

        // The ORDER BY is appended after any paging wrapper, so it sorts the outer result and
        // names columns as Tbl exposes them.
        return CmdText + " " + CmdSort;
    }
    /// <summary>
    /// FieldsAndValues must contain only DictionaryEntry items, because any other element fails the
    /// foreach cast. Every value is written as a quoted string literal, including numbers and
    /// dates, and SQL Server converts it to the column type.
    /// </summary>
    static public string BuildInsertInto(string TableName, ArrayList FieldsAndValues)
    {

        string CmdFields = "";
        string CmdValues = "";
        string Value;
        foreach (DictionaryEntry Item in FieldsAndValues)
        {
            Value = "";
            // A null value becomes '' and not NULL.
            if (Item.Value != null)
                Value = Item.Value.ToString();
            Value = "'" + SqlLiteral(Value) + "'";
            if (CmdFields == "")
            {
                CmdFields = "[" + Item.Key.ToString().Replace("]", "]]") + "]";
                CmdValues = Value;
            }
            else
            {
                CmdFields = CmdFields + ",[" + Item.Key.ToString().Replace("]", "]]") + "]";
                CmdValues = CmdValues + "," + Value;
            }
        }

        return string.Format("INSERT INTO [dbo].{0} ({1}) VALUES({2})", TableName, CmdFields, CmdValues);
    }
    /// <summary>
    /// Unlike BuildInsertInto, values are inserted as-is without quoting or escaping. Callers
    /// supply ready SQL literals, such as the quoted LastDate and the bare LastNumber in
    /// LocalDBCounterCmd.
    /// </summary>
    static public string BuildUpdate(string TableName, ArrayList FieldsAndValues, string WhereCondition)
    {

        string CmdValues = "";
        foreach (DictionaryEntry Item in FieldsAndValues)
        {
            string Value = "";
            if (Item.Value != null)
                Value = Item.Value.ToString();
            if (CmdValues == "")
                CmdValues = "[" + Item.Key.ToString().Replace("]", "]]") + "]=" + Value;
            else
                CmdValues = CmdValues + ",[" + Item.Key.ToString().Replace("]", "]]") + "]=" + Value;
        }

        string CmdWhere = "";
        if (!String.IsNullOrWhiteSpace(WhereCondition))
            CmdWhere = string.Format("WHERE {0}", WhereCondition);

        return string.Format("UPDATE [dbo].{0} SET {1} {2}", TableName, CmdValues, CmdWhere);
    }
    /// <summary>
    /// With an empty WhereCondition the statement has no WHERE clause and deletes every row of the
    /// table.
    /// </summary>
    static public string BuildDelete(string TableName, string WhereCondition)
    {
        string CmdWhere = "";
        if (!String.IsNullOrWhiteSpace(WhereCondition))
            CmdWhere = string.Format("WHERE {0}", WhereCondition);

        return string.Format("DELETE FROM [dbo].{0} {1}", TableName, CmdWhere);
    }
}

/// <summary>
/// Implements method for local database access
/// </summary>
public abstract class LocalDBBaseCommand
{
    /// <summary>
    /// Last error message
    /// </summary>
    public string Error;
    /// <summary>
    /// Local Database connection
    /// </summary>
    protected SqlConnection Connection;
    /// <summary>
    /// Shared by every command issued through this instance until LocalDB_Close commits or rolls it
    /// back. Null means statements run in autocommit mode.
    /// </summary>
    private SqlTransaction Transaction;
    /// <summary>
    /// Opens local database connection
    /// </summary>
    /// <param name="UseTransaction"></param>
    protected void LocalDB_Open(bool UseTransaction = false)
    {
        // The connection is created lazily and reused, so nested Open calls share it. Close sets
        // it to null, and the next Open builds a fresh connection.
        if (Connection == null)
        {
            Connection = new SqlConnection(WebConfigurationManager.AppSettings["LocalDB"]);
            Connection.Open();
        }
        if (UseTransaction)
        {
            // A transaction can be started later on a connection that was opened without one.
            // Asking again while one is active leaves the existing transaction in place.
            if (Transaction == null)
                Transaction = Connection.BeginTransaction();
        }
    }
    /// <summary>
    /// CLoses local database connection
    /// </summary>
    /// <param name="Commit">Transaction Rollback if false</param>
    protected void LocalDB_Close(bool Commit = true)
    {
        if (Connection != null)
        {
            // Commit or rollback happens before Close, so work done in the transaction is settled
            // before the connection is released.
            if (Transaction != null)
            {
                if (Commit)
                    Transaction.Commit();
                else
                    Transaction.Rollback();
                Transaction = null;
            }
            Connection.Close();
            Connection = null;
        }
    }
    /// <summary>
    /// Select from a database object
    /// </summary>
    /// <param name="SQLCommand">Select command</param>
    /// <param name="ErrorMessage">Error message reurned if errors encntered</param>
    /// <returns>DataReader if success</returns>
    protected SqlDataReader LocalDB_Select(string SQLCommand, out string ErrorMessage)
    {
        SqlDataReader GREADER = null;
        ErrorMessage = "";
        // SET ARITHABORT ON runs in the same batch ahead of the query. The error text below
        // includes this prefix.
        SQLCommand = "SET ARITHABORT ON\r\n" + SQLCommand;
        SqlCommand myCommand = new SqlCommand(SQLCommand, Connection, Transaction);
        // Failures do not propagate: the method returns null and ErrorMessage holds the exception
        // message followed by the SQL text. Callers test ErrorMessage for emptiness to detect
        // failure. The returned reader must be closed before the next command on this connection,
        // which is what the callers here do.
        try
        {
            GREADER = myCommand.ExecuteReader();
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message + ": " + SQLCommand;
        }
        return GREADER;
    }
    /// <summary>
    /// Update a database object
    /// </summary>
    /// <param name="SQLCommand">Update commands</param>
    /// <param name="ErrorMessage">Error message reurned if errors encntered</param>
    /// <returns>Number of rows modified</returns>
    protected int LocalDB_Execute(string SQLCommand, out string ErrorMessage)
    {
        // Returns 0 when the command throws, so a 0 alone does not tell a failure from no affected
        // rows; ErrorMessage decides.
        int Rows = 0;
        ErrorMessage = "";
        SqlCommand myCommand = new SqlCommand(SQLCommand, Connection, Transaction);
        try
        {
            Rows = myCommand.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message + ": " + SQLCommand;
        }
        return Rows;
    }
    /// <summary>
    /// Count records in a table
    /// </summary>
    /// <param name="TableName">Table name</param>
    /// <param name="WhereCondition">Optional Where condition</param>
    /// <param name="ErrorMessage">Error message reurned if errors encntered</param>
    /// <returns>Number of records if success</returns>
    protected int LocalDB_SelectCount(string TableName, string WhereCondition, out string ErrorMessage)
    {
        int Count = 0;
        string CmdWhere = "";
        if (!String.IsNullOrWhiteSpace(WhereCondition))
            CmdWhere = string.Format("WHERE {0}", WhereCondition);
        string CmdText = string.Format("SELECT COUNT(*) AS [Count] FROM [dbo].{0} {1}", TableName, CmdWhere);
        SqlDataReader Reader = LocalDB_Select(CmdText, out ErrorMessage);
        if (Reader != null)
        {
            try
            {
                if (Reader.Read())
                {
                    Count = Reader.GetInt32(0);
                    Reader.Close();
                }
            }
            catch (Exception ex)
            {
                if (!Reader.IsClosed)
                    Reader.Close();
                ErrorMessage = ex.Message + ": " + CmdText;
            }
        }
        return Count;
    }
}

/// <summary>
/// Data command on a database object
/// </summary>
public class LocalDBDataCmd : LocalDBBaseCommand
{
    /// <summary>
    /// Database object name
    /// </summary>
    public string DBObjName;
    /// <summary>
    /// Database object type
    /// </summary>
    public string DBObjType;
    /// <summary>
    /// First record No
    /// </summary>
    public decimal? FirstRecord = null;
    /// <summary>
    /// Last record No
    /// </summary>
    public decimal? LastRecord = null;
    /// <summary>
    /// Import key data. Used for Put and Delete only.
    /// </summary>
    public System.Collections.Specialized.OrderedDictionary Keys;
    /// <summary>
    /// Import data. Used for Put only
    /// </summary>
    public System.Collections.Specialized.OrderedDictionary Fields;
    /// <summary>
    /// Function Parameters. Used for Get only on Functions
    /// </summary>
    public string Parameters;
    /// <summary>
    /// Filter.
    /// </summary>
    public string Where;
    /// <summary>
    /// Sorting
    /// </summary>
    public string Sort;
    /// <summary>
    /// Query text built by Get and run by Execute. Execute runs whatever text this holds at the
    /// time of the call.
    /// </summary>
    string SqlQuery;
    /// <summary>
    /// Read command output
    /// </summary>
    public System.Data.DataTable Values;
    /// <summary>
    /// Execute Read command
    /// </summary>
    /// <param name="Fields">Database object fields</param>
    /// <returns>True on success</returns>
    public bool Get(string[] Fields)
    {
        if (String.IsNullOrWhiteSpace(DBObjName) || String.IsNullOrWhiteSpace(DBObjType))
        {
            Error = LocalDBManager.msgInvalidDBObj;
            return false;
        }

        string ObjectName;
        // Only the type string "Function" gets a parameter list. Parameters is pasted raw inside
        // the parentheses, e.g. name F and Parameters "1,'x'" give [F](1,'x'). Any other type is
        // used as a plain bracketed object name.
        if (DBObjType != "Function")
            ObjectName = "[" + DBObjName.Replace("]", "]]") + "]";
        else
            ObjectName = "[" + DBObjName.Replace("]", "]]") + "](" + (Parameters == null ? "" : Parameters) + ")";
        if (Fields == null)
            Fields = new string[] { "*" };
        // Where, Sort, FirstRecord and LastRecord pass straight through, and paging needs Sort so
        // that the [No] column exists.
        SqlQuery = LocalDBManager.BuildSelect(ObjectName, Fields, Where, Sort, FirstRecord, LastRecord);
        return Execute();
    }
    /// <summary>
    /// Execute SQL command
    /// </summary>
    /// <returns>True on success</returns>
    public bool Execute()
    {
        // A transaction is opened even for reads, and it is committed on success and rolled back
        // on failure.
        LocalDB_Open(true);
        SqlDataReader Reader = LocalDB_Select(SqlQuery, out Error);
        if (!String.IsNullOrWhiteSpace(Error))
        {
            LocalDB_Close(false);
            return false;
        }

        if (Reader != null)
        {
            DataTable Out = null;
            // Result sets are read one after another into the same table. The loop stops at the
            // first result set that has no rows, or when none remain. If the first set is empty,
            // Out stays null and Values keeps its previous content.
            while(Reader.HasRows)
            {
                DataTable Schema = Reader.GetSchemaTable();
                // A result built by BuildSelect with a sort already carries [No]. Otherwise a
                // decimal [No] column is added and filled with a 1-based counter.
                bool GotNoCol = Schema.Select("ColumnName='No'").Length > 0;
                decimal RowNumber = 0;
                if (Out == null)
                    Out = new DataTable("Data");
                if (!GotNoCol)
                    Out.Columns.Add("No", typeof(decimal));
                while (Reader.Read())
                {
                    // Columns are created from the first row's reader metadata. RowNumber is reset
                    // for each result set, so this runs once per set.
                    if (RowNumber == 0)
                    {
                        for (int i = 0; i < Reader.FieldCount; i++)
                        {
                            string ColumnName = Reader.GetName(i);
                            Type DataType = Reader.GetFieldType(i);
                            Type OutType = typeof(string);
                            if (DataType == typeof(Guid))
                                continue;
                            // Integer, double and decimal columns are all widened to decimal,
                            // while bool, DateTime and string keep their types. Guid columns are
                            // skipped entirely. Any other CLR type, e.g. Single from SQL real or
                            // byte[] from varbinary, aborts the call with a rollback and an error.
                            if (DataType == typeof(Int16) || DataType == typeof(Int32) || DataType == typeof(Int64) || DataType == typeof(double) || DataType == typeof(decimal))
                                OutType = typeof(decimal);
                            else if (DataType == typeof(bool))
                                OutType = typeof(bool);
                            else if (DataType == typeof(DateTime))
                                OutType = typeof(DateTime);
                            else if (DataType != typeof(string))
                            {
                                Reader.Close();
                                LocalDB_Close(false);
                                this.Error = "Inavlid field type '" + DataType.Name + "' for field " + ColumnName.ToString() + " at row " + RowNumber.ToString();
                                return false;
                            }
                            Out.Columns.Add(ColumnName, OutType);
                        }
                    }
                    RowNumber++;
                    DataRow NewRow = Out.NewRow();
                    // When the query supplies [No], this 0 is a placeholder that the field loop
                    // below overwrites with the query's own row number, which arrives as Int64
                    // from ROW_NUMBER and is stored as decimal.
                    if(!GotNoCol) 
                        NewRow["No"] = RowNumber;
                    else
                        NewRow["No"] = 0;
                    for (int i = 0; i < Reader.FieldCount; i++)
                    {
                        // Null columns are skipped, so the DataRow keeps DBNull for them.
                        if (!Reader.IsDBNull(i))
                        {
                            string ColumnName = Reader.GetName(i);
                            Type DataType = Reader.GetFieldType(i);
                            if (DataType == typeof(Guid)) { }
                            else if (DataType == typeof(string))
                                NewRow[ColumnName] = Reader.GetString(i);
                            else if (DataType == typeof(Int16))
                                NewRow[ColumnName] = Convert.ToDecimal(Reader.GetInt16(i));
                            else if (DataType == typeof(Int32))
                                NewRow[ColumnName] = Convert.ToDecimal(Reader.GetInt32(i));
                            else if (DataType == typeof(Int64))
                                NewRow[ColumnName] = Convert.ToDecimal(Reader.GetInt64(i));
                            else if (DataType == typeof(double))
                                NewRow[ColumnName] = Convert.ToDecimal(Reader.GetDouble(i));
                            else if (DataType == typeof(decimal))
                                NewRow[ColumnName] = Reader.GetDecimal(i);
                            else if (DataType == typeof(bool))
                                NewRow[ColumnName] = Reader.GetBoolean(i);
                            else if (DataType == typeof(DateTime))
                                NewRow[ColumnName] = Reader.GetDateTime(i);
                        }
                    }
                    Out.Rows.Add(NewRow);
                }
                Reader.NextResult();
            }
            Reader.Close();
            if (Out != null)
            {
                //Sort
                string SortExpr = "";
                // The rows are copied into a new table sorted ascending by No with no row filter,
                // so Values is detached from Out.
                Values = new DataView(Out, SortExpr, "No", DataViewRowState.CurrentRows).ToTable();
            }
        }
        // Reached only when no error occurred; a null reader without an error also commits.
        LocalDB_Close(true);

        return true;
    }
    /// <summary>
    /// Execute the Import command
    /// </summary>
    /// <returns>True on success</returns>
    public bool Put()
    {
        //Sanity check
        if (String.IsNullOrWhiteSpace(DBObjName) || String.IsNullOrWhiteSpace(DBObjType))
        {
            Error = LocalDBManager.msgInvalidDBObj;
            return false;
        }
        // Only objects of type "Source" whose name starts, case-insensitively, with the
        // 12-character prefix up_ibyq_src_ are accepted.
        if (DBObjType != "Source" || !DBObjName.ToLower().StartsWith("up_ibyq_src_"))
        {
            Error = LocalDBManager.msgObjectNotSource;
            return false;
        }
        // The import code is the name after the prefix, minus an optional sess_ part. Example:
        // UP_IbyQ_Src_Sess_Orders gives Sess_Orders and then Orders.
        string Code = DBObjName.Substring(12);
        if(Code.ToLower().StartsWith("sess_"))
            Code = Code.Substring(5);
        string ObjName = "[" + DBObjName.Replace("]", "]]") + "]";
        if (Keys == null || Keys.Count == 0)
        {
            Error = "Missing <keys> definition";
            return false;
        }

        //Create command text
        string Cmd = "";
        string Cmd2 = "";
        string KeyName, KeyValue;
        bool KeyPresent = false;
        bool FldPresent = false;
        bool NamesPresent = false;
        bool ValsPresent = false;
        string CmdWhere = "WHERE ";
        string CmdStmt1 = "";
        string CmdStmt2 = "";
        string CmdValues = "";
        string KeyGUID = "";
        bool GotImportGUID = false;
        bool GotRecordNumber = false;
        bool GotMasD = false;
        bool GotSkip = false;
        bool GotZeroKey = false;
        decimal RecordNumber;
        // Every key becomes an equality term in the WHERE clause, and normally also a column and
        // value of the INSERT. The names ImportGUID, RecordNumber, MasD and Skip are matched
        // case-insensitively and set flags that stop the defaults below from being added.
        foreach (System.Collections.DictionaryEntry Item in this.Keys)
        {
            bool NeedStore = true;
            if (Item.Key != null && Item.Value != null && !String.IsNullOrWhiteSpace(Item.Key.ToString()))
            {
                KeyName = Item.Key.ToString().Replace("]", "]]");
                KeyValue = LocalDBManager.SqlLiteral(Item.Value.ToString());
            }
            else
            {
                Error = "Invalid <key> element" + Item.Key.ToString();
                return false;
            }
            if (KeyName.ToUpper() == "IMPORTGUID")
            {
                GotImportGUID = true;
                KeyGUID = KeyValue;
            }
            else if (KeyName.ToUpper() == "RECORDNUMBER")
            {
                GotRecordNumber = true;
                // The value is parsed after quote-escaping with the invariant culture. An
                // unparsable value counts as 0.
                if (!decimal.TryParse(KeyValue, NumberStyles.Number, CultureInfo.InvariantCulture, out RecordNumber))
                    RecordNumber = 0;
                // A zero RecordNumber stays in the WHERE clause but is left out of the INSERT, so
                // a RecordNumber column is appended later with a generated value.
                if(RecordNumber == 0)
                {
                    GotZeroKey = true;
                    NeedStore = false;
                }
            }
            else if (KeyName.ToUpper() == "MASD")
                GotMasD = true;
            else if (KeyName.ToUpper() == "SKIP")
                GotSkip = true;
            if (KeyPresent)
                CmdWhere += " AND ";
            CmdWhere += "[" + KeyName + "]='" + KeyValue + "'";
            KeyPresent = true;
            if (NeedStore)
            {
                if (NamesPresent)
                    CmdStmt2 += ",";
                CmdStmt2 += "[" + KeyName + "]";
                NamesPresent = true;
                if (ValsPresent)
                    CmdValues += ",";
                CmdValues += "'" + KeyValue + "'";
                ValsPresent = true;
            }
        }

        // Fields feed both the UPDATE SET list and the INSERT column list. Values are always
        // written as quoted string literals.
        if (this.Fields != null && this.Fields.Count > 0)
        {

            foreach (System.Collections.DictionaryEntry item in this.Fields)
            {
                if (item.Key != null && item.Value != null && !String.IsNullOrWhiteSpace(item.Key.ToString()))
                {
                    KeyName = item.Key.ToString().Replace("]", "]]");
                    KeyValue = LocalDBManager.SqlLiteral(item.Value.ToString());
                }
                else
                {
                    Error = "Invalid <field> element" + item.Key.ToString();
                    return false;
                }
                if (FldPresent)
                    CmdStmt1 += ",";
                CmdStmt1 += "[" + KeyName + "]='" + KeyValue + "'";
                FldPresent = true;
                if (NamesPresent)
                    CmdStmt2 += ",";
                CmdStmt2 += "[" + KeyName + "]";
                NamesPresent = true;
                if (ValsPresent)
                    CmdValues += ",";
                CmdValues += "'" + KeyValue + "'";
                ValsPresent = true;
            }
        }

        // Defaults are appended only for columns the keys did not supply: Skip '0', MasD as 50
        // dots, RecordNumber, and ImportGUID as a fresh GUID.
        if (!GotSkip)
        {
            if (NamesPresent)
                CmdStmt2 += ",";
            CmdStmt2 += "[Skip]";
            NamesPresent = true;
            if (ValsPresent)
                CmdValues += ",";
            CmdValues += "'0'";
            ValsPresent = true;
        }
        if (!GotMasD)
        {
            if (NamesPresent)
                CmdStmt2 += ",";
            CmdStmt2 += "[MasD]";
            NamesPresent = true;
            if (ValsPresent)
                CmdValues += ",";
            CmdValues += "'" + new string('.', 50) + "'";
            ValsPresent = true;
        }
        if (!GotRecordNumber || GotZeroKey)
        {
            if (NamesPresent)
                CmdStmt2 += ",";
            CmdStmt2 += "[RecordNumber]";
            NamesPresent = true;
            if (ValsPresent)
                CmdValues += ",";
            // With a caller-supplied ImportGUID, the number comes from the @MaxRecordNumber
            // variable declared in the batch below. Otherwise it is '1', because the newly
            // generated GUID has no earlier rows.
            if (GotImportGUID)
                CmdValues += "@MaxRecordNumber";
            else
                CmdValues += "'1'";
            ValsPresent = true;
        }
        if (!GotImportGUID)
        {
            if (NamesPresent)
                CmdStmt2 += ",";
            CmdStmt2 += "[ImportGUID]";
            NamesPresent = true;
            if (ValsPresent)
                CmdValues += ",";
            // A generated GUID is also used in the tracking-table statement, so each Put without
            // an ImportGUID key creates its own tracking row.
            Guid Key = Guid.NewGuid();
            KeyGUID = Key.ToString();
            CmdValues += "'" + KeyGUID + "'";
            ValsPresent = true;
        }

        // With fields, an existing row matching all keys is updated and otherwise inserted.
        // Without fields, a row is only inserted when none matches, and an existing row is left
        // unchanged.
        if (this.Fields != null && this.Fields.Count > 0)
        {
            CmdStmt1 = "IF EXISTS(SELECT * FROM " + ObjName + " " + CmdWhere + ") " + "UPDATE " + ObjName + " SET " + CmdStmt1 + " " + CmdWhere + " ";
            Cmd = CmdStmt1 + "ELSE BEGIN ";
            if (GotImportGUID)
            {
                if (!GotRecordNumber || GotZeroKey)
                {
                    // Numbers rows per import: if rows with this ImportGUID already reach
                    // RecordNumber 7, the insert gets 8. With no such rows MAX is NULL, and the
                    // variable falls back to 1.
                    Cmd += "DECLARE @MaxRecordNumber int ";
                    Cmd += "SET @MaxRecordNumber = 1";
                    Cmd += "SELECT @MaxRecordNumber = MAX([RecordNumber]) + 1 FROM " + ObjName + " WHERE [ImportGUID]='" + KeyGUID + "' ";
                    Cmd += "IF @MaxRecordNumber IS NULL SET @MaxRecordNumber = 1";
                }
            }
            Cmd += "INSERT INTO " + ObjName + " (" + CmdStmt2 + ") VALUES(" + CmdValues + ")";
            Cmd += "END";
        }
        else
        {
            Cmd = "IF NOT EXISTS(SELECT * FROM " + ObjName + " " + CmdWhere + ") BEGIN ";
            if (GotImportGUID)
            {
                if (!GotRecordNumber || GotZeroKey)
                {
                    Cmd += "DECLARE @MaxRecordNumber int ";
                    Cmd += "SET @MaxRecordNumber = 1";
                    Cmd += "SELECT @MaxRecordNumber = MAX([RecordNumber]) + 1 FROM " + ObjName + " WHERE [ImportGUID]='" + KeyGUID + "' ";
                    Cmd += "IF @MaxRecordNumber IS NULL SET @MaxRecordNumber = 1";
                }
            }
            Cmd += "INSERT INTO " + ObjName + " (" + CmdStmt2 + ") VALUES(" + CmdValues + ")";
            Cmd += "END";
        }

        LocalDB_Open(true);
        LocalDB_Execute(Cmd, out Error);
        if (!string.IsNullOrWhiteSpace(Error))
        {
            LocalDB_Close(false);
            return false;
        }

        string CodeLiteral = LocalDBManager.SqlLiteral(Code);
        // Tracking row keyed by Code and ImportGUID. The first Put inserts it with RecordNumber 1.
        // Later Puts refresh EndDate and set RecordNumber to the current maximum in the source
        // table for that GUID.
        Cmd2 = "IF NOT EXISTS(SELECT * FROM [UP_IbyQ_SourcesImport] WHERE [Code]='" + CodeLiteral + "' AND [ImportGUID]='" + KeyGUID + "') ";
        Cmd2 += "INSERT INTO [UP_IbyQ_SourcesImport] (Code,ImportGUID,FileName,TableName,StartDate,EndDate,RecordNumber,Done,Error,Managed) VALUES('" + CodeLiteral + "','" + KeyGUID + "','','',GETDATE(),GETDATE(),1,'1','','1') ";
        Cmd2 += "ELSE UPDATE [UP_IbyQ_SourcesImport] SET EndDate=GETDATE(),RecordNumber=(SELECT MAX([RecordNumber]) FROM " + ObjName + " WHERE [ImportGUID]='" + KeyGUID + "'),Done='1',Error='',Managed='1' WHERE Code='" + CodeLiteral + "' AND ImportGUID='" + KeyGUID + "'";
        LocalDB_Execute(Cmd2, out Error);
        // Commits only if the tracking statement succeeded, and otherwise rolls back the
        // source-table change as well.
        LocalDB_Close(String.IsNullOrWhiteSpace(Error));
        return String.IsNullOrWhiteSpace(Error);
    }
    /// <summary>
    /// Delete records from a database object
    /// </summary>
    /// <returns>True on success</returns>
    public bool Delete()
    {
        //Sanity check
        if (String.IsNullOrWhiteSpace(DBObjName) || String.IsNullOrWhiteSpace(DBObjType))
        {
            Error = LocalDBManager.msgInvalidDBObj;
            return false;
        }
        // Uses the same acceptance rules as Put.
        if (DBObjType != "Source" || !DBObjName.ToLower().StartsWith("up_ibyq_src_"))
        {
            Error = LocalDBManager.msgObjectNotSource;
            return false;
        }
        string Code = DBObjName.Substring(12);
        if (Code.ToLower().StartsWith("sess_"))
            Code = Code.Substring(5);
        if (Keys == null || Keys.Count == 0)
        {
            Error = "Missing <keys> definition";
            return false;
        }

        //Create command text
        string Cmd = "";
        string KeyName, KeyValue;
        bool KeyPresent = false;
        string CmdWhere = "";
        // A caller Where is wrapped in parentheses and joined with AND to the key equalities.
        // Because at least one key is required, the DELETE always has a WHERE clause.
        if (String.IsNullOrWhiteSpace(this.Where))
            CmdWhere = "";
        else
        {
            CmdWhere = "(" + this.Where + ")";
            KeyPresent = true;
        }

        foreach (System.Collections.DictionaryEntry item in this.Keys)
        {
            if (item.Key != null && item.Value != null && !String.IsNullOrWhiteSpace(item.Key.ToString()))
            {
                KeyName = item.Key.ToString().Replace("]", "]]");
                KeyValue = LocalDBManager.SqlLiteral(item.Value.ToString());
            }
            else
            {
                Error = "Invalid <key> element" + item.Key.ToString();
                return false;
            }
            if (KeyPresent)
                CmdWhere += " AND ";
            CmdWhere += "[" + KeyName + "]='" + KeyValue + "'";
            KeyPresent = true;
        }

        Cmd = LocalDBManager.BuildDelete("[" + this.DBObjName.Replace("]", "]]") + "]", CmdWhere);
        LocalDB_Open(true);
        LocalDB_Execute(Cmd, out Error);
        // Commits when the statement raised no error, even if it deleted no rows.
        LocalDB_Close(String.IsNullOrWhiteSpace(Error));
        return String.IsNullOrWhiteSpace(Error);
    }
}

/// <summary>
/// Youquad Counter command
/// </summary>
public class LocalDBCounterCmd : LocalDBBaseCommand
{
    /// <summary>
    /// Counter name (YouQuad counter type)
    /// </summary>
    public string Counter;
    /// <summary>
    /// Use True to update the counter
    /// </summary>
    public bool Update;
    /// <summary>
    /// Number returned if success
    /// </summary>
    public string Number;


    /// <summary>
    /// Returns the next counter number
    /// </summary>
    /// <returns>True on success</returns>
    public bool Get()
    {
        int CurrentYear = DateTime.Now.Year;
        // A transaction is opened only when updating, because the lock hint below holds its locks
        // until that transaction ends.
        LocalDB_Open(Update);
        SqlDataReader Reader = LocalDB_Select(
            LocalDBManager.BuildSelect(
                LocalDBManager.tblCounters + (Update ? " WITH (UPDLOCK, HOLDLOCK)" : ""),
                new string[] { "PrefixFormat", "PostfixCharacters", "Divider", "PostfixLength", "LastDate", "LastNumber" },
                "[CounterYear]=" + CurrentYear.ToString(NumberFormatInfo.InvariantInfo) + " AND [CounterType]=1312358433 AND [CounterSubType]='" + LocalDBManager.SqlLiteral(Counter) + "'",
                "", null, null),
            out Error);
        if (!String.IsNullOrWhiteSpace(Error))
        {
            LocalDB_Close(false);
            return false;
        }
        int PrefixFormat;
        string PostfixCharacters;
        string Divider;
        short PostfixLength;
        DateTime LastDate;
        int LastNumber;
        // Column order follows the field array above. GetInt16 for PostfixLength and GetInt32 for
        // the others must match the column types, or the call throws.
        if (Reader.Read())
        {
            PrefixFormat = Reader.GetInt32(0);
            PostfixCharacters = Reader.GetString(1);
            Divider = Reader.GetString(2);
            PostfixLength = Reader.GetInt16(3);
            LastDate = Reader.GetDateTime(4);
            LastNumber = Reader.GetInt32(5);
            Reader.Close();
        }
        else
        {
            // No row for this year: the format settings are copied from the previous year's row
            // when one exists, and fixed defaults are used otherwise. This lookup uses no lock
            // hint.
            Reader.Close();
            int PreviousYear = CurrentYear - 1;
            Reader = LocalDB_Select(
                LocalDBManager.BuildSelect(
                    LocalDBManager.tblCounters,
                    new string[] { "PrefixFormat", "PostfixCharacters", "Divider", "PostfixLength" },
                    "[CounterYear]=" + PreviousYear.ToString(NumberFormatInfo.InvariantInfo) + " AND [CounterType]=1312358433 AND [CounterSubType]='" + LocalDBManager.SqlLiteral(Counter) + "'",
                    "", null, null),
                out Error);
            if (!String.IsNullOrWhiteSpace(Error))
            {
                LocalDB_Close(false);
                return false;
            }
            if (Reader.Read())
            {
                PrefixFormat = Reader.GetInt32(0);
                PostfixCharacters = Reader.GetString(1);
                Divider = Reader.GetString(2);
                PostfixLength = Reader.GetInt16(3);
            }
            else
            {
                // The default prefix format is the value the formatting code below turns into the
                // last two year digits, with a two-character postfix width.
                PrefixFormat = 24969217;  /* YY */
                PostfixCharacters = "";
                Divider = "";
                PostfixLength = 2;
            }
            Reader.Close();
            // A new year starts from LastNumber 0, so the first number issued is 1.
            LastDate = new DateTime(CurrentYear, 1, 1);
            LastNumber = 0;
            if (this.Update)
            {
                ArrayList Fields = new ArrayList();
                Fields.Add(new DictionaryEntry("CounterYear", CurrentYear.ToString(NumberFormatInfo.InvariantInfo)));
                Fields.Add(new DictionaryEntry("CounterType", 1312358433.ToString(NumberFormatInfo.InvariantInfo)));
                Fields.Add(new DictionaryEntry("CounterSubType", Counter));
                Fields.Add(new DictionaryEntry("PrefixFormat", PrefixFormat.ToString(NumberFormatInfo.InvariantInfo)));
                Fields.Add(new DictionaryEntry("PostfixCharacters", PostfixCharacters));
                Fields.Add(new DictionaryEntry("Divider", Divider));
                Fields.Add(new DictionaryEntry("PostfixLength", PostfixLength.ToString(NumberFormatInfo.InvariantInfo)));
                Fields.Add(new DictionaryEntry("LastDate", LastDate.ToString("s", DateTimeFormatInfo.InvariantInfo)));
                Fields.Add(new DictionaryEntry("LastNumber", LastNumber.ToString(NumberFormatInfo.InvariantInfo)));
                // BuildInsertInto quotes every value, so the numbers and the ISO "s" date are sent
                // as string literals.
                int Result = LocalDB_Execute(LocalDBManager.BuildInsertInto(LocalDBManager.tblCounters, Fields), out Error);
                // An insert that reports no affected row and no error is still treated as a
                // failure.
                if (Result < 1 && Error == "")
                    Error = "Unable to initialize counter";
                if (!String.IsNullOrWhiteSpace(Error))
                {
                    LocalDB_Close(false);
                    return false;
                }
            }
        }

        LastNumber = LastNumber + 1;
        string Value = CurrentYear.ToString(NumberFormatInfo.InvariantInfo);
        string CounterPrefix;
        if (PrefixFormat == 24969217)  /* YY */
            CounterPrefix = Value.Substring(Value.Length - 2, 2);
        else if (PrefixFormat == 24969218)  /* YYYY */
            CounterPrefix = Value;
        else
            CounterPrefix = "";
        CounterPrefix = CounterPrefix + Divider;
        // Width of the zero-padded number: 10 minus the prefix length minus PostfixLength, floored
        // at 0. PostfixLength is a reserved width and is independent of PostfixCharacters.
        // Example: two-digit year plus divider "/" is 3 characters, and PostfixLength 2 leaves 5,
        // so LastNumber 42 with postfix "AB" gives the year digits, "/", 00042 and AB.
        int PostfixFieldLength = 10 - CounterPrefix.Length - PostfixLength;
        if (PostfixFieldLength < 0)
            PostfixFieldLength = 0;
        string CounterNumber = LastNumber.ToString(NumberFormatInfo.InvariantInfo);
        // Numbers longer than the width are not truncated, so the result then exceeds 10
        // characters.
        while (CounterNumber.Length < PostfixFieldLength)
            CounterNumber = "0" + CounterNumber;
        CounterNumber = CounterPrefix + CounterNumber + PostfixCharacters;
        if (this.Update)
        {
            ArrayList Fields = new ArrayList();
            // BuildUpdate does not quote values, so the date is quoted here and the integer is
            // left bare. LastDate is written back unchanged, or as the first day of the year for a
            // row inserted above.
            Fields.Add(new DictionaryEntry("LastDate", "'" + LastDate.ToString("s", DateTimeFormatInfo.InvariantInfo) + "'"));
            Fields.Add(new DictionaryEntry("LastNumber", LastNumber.ToString(NumberFormatInfo.InvariantInfo)));
            int Result = LocalDB_Execute(
                LocalDBManager.BuildUpdate(
                    LocalDBManager.tblCounters,
                    Fields,
                    "[CounterYear]='" + CurrentYear.ToString(NumberFormatInfo.InvariantInfo) + "' AND [CounterType]=1312358433 AND [CounterSubType]='" + LocalDBManager.SqlLiteral(Counter) + "'"),
            out Error);
            // Zero affected rows means the counter row was not found, which counts as a failure
            // with a rollback.
            if (String.IsNullOrWhiteSpace(Error) && Result < 1)
                Error = "Unable to update counter";
            if (!String.IsNullOrWhiteSpace(Error))
            {
                LocalDB_Close(false);
                return false;
            }
        }
        LocalDB_Close(true);
        // Number is assigned only after a successful commit, so it keeps its previous value on any
        // failure.
        this.Number = CounterNumber;
        return true;
    }

}
