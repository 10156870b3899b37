/*
 * Base page logic for a document-entry web application. It writes navigation state (document,
 * section, field and temporary values) into query strings for the SubMenu, DocSection, Radar,
 * BarCode and Message pages and reads it back; all other state lives in Session. Document,
 * section, field and decode-view definitions are loaded through LocalDBDataCmd and cached in
 * Session lists, and the values a user enters are kept in one DataTable per document and section,
 * written by SetDocData and read by GetDocData. ParseDecodeParameters expands {…} tags in decode
 * filters from those values, from session data and from scanned barcodes, which AddBarCode parses
 * into a per-row info table. Errors are stored in Session and shown through ShowExceptionMessage,
 * which redirects to the Message page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Pages derive from this abstract class. GetSectionRow and DataSectionBind are virtual hooks they
/// may override. The Session-backed properties below are shared by every derived page in the same
/// user session.
/// </summary>
public abstract class PageWrapper : System.Web.UI.Page
{
    public string PWName()
    {
        // Uses the runtime type, so a derived page reports its own class name. Every error report
        // in this class passes it as the first argument of ShowExceptionMessage.
        return GetType().Name;
    }

    // Standard navigation function
    public enum Pages
    {
        /// <summary>
        /// Redirect turns each member into the .aspx page of the same name under the application
        /// root. A value outside these falls back to Default.aspx.
        /// </summary>
        SubMenu,
        DocSection,
        Radar,
        BarCode,
        Message
    }

    // Manage page with Master Page action
    public enum mpActions
    {
        /// <summary>
        /// Values are stored in Session through mpAction for the master page to act on. Within this
        /// class, Redirect sets ConfirmSessionDocument when asked for a section past the last one,
        /// and ShowExceptionMessage sets Exception.
        /// </summary>
        AbortSessionDocument,
        ConfirmSessionDocument,
        OpenSessionDocument,
        OpenDocument,
        DeleteSessionDocument,
        DeleteDocument,
        DeleteSessionRow, // rimozione temporanea di una riga dalla sessione
        Exception         // visualizza un messaggio di errore senza scrivere log
    }

    protected void SetViewPort(PlaceHolder ph)
    {
        // The theme name is compared exactly, so only a theme called Mobile gets the tag. Any
        // other theme, or none, leaves the placeholder unchanged.
        if (Theme == "Mobile")
        {
            HtmlMeta ViewPort = new HtmlMeta();
            ViewPort.Name = "viewport";
            // The content asks mobile browsers to lay the page out at device width with no initial
            // zoom.
            ViewPort.Content = "width=device-width, height=device-height, initial-scale=1";
            ph.Controls.Add(ViewPort);
        }
    }

    /// <summary>
    /// Renders the complete page into a string first, then shrinks the markup with
    /// regular-expression passes. The client therefore receives the compacted HTML instead of the
    /// whitespace produced by the control tree.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        // The temporary writer wraps a StringWriter that base.Render fills. The using block
        // disposes it once the text has been written to the real writer.
        using (HtmlTextWriter htmlwriter = new HtmlTextWriter(new StringWriter()))
        {
            base.Render(htmlwriter);
            string html = htmlwriter.InnerWriter.ToString();
            html = Regex.Replace(html, "(?<=[^])\\t{2,}|(?<=[>])\\s{2,}(?=[<])|(?<=[>])\\s{2,11}(?=[<])|(?<=[\\n])\\s{2,}", string.Empty); // keeps the newline ending a //<![CDATA[ line
            // Keeps only the captured punctuation or newline. It drops one optional space or
            // control whitespace before it and one control whitespace (not a plain space) after
            // it, so 'x ;\r\n' becomes 'x;\n'.
            html = Regex.Replace(html, @"[ \f\r\t\v]?([\n\xFE\xFF/{}[\];,<>*%&|^!~?:=])[\f\r\t\v]?", "$1");
            // Joins a semicolon with the next line once the previous pass has reduced '\r\n' to
            // '\n'; 'x=1;\r\ny=2;' ends up as 'x=1;y=2;'.
            html = html.Replace(";\n", ";");
            // Trim removes whitespace left at the very start and end of the document before it is
            // sent.
            writer.Write(html.Trim());
        }
    }

    // ---------------------------------------
    //   REDIRECT AND PARAMETERS MANAGEMENT
    // ---------------------------------------
    // Set of functions for parameters management for page redirect

    // - Get current defined parameters from URL input ---------
    public decimal? CurrentDocument
    {
        // Reads Doc with invariant number rules, so '12.5' parses the same under any server
        // culture. NumberStyles.Number also accepts a sign and thousands separators, so '1,000'
        // reads as 1000. An absent or unparsable value gives null rather than an exception.
        get
        {
            if (Request.QueryString["Doc"] != null)
            {
                string strDoc = Request.QueryString["Doc"];
                decimal decDoc;
                if (decimal.TryParse(strDoc, System.Globalization.NumberStyles.Number, NumberFormatInfo.InvariantInfo, out decDoc))
                    return decDoc;
                else
                    return null;
            }
            else
                return null;
        }
    }
    public decimal? CurrentSection
    {
        // Sec may carry decorations written by SetDocParams: enclosing braces for a multi-row
        // section, then a trailing '§' and then '#'. They are removed in the reverse order
        // (braces, '#', '§'), so '{3§#}' becomes '3§#', then '3§', then 3.
        get
        {
            if (Request.QueryString["Sec"] != null)
            {
                string strSec = Request.QueryString["Sec"];
                // The braces are removed only when both are present, so an unbalanced '{3' fails
                // to parse and yields null.
                if (strSec.StartsWith("{") && strSec.EndsWith("}"))
                    strSec = strSec.Substring(1, strSec.Length - 2);
                if (strSec.EndsWith("#")) // Section can be skipped if empty
                    strSec = strSec.Substring(0, strSec.Length - 1);
                if (strSec.EndsWith("§")) // Reentry by Section not allowed
                    strSec = strSec.Substring(0, strSec.Length - 1);

                decimal decSec;
                if (decimal.TryParse(strSec, System.Globalization.NumberStyles.Number, NumberFormatInfo.InvariantInfo, out decSec))
                    return decSec;
                else
                    return null;
            }
            else
                return null;
        }
    }
    public bool CurrentSectionMultiRow
    {
        // True only when the raw Sec value starts with '{' and ends with '}'. SetDocParams writes
        // this form for sections whose Multiple flag is '1'.
        get
        {
            if (Request.QueryString["Sec"] != null)
            {
                string strSec = Request.QueryString["Sec"];
                return (strSec.StartsWith("{") && strSec.EndsWith("}"));
            }
            else
                return false;
        }
    }
    public bool CurrentSectionAutoEnd
    {
        // Braces and a trailing '#' are removed before the test because '§' is written before '#'.
        // '{3§#}' and '3§' give true; '3#' gives false.
        get
        {
            if (Request.QueryString["Sec"] != null)
            {
                string strSec = Request.QueryString["Sec"];
                if (strSec.StartsWith("{") && strSec.EndsWith("}"))
                    strSec = strSec.Substring(1, strSec.Length - 2);
                if (strSec.EndsWith("#")) // Section can be skipped if empty
                    strSec = strSec.Substring(0, strSec.Length - 1);
                return (strSec.EndsWith("§"));
            }
            else
                return false;
        }
    }
    public bool CurrentSectionAllowEmpty
    {
        // Only the braces are removed before the test, since '#' is the last decoration inside
        // them. Both '{3§#}' and '3#' give true.
        get
        {
            if (Request.QueryString["Sec"] != null)
            {
                string strSec = Request.QueryString["Sec"];
                if (strSec.StartsWith("{") && strSec.EndsWith("}"))
                    strSec = strSec.Substring(1, strSec.Length - 2);
                return (strSec.EndsWith("#"));
            }
            else
                return false;
        }
    }

    public string CurrentField
    {
        // SetRadarParams writes Field inside double quotes, with optional braces (unfiltered) and
        // a trailing '§' (auto-confirm) inside them. Quotes, braces and '§' are removed in that
        // order, so '"{CODE§}"' becomes '{CODE§}', then 'CODE§', then 'CODE'. An absent key gives
        // null.
        get
        {
            if (Request.QueryString["Field"] != null)
            {
                string strField = Request.QueryString["Field"];
                if (strField.StartsWith("\"") && strField.EndsWith("\""))
                    strField = strField.Substring(1, strField.Length - 2);

                if (strField.StartsWith("{") && strField.EndsWith("}"))
                    strField = strField.Substring(1, strField.Length - 2);
                if (strField.EndsWith("§")) // Reentry by Field not allowed
                    strField = strField.Substring(0, strField.Length - 1);

                return strField;
            }
            else
                return null;
        }
    }
    public bool CurrentFieldAutoConfirm
    {
        // Repeats CurrentField's unwrapping but stops before the '§' is removed, so its presence
        // can be tested; '"{CODE§}"' gives true.
        get
        {
            if (Request.QueryString["Field"] != null)
            {
                string strField = Request.QueryString["Field"];
                if (strField.StartsWith("\"") && strField.EndsWith("\""))
                    strField = strField.Substring(1, strField.Length - 2);

                if (strField.StartsWith("{") && strField.EndsWith("}"))
                    strField = strField.Substring(1, strField.Length - 2);
                return (strField.EndsWith("§"));
            }
            else
                return false;
        }
    }
    public bool CurrentFieldUnfiltered
    {
        // Only the quotes are removed before the test for braces; '"{CODE}"' and '"{CODE§}"' both
        // give true.
        get
        {
            if (Request.QueryString["Field"] != null)
            {
                string strField = Request.QueryString["Field"];
                if (strField.StartsWith("\"") && strField.EndsWith("\""))
                    strField = strField.Substring(1, strField.Length - 2);
                return (strField.StartsWith("{") && strField.EndsWith("}"));
            }
            else
                return false;
        }
    }
    public decimal? DecimalTempParameter
    {
        // SetTempParams writes TempDec between double quotes, so they are stripped before the
        // invariant parse. '"2.5"' gives 2.5; a missing or non-numeric value gives null.
        get
        {
            if (Request.QueryString["TempDec"] != null)
            {
                string strValue = Request.QueryString["TempDec"];
                if (strValue.StartsWith("\"") && strValue.EndsWith("\""))
                    strValue = strValue.Substring(1, strValue.Length - 2);
                decimal decValue;
                if (decimal.TryParse(strValue, System.Globalization.NumberStyles.Number, NumberFormatInfo.InvariantInfo, out decValue))
                    return decValue;
                else
                    return null;
            }
            else
                return null;
        }
    }
    public bool BooleanTempParameter
    {
        // The key's presence alone makes this true; the value SetTempParams writes is not
        // examined.
        get
        {
            return (Request.QueryString["TempBool"] != null);
        }
    }
    public string StringTempParameter
    {
        // Returns the TempStr text with a surrounding pair of double quotes removed, or null when
        // the key is absent. A value quoted on only one side is returned as is.
        get
        {
            if (Request.QueryString["TempStr"] != null)
            {
                string strValue = Request.QueryString["TempStr"];
                if (strValue.StartsWith("\"") && strValue.EndsWith("\""))
                    strValue = strValue.Substring(1, strValue.Length - 2);
                return strValue;
            }
            else
                return null;
        }
    }

    // - Set parameters for Document parameter --------------
    private void SetDocParam(ref string Params, decimal? SetCurrentDocument)
    {
        // Opens the parameter string. An explicit document wins; otherwise the Doc of the current
        // request is carried over; with neither, Params is left as it was. The later helpers test
        // Params against '' to choose '?' or '&', so this must run first.
        if (SetCurrentDocument != null) 
            Params = "?Doc=" + SetCurrentDocument.Value.ToString(NumberFormatInfo.InvariantInfo);
        else 
            if (CurrentDocument != null) 
                Params = "?Doc=" + CurrentDocument.Value.ToString(NumberFormatInfo.InvariantInfo);
    }

    // - Set parameters for Document and Section parameters -
    private void SetDocParams(ref string Params, decimal? SettedCurrentDocument, decimal? SetCurrentSection)
    {
        if (SetCurrentSection != null)
        {
            // Params is empty only when nothing has been written yet, so the first parameter gets
            // '?' and every later one gets '&'.
            if (Params != "") Params += "&"; else Params = "?";

            DataView dv = null;
            // The explicit document is preferred for the lookup. With no document at all, dv stays
            // null and the section number is written without decorations.
            if (SettedCurrentDocument != null)
                dv = GetSectionView(SettedCurrentDocument.Value, SetCurrentSection.Value);
            else if (CurrentDocument != null)
                dv = GetSectionView(CurrentDocument.Value, SetCurrentSection.Value);

            string strSecSintax = "";
            string strPostfix = "";
            
            // Decorations are rebuilt from the section definition only when exactly one row sits
            // at that position; zero or several matches leave the bare number. The flag columns
            // are cast to string, so they must hold text such as '1'.
            if (dv != null && dv.Count == 1)
            {
                if ((string)dv[0]["AutoEnd"] == "1") strPostfix += "§"; // Reentry by Section not allowed
                if ((string)dv[0]["AllowEmpty"] == "1") strPostfix += "#"; // Section can be skipped if empty
                if ((string)dv[0]["Multiple"] == "1")
                {
                    strSecSintax = "{" + strSecSintax; // AddRow allowed
                    strPostfix += "}";
                }
            }
            // Section 3 with AutoEnd, AllowEmpty and Multiple set gives 'Sec={3§#}', which
            // CurrentSection and the three flag properties decode back. With only AllowEmpty set,
            // it gives 'Sec=3#'.
            Params += "Sec=" + strSecSintax + SetCurrentSection.Value.ToString(NumberFormatInfo.InvariantInfo) + strPostfix;
        }
        else if (CurrentSection != null)
        {
            // Without an explicit section, the current one is carried forward. Its decorations are
            // rebuilt from the request flags in the same order, so they survive the redirect.
            if (Params != "") Params += "&"; else Params = "?";
            string strSecSintax = "";
            string strPostfix = "";
            if (CurrentSectionAutoEnd) strPostfix += "§";
            if (CurrentSectionAllowEmpty) strPostfix += "#";
            if (CurrentSectionMultiRow)
            {
                strSecSintax = "{" + strSecSintax;
                strPostfix += "}";
            }
            Params += "Sec=" + strSecSintax + CurrentSection.Value.ToString(NumberFormatInfo.InvariantInfo) + strPostfix;
        }
    }

    // - Set parameters for Document, Section and Field parameters -
    private void SetRadarParams(ref string Params, decimal? SettedCurrentDocument, decimal? SettedCurrentSection, string SetCurrentField)
    {
        // A null field keeps the current one (handled below). An empty string drops the Field
        // parameter altogether, since neither branch writes anything for it.
        if (SetCurrentField != null)
        {
            if (SetCurrentField != string.Empty)
            { 
                if (Params != "") Params += "&"; else Params = "?";

                DataView dv = null;
                // The field definition is looked up only when both a document and a section are
                // known. Each is taken from the explicit argument if given, otherwise from the
                // request.
                if ((SettedCurrentDocument != null || CurrentDocument != null) && (SettedCurrentSection != null || CurrentSection != null))
                    dv = GetFieldsView(SettedCurrentDocument == null ? CurrentDocument.Value : SettedCurrentDocument.Value,
                                       SettedCurrentSection == null ? CurrentSection.Value : SettedCurrentSection.Value, 
                                       SetCurrentField);

                string strFldSintax = "";
                string strPostfix = "";

                // Unlike the section lookup, the first matching row is used whenever at least one
                // field has that name.
                if (dv != null && (dv.Count > 0))
                {
                    if ((string)dv[0]["DecVWAutoConfirm"] == "1") strPostfix += "§";
                    if ((string)dv[0]["DecVWUnfiltered"] == "1")
                    {
                        strFldSintax = "{" + strFldSintax;
                        strPostfix += "}";
                    }
                }
                // Field CODE with both flags set gives 'Field="{CODE§}"'. The quotes are what
                // CurrentField and its sibling properties strip first.
                Params += "Field=\"" + strFldSintax + SetCurrentField + strPostfix + "\"";
            }
        }
        else if (CurrentField != null)
        {
            // Carries the current field forward, re-creating its '§' and brace decorations from
            // the request.
            if (Params != "") Params += "&";  else Params = "?";
            string strFldSintax = "";
            string strPostfix = "";
            if (CurrentFieldAutoConfirm) strPostfix += "§";
            if (CurrentFieldUnfiltered)
            {
                strFldSintax = "{" + strFldSintax;
                strPostfix += "}";
            }
            Params += "Field=\"" + strFldSintax + CurrentField + strPostfix + "\"";
        }
    }

    // - Set temporary parameters ----------------------------
    public void SetTempParams(ref string Params, decimal? SetDecimalTempParameter, bool SetBooleanTempParameter, string SetStringTempParameter)
    {
        // Appends each temporary value that is set, in the order TempDec, TempBool, TempStr. After
        // '?Doc=1', the values 2.5, true and X give
        // '?Doc=1&TempDec="2.5"&TempBool="1"&TempStr="X"'. With an empty Params, the first one
        // opens with '?'.
        if (SetDecimalTempParameter != null)
        {
            if (Params != "") Params += "&"; else Params = "?";
            Params += "TempDec=\"" + SetDecimalTempParameter.Value.ToString(NumberFormatInfo.InvariantInfo) + "\"";
        }
        if (SetBooleanTempParameter)
        {
            if (Params != "") Params += "&"; else Params = "?";
            Params += "TempBool=\"1\"";
        }
        if (SetStringTempParameter != null)
        {
            if (Params != "") Params += "&"; else Params = "?";
            Params += "TempStr=\"" + SetStringTempParameter + "\"";
        }
    }

    // - Special function for Section check at redirect ----
    public void Redirect(Pages aPage,
                         decimal? SetCurrentDocument = null,
                         decimal? SetCurrentSection = null,
                         string SetCurrentField = null,
                         decimal? SetDecimalTempParameter = null,
                         bool SetBooleanTempParameter = false,
                         string SetStringTempParameter = null)
    {
        // Doc, Sec and Field arguments left null fall back to the current request through the
        // helpers. Temporary values are written only when passed.
        string strPageName = null;
        string strParams = "";
        // Doc is written first so the later helpers append with '&' whenever a document is known.
        SetDocParam(ref strParams, SetCurrentDocument);

        // - Before redirect to a specified section, check if section is a valid current section -
        if (aPage == Pages.DocSection && SetCurrentSection != null && (SetCurrentDocument != null || CurrentDocument != null))
        {
            // Only DocSection redirects that name a section, with a known document, are checked
            // against the number of sections the document defines.
            decimal decDocument;
            if (SetCurrentDocument == null)
                decDocument = CurrentDocument.Value;
            else decDocument = SetCurrentDocument.Value;

            decimal decSection = SetCurrentSection.Value;
            // The requested position is compared with the count of section rows, so with 4
            // sections a request for section 5 counts as past the end.
            decimal decTotalSections = GetSectionsCount(decDocument);
            if (decSection > decTotalSections)                // > Set section page overloaded : call message page.
            {
                // Past the end, the previous (last) section is taken, and the Message page
                // receives that section's last zero-based row index as TempDec. The master page is
                // also asked to confirm the session document. For 4 sections and 3 rows in section
                // 4, TempDec is "2".
                SetCurrentSection = SetCurrentSection - 1;
                decimal? decDataCount;
                if (SetCurrentDocument == null) decDataCount = GetDatasCount(CurrentDocument.Value, SetCurrentSection.Value);
                else decDataCount = GetDatasCount(SetCurrentDocument.Value, SetCurrentSection.Value);
                // A row count of zero leaves TempDec out, so an empty last section sends no row
                // index.
                if (decDataCount > 0 && decDataCount != null) decDataCount = decDataCount - 1;
                else decDataCount = null;
                mpAction = mpActions.ConfirmSessionDocument;
                // The nested call leaves the page through Response.Redirect, whose one-argument
                // form ends the response in ASP.NET, so the switch below is not reached on this
                // path.
                Redirect(Pages.Message, null, null, null, decDataCount);
            }
        }

        // SubMenu gets only Doc and temporary values. DocSection and Message add Sec. Radar and
        // BarCode add both Sec and Field.
        switch (aPage)
        {
            case Pages.SubMenu:
                SetTempParams(ref strParams, SetDecimalTempParameter, SetBooleanTempParameter, SetStringTempParameter);
                strPageName = "~/SubMenu.aspx" + strParams;
                break;
            case Pages.DocSection:
                SetDocParams(ref strParams, SetCurrentDocument, SetCurrentSection);
                SetTempParams(ref strParams, SetDecimalTempParameter, SetBooleanTempParameter, SetStringTempParameter);
                strPageName = "~/DocSection.aspx" + strParams;
                break;
            case Pages.Radar:
                SetDocParams(ref strParams, SetCurrentDocument, SetCurrentSection);
                SetRadarParams(ref strParams, SetCurrentDocument, SetCurrentSection, SetCurrentField);
                SetTempParams(ref strParams, SetDecimalTempParameter, SetBooleanTempParameter, SetStringTempParameter);
                strPageName = "~/Radar.aspx" + strParams;
                break;
            case Pages.BarCode:
                SetDocParams(ref strParams, SetCurrentDocument, SetCurrentSection);
                SetRadarParams(ref strParams, SetCurrentDocument, SetCurrentSection, SetCurrentField);
                SetTempParams(ref strParams, SetDecimalTempParameter, SetBooleanTempParameter, SetStringTempParameter);
                strPageName = "~/BarCode.aspx" + strParams;
                break;
            case Pages.Message:
                SetDocParams(ref strParams, SetCurrentDocument, SetCurrentSection);
                SetTempParams(ref strParams, SetDecimalTempParameter, SetBooleanTempParameter, SetStringTempParameter);
                strPageName = "~/Message.aspx" + strParams;
                SetTempParams(ref strParams, SetDecimalTempParameter, SetBooleanTempParameter, SetStringTempParameter);
                break;
            default:
                // Return to menu if something abnormal happens
                break;
        }
        // A case that produced no page name falls back to the default page.
        if (!string.IsNullOrWhiteSpace(strPageName))
            Response.Redirect(strPageName.Replace("#", "%23").Replace(":", "%3A")); // '#' is data, not a fragment; a ':' makes Mono skip resolving "~/"
        else
            Response.Redirect("~/Default.aspx");
    }

    // -- FORCE FOCUS TO SPECIFIC CONTROL ----------------------------------

    public string ForceFocusControl
    {
        // Kept in Session so the focus request survives the redirect to the next page.
        get { return (string)Session["ForceFocusControl"]; }
        // Every assignment, null included, sets ForceFocusManageOpen back to true.
        set
        {
            Session["ForceFocusControl"] = value;
            ForceFocusManageOpen = true;
        }
    }
    public bool ForceFocusManageOpen
    {
        // Reads as true until something stores false, matching the value the ForceFocusControl
        // setter writes.
        get
        {
            if (Session["ForceFocusManageOpen"] == null)
                return true;
            else
                return (bool)Session["ForceFocusManageOpen"];
        }
        set { Session["ForceFocusManageOpen"] = value; }
    }

    // -- Fuñction for manage page on master page --------------------------

    public mpActions? mpAction
    {
        // Stored as a boxed enum or null; null means no action is pending for the master page.
        get { return (mpActions?)Session["mpAction"]; }
        set { Session["mpAction"] = value; }
    }

    // -- User and current document session parameters --------------------

    public string WOXSLogin
    {
        get { return (string)Session["WOXSLogin"]; }
        set { Session["WOXSLogin"] = value; }
    }
    public string WOXSGUID
    {
        get { return (string)Session["WOXSGUID"]; }
        set { Session["WOXSGUID"] = value; }
    }
    public DateTime? WOXSDocument
    {
        // Its value, formatted with the invariant 's' pattern, completes that session key.
        // SetDocData, GetDocData and DeleteDocument read .Value when they build the key, so it
        // must be set then; ParseDecodeParameters substitutes an empty text when it is null.
        get { return (DateTime?)Session["WOXSDocument"]; }
        set { Session["WOXSDocument"] = value; }
    }

    // -- Documents list, on UP_WOXS -----------------------------------------

    private DataTable dtMenu
    {
        // Only an object that is exactly a DataTable counts as cached. Anything else reads as
        // null, which makes GetMenuTable load again.
        get
        {
            if ((Session["dtMenu"] != null) && (Session["dtMenu"].GetType() == typeof(DataTable)))
                return (DataTable)Session["dtMenu"];
            else
                return null;
        }
        set { Session["dtMenu"] = value; }
    }
    public DataTable GetMenuTable()
    {
        // Loads UP_WOXS once per session as long as the load succeeds: the shared rows with an
        // empty Login plus the rows of the current login, sorted by DocNumber.
        if (dtMenu != null) return dtMenu;
        else
        {
            LocalDBDataCmd Command = new LocalDBDataCmd();
            Command.DBObjName = "UP_WOXS";
            Command.DBObjType = "Table";
            // SqlEscape keeps a quote in the login inside the literal. A null login turns into
            // nothing in the concatenation, so only the shared rows with an empty Login match.
            Command.Where = "[Login]='' OR [Login]='" + SqlEscape(WOXSLogin) + "'";
            Command.Sort = "[DocNumber]";
            if (Command.Get(null))
            {
                // Later calls return this cached table without querying again.
                dtMenu = Command.Values;
                return Command.Values;
            }
            else
            {
                 // A failed load is reported and not cached, so the next call tries again.
                 ShowExceptionMessage(PWName(), "GetMenuDataTable", Command.Error);
                return null;
            }
        }
    }

    public DataView GetMenuView(decimal Document)
    {
        DataTable Table = GetMenuTable();
        if (Table != null)
        {
            // The filter is set on the table's shared DefaultView, so it replaces any earlier
            // filter and affects every holder of that view. The same applies to the other Get…View
            // methods in this class.
            Table.DefaultView.RowFilter = "[DocNumber]=" + Document.ToString(NumberFormatInfo.InvariantInfo);
            return Table.DefaultView;
        }
        else
            return null;
    }

    // -- Document deletion from current session -----------------------------
    public bool DeleteDocument(string CodeValue, bool bSession)
    {
        // For each section of the current document, deletes the rows whose ImportGUID equals
        // CodeValue from that section's data source (the session copy when bSession is set).
        // Returns true only when every delete succeeded, and false when there is no current
        // document or no section.
        if (CurrentDocument != null)
        {
            DataTable Sections = GetSectionTable(CurrentDocument.Value);
            if (Sections != null && Sections.Rows.Count >= 1)
            {
                // For a session delete without a code, the user's own session key is used and the
                // entered data is dropped from Session, so the next GetDataTable builds empty
                // tables.
                if (bSession && string.IsNullOrWhiteSpace(CodeValue))
                {
                    CodeValue = "WXS_" + WOXSLogin + "_" + WOXSDocument.Value.ToString("s", DateTimeFormatInfo.InvariantInfo);
                    Session.Remove("alSectionData");
                }
                bool Result = true;
                for (int index = 0; index < Sections.Rows.Count; index++)
                {
                    LocalDBDataCmd Command = new LocalDBDataCmd();
                    
                    // The object name joins a fixed prefix with the section's SecDataSource,
                    // selecting either the session source or the permanent one.
                    if (bSession) 
                        Command.DBObjName = "UP_IbyQ_SRC_SESS_" + Sections.Rows[index]["SecDataSource"].ToString();
                    else
                        Command.DBObjName = "UP_IbyQ_SRC_" + Sections.Rows[index]["SecDataSource"].ToString();
                    
                    Command.DBObjType = "Source";
                    Command.Keys = new System.Collections.Specialized.OrderedDictionary();
                    Command.Keys.Add("ImportGUID", CodeValue);
                    // A failed delete marks the result false, but the loop continues with the
                    // remaining sections.
                    if (!Command.Delete()) Result = false;
                    // ShowExceptionMessage acts only when Command.Error holds text, so this leaves
                    // the page only after a reported error.
                    ShowExceptionMessage(PWName(), "DeleteDocument", Command.Error);
                }
                return Result;
            }
            else
                ShowExceptionMessage(PWName(), "DeleteDocument", "Invalid document");
        }
        return false;
    }

    // -- Document sections ----------------------------------------------------

    private ArrayList alSections
    {
        // Session list of section tables, stored as DictionaryEntry pairs keyed by the invariant
        // document number. It is recreated empty whenever Session holds anything other than an
        // ArrayList. Lookups are a linear scan.
        get
        {
            if ((Session["alSections"] == null) || (Session["alSections"].GetType() != typeof(ArrayList)))
                Session["alSections"] = new ArrayList();
            return (ArrayList)Session["alSections"];
        }
    }

    public DataTable GetSectionTable(decimal Document)
    {
        // Returns the cached table when the document is already known. Otherwise it loads the
        // document's UP_WOXSSections rows ordered by Position and caches them; a failed load is
        // reported and not cached.
        foreach (DictionaryEntry entry in alSections)
        {
            if (entry.Key.ToString() == Document.ToString(NumberFormatInfo.InvariantInfo))
            {
                return (DataTable)entry.Value;
            }
        }

        LocalDBDataCmd Command = new LocalDBDataCmd();
        Command.DBObjName = "UP_WOXSSections";
        Command.DBObjType = "Table";
        Command.Sort = "[Position]";
        Command.Where = "[DocNumber]=" + Document.ToString(NumberFormatInfo.InvariantInfo);
        if (Command.Get(null) && (Command.Values != null))
        {
            alSections.Add(new DictionaryEntry(Document.ToString(NumberFormatInfo.InvariantInfo), Command.Values));
            return Command.Values;
        }
        else
        {
            ShowExceptionMessage(PWName(), "GetSectionDataTable", Command.Error);
            return null;
        }
    }

    public decimal GetSectionsCount(decimal Document)
    {
        // Counts the table's rows, not the filtered DefaultView, so a RowFilter left by
        // GetSectionView does not change the result. Returns 0 when the table could not be loaded.
        DataTable Table = GetSectionTable(Document);
        if (Table != null)
            return Table.Rows.Count;
        else
            return 0;
    }

    public DataView GetSectionView(decimal Document, decimal Section)
    {
        DataTable Table = GetSectionTable(Document);
        if (Table != null)
        {
            // Narrows the shared view to the section at this position. Callers such as
            // SetDocParams and GetDocSectionDataSource accept the result only when it has exactly
            // one row.
            Table.DefaultView.RowFilter = "[Position]=" + Section.ToString(NumberFormatInfo.InvariantInfo);
            return Table.DefaultView;
        }
        else
            return null;
    }

    public DataView GetSectionView(decimal Document, string SectionName)
    {
        DataTable Table = GetSectionTable(Document);
        if (Table != null)
        {
            // Filters by section name instead of position. ParseDecodeParameters uses it to
            // resolve the section part of a 'Name.Field' tag.
            Table.DefaultView.RowFilter = "[Section]='" + SqlEscape(SectionName) + "'";
            return Table.DefaultView;
        }
        else
            return null;
    }

    public virtual decimal GetSectionRow()
    {
        // Returns 0 unless a derived page overrides it.
        return 0;
    }

    /// <summary>
    /// Empty virtual hook that derived pages may override.
    /// </summary>
    public virtual void DataSectionBind(string ctrlFocusText)
    {

    }

    // - Riga vuota: nessun campo della stessa non risulta compilato ---
    public bool IsEmptyRow(decimal Document, decimal Section, decimal Row)
    {
        // A row is empty when GetDocData returns null for every defined field. Rows past the end
        // also read as null, so an index beyond the data counts as empty. Any row also counts as
        // empty when the field definitions cannot be loaded.
        DataTable Table = GetFieldsTable(Document, Section);
        if (Table != null)
        {
            for (int index = 0; index < Table.Rows.Count; index++)
            {
                string FieldName = Table.Rows[index]["FieldName"].ToString();
                bool bAutoNum;
                bool bSkipped;
                object FieldValue = GetDocData(Document, Section, Row, FieldName, out bAutoNum, out bSkipped, false);
                if (FieldValue != null) return false;
            }
        }
        return true;
    }

    // - Riga saltata: tutti i campi della stessa sono contrassegnati come skipped
    public bool IsSkippedRow(decimal Document, decimal Section, decimal Row)
    {
        // Returns true as soon as one field holds a value and has its SKIP_ flag set. Fields with
        // no value are passed over, and a missing field table gives false.
        DataTable Table = GetFieldsTable(Document, Section);
        if (Table != null)
            for (int index = 0; index < Table.Rows.Count; index++)
            {
                string FieldName = Table.Rows[index]["FieldName"].ToString();
                bool bAutoNum;
                bool bSkipped;
                object FieldValue = GetDocData(Document, Section, Row, FieldName, out bAutoNum, out bSkipped, false);
                // For a skipped field GetDocData returns the '<name>_SKIP' value, so a field
                // flagged skipped but with no stored skip value does not count.
                if (FieldValue != null) if (bSkipped) return true;
            }
        return false;
    }


    // -- Section's fields -----------------------------------------------------

    private ArrayList alFields
    {
        // Session list of field-definition tables keyed 'document|section', for example '12|3'.
        get
        {
            if ((Session["alFields"] == null) || (Session["alFields"].GetType() != typeof(ArrayList)))
                Session["alFields"] = new ArrayList();
            return (ArrayList)Session["alFields"];
        }
    }

    public DataTable GetFieldsTable(decimal Document, decimal Section)
    {
        // On a cache miss, loads the UP_WOXSFields rows of the document whose SectionSubId matches
        // the SubId of the section at that Position, ordered by TableRow then TableCol. That order
        // is the column order GetDataTable creates.
        foreach (DictionaryEntry entry in alFields)
        {
            if (entry.Key.ToString() == Document.ToString(NumberFormatInfo.InvariantInfo) + "|" +
                                        Section.ToString(NumberFormatInfo.InvariantInfo))
            {
                return (DataTable)entry.Value;
            }
        }

        LocalDBDataCmd Command = new LocalDBDataCmd();
        Command.DBObjName = "UP_WOXSFields";
        Command.DBObjType = "Table";
        Command.Sort = "[TableRow],[TableCol]";
        Command.Where = "[DocNumber]=" + Document.ToString(NumberFormatInfo.InvariantInfo) +
          " AND [SectionSubId]=(SELECT [SubId] FROM [UP_WOXSSections] WHERE [DocNumber]=" + Document.ToString(NumberFormatInfo.InvariantInfo) +
          " AND [Position]=" + Section.ToString() + ")";
        if (Command.Get(null) && (Command.Values != null))
        {
            // Stored under the same 'document|section' key the lookup above compares against. A
            // failed load is reported and not cached.
            alFields.Add(new DictionaryEntry(Document.ToString(NumberFormatInfo.InvariantInfo) + "|" + Section.ToString(NumberFormatInfo.InvariantInfo), Command.Values));
            return Command.Values;
        }
        else
        {
            ShowExceptionMessage(PWName(), "GetSectionFieldsDataTable", Command.Error);
            return null;
        }
    }

    public DataView GetFieldsView(decimal Document, decimal Section, string FieldName)
    {
        DataTable Table = GetFieldsTable(Document, Section);
        if (Table != null)
        {
            Table.DefaultView.RowFilter = "[FieldName]='" + SqlEscape(FieldName) + "'";
            return Table.DefaultView;
        }
        else
            return null;
    }

    // -- Fields content in session --------------------------------------------

    private ArrayList alSectionData
    {
        // Session store of entered values: one DataTable per 'document|section' key.
        // DeleteDocument removes the whole list for session deletes.
        get
        {
            if ((Session["alSectionData"] == null) || (Session["alSectionData"].GetType() != typeof(ArrayList)))
                Session["alSectionData"] = new ArrayList();
            return (ArrayList)Session["alSectionData"];
        }
    }

    /// <summary>
    /// Returns the table holding the user's rows for a section, creating its columns on first use.
    /// KEYROW (1-based row number) and KEYCODE (session key) come first. Then, for each field in
    /// definition order: the value column typed from FieldType, an AUTO_ flag when AutoNum is set,
    /// a DESC_ description when DecodeView is set, and a SKIP_ flag plus a '&lt;name&gt;_SKIP'
    /// value column when SkipValue is set. Two barcode table columns close the row. SetDocData,
    /// GetDocData and DeleteDataRow write KEYROW and KEYCODE by index 0 and 1.
    /// </summary>
    public DataTable GetDataTable(decimal Document, decimal Section, bool UpdateDecoding = false)
    {
        DataTable Table = null;
        // The loop keeps the last match, though only one entry per key is ever added, since a
        // table is registered only when none was found.
        foreach (DictionaryEntry entry in alSectionData)
        {
            if (entry.Key.ToString() == Document.ToString(NumberFormatInfo.InvariantInfo) + "|" + Section.ToString(NumberFormatInfo.InvariantInfo))
                Table = (DataTable)entry.Value;
        }
        // With UpdateDecoding, an existing table keeps its columns and rows; only its DESC_ values
        // are recomputed below.
        if (Table == null || UpdateDecoding)
        {
            DataTable dtFields = GetFieldsTable(Document, Section);

            // The definition must expose these columns; otherwise the section is reported as
            // invalid and null is returned.
            if (dtFields.Columns["FieldName"] == null ||
                dtFields.Columns["FieldType"] == null ||
                dtFields.Columns["AutoNum"] == null ||
                dtFields.Columns["DecodeView"] == null ||
                dtFields.Columns["DecVWSort"] == null ||
                dtFields.Columns["DecVWParam"] == null)
            {
                ShowExceptionMessage(PWName(), "GetSectionData", "Invalid definition of section n." + Section.ToString() + " for document '" + Document.ToString() + "'");
                return null;
            }

            if (dtFields != null && dtFields.Rows.Count > 0)
            {
                // newTable tells the loop whether columns still need creating; on a refresh only
                // descriptions are touched.
                bool newTable = (Table == null);
                if (Table == null) Table = new DataTable();

                if (newTable)
                {
                    Table.Columns.Add(new DataColumn("KEYROW", typeof(decimal)));
                    Table.Columns.Add(new DataColumn("KEYCODE", typeof(string)));
                }
                foreach (DataRow row in dtFields.Rows)
                {
                    if (newTable)
                    {
                        decimal FieldMaxSize;
                        bool FieldDDL;
                        // The type text is trimmed and upper-cased. The length and drop-down
                        // outputs are not needed for the column.
                        FieldTypes FieldType = GetFieldType(row["FieldType"].ToString().Trim().ToUpper(),
                                                            out FieldMaxSize, out FieldDDL);

                        // Integer and Real both become decimal columns, and all three date kinds
                        // become DateTime. Every value GetFieldType returns has a case here.
                        switch (FieldType)
                        {
                            case FieldTypes.String:
                                Table.Columns.Add(row["FieldName"].ToString(), typeof(string));
                                break;
                            case FieldTypes.Boolean:
                                Table.Columns.Add(row["FieldName"].ToString(), typeof(bool));
                                break;
                            case FieldTypes.Integer:
                            case FieldTypes.Real:
                                Table.Columns.Add(row["FieldName"].ToString(), typeof(decimal));
                                break;
                            case FieldTypes.Date:
                            case FieldTypes.Time:
                            case FieldTypes.DateTime:
                                Table.Columns.Add(row["FieldName"].ToString(), typeof(DateTime));
                                break;
                            default:
                                ShowExceptionMessage(PWName(), "GetSectionData", "Invalid definition of section n." + Section.ToString() + " for document '" + Document.ToString() + "'");
                                return null;
                        }
                        // Any non-empty AutoNum text, '0' included, adds the AUTO_ flag.
                        if (row["AutoNum"].ToString() != "")
                        {
                            Table.Columns.Add(new DataColumn("AUTO_" + row["FieldName"].ToString(), typeof(bool)));
                        }
                        if (!string.IsNullOrWhiteSpace(row["DecodeView"].ToString()))
                        {
                            Table.Columns.Add(new DataColumn("DESC_" + row["FieldName"].ToString(), typeof(string)));
                        }
                        // The SKIP_ flag marks a field the user skipped. The '<name>_SKIP' column,
                        // typed like the field, holds the value recorded for the skip; SetDocData
                        // writes it and GetDocData reads it.
                        if (!string.IsNullOrWhiteSpace(row["SkipValue"].ToString()))
                        {
                            Table.Columns.Add(new DataColumn("SKIP_" + row["FieldName"].ToString(), typeof(bool)));
                            switch (FieldType)
                            {
                                case FieldTypes.String:
                                    Table.Columns.Add(row["FieldName"].ToString() + "_SKIP", typeof(string));
                                    break;
                                case FieldTypes.Boolean:
                                    Table.Columns.Add(row["FieldName"].ToString() + "_SKIP", typeof(bool));
                                    break;
                                case FieldTypes.Integer:
                                case FieldTypes.Real:
                                    Table.Columns.Add(row["FieldName"].ToString() + "_SKIP", typeof(decimal));
                                    break;
                                case FieldTypes.Date:
                                case FieldTypes.Time:
                                case FieldTypes.DateTime:
                                    Table.Columns.Add(row["FieldName"].ToString() + "_SKIP", typeof(DateTime));
                                    break;
                                default:
                                    ShowExceptionMessage(PWName(), "GetSectionData", "Invalid definition of section n." + Section.ToString() + " for document '" + Document.ToString() + "'");
                                    return null;
                            }
                        }

                    }

                    // Refreshing a description visits every stored row. For KEYROW n, row index
                    // n-1 is used for both the parameter expansion and the lookup, and the field
                    // value is passed as text. Each row and decoded field can mean one database
                    // lookup.
                    if (UpdateDecoding && row["DecodeView"].ToString() != "")
                    {
                        // DefaultView.Table is the table itself, so every row is visited whatever
                        // RowFilter is set.
                        foreach (DataRow SRow in Table.DefaultView.Table.Rows)
                        {
                            bool bFound;
                            bool bEmpty;
                            SRow["DESC_" + row["FieldName"].ToString()] =
                                DecodeField(row["DecodeView"].ToString(), row["DecVWSort"].ToString(), ParseDecodeParameters(Section, ((decimal)SRow[0]) - 1, row["DecVWParam"].ToString(), true, true, null),
                                FieldTypes.String,
                                SRow[row["FieldName"].ToString()].ToString(), "", ((decimal)SRow[0]) - 1, true, out bFound, out bEmpty);
                        }
                    }
                }
                // Barcode row
                if (newTable)
                {
                    // These hold per-row DataTables that GetDocData creates on first access.
                    Table.Columns.Add(new DataColumn("§BARCODES§", typeof(DataTable)));
                    Table.Columns.Add(new DataColumn("§BARCODEINFOS§", typeof(DataTable)));
                }
                // Only a newly built table is registered; a refreshed one is already in the list.
                if (newTable) alSectionData.Add(new DictionaryEntry(Document.ToString(NumberFormatInfo.InvariantInfo) + "|" + Section.ToString(NumberFormatInfo.InvariantInfo), Table));
                return Table;
            }
            else
            {
                // A section with no field definitions is reported as invalid.
                ShowExceptionMessage(PWName(), "GetSectionData", "Invalid definition of section n." + Section.ToString() + " for document '" + Document.ToString() + "'");
            }
        }
        return Table;
    }

    /// <summary>
    /// Returns a page of the section's rows by KEYROW. Page 0 covers KEYROW 1 to PageSize+1. Page
    /// p&gt;0 covers p*PageSize+1 to p*PageSize+PageSize+1, one row more than a page. With PageSize
    /// 5, page 0 is rows 1 to 6 and page 1 is rows 6 to 11.
    /// </summary>
    public DataView GetDataView(decimal Document, decimal Section, decimal? CurrentPage, decimal? PageSize, out bool BOD, out bool EOD)
    {
        // UpdateDecoding is set, so each call first recomputes every description.
        DataTable Table = GetDataTable(Document, Section, true);
        BOD = false;
        EOD = false;
        // A null or negative page, or a non-positive size, gives null with both flags false.
        if (Table != null && CurrentPage != null && CurrentPage.Value >= 0 && PageSize != null && PageSize.Value > 0)
        {
            decimal FirstRecordIndx = 0;
            decimal LastRecordIndx = PageSize.Value;
            BOD = (CurrentPage == 0 && CurrentPage != null);
            if (BOD)
            {
                LastRecordIndx++;
            }
            else
            {
                // For page 1 and size 5, First is 5 and Last is 5+1+5 = 11, giving the filter
                // 'KEYROW > 5 AND KEYROW <= 11'.
                FirstRecordIndx = CurrentPage.Value * LastRecordIndx;
                LastRecordIndx = LastRecordIndx + 1 + FirstRecordIndx;
            }
            Table.DefaultView.RowFilter = "KEYROW > " + FirstRecordIndx.ToString() + " AND KEYROW <= " + LastRecordIndx.ToString();
            // EOD is true when the page reaches the last row. With size 5 on page 0, 5 rows give 5
            // >= 5 (true) while 6 rows give false.
            EOD = (LastRecordIndx - 1) >= Table.Rows.Count;

            return Table.DefaultView;
        }
        else
            return null;
    }

    public decimal GetDatasCount(decimal Document, decimal Section)
    {
        // Counts all stored rows, filled or not. SetDocData appends rows up to the index written,
        // so writing only row 4 gives a count of 5.
        DataTable Table = GetDataTable(Document, Section);
        if (Table != null)
            return Table.Rows.Count;
        else
            return 0;
    }

    /// <summary>
    /// Row is zero-based. A row at or past the end is reported and false is returned.
    /// </summary>
    public bool DeleteDataRow(decimal Document, decimal Section, decimal Row)
    {
        DataTable Table = GetDataTable(Document, Section);
        if (Table != null)
        {
            if (Table.Rows.Count <= Row)
            {
                ShowExceptionMessage(PWName(), "DeleteSectionDataRow", "Row n." + Row + " not exists in section n." + Section.ToString() + " of document '" + Document.ToString() + "'");
                return false;
            }

            // Rows after the removed one are renumbered so KEYROW stays position+1 for
            // GetDataView's paging. Removing row 1 of 4 turns the last two KEYROW values, 3 and 4,
            // into 2 and 3.
            Table.Rows.RemoveAt((int)Row);
            for (int index = (int)Row; index < Table.Rows.Count; index++) Table.Rows[index][0] = index + 1; // KEYROW follows the position
            // The section is then saved through SessionManager.SaveDocument with this page and the
            // section number.
            SessionManager.SaveDocument(this, "", true, Section);

            return true;
        }
        else
            return false;
    }

    // - Ottiene la datasource per un campo della sezione corrente (se di tipo DataSource) ---
    /// <summary>
    /// Retrieves the data source for the currently viewed section, if the current section type is 'DataSource'.
    /// </summary>
    /// <param name="Section">Identification of the current section's position.</param>
    /// <param name="KeyCode">The row using column 0 (position) and column 2 (session unique identification) of the DataSource wanted.
    /// If null or empty, this parameter will be ignored.</param>
    /// <param name="Filters">Structured Query Language conditions for the data source request.</param>
    /// <param name="Sort">Structured Query Language criterias for the data source sorting.</param>
    /// <param name="CurrentPage">Current page required, default value 0.</param>
    /// <param name="RecordCount">Records per page, if grater than 0 the page is updated (default value is 0).</param>
    /// <param name="FirstPage">Indicates if the data source returned is the first.</param>
    /// <param name="LastPage">Indicates if the data source returned is the last.</param>
    /// <returns>A filtered list of results for the current document of the referred field (defined in the current section)</returns>
    public DataTable GetDocSectionDataSource(bool bSession, decimal Section, string KeyCode, string Filters, string Sort, decimal CurrentPage, decimal RecordCount, out bool FirstPage, out bool LastPage)
    {
        // Reads the section's data source: all records of one ImportGUID when KeyCode is given,
        // otherwise one page of all records. It adds KEYROW and KEYCODE columns like the session
        // tables; DESC_ descriptions are added only for page reads.
        if (CurrentDocument != null)
        {
            DataView Sect = GetSectionView(CurrentDocument.Value, Section);
            // Nothing is read unless exactly one section sits at that position.
            if (Sect.Count == 1)
            {
                // A KeyCode replaces any Filters passed in.
                if (!string.IsNullOrWhiteSpace(KeyCode)) Filters = "[ImportGUID]='" + SqlEscape(KeyCode) + "'";
                LocalDBDataCmd Command = new LocalDBDataCmd();

                if (bSession)
                    Command.DBObjName = "UP_IbyQ_SRC_SESS_" + (string)Sect[0]["SecDataSource"];
                else
                    Command.DBObjName = "UP_IbyQ_SRC_" + (string)Sect[0]["SecDataSource"];

                Command.DBObjType = "Source";
                if (string.IsNullOrWhiteSpace(KeyCode) && RecordCount > 0)
                {
                    // With RecordCount 10 and page 2, FirstRecord is 21 and LastRecord is 31.
                    // LastPage below treats fewer than 11 returned rows as the end.
                    Command.FirstRecord = (CurrentPage * RecordCount) + 1;
                    Command.LastRecord = Command.FirstRecord + RecordCount;
                }
                // Page reads sort by the given Sort, or by ImportGUID when none is given. A
                // KeyCode read sorts by ImportGUID then RecordNumber.
                if (string.IsNullOrWhiteSpace(KeyCode))
                {
                    if (string.IsNullOrWhiteSpace(Sort)) Command.Sort = "ImportGUID";
                    else Command.Sort = Sort;
                }
                else
                {
                    Command.Sort = "ImportGUID,RecordNumber";
                }
                Command.Where = Filters;
                if (Command.Get(null) && (Command.Values != null))
                {
                    Command.Values.Columns.Add(new DataColumn("KEYROW", typeof(decimal)));
                    Command.Values.Columns.Add(new DataColumn("KEYCODE", typeof(string)));
                    DataTable dtFields = GetFieldsTable(CurrentDocument.Value, Section);
                    foreach (DataRow row in dtFields.Rows)
                    {
                        if (string.IsNullOrWhiteSpace(KeyCode) && row["DecodeView"].ToString() != "")
                        {
                            Command.Values.Columns.Add(new DataColumn("DESC_" + row["FieldName"].ToString(), typeof(string)));
                        }
                    }
                    for (int idx = 0; idx < Command.Values.Rows.Count; idx++)
                    {
                        DataRow SRow = Command.Values.Rows[idx];
                        // KEYROW numbers the rows 1-based in fetched order, and KEYCODE copies
                        // ImportGUID.
                        SRow["KEYROW"] = (idx + 1);
                        SRow["KEYCODE"] = Command.Values.Rows[idx]["ImportGUID"];
                        foreach (DataRow row in dtFields.Rows)
                        {
                            if (string.IsNullOrWhiteSpace(KeyCode) && row["DecodeView"].ToString() != "")
                            {
                                bool bFound;
                                bool bEmpty;
                                // Descriptions are looked up with WorkOnRow -1, and the fetched
                                // row index is used for the parameter expansion.
                                SRow["DESC_" + row["FieldName"].ToString()] =
                                    DecodeField(row["DecodeView"].ToString(), row["DecVWSort"].ToString(), ParseDecodeParameters(Section, idx, row["DecVWParam"].ToString(), true, true, null),
                                    FieldTypes.String,
                                    SRow[row["FieldName"].ToString()].ToString(), "", -1, true, out bFound, out bEmpty);
                            }
                        }
                    }
                    FirstPage = (CurrentPage == 0);
                    // With RecordCount 0, meaning no paging, LastPage is true only for an empty
                    // result.
                    LastPage = (Command.Values.Rows.Count < RecordCount + 1);
                    return Command.Values;
                }
            }
        }
        // Without a document or a unique section, or when the read fails, null is returned with
        // both flags true.
        FirstPage = true; LastPage = true;
        return null;
    }


    // -- Fields management ---------------------------------------------

    public enum FieldTypes
    {
        /// <summary>
        /// The aliases at the end reuse the base members' values, so FieldTypes.Num equals
        /// FieldTypes.Integer and the switches here need only the base names.
        /// </summary>
        String,
        Boolean,
        Integer,
        Real,
        Date,
        Time,
        DateTime,
        Str = String, Bool = Boolean, Num = Integer, Int = Integer, NumDec = Real // names used by docfield and radar
    }

    /// <summary>
    /// Maps a type text to a FieldTypes value, a display length and a drop-down flag. VARCHAR(n),
    /// NVARCHAR(n), CHOICE(n) and NCHOICE(n) are reduced to a base name with n as the length; an
    /// empty or unparsable n leaves 0, which the switch replaces with a per-type default.
    /// 'varchar(30)' gives String and 30; 'CHOICE()' gives String, 10 and drop-down; 'DATE' gives
    /// Date and 10; an unknown 'MONEY' gives String and 10.
    /// </summary>
    public FieldTypes GetFieldType(string aSQLType, out decimal FieldLenght, out bool FieldDDL)
    {
        FieldLenght = 0;
        FieldDDL = false;

        aSQLType = aSQLType.ToUpper();
        if (aSQLType.StartsWith("VARCHAR(")&&(aSQLType.EndsWith(")"))) 
        { 
            string LenString = aSQLType.Substring(8,aSQLType.Length - 9);
            FieldLenght = 0;
            if (LenString != "")
            {
                try
                {
                    // decimal.Parse follows the current culture. A failure is swallowed and the
                    // length stays 0.
                    FieldLenght = decimal.Parse(LenString);
                }
                catch { }
            }
            // Only 'VARCHAR' is kept for the switch, now that the length has been taken out.
            aSQLType = aSQLType.Substring(0, 7); 
        }
        else if (aSQLType.StartsWith("NVARCHAR(") && (aSQLType.EndsWith(")")))
        {
            string LenString = aSQLType.Substring(9, aSQLType.Length - 10);
            FieldLenght = 0;
            if (LenString != "")
            {
                try
                {
                    FieldLenght = decimal.Parse(LenString);
                }
                catch { }
            }
            aSQLType = aSQLType.Substring(0, 8); 
        }
        else if (aSQLType.StartsWith("CHOICE(") && (aSQLType.EndsWith(")")))
        {
            FieldDDL = true;
            string LenString = aSQLType.Substring(7, aSQLType.Length - 8);
            FieldLenght = 0;
            if (LenString != "")
            {
                try
                {
                    FieldLenght = decimal.Parse(LenString);
                }
                catch { }
            }
            // CHOICE(n) is reduced to VARCHAR, so the plain 'CHOICE' case below is reached only
            // for the text CHOICE without parentheses.
            aSQLType = "VARCHAR"; 
        }
        else if (aSQLType.StartsWith("NCHOICE(") && (aSQLType.EndsWith(")")))
        {
            FieldDDL = true;
            string LenString = aSQLType.Substring(8, aSQLType.Length - 9);
            FieldLenght = 0;
            if (LenString != "")
            {
                try
                {
                    FieldLenght = decimal.Parse(LenString);
                }
                catch { }
            }
            aSQLType = "NVARCHAR"; 
        }
        // Unknown names fall back to String with length 10.
        switch (aSQLType)
        {
            case "CHOICE":
                FieldDDL = true;
                if (FieldLenght <= 0) FieldLenght = 10;
                return FieldTypes.String;
            case "VARCHAR":
            case "NVARCHAR":
            case "STRING":
                if (FieldLenght <= 0) FieldLenght = 10;
                return FieldTypes.String;
            case "BOOLEAN":
            case "LOGIC":
                if (FieldLenght <= 0) FieldLenght = 1;
                return FieldTypes.Boolean;
            case "INT":
            case "INTEGER":
                if (FieldLenght <= 0) FieldLenght = 10;
                return FieldTypes.Integer;
            case "FLOAT":
            case "REAL":
                if (FieldLenght <= 0) FieldLenght = 15;
                return FieldTypes.Real;
            case "DATE":
                if (FieldLenght <= 0) FieldLenght = 10;
                return FieldTypes.Date;
            case "TIME":
                if (FieldLenght <= 0) FieldLenght = 5;
                return FieldTypes.Time;
            case "DATETIME":
                if (FieldLenght <= 0) FieldLenght = 16;
                return FieldTypes.DateTime;
            default:
                if (FieldLenght <= 0) FieldLenght = 10;
                return FieldTypes.String;
        }
    }

    /// <summary>
    /// Writes one field at zero-based Row, first appending rows until the index exists. Each new
    /// row gets KEYROW = position+1 and the user's session key, so Row 2 on an empty table adds
    /// three rows numbered 1 to 3. Appending reads WOXSDocument.Value.
    /// </summary>
    public void SetDocData(decimal Document, decimal Section, decimal Row, string FieldName, object Value, bool AutoNum, bool Skipped)
    {
        DataTable Table = GetDataTable(Document, Section);
        if (Table != null)
        {
            while (Table.Rows.Count <= Row)
            {
                DataRow NewRow = Table.NewRow();
                NewRow[0] = (Table.Rows.Count + 1);
                NewRow[1] = "WXS_" + WOXSLogin + "_" + WOXSDocument.Value.ToString("s", DateTimeFormatInfo.InvariantInfo);
                Table.Rows.Add(NewRow);
            }
            DataRow SectionRow = Table.Rows[(int)Row];
            // The AUTO_ and SKIP_ flags are written only when the section defines those columns.
            if (Table.Columns["AUTO_" + FieldName] != null)
            {
                SectionRow["AUTO_" + FieldName] = AutoNum;
            }
            if (Table.Columns["SKIP_" + FieldName] != null)
            {
                SectionRow["SKIP_" + FieldName] = Skipped;
            }
            // A skipped write stores the value in '<name>_SKIP' and reports a section that lacks
            // that column. The main column is still written below in either case.
            if (Skipped)
            {
                if (Table.Columns[FieldName + "_SKIP"] != null)
                {
                    // For a Boolean column, a string value counts as true only when it is '1'.
                    // Other values are stored as given.
                    if (Table.Columns[FieldName].DataType == typeof(bool) &&
                        Value.GetType() == typeof(string))
                    {
                        SectionRow[FieldName + "_SKIP"] = (Value.ToString() == "1");
                    }
                    else
                    {
                        SectionRow[FieldName + "_SKIP"] = Value;
                    }
                }
                else
                {
                    ShowExceptionMessage(PWName(), "SetDocData", "Field '" + FieldName + "_SKIP' not found in section n." + Section.ToString() + " of document '" + Document.ToString() + "'");
                }
            }
            if (Table.Columns[FieldName] != null)
            {
                // A non-skipped write clears any stored skip value.
                if (Skipped) SectionRow[FieldName] = DBNull.Value;
                else if (Table.Columns[FieldName + "_SKIP"] != null)
                    SectionRow[FieldName + "_SKIP"] = DBNull.Value;

                if (Table.Columns[FieldName].DataType == typeof(bool) &&
                    Value.GetType() == typeof(string))
                {
                    SectionRow[FieldName] = (Value.ToString() == "1");
                }
                else
                {
                    SectionRow[FieldName] = Value;
                }
                // Returns after a successful write; reaching the report below means the field
                // column does not exist.
                return;
            }
            ShowExceptionMessage(PWName(), "SetDocData", "Field '" + FieldName + "' not found in section n." + Section.ToString() + " of document '" + Document.ToString() + "'");
        }
    }

    /// <summary>
    /// Reads one field at zero-based Row together with its AUTO_ and SKIP_ flags. With AsString,
    /// the value comes back as invariant text ready to be inserted into a filter, and a missing
    /// value comes back as ''.
    /// </summary>
    public object GetDocData(decimal Document, decimal Section, decimal Row, string FieldName, out bool AutoNum, out bool Skipped, bool AsString = false)
    {
        AutoNum = false;
        Skipped = false;
        DataTable Table = GetDataTable(Document, Section);
        if (Table != null)
        {
            // A row past the end gives null ('' as text) without creating rows. Only the two
            // barcode pseudo-fields extend the table, so a scan can start a new row.
            if (Table.Rows.Count <= Row)
            {
                if ((FieldName == "§BARCODES§") || (FieldName == "§BARCODEINFOS§")) 
                {
                    while (Table.Rows.Count <= Row)
                    {
                        DataRow NewRow = Table.NewRow();
                        NewRow[0] = (Table.Rows.Count + 1);
                        NewRow[1] = "WXS_" + WOXSLogin + "_" + WOXSDocument.Value.ToString("s", DateTimeFormatInfo.InvariantInfo);
                        Table.Rows.Add(NewRow);
                    }
                }
                else
                {
                    if (AsString) return "";
                    else return null;
                }
            }
            DataRow SectionRow = Table.Rows[(int)Row];

            if (Table.Columns["AUTO_" + FieldName] != null && SectionRow["AUTO_" + FieldName] != System.DBNull.Value)
                AutoNum = (bool)SectionRow["AUTO_" + FieldName];

            if (Table.Columns["SKIP_" + FieldName] != null && SectionRow["SKIP_" + FieldName] != System.DBNull.Value)
                Skipped = (bool)SectionRow["SKIP_" + FieldName];

            // A skipped field must have a '<name>_SKIP' column to read from; otherwise it is
            // reported.
            if (Skipped && Table.Columns[FieldName + "_SKIP"] == null)
            {
                ShowExceptionMessage(PWName(), "SetDocData", "Field '" + FieldName + "_SKIP' not found in section n." + Section.ToString() + " of document '" + Document.ToString() + "'");
                return null;
            }
            if (Table.Columns[FieldName] == null)
            {
                ShowExceptionMessage(PWName(), "SetDocData", "Field '" + FieldName + "' not found in section n." + Section.ToString() + " of document '" + Document.ToString() + "'");
                return null;
            }
            // ---------------------------------------------------
            // Special fields types on session table
            // ---------------------------------------------------
            if (FieldName == "§BARCODES§")
            {
                // The barcode list is created on first access with BarCode and IsWrong columns and
                // stored in the row, so later calls return the same table.
                if (SectionRow.IsNull(FieldName))
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("BarCode", typeof(string));
                    dt.Columns.Add("IsWrong", typeof(bool));
                    SectionRow[FieldName] = dt;
                }
                return SectionRow[FieldName];
            }
            if (FieldName == "§BARCODEINFOS§")
            {
                // The info table holds one row per decoded element: Key, raw Data, Description,
                // Number or DateTime when the element is numeric or a date, and Type ('GSI-128' or
                // 'QR-CODE').
                if (SectionRow.IsNull(FieldName))
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Key", typeof(string));
                    dt.Columns.Add("Data", typeof(string));
                    dt.Columns.Add("Description", typeof(string));
                    dt.Columns.Add("Number", typeof(decimal));
                    dt.Columns.Add("DateTime", typeof(DateTime));
                    dt.Columns.Add("Type", typeof(string));
                    SectionRow[FieldName] = dt;
                }
                return SectionRow[FieldName];
            }

            object Value = null;
            // A skipped field reads its '<name>_SKIP' value; an unskipped one reads its main
            // column. DBNull gives null.
            if (Skipped && !SectionRow.IsNull(FieldName + "_SKIP"))
                Value = SectionRow[FieldName + "_SKIP"];
            else if (!Skipped &&  !SectionRow.IsNull(FieldName))
                Value = SectionRow[FieldName];
            // Text form: a bool becomes '1' or '0'; a decimal uses invariant form and keeps its
            // scale (2.50 stays '2.50'); a DateTime uses the 's' pattern, with years before 1800
            // replaced by a fixed placeholder text; anything else goes through ToString.
            if (AsString)
            {
                if (Value == null) return "";
                else if (Value.GetType() == typeof(bool))
                {
                    if ((bool)Value) return "1";
                    else return "0";
                }
                else if (Value.GetType() == typeof(decimal))
                {
                    return ((decimal)Value).ToString(NumberFormatInfo.InvariantInfo);
                }
                else if (Value.GetType() == typeof(DateTime))
                {
                    DateTime d = (DateTime)Value;
                    if (d.Year < 1800) return "1799-12-31T00:00:00";
                    else return ((DateTime)Value).ToString("s", DateTimeFormatInfo.InvariantInfo);
                }
                else return Value.ToString();
            }
            else
                return Value;
        }
        else
        {
            if (AsString) return "";
            else return null;
        }
    }

    public string GetNextNumber(string NumberType, bool SaveAlso = true)
    {
        // An empty counter name skips the call and returns ''.
        if (NumberType != "")
        {
            LocalDBCounterCmd Command = new LocalDBCounterCmd();
            Command.Counter = NumberType;
            // SaveAlso is passed to the command as its Update flag.
            Command.Update = SaveAlso;
            // On failure the error is reported and '' is returned.
            if (Command.Get()) return Command.Number;
            ShowExceptionMessage(PWName(), "GetNextNumber", Command.Error);
        }
        return "";
    }

    // -- Fields decoding ----------------------------------------------------

    // - Doubles the single quotes of a value written between quotes in a filter ---
    private static string SqlEscape(string Value)
    {
        // Null passes through and becomes nothing when concatenated; "it's" becomes "it''s".
        return (Value == null) ? null : Value.Replace("'", "''");
    }

    /// <summary>
    /// Session list of view-field tables keyed by document number, recreated empty when Session
    /// holds anything other than an ArrayList.
    /// </summary>
    private ArrayList alViewFieldsDataTable
    {
        get
        {
            if ((Session["alViewFieldsDataTable"] == null) || (Session["alViewFieldsDataTable"].GetType() != typeof(ArrayList)))
                Session["alViewFieldsDataTable"] = new ArrayList();
            return (ArrayList)Session["alViewFieldsDataTable"];
        }
    }

    /// <summary>
    /// Returns the cached table for the document. Otherwise it loads, from UP_IEbyQ_ViewsFields,
    /// the view fields of every decode view the document's fields reference, excluding the
    /// FromView_Name entry, ordered by Code and Number.
    /// </summary>
    public DataTable GetViewFieldsTable(decimal Document)
    {
        foreach (DictionaryEntry entry in alViewFieldsDataTable)
        {
            if (entry.Key.ToString() == Document.ToString(NumberFormatInfo.InvariantInfo))
            {
                return (DataTable)entry.Value;
            }
        }

        LocalDBDataCmd Command = new LocalDBDataCmd();
        Command.DBObjName = "UP_IEbyQ_ViewsFields";
        Command.DBObjType = "Table";
        Command.Sort = "[Code],[Number]";
        Command.Where = "([Code] IN (SELECT [DecodeView] FROM [UP_WOXSFields] WHERE [UP_WOXSFields].DocNumber=" + Document.ToString(NumberFormatInfo.InvariantInfo) + ")) AND [ViewField]!='FromView_Name'";
        // Code and Number are requested by name, while the '@' entries are aliased expressions;
        // one of them is a subquery that adds the view's ViewType to every row.
        string[] Columns = new string[]
        {
            "Code",
            "Number",
            "@[ViewFieldType] AS [FieldType]",
            "@[WOXSShowLen] AS [ShowLen]",
            "@[WOXSColumnLabel] AS [FieldLabel]",
            "@[ViewField] AS [FieldName]",
            "@[WOXSAllowFilter] AS [AllowFilter]",
            "@(SELECT TOP 1 V.[ViewType] FROM [UP_IEbyQ_Views] V WHERE V.[Code]=UP_IEbyQ_ViewsFields.[Code]) AS [ViewType]"
        };
        if (Command.Get(Columns) && (Command.Values != null))
        {
            // Cached under the invariant document number. A failed load is reported and not
            // cached.
            alViewFieldsDataTable.Add(new DictionaryEntry(Document.ToString(NumberFormatInfo.InvariantInfo), Command.Values));
            return Command.Values;
        }
        else
        {
            ShowExceptionMessage(PWName(), "GetViewFieldsDataTable", Command.Error);
            return null;
        }
    }

    /// <summary>
    /// Ottiene la vista relativa ai dati di decodifica da visualizzare.
    /// </summary>
    /// <param name="Document">Riferimento al documento corrente.</param>
    /// <param name="ViewName"> Nome della vista da reperire tra quelle definite, per essere elaborata.</param>
    /// <returns>Il set di dati relativo alla vista da proporre all'utente.</returns>
    public DataView GetViewFieldsView(decimal Document, string ViewName)
    {
        DataTable Table = GetViewFieldsTable(Document);
        if (Table != null)
        {
            // Narrows the shared view to one view's fields in Number order. GetDecodeDataSource
            // reads ViewType from its first row.
            Table.DefaultView.RowFilter = "[Code]='" + SqlEscape(ViewName) + "'";
            Table.DefaultView.Sort = "[Number]";
            return Table.DefaultView;
        }
        else
            return null;
    }

    // - Mostra un box di messaggio in caso di errore non gestito nelle pagine ---
    public string ExceptionMessage
    {
        // Kept in Session so the Message page reached by the redirect can show it.
        get { return (string)Session["ExceptionMessage"]; }
        set { Session["ExceptionMessage"] = value; }
    }
    public void ShowExceptionMessage(string Object, string Function, string Message)
    {
        // A blank message does nothing, so callers can pass Command.Error whatever the outcome.
        // Otherwise the text is stored, the master-page action is set to Exception, and the user
        // is redirected to the Message page with the current Doc and Sec.
        if (!string.IsNullOrWhiteSpace(Message))
        {
            ExceptionMessage = Message;
            mpAction = mpActions.Exception;
            Redirect(Pages.Message);
        }
    }

    // - Determina il sorgente di dati per la decodifica di un campo di input ---
    public DataTable GetDecodeDataSource(string DecodeView, string DecodeViewSort, string DecodeViewParam, string DecodeViewFilter, decimal OnlyFirstRecordsNo, decimal srcPage, decimal srcSize, string srcSort, decimal WorkOnRow, bool FetchIgnoreCurrentRow, out bool FirstPage, out bool LastPage)
    {
        // Fetches rows from a decode view or function for lookups and pick lists. It takes the
        // view's type from the cached view fields, combines the filters, pages the request, and
        // merges the caller's sort into the view's own sort. Both page flags stay false unless
        // rows are fetched.
        FirstPage = false; LastPage = false;
        if (CurrentDocument != null)
        {
            DataView View = GetViewFieldsView(CurrentDocument.Value, DecodeView);
            // ViewType keeps this default unless the view's first field row supplies one. Only the
            // other constant tested below changes the behaviour.
            decimal ViewType = 1314783233;
            if (View != null && View.Count > 0)
            {
                ViewType = (decimal)View[0]["ViewType"];
            }
            string Filter = DecodeViewFilter;
            // For ordinary views the parameter text is ANDed into the filter: filter "[CODE]='A'"
            // and parameter "[TYPE]=1" give "([CODE]='A') AND ([TYPE]=1)". Function-type views
            // receive it as Parameters instead.
            if (!string.IsNullOrWhiteSpace(DecodeViewParam) && ViewType != 1314783234)
            {
                if (!string.IsNullOrWhiteSpace(Filter))
                {
                    Filter = "(" + Filter + ") AND (" + DecodeViewParam + ")";
                }
                else Filter = DecodeViewParam;
            }
            LocalDBDataCmd Command = new LocalDBDataCmd();
            // Function-type views are queried through the UP_IEbyQ_FUNC_ prefix; all others use
            // UP_IEbyQ_VIEW_.
            if (ViewType == 1314783234)
            {
                Command.DBObjName = "UP_IEbyQ_FUNC_" + DecodeView;
                Command.DBObjType = "Function";
            }
            else
            {
                Command.DBObjName = "UP_IEbyQ_VIEW_" + DecodeView;
                Command.DBObjType = "View";
            }
            // The page size is OnlyFirstRecordsNo when set, else srcSize, else 10. DecodeField
            // passes 1, giving records 1 to 2; page 2 with no size gives 21 to 31.
            decimal RecordCount = (OnlyFirstRecordsNo != 0) ? OnlyFirstRecordsNo : ((srcSize == 0) ? 10 : srcSize);
            if (RecordCount > 0)
            {
                if (OnlyFirstRecordsNo == 0) Command.FirstRecord = (srcPage * RecordCount) + 1;
                else Command.FirstRecord = 1;
                Command.LastRecord = Command.FirstRecord + RecordCount;
            }
            Command.Where = Filter;
            if (ViewType == 1314783234)
            {
                Command.Parameters = DecodeViewParam;
            }

            DecodeViewSort = DecodeViewSort.Trim();
            string InterfaceSort;
            // Without a caller sort, rows are ordered by DESCRIPTION.
            if (string.IsNullOrWhiteSpace(srcSort))
                InterfaceSort = "[DESCRIPTION]";
            else
                InterfaceSort = srcSort;
            bool InterfaceDescending = false;
            // A trailing ' DESC' is split off so the column name can be matched inside the view's
            // own sort.
            if (InterfaceSort.EndsWith(" DESC"))
            {
                InterfaceDescending = true;
                InterfaceSort = InterfaceSort.Substring(0, InterfaceSort.Length - 5);
            }
            // If the view has no sort, the caller's column is used. If the view sort contains the
            // column, its direction is switched to the caller's, so view "[CODE],[DESCRIPTION]"
            // with "[DESCRIPTION] DESC" gives "[CODE],[DESCRIPTION] DESC". Otherwise the column is
            // appended, as in "[CODE],[DESCRIPTION],[NAME]".
            if (string.IsNullOrWhiteSpace(DecodeViewSort))
            {
                Command.Sort = InterfaceSort;
            }
            else if (DecodeViewSort.Contains(InterfaceSort) || DecodeViewSort.Contains(InterfaceSort + " DESC"))
            {
                if (InterfaceDescending)
                {
                    if (DecodeViewSort.Contains(InterfaceSort + " DESC"))
                        Command.Sort = DecodeViewSort;
                    else
                        Command.Sort = DecodeViewSort.Replace(InterfaceSort, InterfaceSort + " DESC");
                }
                else
                {
                    if (DecodeViewSort.Contains(InterfaceSort + " DESC"))
                        Command.Sort = DecodeViewSort.Replace(InterfaceSort + " DESC", InterfaceSort);
                    else
                        Command.Sort = DecodeViewSort;
                }
            }
            else
            {
                Command.Sort = DecodeViewSort + "," + InterfaceSort;
            }
            if (Command.Get(null) && (Command.Values != null))
            {
                // FirstPage is true for page 0 or a first-records request. LastPage is true when
                // fewer than RecordCount+1 rows came back.
                FirstPage = (srcPage == 0 || OnlyFirstRecordsNo != 0);
                LastPage = (Command.Values.Rows.Count < (RecordCount + 1));
                return Command.Values;
            }
            else
            {
                ShowExceptionMessage(PWName(), "GetDecodeDataSource", Command.Error);
            }
        }
        return null;
    }

    // - Effettua sostituzioni di parametri di filtro per decodifica ---
    public string ParseDecodeParameters(decimal Section, decimal DocRow, string theDecodeParams, bool Quoted = true, bool IgnoreCurrRow = true, object CurrentValue = null)
    {
        // Expands each {…} tag in the text into a value, single-quoted and escaped when Quoted.
        // The fixed tags, matched case-insensitively, are USERNAME, NOW, SESSIONID, DOCUMENT,
        // SECTION, ROWCURR, ROWTOT and ROWCURRIGNORE. Any other tag is a field reference
        // '{[Section.]Field[-1][§Info][|Default]}'. With no current document, the text comes back
        // unchanged.
        if (CurrentDocument != null)
        {
            DataView Sect = GetSectionView(CurrentDocument.Value, Section);
            string strCurrentSection = "";
            if (Sect != null && Sect.Count == 1)
            {
                DataRowView SRow = Sect[0];
                bool blMultiple = ((string)SRow["Multiple"] == "1");
                strCurrentSection = SRow["Section"].ToString();
            }

            string Parameter = null;
            // Each pass resolves the first tag, and Replace substitutes every identical copy at
            // once. A default containing '{' is inserted raw and expanded on a later pass.
            while (theDecodeParams.IndexOf("{") >= 0)
            {
                int BPos = theDecodeParams.IndexOf("{");
                int FPos = -1;
                int Depth = 1;
                // The closing brace is found by depth, so '{A|{B}}' is one tag whose default is
                // '{B}'.
                for (int index = BPos + 1; FPos == -1 && index < theDecodeParams.Length; index++)
                {
                    if (theDecodeParams[index] == '{') Depth++;
                    else if (theDecodeParams[index] == '}')
                    {
                        if (Depth == 1) FPos = index;
                        else Depth--;
                    }
                }
                // With no matching '}', every remaining '{' becomes '?' and expansion stops.
                if (FPos == -1)
                {
                    theDecodeParams = theDecodeParams.Replace("{", "?");
                    break;
                }
                string ParameterTag = theDecodeParams.Substring(BPos, FPos - BPos + 1);
                if (ParameterTag.ToUpper() == "{USERNAME}")
                {
                    // Quoted user names are escaped; unquoted ones are inserted as they are.
                    if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + SqlEscape(WOXSLogin) + "'");
                    else theDecodeParams = theDecodeParams.Replace(ParameterTag, WOXSLogin);
                }
                else if (ParameterTag.ToUpper() == "{NOW}")
                {
                    // Quoted NOW uses the sortable 's' pattern; unquoted NOW uses the invariant
                    // general format.
                    if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + DateTime.Now.ToString("s", DateTimeFormatInfo.InvariantInfo) + "'");
                    else theDecodeParams = theDecodeParams.Replace(ParameterTag, DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo));
                }
                else if (ParameterTag.ToUpper() == "{SESSIONID}")
                {
                    // Produces the same 'WXS_<login>_<time>' key as the stored rows, with an empty
                    // time part when no document time is set.
                    if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "'WXS_" + SqlEscape(WOXSLogin) + "_" + ((WOXSDocument == null) ? "" : WOXSDocument.Value.ToString("s", DateTimeFormatInfo.InvariantInfo)) + "'");
                    else theDecodeParams = theDecodeParams.Replace(ParameterTag, "WXS_" + WOXSLogin + "_" + ((WOXSDocument == null) ? "" : WOXSDocument.Value.ToString("s", DateTimeFormatInfo.InvariantInfo)));
                }
                else if (ParameterTag.ToUpper() == "{DOCUMENT}")
                {
                    // Takes the Document column of the current document's menu row, or an empty
                    // value when no row matches.
                    DataView Doc = GetMenuView(CurrentDocument.Value);
                    if (Doc != null && Doc.Count > 0)
                    {
                        if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + SqlEscape(Doc[0]["Document"].ToString()) + "'");
                        else theDecodeParams = theDecodeParams.Replace(ParameterTag, Doc[0]["Document"].ToString());
                    }
                    else
                    {
                        if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "''");
                        else theDecodeParams = theDecodeParams.Replace(ParameterTag, "");
                    }
                }
                else if (ParameterTag.ToUpper() == "{SECTION}")
                {
                    if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + SqlEscape(strCurrentSection) + "'");
                    else theDecodeParams = theDecodeParams.Replace(ParameterTag, strCurrentSection);
                }
                else if (ParameterTag.ToUpper() == "{ROWCURR}")
                {
                    // The row index is inserted as given, unquoted in both modes.
                    theDecodeParams = theDecodeParams.Replace(ParameterTag, DocRow.ToString(NumberFormatInfo.InvariantInfo));
                }
                else if (ParameterTag.ToUpper() == "{ROWTOT}")
                {
                    // Counts the stored rows of the section passed in; 0 when the table cannot be
                    // built.
                    DataTable dt = GetDataTable(CurrentDocument.Value, Section);
                    if (dt != null)
                        theDecodeParams = theDecodeParams.Replace(ParameterTag, dt.Rows.Count.ToString(NumberFormatInfo.InvariantInfo));
                    else
                        theDecodeParams = theDecodeParams.Replace(ParameterTag, "0");
                }
                else if (ParameterTag.ToUpper() == "{ROWCURRIGNORE}")
                {
                    // Quoted gives '1' or '0'; unquoted gives bool.ToString, that is True or
                    // False.
                    if (Quoted)
                    {
                        if (IgnoreCurrRow)
                            theDecodeParams = theDecodeParams.Replace(ParameterTag, "'1'");
                        else
                            theDecodeParams = theDecodeParams.Replace(ParameterTag, "'0'");
                    }
                    else
                    {
                        theDecodeParams = theDecodeParams.Replace(ParameterTag, IgnoreCurrRow.ToString());
                    }
                }
                else
                {
                    // '{Head.Qty|0}' splits into default '0', section 'Head' and field 'Qty'. A
                    // separator at position 0 is not treated as one, because IndexOf must return
                    // more than 0.
                    string FieldParam = theDecodeParams.Substring(BPos + 1, FPos - BPos - 1);
                    int DefPos;
                    if ((DefPos = FieldParam.IndexOf("|")) > 0)
                    {
                        Parameter = FieldParam.Substring(DefPos + 1);
                        FieldParam = FieldParam.Substring(0, DefPos);
                    }
                    else Parameter = null;

                    string strSection;
                    if ((DefPos = FieldParam.IndexOf(".")) > 0)
                    {
                        strSection = FieldParam.Substring(0, DefPos);
                        FieldParam = FieldParam.Substring(DefPos + 1);
                    }
                    else strSection = "";
                    string strBarCodeInfo;
                    if ((DefPos = FieldParam.IndexOf("§")) > 0)
                    {
                        strBarCodeInfo = FieldParam.Substring(DefPos + 1);
                        FieldParam = FieldParam.Substring(0, DefPos);
                    }
                    else strBarCodeInfo = "";

                    decimal decCurrentDocRow;
                    bool blFieldValued = true;
                    // A reference to the current section, or one with no section, reads at DocRow.
                    // A reference to another section reads that section's row 0.
                    if (strSection == "" || strSection == strCurrentSection)
                    {
                        // Parametro di campo sulla stessa sezione, con posizione se non specificata è quella corrente
                        decCurrentDocRow = DocRow;
                        strSection = strCurrentSection;
                        // A '-1' suffix walks back to the nearest earlier row that is not skipped,
                        // tested on CurrentSection. From row 3 with row 2 skipped and row 1 not,
                        // row 1 is read. At row 0, or when all earlier rows are skipped, the
                        // default is used.
                        if (FieldParam.EndsWith("-1"))
                        {
                            bool bBreak = false;

                            while (!bBreak && decCurrentDocRow > 0)
                            {
                                decCurrentDocRow = decCurrentDocRow - 1;

                                bBreak = !IsSkippedRow(CurrentDocument.Value, CurrentSection.Value, decCurrentDocRow);
                            }
                            if (bBreak)
                            {
                                FieldParam = FieldParam.Substring(0, FieldParam.Length - 2);
                            }
                            else
                            {
                                blFieldValued = false;
                            }
                        }
                    }
                    else
                    {
                        // Parametro di campo di altra sezione, si lavora alla sua posizione corrente
                        decCurrentDocRow = 0;
                    }

                    // When there is no usable earlier row, the default replaces the tag, quoted
                    // but not escaped; a missing default leaves '' or nothing.
                    if (blFieldValued == false)
                    {
                        if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + Parameter + "'");
                        else theDecodeParams = theDecodeParams.Replace(ParameterTag, Parameter);
                    }
                    else
                    {
                        bool TagProcessed = false;

                        // Section BARCODE reads the barcode info of row DocRow: the field part is
                        // the Type and the part after '§' is the Key. So '{BARCODE.GSI-128§17}'
                        // gives the stored date of AI 17 in 's' form.
                        if (strSection.ToUpper() == "BARCODE")
                        {
                            DataTable bci = GetBarCodeInfo(DocRow);
                            string strFormat = "";
                            // A '[pattern]' inside the key part is cut out and used with
                            // TryParseExact to turn the stored text into 's' form. Text that does
                            // not match the pattern is inserted unchanged.
                            if (strBarCodeInfo.IndexOf("[") >= 0 && strBarCodeInfo.LastIndexOf("]") > strBarCodeInfo.IndexOf("["))
                            {
                                strFormat = strBarCodeInfo.Substring(strBarCodeInfo.IndexOf("[") + 1, strBarCodeInfo.LastIndexOf("]") - strBarCodeInfo.IndexOf("[") - 1);
                                strBarCodeInfo = strBarCodeInfo.Remove(strBarCodeInfo.IndexOf("["), strBarCodeInfo.LastIndexOf("]") - strBarCodeInfo.IndexOf("[") + 1);
                            }
                            bci.DefaultView.RowFilter = "[Type]='" + SqlEscape(FieldParam) + "' AND [Key]='" + SqlEscape(strBarCodeInfo) + "'";
                            // Exactly one info row must match; otherwise the tag falls through to
                            // the default handling.
                            if (bci.DefaultView.Count == 1)
                            {
                                string strValue;
                                // Number wins over DateTime, which wins over the raw Data text.
                                if (bci.DefaultView[0]["Number"] != DBNull.Value)
                                {
                                    decimal NumberValue = (decimal)bci.DefaultView[0]["Number"];
                                    strValue = NumberValue.ToString(NumberFormatInfo.InvariantInfo);
                                }
                                else if (bci.DefaultView[0]["DateTime"] != DBNull.Value)
                                {
                                    DateTime DateTimeValue = (DateTime)bci.DefaultView[0]["DateTime"];
                                    strValue = DateTimeValue.ToString("s", DateTimeFormatInfo.InvariantInfo);
                                }
                                else
                                {
                                    strValue = bci.DefaultView[0]["Data"].ToString();
                                }
                                if (!string.IsNullOrWhiteSpace(strFormat))
                                {
                                    DateTime dt;
                                    if (DateTime.TryParseExact(strValue, strFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dt))
                                        strValue = dt.ToString("s", DateTimeFormatInfo.InvariantInfo);
                                }
                                if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + SqlEscape(strValue) + "'");
                                else theDecodeParams = theDecodeParams.Replace(ParameterTag, strValue);
                                TagProcessed = true;
                            }
                        }
                        else
                        {
                            bool CurrentTag = false;
                            if (strSection == "" || strSection == strCurrentSection)
                            {
                                // CURRENT in the current section stands for CurrentValue,
                                // formatted invariantly. When CurrentValue is null, the tag is not
                                // looked up as a field and goes to the default handling.
                                if (FieldParam == "CURRENT")
                                {
                                    CurrentTag = true;
                                    if (CurrentValue != null)
                                    {
                                        string strValue;
                                        if (CurrentValue.GetType() == typeof(decimal))
                                            strValue = ((decimal)CurrentValue).ToString(NumberFormatInfo.InvariantInfo);
                                        else if (CurrentValue.GetType() == typeof(DateTime))
                                            strValue = ((DateTime)CurrentValue).ToString("s", DateTimeFormatInfo.InvariantInfo);
                                        else
                                            strValue = CurrentValue.ToString();
                                        if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + SqlEscape(strValue) + "'");
                                        else theDecodeParams = theDecodeParams.Replace(ParameterTag, strValue);
                                        TagProcessed = true;
                                    }
                                }
                            }
                            if (!CurrentTag)
                            {
                                // The section name is resolved to its Position (0 when not found),
                                // and its fields are searched by name, case-insensitively.
                                DataView Sect1 = GetSectionView(CurrentDocument.Value, strSection);
                                decimal strCurrentDecSection = 0;
                                if (Sect1 != null && Sect1.Count == 1)
                                {
                                    strCurrentDecSection = (decimal)Sect1[0]["Position"];
                                }
                                DataTable dt = GetFieldsTable(CurrentDocument.Value, strCurrentDecSection);
                                bool blAutoNum = false;
                                bool blSkipped = false;
                                for (int index = 0; index < dt.Rows.Count && !TagProcessed; index++)
                                {
                                    string strFieldName = dt.Rows[index]["FieldName"].ToString();
                                    if (strFieldName.ToUpper() == FieldParam.ToUpper())
                                    {
                                        // The value is read as invariant text at the chosen row.
                                        string TempValue = (string)GetDocData(CurrentDocument.Value, strCurrentDecSection, decCurrentDocRow, strFieldName, out blAutoNum, out blSkipped, true);
                                        if (strBarCodeInfo == "")
                                        {
                                            if (Quoted) theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + SqlEscape(TempValue) + "'");
                                            else theDecodeParams = theDecodeParams.Replace(ParameterTag, TempValue);
                                            TagProcessed = true;
                                        }
                                        else
                                        {
                                            // With an Info part, the value is decoded through the
                                            // field's own decode view, whose parameters are
                                            // expanded recursively, and the column named by Info
                                            // is inserted. A failed lookup falls to the default.
                                            string SummaryDesc = TempValue;
                                            bool bFound;
                                            bool bEmpty;
                                            SummaryDesc = DecodeField(dt.Rows[index]["DecodeView"].ToString(), dt.Rows[index]["DecVWSort"].ToString(), ParseDecodeParameters(Section, decCurrentDocRow, dt.Rows[index]["DecVWParam"].ToString(), true, true, null),
                                                            FieldTypes.String,
                                                            TempValue, strBarCodeInfo, decCurrentDocRow, true, out bFound, out bEmpty);

                                            if (bFound)
                                            {
                                                if (Quoted)
                                                    theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + SqlEscape(SummaryDesc) + "'");
                                                else
                                                    theDecodeParams = theDecodeParams.Replace(ParameterTag, SummaryDesc);
                                                TagProcessed = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // An unresolved tag uses its default: inserted raw when unquoted or when
                        // it holds a nested tag, quoted otherwise. With no default, the error is
                        // reported and the tag removed.
                        if (!TagProcessed)
                        {
                            if (Parameter != null)
                            {
                                if ((Parameter.IndexOf("{") >= 0) || !Quoted)
                                    theDecodeParams = theDecodeParams.Replace(ParameterTag, Parameter);
                                else
                                    theDecodeParams = theDecodeParams.Replace(ParameterTag, "'" + Parameter + "'");
                            }
                            else
                            {
                                ShowExceptionMessage(PWName(), "ParseDecodeParameters", "Unable to parse '" + ParameterTag + "' parameter");
                                theDecodeParams = theDecodeParams.Replace(ParameterTag, "");
                            }
                        }
                    }
                }
            }
        }
        return theDecodeParams;
    }

    // - Decodifica il valore indicato ---
    public string DecodeField(string DecodeView, string DecodeViewSort, string DecodeParams, FieldTypes CodeType, string Code, string FieldReq, decimal WorkOnRow, bool FetchIgnoreCurrentRow, out bool bFound, out bool bEmpty)
    {
        // Looks Code up in a decode view and returns the DESCRIPTION column of the first row, or
        // the FieldReq column when given. bFound tells whether a row came back, and bEmpty whether
        // the code counted as empty; only one record is requested.
        string DescValue = "";
        bFound = false;
        bEmpty = true;
        if (Code != "")
        {
            bool FirstPage;
            bool LastPage;
            bool bDecode = false;
            string strCode = "";
            // Boolean codes add no code filter, so the lookup rests on DecodeParams alone.
            if (CodeType == FieldTypes.Boolean)
            {
                bDecode = true;
                bEmpty = false;
            }
            else if (CodeType == FieldTypes.Integer || CodeType == FieldTypes.Real)
            {
                decimal decCode;
                // Numbers parse with the current culture. 0 or unparsable text counts as empty and
                // is not looked up, while '15' gives [CODE]=15.
                if (decimal.TryParse(Code, out decCode))
                {
                    if (decCode != 0)
                    {
                        strCode = "[CODE]=" + decCode.ToString(NumberFormatInfo.InvariantInfo);
                        bDecode = true;
                        bEmpty = false;
                    }
                }
            }
            else if (CodeType == FieldTypes.Date || CodeType == FieldTypes.Time || CodeType == FieldTypes.DateTime)
            {
                DateTime dtCode;
                // Dates parse with the current culture's short patterns d, t or g. A year before
                // 1899 counts as empty; otherwise the value is sent as ISO text converted with
                // style 126.
                if ((CodeType == FieldTypes.Date && DateTime.TryParseExact(Code, "d", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dtCode))
                    || (CodeType == FieldTypes.Time && DateTime.TryParseExact(Code, "t", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dtCode))
                    || (CodeType == FieldTypes.DateTime && DateTime.TryParseExact(Code, "g", DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None, out dtCode)))
                {
                    if (dtCode.Year >= 1899)
                    {
                        strCode = "[CODE]=CONVERT(datetime, '" + dtCode.ToString("s", DateTimeFormatInfo.InvariantInfo) + "', 126)";
                        bDecode = true;
                        bEmpty = false;
                    }
                }
            }
            else
            {
                // Other codes are matched as quoted, escaped text; bEmpty keeps its initial true
                // for them.
                strCode = "[CODE]='" + SqlEscape(Code) + "'";
                bDecode = true;
            }
            if (bDecode)
            {
                // The call asks for the first record only: OnlyFirstRecordsNo 1, page 0, size 1,
                // default sort.
                DataTable SumTable = GetDecodeDataSource(DecodeView, DecodeViewSort, DecodeParams,
                                                         strCode, 1, 0, 1, "",
                                                         WorkOnRow, FetchIgnoreCurrentRow, out FirstPage, out LastPage);
                if (SumTable != null && SumTable.Rows.Count >= 1)
                {
                    bFound = true;
                    if (FieldReq == "")
                        DescValue = SumTable.Rows[0]["DESCRIPTION"].ToString();
                    else
                        DescValue = SumTable.Rows[0][FieldReq].ToString();
                }
            }
        }
        return DescValue;
    }

    // -- BARCODES MANAGEMENT ------------------------------------------

    protected DataTable GetBarCodes(decimal SectionRow)
    {
        bool AutoNum;
        bool Skipped;
        // Casts CurrentDocument and CurrentSection to decimal, so both query parameters must be
        // present. The list is created on first access by GetDocData.
        return (DataTable)GetDocData((decimal)CurrentDocument, (decimal)CurrentSection, SectionRow, "§BARCODES§", out AutoNum, out Skipped);
    }
    protected DataTable GetBarCodeInfo(decimal SectionRow)
    {
        bool AutoNum;
        bool Skipped;
        // The same applies to the info table that the parsers fill and BARCODE tags read.
        return (DataTable)GetDocData((decimal)CurrentDocument, (decimal)CurrentSection, SectionRow, "§BARCODEINFOS§", out AutoNum, out Skipped);
    }

    // - Add a barcode to current row.
    public bool AddBarCode(decimal SectionRow, string BarCode, bool bParseAnyway, out string Message)
    {
        // Accepts only text starting with ']C1' (parsed as GS1-128) or ']Q1' (parsed as QR);
        // anything else returns false. A new code is added to the row's list. A repeat returns
        // false unless bParseAnyway is set, in which case it is parsed again into the info table.
        Message = string.Empty;
        if (!string.IsNullOrWhiteSpace(BarCode) && (BarCode.StartsWith("]C1") || BarCode.StartsWith("]Q1"))) // ]C1 or ]Q1 prefix required for all barcodes
        {
            DataTable bc = GetBarCodes(SectionRow);
            // The filter stays on the list's shared view, and the IsWrong update for a repeat
            // below goes through it.
            bc.DefaultView.RowFilter = "[BarCode]='" + SqlEscape(BarCode) + "'"; // Cerco eventuali barcode identici
            if (bc.DefaultView.Count == 0 || bParseAnyway)
            {
                DataRow newbc = null;
                if (bc.DefaultView.Count == 0)
                {
                    newbc = bc.NewRow();
                    newbc["BarCode"] = BarCode;
                    bc.Rows.Add(newbc);
                }
                // barcode GS1-128 + barcode QR-CODE
                if (BarCode.StartsWith("]C1"))
                {
                    // A built-in default separator is used unless the GSI128separator setting is
                    // non-empty, in which case its first character is taken.
                    char sep = 'Ï';
                    if (!string.IsNullOrEmpty(System.Web.Configuration.WebConfigurationManager.AppSettings["GSI128separator"]))
                        sep = System.Web.Configuration.WebConfigurationManager.AppSettings["GSI128separator"][0];
                    // The three-character prefix is removed before parsing.
                    ParseGSI128(SectionRow, BarCode.Substring(3), sep, out Message);
                }
                else if (BarCode.StartsWith("]Q1"))
                {
                    // QR lines are split on CRLF unless the QRCODEseparator setting supplies
                    // another separator.
                    string sep = "\r\n";
                    if (!string.IsNullOrEmpty(System.Web.Configuration.WebConfigurationManager.AppSettings["QRCODEseparator"]))
                        sep = System.Web.Configuration.WebConfigurationManager.AppSettings["QRCODEseparator"];
                    ParseQRCode(SectionRow, BarCode.Substring(3), sep, out Message);
                }
                // The barcode is flagged wrong whenever the parser left a message. The method
                // still returns true, and Message carries the reason.
                bool IsWrong = !string.IsNullOrWhiteSpace(Message);
                if (newbc != null) 
                    newbc["IsWrong"] = IsWrong;
                else
                    bc.DefaultView[0]["IsWrong"] = IsWrong;
                return true;
            }
        }
        return false;
    }

    // - Remove all the barcodes and their infos from the current row
    public void ClearBarCode(decimal SectionRow)
    {
        SetDocData((decimal)CurrentDocument, (decimal)CurrentSection, SectionRow, "§BARCODES§", null, false, false);
        SetDocData((decimal)CurrentDocument, (decimal)CurrentSection, SectionRow, "§BARCODEINFOS§", null, false, false);
    }

    // - Parse QR Code
    protected void ParseQRCode(decimal SectionRow, string BarCode, string LineSep, out string Message)
    {
        // Turns the configured separator into '\n' and stores each line as an info row of Type
        // QR-CODE, keyed by its 1-based line number, updating any row with the same key. 'A\r\nB'
        // gives keys '1' → A and '2' → B. Message stays empty, and keys from an earlier, longer
        // scan are kept.
        Message = string.Empty;
        string codes = BarCode.Replace(LineSep, "\n");
        string[] codesRows = codes.Split('\n');
        for (int codesRow = 1; codesRow <= codesRows.Length; codesRow++)
        {
            bool recExists = false;
            DataTable bci = GetBarCodeInfo(SectionRow);
            for (int index = 0; index < bci.Rows.Count && !recExists; index++)
            {
                if (bci.Rows[index]["Key"].ToString() == codesRow.ToString() &&
                    bci.Rows[index]["Type"].ToString() == "QR-CODE")
                {
                    recExists = true;
                    bci.Rows[index]["Data"] = codesRows[codesRow - 1];
                }
            }
            if (!recExists)
            {
                DataRow bcif = bci.NewRow();
                bcif["Key"] = codesRow.ToString();
                bcif["Data"] = codesRows[codesRow - 1];
                bcif["Description"] = "QR-CODE riga " + codesRow.ToString();
                bcif["Type"] = "QR-CODE";
                bci.Rows.Add(bcif);
            }
        }
    }


    // - Parse numeric barcode, with decimals positions
    private string ParseGSI128_GetData(ref string BarCode, string App, out decimal? dData, ref string Message)
    {
        // Numeric element: one digit gives the count of decimals, then six digits are scaled by 10
        // to that power. '3001250' gives 3 decimals and '001250', that is 1.25. The six-digit text
        // is returned even when the number is malformed.
        dData = null;
        int fraction;
        if (BarCode.Length < 1 || !int.TryParse(BarCode.Substring(0, 1), out fraction))
        {
            Message = "GSI-128, App.'" + App + "' missing decimals count";
        }
        else
        {
            BarCode = BarCode.Substring(1);
            string unscaled = ParseGSI128_GetData(ref BarCode, App, 6, ref Message);
            if (unscaled != null)
            {
                decimal data;
                if (decimal.TryParse(unscaled, out data))
                    dData = data / (decimal)Math.Pow(10, fraction);
                else
                    Message = "GSI-128, App.'" + App + "' wrong number format";
            }
            return unscaled;
        }
        return null;
    }


    // - Parse SSCC Datetime barcode
    private string ParseGSI128_GetData(ref string BarCode, string App, out DateTime? dtData, ref string Message)
    {
        // Six-character YYMMDD date, with the century picked around the current year. A two-digit
        // year 51 to 99 above the current one goes to the previous century, and one 50 to 99 below
        // goes to the next. So in a year ending in 30, '90' is read in the previous century and
        // '05' in the current one.
        dtData = null;
        string StrData = ParseGSI128_GetData(ref BarCode, App, 6, ref Message);
        if ((StrData != null) && (StrData.Length == 6))
        {
            int y, m, d;
            if (!int.TryParse(StrData.Substring(0, 2), out y) ||
                !int.TryParse(StrData.Substring(2, 2), out m) ||
                !int.TryParse(StrData.Substring(4, 2), out d))
                Message = "GSI-128, App.'" + App + "' wrong date format";
            else
            {
                int delta = y - (DateTime.Now.Year % 100);
                int prefix = DateTime.Now.Year - (DateTime.Now.Year % 100);
                if (delta >= 51 && delta <= 99) prefix--;
                else if (delta >= -99 && delta <= -50) prefix++;
                y = prefix + y;
                try
                {
                    // Day 00 means the last day of the month, so month 02 of a leap year gives day
                    // 29. An impossible month or day is reported as a wrong date format.
                    if (d == 0) dtData = new DateTime(y, m, DateTime.DaysInMonth(y, m));
                    else dtData = new DateTime(y, m, d);
                }
                catch { Message = "GSI-128, App.'" + App + "' wrong date format"; }
            }
        }
        return StrData;
    }


    // - Parse data obtined
    private string ParseGSI128_GetData(ref string BarCode, string App, int DataLength, ref string Message)
    {
        // Takes exactly DataLength characters. A shorter remainder sets the message and leaves
        // BarCode untouched.
        string Data = null;
        if (BarCode.Length < DataLength)
        {
            Message = "GSI-128, App.'" + App + "' requires " + DataLength + " character for data";
        }
        else
        {
            Data = BarCode.Substring(0, DataLength);
            BarCode = BarCode.Substring(DataLength);
        }
        return Data;
    }

    // - Parse numeric barcode without decimals positions
    private string ParseGSI128_GetVarLenData(ref string BarCode, string App, int MaxLength, char FNC1, out decimal? dData, ref string Message, int DataPartLen = 0)
    {
        // Variable-length numeric element: one decimals digit, then text up to FNC1. With
        // DataPartLen, the first characters are returned as text and only the rest is scaled.
        // '2978123' with DataPartLen 3 gives 2 decimals, text '978' and number 1.23.
        dData = null;
        int fraction;
        if (BarCode.Length < 1 || !int.TryParse(BarCode.Substring(0, 1), out fraction))
        {
            Message = "GSI-128, App.'" + App + "' missing decimals count";
        }
        else
        {
            BarCode = BarCode.Substring(1);
            string StrData = ParseGSI128_GetVarLenData(ref BarCode, App, MaxLength, FNC1, ref Message);
            if (StrData != null)
            {
                string StrDataPart1 = StrData;
                if (DataPartLen > 0)
                {
                    if (StrData.Length < DataPartLen) 
                        Message = "GSI-128, App.'" + App + "' missing fixed data part";
                    else
                    {
                        StrDataPart1 = StrData.Substring(0, DataPartLen);
                        StrData = StrData.Substring(DataPartLen);
                    }
                }
                decimal data;
                if (decimal.TryParse(StrData, out data))
                    dData = data / (decimal)Math.Pow(10, fraction);
                else
                    Message = "GSI-128, App.'" + App + "' wrong number format";
                StrData = StrDataPart1;
            }
            return StrData;
        }
        return null;
    }


    // - QR-Code and GSI-128 without fixed length Alphanumerical Parser 
    private string ParseGSI128_GetVarLenData(ref string BarCode, string App, int MaxLength, char FNC1, ref string Message)
    {
        // Reads up to the FNC1 separator and leaves it on BarCode for the main loop to skip; with
        // no separator it takes the rest. Text longer than MaxLength before a separator sets the
        // message and consumes nothing, while a final element is taken even when too long. A
        // separator at position 0 returns null.
        string Data = null;
        int FNCPos = BarCode.IndexOf(FNC1);
        if (FNCPos > 0)
        {
            if (FNCPos > MaxLength) 
                Message = "GSI-128, App.'" + App + "' can be up to " + MaxLength + " character for data";
            else
            {
                Data = BarCode.Substring(0, FNCPos);
                BarCode = BarCode.Substring(FNCPos);
            }
        }
        else if (FNCPos < 0) // Last Data
        {
            if (BarCode.Length > MaxLength)
                Message = "GSI-128, App.'" + App + "' can be up to " + MaxLength + " character for data";
            Data = BarCode;
            BarCode = string.Empty;
        }
        return Data;
    }


    // - Main QR-Code and GSI-128 parser function --------------------------------------
    // - Command cut reference: https://www.gs1.org/sites/default/files/docs/barcodes/aigenspecrel18_2_attached_k.pdf
    //       Important notes:
    //           That's not the whole list, and this presumes GSI-128 and QR-Code used are in GS1 standard.
    //           Parsing is based on first 4/5 barcode characters then first 2 data chars.
    protected void ParseGSI128(decimal SectionRow, string BarCode, char FNC1, out string Message)
    {
        // Loops over application identifiers until the text is used up or a message is set. A
        // leading FNC1 is skipped, and two digits select the AI; several families read one or two
        // more digits to complete it. The matching reader then consumes the data, and a non-empty
        // result is stored in the row's info table, keyed by the full AI with Type GSI-128,
        // replacing any earlier row with that key.
        Message = string.Empty;
        while (!string.IsNullOrWhiteSpace(BarCode) && Message == string.Empty)
        {
            if (BarCode[0] == FNC1)
                BarCode = BarCode.Substring(1);
            else
            {
                // A single leftover character ends parsing without a message.
                if (BarCode.Length < 2) return;
                string Cmd = BarCode.Substring(0, 2);
                string cutRef = null;
                string Data = null;
                string Description = null;
                string RowData = null;
                DateTime? dtData = null;
                decimal? decData = null;
                // The two AI digits are consumed before the data reader runs.
                BarCode = BarCode.Substring(2);
                switch (Cmd)
                {
                    case "00": // SSCC - Serial Shipping Container Code
                        Description = "Serial Shipping Container Code (SSCC)";
                        // Fixed-length AIs take their data with no separator, so the next AI
                        // follows immediately.
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 18, ref Message);
                        break;
                    case "01": // GTIN - Global Trade Item Number
                        Description = "Global Trade Item Number (GTIN)";
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 14, ref Message);
                        break;
                    case "02": // CONTENT - Identification of Variable Measured Trade Items Contained in a Logistic Unit
                        Description = "Identificazione delle Unità Commerciali a Misura Fissa contenute nell'Unità logistica";
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 14, ref Message);
                        break;
                    case "10": // BATCH/LOT - Lotto
                        Description = "Numero di lotto";
                        // Variable-length AIs end at FNC1 or at the end of the text.
                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 20, FNC1, ref Message);
                        break;
                    case "11": // PROD DATE - Production date
                        Description = "Data di produzione";
                        // Date AIs also set dtData, which fills the info row's DateTime column.
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, out dtData, ref Message);
                        break;
                    case "12": // DUE DATE - Payment due date
                        Description = "Data scadenza pagamento fattura";
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, out dtData, ref Message);
                        break;
                    case "13": // PACK DATE - Packaging date
                        Description = "Data di confezionamento";
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, out dtData, ref Message);
                        break;
                    case "15": // BEST BEF/SELL BY - Best before / Sell by date
                        Description = "Data minima di validità";
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, out dtData, ref Message);
                        break;
                    case "17": // USE BY - Expiration date
                        Description = "Data di scadenza";
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, out dtData, ref Message);
                        break;
                    case "20": // VARIANT - Product Variant
                        Description = "Variante del Prodotto";
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 2, ref Message);
                        break;
                    case "21": // SERIAL - Serial Number
                        Description = "Numero di serie(Serial Number)";
                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 20, FNC1, ref Message);
                        break;
                    case "22":
                        Description = "Dati secondarii (Q.tà/Scad./Lotto)";
                        // Manage INM decoration
                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 29, FNC1, ref Message);
                        // AI 22 is decoded further. An optional leading quantity ('8' then two
                        // digits, '9' then five) is stored as '22QTY'; a date block selected by
                        // its first character is stored as '22EXP'; the remainder, without its
                        // last character, is stored as '22'. For example, '805…' records quantity
                        // 5 and continues after the third character.
                        if (string.IsNullOrEmpty(Data)) break;
                        RowData = "";
                        decimal? RowQty = null;
                        // Any other leading character leaves RowQty null and Data unchanged.
                        switch (Data[0])
                        {
                            case '8':
                                RowData = Data.Substring(1, 2);
                                decimal decRowQty;
                                if (decimal.TryParse(RowData, out decRowQty))
                                    RowQty = decRowQty;
                                Data = Data.Substring(3);
                                break;
                            case '9':
                                RowData = Data.Substring(1, 5);
                                if (decimal.TryParse(RowData, out decRowQty))
                                    RowQty = decRowQty;
                                Data = Data.Substring(6);
                                break;
                        }
                        if (RowQty != null)
                        {
                            bool recExists = false;
                            DataTable bci = GetBarCodeInfo(SectionRow);
                            for (int index = 0; index < bci.Rows.Count && !recExists; index++)
                            {
                                if (bci.Rows[index]["Key"].ToString() == Cmd + "QTY" &&
                                    bci.Rows[index]["Type"].ToString() == "GSI-128")
                                {
                                    recExists = true;
                                    bci.Rows[index]["Data"] = RowData;
                                    bci.Rows[index]["DateTime"] = System.DBNull.Value;
                                    bci.Rows[index]["Number"] = RowQty.Value;
                                }
                            }
                            if (!recExists)
                            {
                                DataRow bcif = bci.NewRow();
                                bcif["Key"] = Cmd + "QTY";
                                bcif["Data"] = RowData;
                                bcif["DateTime"] = System.DBNull.Value;
                                bcif["Number"] = RowQty.Value;
                                bcif["Description"] = Description;
                                bcif["Type"] = "GSI-128";
                                bci.Rows.Add(bcif);
                            }
                        }
                        DateTime? RowDate = null;
                        int Anno = -1;
                        int Mese = -1;
                        int Giorno = -1;
                        int Ora = 0;
                        // The date block is chosen by its leading character: '2' is
                        // month-day-year, '3' year-month-day, '4' year-month-day-hour. '5' and '6'
                        // carry no month and so give no date, and '7' has none. Any other start is
                        // a month-year pair whose day 0 means the month's last day.
                        switch (Data[0])
                        {
                            case '2':
                                RowData = Data.Substring(1, 6);
                                if (!int.TryParse(RowData.Substring(4, 2), out Anno)) Anno = -1;
                                if (!int.TryParse(RowData.Substring(0, 2), out Mese)) Mese = -1;
                                if (!int.TryParse(RowData.Substring(2, 2), out Giorno)) Giorno = -1;
                                Data = Data.Substring(7);
                                break;
                            case '3':
                                RowData = Data.Substring(1, 6);
                                if (!int.TryParse(RowData.Substring(0, 2), out Anno)) Anno = -1;
                                if (!int.TryParse(RowData.Substring(2, 2), out Mese)) Mese = -1;
                                if (!int.TryParse(RowData.Substring(4, 2), out Giorno)) Giorno = -1;
                                Data = Data.Substring(7);
                                break;
                            case '4':
                                RowData = Data.Substring(1, 8);
                                if (!int.TryParse(RowData.Substring(0, 2), out Anno)) Anno = -1;
                                if (!int.TryParse(RowData.Substring(2, 2), out Mese)) Mese = -1;
                                if (!int.TryParse(RowData.Substring(4, 2), out Giorno)) Giorno = -1;
                                if (!int.TryParse(RowData.Substring(6, 2), out Ora)) Ora = 0;
                                Data = Data.Substring(9);
                                break;
                            case '5':
                                RowData = Data.Substring(1, 5);
                                if (!int.TryParse(RowData.Substring(0, 2), out Anno)) Anno = -1;
                                Data = Data.Substring(6);
                                break;
                            case '6':
                                RowData = Data.Substring(1, 7);
                                if (!int.TryParse(RowData.Substring(0, 2), out Anno)) Anno = -1;
                                if (!int.TryParse(RowData.Substring(5, 2), out Ora)) Ora = 0;
                                Data = Data.Substring(8);
                                break;
                            case '7':
                                Data = Data.Substring(1);
                                break;
                            default:
                                RowData = Data.Substring(0, 4);
                                if (!int.TryParse(RowData.Substring(2, 2), out Anno)) Anno = -1;
                                if (!int.TryParse(RowData.Substring(0, 2), out Mese)) Mese = -1;
                                Giorno = 0;
                                Data = Data.Substring(4);
                                break;
                        }
                        // The same century window as the date reader applies, and the hour goes
                        // into the time.
                        if (Anno != -1 && Mese != -1 && Giorno != -1)
                        {
                            int delta = Anno - (DateTime.Now.Year % 100);
                            int prefix = DateTime.Now.Year - (DateTime.Now.Year % 100);
                            if (delta >= 51 && delta <= 99) prefix--;
                            else if (delta >= -99 && delta <= -50) prefix++;
                            Anno = prefix + Anno;
                            try
                            {
                                if (Giorno == 0) RowDate = new DateTime(Anno, Mese, DateTime.DaysInMonth(Anno, Mese), Ora, 0, 0);
                                else RowDate = new DateTime(Anno, Mese, Giorno, Ora, 0, 0);
                            }
                            catch { RowDate = null; }
                        }
                        if (RowDate != null)
                        {
                            bool recExists = false;
                            DataTable bci = GetBarCodeInfo(SectionRow);
                            for (int index = 0; index < bci.Rows.Count && !recExists; index++)
                            {
                                if (bci.Rows[index]["Key"].ToString() == Cmd + "EXP" &&
                                    bci.Rows[index]["Type"].ToString() == "GSI-128")
                                {
                                    recExists = true;
                                    bci.Rows[index]["Data"] = RowData;
                                    bci.Rows[index]["DateTime"] = RowDate.Value;
                                    bci.Rows[index]["Number"] = System.DBNull.Value;
                                }
                            }
                            if (!recExists)
                            {
                                DataRow bcif = bci.NewRow();
                                bcif["Key"] = Cmd + "EXP";
                                bcif["Data"] = RowData;
                                bcif["DateTime"] = RowDate.Value;
                                bcif["Number"] = System.DBNull.Value;
                                bcif["Description"] = Description;
                                bcif["Type"] = "GSI-128";
                                bci.Rows.Add(bcif);
                            }
                        }
                        // The last character of what remains is dropped before storing under '22'.
                        Data = Data.Substring(0, Data.Length - 1);
                        break;
                    case "23": // LOT - Decorated Lot Number
                        int sLot;
                        if (BarCode.Length < 1 || !int.TryParse(BarCode.Substring(0, 1), out sLot))
                        {
                            Message = "GSI-128, App.'" + Cmd + "' wrong data length format";
                            break;
                        }
                        BarCode = BarCode.Substring(1);
                        // One digit n gives a lot of 2n+1 characters, so '3' reads 7.
                        sLot = (sLot * 2) + 1;
                        Description = "Numero di lotto (obsoleto)";
                        Data = ParseGSI128_GetData(ref BarCode, Cmd, sLot, ref Message);
                        break;
                    case "24": // ADDITIONAL ID
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        // The extra digit becomes part of the key, so AI 240 is stored as '240'.
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Identificazione aggiuntiva prodotto";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                break;
                            case "1":
                                Description = "Numero di parte cliente";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                break;
                            case "2":
                                Description = "Numero di variazione ordine";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 6, FNC1, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "25": // ADDITIONAL INFO
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Numero di serie secondario";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                break;
                            case "1":
                                Description = "Riferimento all'ente di origine";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                break;
                            case "3":
                                Description = "Global Document Type Identifier";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 17, FNC1, ref Message);
                                break;
                            case "4":
                                Description = "GLN Extension Component";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 20, FNC1, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "30": // DECATO PIECES
                        Description = "Numero di colli";
                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 8, FNC1, ref Message);
                        decimal dTemp0;
                        if ((Data == null) || !decimal.TryParse(Data, out dTemp0))
                        {
                            Message = "GSI-128, App.'" + Cmd + "' bad format";
                            break;
                        }
                        // The count is also stored as Number.
                        decData = dTemp0;
                        break;
                    // '3103001250' gives key '310', Data '001250' and Number 1.25. The fourth AI
                    // digit is the decimals count read by the numeric reader, not part of the key.
                    case "31": // DECIMAL MEASURES (metric)
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Peso netto del prodotto in kg";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "1":
                                Description = "Lunghezza del prodotto/Prima Dimensione, in metri";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "2":
                                Description = "Larghezza Prodotto/Diametro/Seconda Dimensione, in metri";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "3":
                                Description = "Profondità del prodotto / Spessore / Altezza/Terza Dimensione, in metri";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "4":
                                Description = "Area del Prodotto, in metri quadri";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "5":
                                Description = "Volume Netto del Prodotto, in litri";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "6":
                                Description = "Volume Netto del Prodotto, in metri cubi";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "32": // DECIMAL MEASURES (imperial)
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Peso netto prodotto, in Libbre";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "1":
                                Description = "Lunghezza Prodotto/Prima Dimensione, in pollici";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "2":
                                Description = "Lunghezza Prodotto/Prima Dimensione, in Piedi";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "3":
                                Description = "Lunghezza Prodotto/Prima Dimensione, in yards";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "4":
                                Description = "Larghezza Prodotto/Diametro/Seconda Dimensione, in pollici";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "5":
                                Description = "Larghezza Prodotto/Diametro/Seconda Dimensione, in Piedi";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "6":
                                Description = "Larghezza Prodotto/Diametro/Seconda Dimensione, in yards";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "7":
                                Description = "Profondità del prodotto/Spessore/Altezza/Terza Dimensione, in pollici";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "8":
                                Description = "Profondità del prodotto/Spessore/Altezza/Terza Dimensione, in Piedi";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "9":
                                Description = "Profondità del prodotto/Spessore/Altezza/Terza Dimensione, in yards";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "33": // PACKAGE MEASURES (metric)
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Peso Netto del container (kg)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "1":
                                Description = "Lunghezza Container/Prima Dimensione (metri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "2":
                                Description = "Larghezza Container/Diametro/Seconda Dimensione (metri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "3":
                                Description = "Profondità Container/Spessore/Terza Dimensione (metri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "4":
                                Description = "Area del Container (metri quadri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "5":
                                Description = "Volume Lordo del Container (Litri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "6":
                                Description = "Volume Lordo del Container (Metri Cubi)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "34": // PACKAGE MEASURES (imperial)
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Peso Netto del container (in Libbre)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "1":
                                Description = "Lunghezza Container/Prima Dimensione, in pollici";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "2":
                                Description = "Lunghezza Container/Prima Dimensione, in Piedi";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "3":
                                Description = "Lunghezza Container/Prima Dimensione in, in yards";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "4":
                                Description = "Larghezza Container/Diametro/Seconda Dimensione, in pollici";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "5":
                                Description = "Larghezza Container/Diametro/Seconda Dimensione, in Piedi";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "6":
                                Description = "Larghezza Container/Diametro/Seconda Dimensione, in yards";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "7":
                                Description = "Profondità Container/Spessore/Altezza/Terza Dimensione, in pollici";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "8":
                                Description = "Profondità Container/Spessore/Altezza/Terza Dimensione, in Piedi";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "9":
                                Description = "Profondità Container/Spessore/Altezza/Terza Dimensione, in yards";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "35": // AREA MEASURES
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Area del prodotto (Pollici quadri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "1":
                                Description = "Area del prodotto (Piedi quadri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "2":
                                Description = "Area del prodotto (Yard quadre)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "3":
                                Description = "Area del Container (Pollici quadri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "4":
                                Description = "Area del Container (Piedi quadri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "5":
                                Description = "Area del Container (Yard quadre)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "6":
                                Description = "Peso Netto (Oncia troy)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "7":
                                Description = "Peso Netto/Volume (Oncie)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "36": // VOLUME MEASURES
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Volume del prodotto (Quarti di Galloni)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "1":
                                Description = "Volume del prodotto (Galloni)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "2":
                                Description = "Volume Lordo del Container (Quarti di Galloni)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "3":
                                Description = "Volume Lordo del Container (Galloni)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "4":
                                Description = "Volume del prodotto (pollici cubi)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "5":
                                Description = "Volume del prodotto (piedi quadri)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "6":
                                Description = "Volume del prodotto (Yard quadre)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "7":
                                Description = "Volume Lordo del Container (pollici cubi)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "8":
                                Description = "Volume Lordo del Container (piede cubo)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            case "9":
                                Description = "Volume Lordo del Container (Yard quadre)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, out decData, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "37": // NUMBER OF CONTENTS
                        Description = "Numero di unità contenute";
                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 8, FNC1, ref Message);
                        decimal dTemp;
                        if ((Data == null) || !decimal.TryParse(Data, out dTemp))
                        {
                            Message = "GSI-128, App.'" + Cmd + "' bad format";
                            break;
                        }
                        decData = dTemp;
                        break;
                    case "39":
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Totale da Pagare (valuta locale)";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 15, FNC1, out decData, ref Message);
                                break;
                            case "1":
                                Description = "Totale da Pagare (con codice ISO valuta)";
                                // With DataPartLen 3, the leading characters are kept as Data and
                                // only the amount after them is scaled.
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 15, FNC1, out decData, ref Message, 3);
                                break;
                            case "2":
                                Description = "Totale da Pagare per collo (valuta locale)";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 15, FNC1, out decData, ref Message);
                                break;
                            case "3":
                                Description = "Totale da Pagare per collo (con codice ISO valuta)";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 15, FNC1, out decData, ref Message, 3);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "40":
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Numero d'ordine d'acquisto del cliente";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                break;
                            case "1":
                                Description = "Numero di consegna (GINC)";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                break;
                            case "2":
                                Description = "Numero Polizza di carico";
                                // This entry has a fixed length of 17, unlike its neighbours.
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 17, ref Message);
                                break;
                            case "3":
                                Description = "Codice Itinerario (Routing code)";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "41":
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Global Location Number di spedizione";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 13, ref Message);
                                break;
                            case "1":
                                Description = "Global Location Number di fatturazione";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 13, ref Message);
                                break;
                            case "2":
                                Description = "Global Location Number di acquisto";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 13, ref Message);
                                break;
                            case "3":
                                Description = "Imbarco per, Spedire per, (Global Location Number)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 13, ref Message);
                                break;
                            case "4":
                                Description = "Identificazione della locazione fisica (Global Location Number)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 13, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "42":
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                Description = "Spedire a codice postale";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 20, FNC1, ref Message);
                                break;
                            case "1":
                                Description = "Spedire a codice postale (con codice nazione ISO di 3 lettere)";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 15, FNC1, ref Message);
                                break;
                            case "2":
                                Description = "Paese di Origine (codice nazione ISO di 3 lettere)";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 3, ref Message);
                                break;
                            case "3":
                                Description = "Paese o Paesi di inizio processo";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 15, FNC1, ref Message);
                                break;
                            case "4":
                                Description = "Paese di processo ";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 3, ref Message);
                                break;
                            case "5":
                                Description = "Paese di dissansemblaggio";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 3, ref Message);
                                break;
                            case "6":
                                Description = "Paese of full process chain";
                                Data = ParseGSI128_GetData(ref BarCode, Cmd, 3, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "70":
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        // A third AI digit completes the 70 family here; for example, 7003 reads
                        // 10 fixed characters.
                        switch (cutRef)
                        {
                            case "0":
                                if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                                cutRef = BarCode.Substring(0, 1);
                                BarCode = BarCode.Substring(1);
                                Cmd += cutRef;
                                switch (cutRef)
                                {
                                    case "1":
                                        Description = "NATO Stock Number (NSN)";
                                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 13, ref Message);
                                        break;
                                    case "2":
                                        Description = "UN/ECE classificazione di carcasse e tagli di carne";
                                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                        break;
                                    case "3":
                                        Description = "Data e Ora di scadenza";
                                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 10, ref Message);
                                        break;
                                    case "4":
                                        Description = "Potenza attiva";
                                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 4, FNC1, ref Message);
                                        break;
                                    default:
                                        Message = "GSI-128, App.'" + Cmd + "' unknown";
                                        break;
                                }
                                break;
                            case "3":
                                Description = "Approvazione di processo (with ISO country code) + 1";
                                Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 31, FNC1, ref Message);
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "80":
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            // Families 80 and 81 take two more digits, so 8005 reads six
                            // characters and 8018 reads eighteen.
                            case "0":
                                if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                                cutRef = BarCode.Substring(0, 1);
                                BarCode = BarCode.Substring(1);
                                Cmd += cutRef;
                                switch (cutRef)
                                {
                                    case "1":
                                        Description = "Prodotti arrotolati: Larghezza/Lunghezza del prodotto arrotolato/Diametro interno/Direzione del prodotto(0=Faccia esterna, 1=Faccia interna, 9=sconosciuta o non applicabile.)/giunte (0-8, 9 significa giunte>8 o sconosciute)";
                                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 14, ref Message);
                                        break;
                                    case "2":
                                        Description = "Numero di serie nel caso il prodotto sia un Telefono cellulare";
                                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 20, FNC1, ref Message);
                                        break;
                                    case "3":
                                        Description = "Numero di Identificazione per i Beni a Rendere";
                                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                        break;
                                    case "4":
                                        Description = "Numero di Identificazione per i Beni Individuali";
                                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                        break;
                                    case "5":
                                        Description = "Prezzo per unità di misura";
                                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 6, ref Message);
                                        break;
                                    case "6":
                                        Description = "identificazione dei componenti di un collo";
                                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 18, ref Message);
                                        break;
                                    case "7":
                                        Description = "International Bank Account Number";
                                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                        break;
                                    case "8":
                                        Description = "Data di produzione";
                                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 12, FNC1, ref Message);
                                        break;
                                    default:
                                        Message = "GSI-128, App.'" + Cmd + "' unknown";
                                        break;
                                }
                                break;
                            case "1":
                                if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                                cutRef = BarCode.Substring(0, 1);
                                BarCode = BarCode.Substring(1);
                                Cmd += cutRef;
                                switch (cutRef)
                                {
                                    case "8":
                                        Description = "Numero per le Relazioni di Servizio (GSRN)";
                                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 18, ref Message);
                                        break;
                                    default:
                                        Message = "GSI-128, App.'" + Cmd + "' unknown";
                                        break;
                                }
                                break;
                            case "2":
                                if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                                cutRef = BarCode.Substring(0, 1);
                                BarCode = BarCode.Substring(1);
                                Cmd += cutRef;
                                switch (cutRef)
                                {
                                    case "0":
                                        Description = "Numero bollettino del pagamento";
                                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 25, FNC1, ref Message);
                                        break;
                                    default:
                                        Message = "GSI-128, App.'" + Cmd + "' unknown";
                                        break;
                                }
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + "' unknown";
                                break;
                        }
                        break;
                    case "81":
                        if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                        cutRef = BarCode.Substring(0, 1);
                        BarCode = BarCode.Substring(1);
                        Cmd += cutRef;
                        switch (cutRef)
                        {
                            case "0":
                                if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                                cutRef = BarCode.Substring(0, 1);
                                BarCode = BarCode.Substring(1);
                                Cmd += cutRef;
                                switch (cutRef)
                                {
                                    case "0":
                                        Description = "Codice Coupon Esteso con Simbologia GS1‐128";
                                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 6, ref Message);
                                        break;
                                    case "2":
                                        Description = "Codice Coupon Esteso con Simbologia GS1‐128";
                                        Data = ParseGSI128_GetData(ref BarCode, Cmd, 6, ref Message);
                                        break;
                                    default:
                                        Message = "GSI-128, App.'" + Cmd + "' unknown";
                                        break;
                                }
                                break;
                            case "1":
                                if (BarCode.Length < 1) { Message = "GSI-128, App.'" + Cmd + "' bad format"; break; }
                                cutRef = BarCode.Substring(0, 1);
                                BarCode = BarCode.Substring(1);
                                Cmd += cutRef;
                                switch (cutRef)
                                {
                                    case "0":
                                        Description = "Codice Coupon per essere utilizzato in Nord America";
                                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                                        break;
                                    default:
                                        Message = "GSI-128, App.'" + Cmd + "' unknown";
                                        break;
                                }
                                break;
                            default:
                                Message = "GSI-128, App.'" + Cmd + cutRef + "' unknown";
                                break;
                        }
                        break;
                    case "90":
                        Description = "Informazioni condivise tra le parti (per le quali non esiste altro AI specifico";
                        Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                        break;
                    // Any other AI from 91 to 99 is read as variable text of up to 30 characters.
                    // Everything else is unknown and stops parsing.
                    default:
                        // Private use company/party GLN
                        if (Cmd[0] == '9' && Cmd[1] >= '1' && Cmd[1] <= '9')
                        {
                            Description = "Riservato per uso interno da parte dell' Azienda";
                            Data = ParseGSI128_GetVarLenData(ref BarCode, Cmd, 30, FNC1, ref Message);
                        }
                        else
                        {
                            Message = "GSI-128, App.'" + Cmd + "' unknown";
                        }
                        break;
                }
                // Entries whose reader produced no data are not stored. A failed reader has set
                // the message, which ends the loop.
                if (!string.IsNullOrWhiteSpace(Cmd) && !string.IsNullOrWhiteSpace(Data))
                {
                    bool recExists = false;
                    DataTable bci = GetBarCodeInfo(SectionRow);
                    for (int index = 0; index < bci.Rows.Count && !recExists; index++)
                    {
                        if (bci.Rows[index]["Key"].ToString() == Cmd &&
                            bci.Rows[index]["Type"].ToString() == "GSI-128")
                        {
                            recExists = true;
                            bci.Rows[index]["Data"] = Data;
                            if (dtData != null)
                                bci.Rows[index]["DateTime"] = dtData.Value;
                            else bci.Rows[index]["DateTime"] = System.DBNull.Value;
                            if (decData != null)
                                bci.Rows[index]["Number"] = decData.Value;
                            else bci.Rows[index]["Number"] = System.DBNull.Value;
                        }
                    }
                    if (!recExists)
                    {
                        DataRow bcif = bci.NewRow();
                        bcif["Key"] = Cmd;
                        bcif["Data"] = Data;
                        if (dtData != null)
                            bcif["DateTime"] = dtData.Value;
                        else bcif["DateTime"] = System.DBNull.Value;
                        if (decData != null)
                            bcif["Number"] = decData.Value;
                        else bcif["Number"] = System.DBNull.Value;
                        bcif["Description"] = Description;
                        bcif["Type"] = "GSI-128";
                        bci.Rows.Add(bcif);
                    }
                }
            }
        }
    }

    // - Play sound --------------------------------------------------
    public string WOXSSound
    {
        // Sound file names under App_Sound, to play on the next render.
        get { return (string)Session["WOXSSound"]; }
        set { Session["WOXSSound"] = value; }
    }
    public string WOXSBarCodeSound
    {
        get { return (string)Session["WOXSBarCodeSound"];}
        set {Session["WOXSBarCodeSound"] = value;}
    }
    public void PlaySound(PlaceHolder phSound)
    {
        // Plays the pending sounds once. Without a placeholder it registers a startup script
        // writing bgsound tags; otherwise it adds an autoplaying audio element with one source per
        // sound.
        if (!string.IsNullOrWhiteSpace(WOXSBarCodeSound) || !string.IsNullOrWhiteSpace(WOXSSound))
        {
            if (phSound == null)
            {
                string SoundScript = "<script language=\"JScript\">\n";
                if (!string.IsNullOrWhiteSpace(WOXSBarCodeSound))
                    SoundScript += "document.write(\"<bgsound src='App_Sound/" + WOXSBarCodeSound + "' loop='1'/>\");\n";
                if (!string.IsNullOrWhiteSpace(WOXSSound))
                    SoundScript += "document.write(\"<bgsound src='App_Sound/" + WOXSSound + "' loop='1'/>\");\n";
                SoundScript += "</script>";
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "Sound", SoundScript);
            }
            else
            {
                HtmlAudio audio = new HtmlAudio();
                audio.Attributes.Add("autoplay", "autoplay");
                if (!string.IsNullOrWhiteSpace(WOXSBarCodeSound))
                {
                    HtmlSource source = new HtmlSource();
                    source.Attributes.Add("src", "App_Sound/" + WOXSBarCodeSound);
                    audio.Controls.Add(source);
                }
                if (!string.IsNullOrWhiteSpace(WOXSSound))
                {
                    HtmlSource source = new HtmlSource();
                    source.Attributes.Add("src", "App_Sound/" + WOXSSound);
                    audio.Controls.Add(source);
                }
                phSound.Controls.Add(audio);
            }
        }
        // Both names are cleared even when nothing was played, so a sound is heard at most once.
        WOXSSound = null;
        WOXSBarCodeSound = null;
    }
}
