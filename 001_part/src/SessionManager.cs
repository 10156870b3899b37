/*
 * Moves a document's field values between data sources and the page's field store, one section at
 * a time. LoadDocument reads the section table of the page's current document, fetches each
 * section's rows and stores every defined field per row through SetDocData. SaveDocument walks the
 * same section table, reads the values back with GetDocData and writes each row with a Put keyed
 * by the document code and a 1-based record number. A session flag picks the session source
 * objects and a code built from the login, and carries the auto-number marker through the stored
 * text. The document code is passed by reference through the save, so a code set by section 1
 * reaches later sections, and an optional job request follows a fully successful save.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

/// <summary>
/// Holds only static methods; all state lives in the PageWrapper passed in and in the data sources.
/// </summary>
public class SessionManager
{
    #region [ LOAD ]

    /// <summary>
    /// Load one row of datasource into field wrapper table
    /// </summary>
    private static bool LoadSectionRow(PageWrapper aPage, decimal Section, DataTable fldSection, decimal Row, DataRow rowData)
    {
        // Starts true and, once a bad field sets it false, stays false. No field after the first
        // bad one in this row is stored, though later bad fields are still reported.
        bool _result = true;

        foreach (DataRow rowField in fldSection.Rows)
        {
            // A field definition needs both FieldName and FieldType; FieldType is only checked
            // here and is not otherwise read.
            if (rowField.IsNull("FieldName") || rowField.IsNull("FieldType"))
            {
                aPage.ShowExceptionMessage(aPage.PWName(), "LoadSectionRow", "Invalid field definition for section n." + Section.ToString() + " of document '" + aPage.CurrentDocument + "'");
                _result = false;
            }
            else if (!rowData.Table.Columns.Contains(rowField["FieldName"].ToString()))
            {
                aPage.ShowExceptionMessage(aPage.PWName(), "LoadSectionRow", "Unable to find field '" + rowField["FieldName"].ToString() + "' at row " + Row.ToString() + " for section n." + Section.ToString() + " of document '" + aPage.CurrentDocument + "'");
                _result = false;
            }

            if (_result)
            {
                bool bAutoNum = false;
                bool bSkipped = false;
                object fieldValue = rowData[rowField["FieldName"].ToString()];
                if ("".Equals(fieldValue)) fieldValue = DBNull.Value; // an empty text in the session tables is no value

                if (fieldValue != DBNull.Value)
                {
                    // A leading "§" in a stored value is the auto-number flag. It is stripped here and
                    // added back by a session save, so the field store never sees the marker.
                    bAutoNum = fieldValue.ToString().StartsWith("§");
                    if (bAutoNum)
                    {
                        fieldValue = fieldValue.ToString().Substring(1);
                    }
                }
                else
                {
                    // A null value in a field that has a SkipValue falls back to the
                    // FieldName_SKIP column. A value found there marks the field as
                    // skipped, and the save then writes back to that same _SKIP column.
                    if (!string.IsNullOrWhiteSpace(rowField["SkipValue"].ToString()))
                    {
                        // The _SKIP column is read without a Contains check, so a field with a
                        // SkipValue needs that column in the data source.
                        fieldValue = rowData[rowField["FieldName"].ToString() + "_SKIP"];
                        if (fieldValue != DBNull.Value)
                        {
                            bSkipped = true;
                        }
                        // If the _SKIP column is also DBNull, ToString gives an empty string, so
                        // the auto-number flag stays false and DBNull is stored.
                        bAutoNum = fieldValue.ToString().StartsWith("§");
                        if (bAutoNum)
                        {
                            fieldValue = fieldValue.ToString().Substring(1);
                        }
                    }
                }

                // Row is the slot in the field store, not the source row index; the auto-number
                // and skip flags are stored with the value so a save can restore them.
                aPage.SetDocData(aPage.CurrentDocument.Value, Section, Row, rowField["FieldName"].ToString(), fieldValue, bAutoNum, bSkipped);
            }
        }

        return _result;
    }

    /// <summary>
    /// Load one document section from datasource into field wrapper table
    /// </summary>
    private static bool LoadSection(PageWrapper aPage, bool bSession, decimal Section, bool bMultiSec, string DocCode)
    {
        // A null data source leaves the result true, so a section with nothing to read does not
        // stop the document load.
        bool _result = true;
        bool bNeverLoaded;
        bool bNeverModified;

        DataTable _ds = aPage.GetDocSectionDataSource(bSession, Section, DocCode, "", "", 0, -1, out bNeverLoaded, out bNeverModified);
        if (_ds != null)
        {
            DataTable fldSection = aPage.GetFieldsTable(aPage.CurrentDocument.Value, Section);
            if (fldSection == null)
            {
                aPage.ShowExceptionMessage(aPage.PWName(), "LoadSection", "Unable to read field definition for section n." + Section.ToString() + " of document '" + aPage.CurrentDocument + "'");
                _result = false;
            }
            else if (bMultiSec)
            {
                // _i advances only after a row loads, so a failed row's slot is reused by the next
                // row; the loop still runs on and the result ends as the last row's outcome.
                decimal _i = 0;
                foreach (DataRow _r in _ds.Rows)
                {
                    _result = LoadSectionRow(aPage, Section, fldSection, _i, _r);
                    if (_result)
                    {
                        _i++;
                    }
                }
            }
            else if (_ds.Rows.Count == 1)
            {
                // A single section must return exactly one row; zero or several rows are an error.
                _result = LoadSectionRow(aPage, Section, fldSection, 0, _ds.Rows[0]);
            }
            else
            {
                aPage.ShowExceptionMessage(aPage.PWName(), "LoadSection", "Invalid number of record (" + _ds.Rows.Count.ToString() + ") for section n." + Section.ToString() + " of document '" + aPage.CurrentDocument + "'");
                _result = false;
            }
        }

        return _result;
    }

    /// <summary>
    /// Load the whole document from datasource into field wrapper table
    /// </summary>
    public static bool LoadDocument(PageWrapper aPage, bool bSession, string DocCode)
    {
        bool _result = false;

        // Only DocCode is checked here; the section list comes from the page's current document,
        // and DocCode only selects which rows to read.
        if (string.IsNullOrWhiteSpace(DocCode))
        {
            aPage.ShowExceptionMessage(aPage.PWName(), "LoadDocument", "Invalid document code");
        }
        else
        {
            DataTable _tab_sec = aPage.GetSectionTable(aPage.CurrentDocument.Value);

            if (_tab_sec != null && _tab_sec.Rows.Count > 0)
            {
                _result = true;
                // Sections load in section-table order, and the loop stops at the first section
                // that fails.
                for (int _i = 0; _i < _tab_sec.Rows.Count && _result != false; _i++)
                {
                    decimal Section = (decimal)_tab_sec.Rows[_i]["Position"];
                    // Multiple must hold text; "1" marks a section with many rows.
                    bool bMultiSec = (string)_tab_sec.Rows[_i]["Multiple"] == "1";

                    _result = LoadSection(aPage, bSession, Section, bMultiSec, DocCode);
                }
            }
            else
            {
                aPage.ShowExceptionMessage(aPage.PWName(), "LoadDocument", "Invalid document");
            }
        }

        return _result;
    }
    #endregion

    #region [ SAVE ]

    /// <summary>
    /// Save one row to datasource from field wrapper table
    /// </summary>
    private static bool SaveSectionRow(PageWrapper aPage, bool bSession, ref string DocCode, decimal Section, string SectionSource, DataTable fldSection, decimal Row)
    {
        bool _result = true;

        // One command per row: its Fields collect every field value, and its Keys identify the row
        // to put.
        LocalDBDataCmd cmdRow = new LocalDBDataCmd();
        if (bSession)
        {
            // The section's SecDataSource picks the object name, with a separate session object
            // for session saves.
            cmdRow.DBObjName = "UP_IbyQ_SRC_SESS_" + SectionSource;
        }
        else
        {
            cmdRow.DBObjName = "UP_IbyQ_SRC_" + SectionSource;
        }
        cmdRow.DBObjType = "Source";

        for (int _i = 0; _i < fldSection.Rows.Count; _i++)
        {
            string fieldName = fldSection.Rows[_i]["FieldName"].ToString();

            bool bAutoNum, bSkipped;
            string fieldValue = (string)aPage.GetDocData(
                aPage.CurrentDocument.Value,
                Section,
                Row,
                fieldName,
                out bAutoNum,
                out bSkipped,
                true);

            // A permanent save of an auto-numbered value with AutoNum draws a fresh number, but only when
            // AutoNumOnSave is "1". A session save never draws one.
            if (!bSession && bAutoNum != false && fldSection.Rows[_i]["AutoNum"].ToString() != "")
            {
                if ((string)fldSection.Rows[_i]["AutoNumOnSave"] == "1")
                {
                    fieldValue = aPage.GetNextNumber(fldSection.Rows[_i]["AutoNum"].ToString());
                }
            }
            else if (bSession)
            {
                if (bAutoNum)
                {
                    fieldValue = "§" + fieldValue;
                }
            }

            if (!bSession)
            {
                // In a permanent save, a key field of section 1 supplies the document code when
                // none is set yet; because DocCode is by reference, the caller and later sections
                // see it.
                if (Section == 1 && (string)fldSection.Rows[_i]["IsKEY"] == "1" && DocCode == "")
                {
                    DocCode = fieldValue;
                }
            }

            if (cmdRow.Fields == null)
            {
                cmdRow.Fields = new System.Collections.Specialized.OrderedDictionary();
            }

            // A skipped field writes to FieldName_SKIP, the same column the load read it from;
            // OrderedDictionary.Add throws if a name repeats.
            if (bSkipped)
            {
                cmdRow.Fields.Add(fieldName + "_SKIP", fieldValue);
            }
            else
            {
                cmdRow.Fields.Add(fieldName, fieldValue);
            }
        }

        // If there is still no code after the fields, section 1 gets a new GUID string as its
        // code; any other section cannot make one and fails before any write.
        if (DocCode == "")
        {
            if (Section == 1)
            {
                DocCode = Guid.NewGuid().ToString();
            }
            else
            {
                aPage.ShowExceptionMessage(aPage.PWName(), "SaveSectionRow", "Missing 'CODE' key field");
                _result = false;
            }
        }

        if (_result)
        {
            cmdRow.Keys = new System.Collections.Specialized.OrderedDictionary();
            cmdRow.Keys.Add("ImportGUID", DocCode);
            // RecordNumber is 1-based: field-store row 0 is written as "1", and row 2 as "3".
            if (Row >= 0)
            {
                cmdRow.Keys.Add("RecordNumber", (++Row).ToString());
            }
            if (bSession)
            {
                cmdRow.Keys.Add("MasD", new string('X', 50));
            }
            // The result is Put's outcome, and the command's Error text is passed to the page
            // either way.
            _result = cmdRow.Put();
            aPage.ShowExceptionMessage(aPage.PWName(), "SaveSectionRow", cmdRow.Error);
        }

        return _result;
    }

    /// <summary>
    /// Save one document section
    /// </summary>
    private static bool SaveSection(PageWrapper aPage, bool bSession, ref string DocCode, decimal Section, bool bMultiSec, string SectionSource, decimal? OnlyRow = null)
    {
        bool _result = false;

        DataTable fldSection = aPage.GetFieldsTable(aPage.CurrentDocument.Value, Section);
        if (fldSection == null)
        {
            aPage.ShowExceptionMessage(aPage.PWName(), "SaveSection", "Unable to read field definition for section n." + Section.ToString() + " of document '" + aPage.CurrentDocument + "'");
            _result = false;
        }
        else if (bMultiSec)
        {
            // A multi-row section needs a code already set, either the session code or one set by
            // an earlier section 1.
            if (DocCode == "")
            {
                aPage.ShowExceptionMessage(aPage.PWName(), "SaveSection", "Missing 'CODE' field saving secition n." + Section.ToString() + " of document '" + aPage.CurrentDocument + "'");
                _result = false;
            }
            else
            {
                // _rows is the field store's row count for this section; rows 0 to _rows-1 are
                // saved in order, stopping at the first failure.
                decimal _rows = aPage.GetDatasCount(aPage.CurrentDocument.Value, Section);
                _result = true;
                for (decimal _i = 0; _i < _rows && _result != false; _i++)
                {
                    // When OnlyRow is set, only that one row is written.
                    if (OnlyRow.HasValue&&_i!=OnlyRow)
                    {
                        continue;
                    }
                    _result = SaveSectionRow(aPage, bSession, ref DocCode, Section, SectionSource, fldSection, _i);
                }

                // After a full save, stored rows numbered above _rows are deleted: with 5 rows
                // stored and 3 now in the store, records 4 and 5 are removed. A single-row save
                // skips this step, so the other rows stay.
                if (_result&&!OnlyRow.HasValue)
                {
                    // cancello righe altre
                    LocalDBDataCmd cmdCanc = new LocalDBDataCmd();
                    if (bSession)
                    {
                        cmdCanc.DBObjName = "UP_IbyQ_SRC_SESS_" + SectionSource;
                    }
                    else
                    {
                        cmdCanc.DBObjName = "UP_IbyQ_SRC_" + SectionSource;
                    }
                    cmdCanc.DBObjType = "Source";
                    cmdCanc.Keys = new OrderedDictionary();
                    cmdCanc.Keys.Add("ImportGUID", DocCode);
                    cmdCanc.Where = "[RecordNumber]>" + _rows.ToString();
                    _result = cmdCanc.Delete();
                    aPage.ShowExceptionMessage(aPage.PWName(), "SaveSection", cmdCanc.Error);
                }
            }
        }
        else
        {
            // A single-row section is always saved as row 0 (record "1"), and OnlyRow does not
            // apply to it.
            _result = SaveSectionRow(aPage, bSession, ref DocCode, Section, SectionSource, fldSection, 0);
        }

        return _result;
    }

    /// <summary>
    /// Save the whole document 
    /// </summary>
    public static bool SaveDocument(PageWrapper aPage, string RunJob, bool bSession = false, decimal? OnlySection = null, decimal? OnlyRow = null)
    {
        bool _result = false;

        DataTable _tab_sec = aPage.GetSectionTable(aPage.CurrentDocument.Value);

        if (_tab_sec != null && _tab_sec.Rows.Count >= 1)
        {
            // An empty code in a permanent save lets section 1's key field or a new GUID set it.
            string DocCode = "";
            if (bSession)
            {
                // The session code joins the login with WOXSDocument in the "s" sortable format,
                // so it is set before any section is saved.
                DocCode = "WXS_" + aPage.WOXSLogin + "_" + aPage.WOXSDocument.Value.ToString("s");
            }

            _result = true;
            for (int _i = 0; _i < _tab_sec.Rows.Count && _result != false; _i++)
            {
                decimal Section = (decimal)_tab_sec.Rows[_i]["Position"];
                // OnlySection skips all other sections; if none matches, nothing is saved and the
                // result stays true.
                if (OnlySection.HasValue&&Section!= OnlySection.Value)
                {
                    continue;
                }
                bool bMultiSec = (string)_tab_sec.Rows[_i]["Multiple"] == "1";
                string SectionSource = _tab_sec.Rows[_i]["SecDataSource"].ToString();

                _result = SaveSection(aPage, bSession, ref DocCode, Section, bMultiSec, SectionSource,OnlyRow);
            }

            // The job request is sent only after every processed section saved, and it uses the
            // final DocCode.
            if (_result && !string.IsNullOrWhiteSpace(RunJob))
            {
                LocalDBImportRequestCmd rnJobCmd = new LocalDBImportRequestCmd();
                rnJobCmd.Login = aPage.WOXSLogin;
                rnJobCmd.GUID = aPage.WOXSGUID;
                rnJobCmd.Job = RunJob;
                rnJobCmd.Description = "WOXS run job '" + RunJob + "' from document '" + aPage.CurrentDocument + "', code '" + DocCode + "'";
                rnJobCmd.Flt_FromCategory = "WOXS";
                rnJobCmd.Flt_ToCategory = "WOXS";
                rnJobCmd.Flt_FromUniqueID = "WX_" + aPage.CurrentDocument + "_" + DocCode;
                rnJobCmd.Flt_ToUniqueID = "WX_" + aPage.CurrentDocument + "_" + DocCode + "~~~~~~~~~~";
                rnJobCmd.Execute();
                aPage.ShowExceptionMessage(aPage.PWName(), "SaveDocument.RunJob", rnJobCmd.Error);
            }
        }
        else
        {
            aPage.ShowExceptionMessage(aPage.PWName(), "SaveDocument", "Invalid document");
        }

        return _result;
    }

    #endregion
}
