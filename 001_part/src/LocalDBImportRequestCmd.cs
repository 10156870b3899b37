/*
 * Records a new speed-up import request as one row in the requests table and reports success
 * through a boolean plus the inherited Error text. Callers fill the public fields first, then call
 * Execute, which works out the filter flags from which range bounds are set, opens the local
 * database, inserts the row and closes it again. Both the request timestamp and the scheduled run
 * time are written as sortable invariant strings.
 */
using System;
using System.Web;
using System.Collections;
using System.Globalization;

public class LocalDBImportRequestCmd : LocalDBBaseCommand
{
    public string Login;
    public string GUID;
    public string Description;
    public string Job;
    public string Flt_FromCategory;
    public string Flt_ToCategory;
    public string Flt_FromUniqueID;
    public string Flt_ToUniqueID;
    public DateTime? RunAtDate = null;

    public bool Execute()
    {
        // A range counts as used if either of its bounds is set, so giving only Flt_ToCategory =
        // "B" still writes Flt_Category "1", Flt_UseDefault "0" and Flt_UniqueID "0"; the default
        // filter is chosen only when all four bounds are null.
        bool useFCRange = ((Flt_FromCategory != null) || (Flt_ToCategory != null));
        bool useUIDRange = ((Flt_FromUniqueID != null) || (Flt_ToUniqueID != null));
        bool useDefaultFltr = !useFCRange && !useUIDRange;

        LocalDB_Open(true);
        DateTime currDate = DateTime.Now;
        int executeCount = LocalDB_Execute(LocalDBManager.BuildInsertInto(LocalDBManager.tblSpeedUPRequests,
                    new ArrayList
                    {
                        new DictionaryEntry("RequestDate", currDate.ToString("s", DateTimeFormatInfo.InvariantInfo)),
                        new DictionaryEntry("RequestGUID", Guid.NewGuid().ToString()),
                        new DictionaryEntry("RunAtDate",
                            (RunAtDate == null ? currDate.ToString("s", DateTimeFormatInfo.InvariantInfo)
                                        : ((DateTime)RunAtDate).ToString("s", DateTimeFormatInfo.InvariantInfo))),
                        new DictionaryEntry("Login", Login),
                        new DictionaryEntry("GUID", GUID),
                        new DictionaryEntry("Description", (Description == null ? "" : Description)),
                        new DictionaryEntry("Job", Job),
                        new DictionaryEntry("Flt_UseDefault", (useDefaultFltr ? "1" : "0")),
                        new DictionaryEntry("Flt_Category", (useFCRange ? "1" : "0")),
                        new DictionaryEntry("Flt_FromCategory", Flt_FromCategory),
                        new DictionaryEntry("Flt_ToCategory", Flt_ToCategory),
                        new DictionaryEntry("Flt_UniqueID", (useUIDRange ? "1" : "0")),
                        new DictionaryEntry("Flt_FromUniqueID", Flt_FromUniqueID),
                        new DictionaryEntry("Flt_ToUniqueID", Flt_ToUniqueID),
                        new DictionaryEntry("Set_UseDefault", "1")
                    }), out Error);
        // Covers an insert that raised no error text but changed no rows, so a silent failure
        // still returns false.
        if (executeCount < 1 && Error == "")
        {
            Error = "Unable to post a new import request";
        }
        // The close call gets whether Error is blank, and the return value uses the same test.
        LocalDB_Close(String.IsNullOrWhiteSpace(Error));

        return String.IsNullOrWhiteSpace(Error);
    }
}
