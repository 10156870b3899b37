/*
 * Runs one data-entry field of a document section as an ASP.NET user control. The hosting
 * PageWrapper first calls SetLabel, SetField, SetFieldLink and SetDecodeView to configure the
 * field. Page_Init then shows either the text box, the drop-down or the check link, sizes it and
 * adds at most one validator. Values are not kept only in the controls: GetData and SaveData read
 * and write them through the page, by current document, section, row and field name, together with
 * an auto-number flag and a skipped flag. fld_DataBinding loads the stored value, applies default
 * expressions and sets editability, while the command and change handlers write back and mostly
 * ask the page to rebind the section. SetFocus is called by the page when focus reaches the field;
 * it may auto-select a decode value, take a new number or tell the caller to move on.
 */
using System;
using System.Data;
using System.Configuration.Provider;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Web.Configuration;
using System.Security.Cryptography;
using System.Web.Mail;
using FieldTypes = PageWrapper.FieldTypes;

// this control manages a single field of a section
public class ctrlDocField : System.Web.UI.UserControl
{
    // labels
    protected string theLabel = "";

    /// <summary>
    /// Page_Init fills this with theLabel as inner HTML, or hides it when the label is empty.
    /// </summary>
    protected HtmlGenericControl fldLabel;

    // text field
    protected string theFieldName = "";

    /// <summary>
    /// A non-empty value turns on auto-numbering and is passed to GetNextNumber; when it is blank,
    /// or the field is read-only, EnableAutoNum hides both auto-number buttons.
    /// </summary>
    protected string theFieldAutoNumType = "";

    /// <summary>
    /// An expression resolved through ParseDecodeParameters during binding. A value containing
    /// {CURRENT} or {CURRENT| is recomputed on every binding; any other value is applied only while
    /// the stored value is missing or empty, or the field is read-only.
    /// </summary>
    protected string theDefaultValue = "";

    /// <summary>
    /// An expression whose result is written when the user skips the field. When it is blank the
    /// skip buttons stay hidden, and binding and validation instead ask the page whether the whole
    /// row is skipped.
    /// </summary>
    protected string theSkipValue = "";

    /// <summary>
    /// Shown for every type except Bool, unless the type maps to a drop-down.
    /// </summary>
    protected TextBox fldText;

    // list field
    protected DropDownList ddlText;

    // check field
    protected LinkButton lkbCheck;

    // field search code
    protected LinkButton srcCode;

    // field search desc
    protected LinkButton srcDesc;

    /// <summary>
    /// When this is blank the field has no lookup: no decode label, no search buttons, no
    /// auto-select and no decode validator.
    /// </summary>
    protected string theDecodeView = "";

    protected string theDecodeSort = "";

    /// <summary>
    /// Resolved against the current section and row through ParseDecodeParameters before each
    /// lookup call.
    /// </summary>
    protected string theDecodeParameters = "";

    /// <summary>
    /// Compared against SelectSingle, SelectFirst, SelectSingleOrOpen, Open and OpenEmpty; any
    /// other value disables auto-select and auto-open. The three Select values also keep the
    /// new-row spinner button visible and enabled.
    /// </summary>
    protected string theDecodeBehavior = "";

    protected string theDecodeGridTitle = "";

    // auto numbering
    protected LinkButton numAuto;

    /// <summary>
    /// numAuto and numMan are never shown together: EnableAutoNum shows numMan while auto-numbering
    /// is active and numAuto otherwise.
    /// </summary>
    protected LinkButton numMan;

    // skip
    protected LinkButton skipDo;

    /// <summary>
    /// skipDo shows while the field is not skipped and skipUndo shows once it is; EnableSkip
    /// switches between them.
    /// </summary>
    protected LinkButton skipUndo;

    // spinner
    protected LinkButton spUp;

    protected LinkButton spDown;

    /// <summary>
    /// Raises SpNew, which spins upward starting from the largest number found in the other rows of
    /// a multi-row section.
    /// </summary>
    protected LinkButton spNew;

    // decode
    protected HtmlGenericControl fldDecode;

    /// <summary>
    /// Container of the value controls. InitTableValidators inserts its validator at index 0 here,
    /// and IsValid reads it back from the same collection.
    /// </summary>
    protected HtmlGenericControl fld;

    /// <summary>
    /// Resolved in SetField from the type string. It selects the parsing, formatting, empty value
    /// and validator used everywhere below.
    /// </summary>
    protected FieldTypes theFieldType;

    /// <summary>
    /// Set by GetFieldType. When true, ddlText is shown instead of fldText, and the decode label
    /// and search buttons are hidden.
    /// </summary>
    protected bool theFieldDDL;

    /// <summary>
    /// Length returned by GetFieldType, used for MaxLength, columns and width when no input or show
    /// length is configured.
    /// </summary>
    protected decimal theFieldLength;

    /// <summary>
    /// A non-zero value replaces theFieldLength as the text box MaxLength.
    /// </summary>
    protected decimal theFieldInputLen;

    /// <summary>
    /// A positive value sets the visible columns and pixel width; zero or a negative value falls
    /// back to theFieldLength.
    /// </summary>
    protected decimal theFieldShowLen;

    /// <summary>
    /// A negative value hides the decode label, zero makes it as wide as the text box, and a
    /// positive value gives it its own width in characters.
    /// </summary>
    protected decimal theFieldShowLenDecode;

    protected bool theFieldReadOnly;

    /// <summary>
    /// When bMngOpen is passed to SetFocus, this makes the field pass focus on like a read-only
    /// one.
    /// </summary>
    protected bool theFieldNoTabStop;

    /// <summary>
    /// Decides whether the decode validator also checks empty text, whether a required validator is
    /// added, and whether the bStartEntered result alone is enough to validate.
    /// </summary>
    protected bool theFieldAllowEmpty;

    /// <summary>
    /// Current auto-number state, refreshed from stored data in SetField, on each binding and on
    /// the Manual command.
    /// </summary>
    protected bool theFieldAutoNum;

    /// <summary>
    /// Auto-number state used when nothing is stored for the field yet; it is false whenever the
    /// field has no auto-number type.
    /// </summary>
    protected bool theFieldAutoNumInit;

    protected bool theFieldAutoNumOnSave;

    /// <summary>
    /// Per-field skip state, kept alongside the value through GetData and SaveData.
    /// </summary>
    protected bool theFieldSkipped;

    /// <summary>
    /// Set together with theNextFieldID by SetFieldLink; DoSpin appends it to the rebinding
    /// argument.
    /// </summary>
    protected string thePrevFieldID;

    protected string theNextFieldID;

    /// <summary>
    /// When a SetFocus auto-selection succeeds, true makes the field report a move to the caller.
    /// </summary>
    protected bool theDecodeAutoConfirm;

    protected decimal theDecodeGridSize;

    protected bool theDecodeUnfiltered;

    // profile control
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    // application instance for info about the current request object
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    // usefull for get typed Page
    protected PageWrapper pw()
    {
        // Every page call goes through this cast, so the control only works on a page derived from
        // PageWrapper; on any other page the cast throws InvalidCastException.
        return (PageWrapper)Page;
    }

    // debug info
    public string CWName()
    {
        return GetType().Name;
    }

    // called from PageWrapper during document creation to set up label, generate view and changes this view
    public void SetLabel(string Label)
    {
        // The label is only stored here and Page_Init copies it into fldLabel, so this call has to
        // come before the control initialises.
        theLabel = Label;
    }

    // called from PageWrapper during document creation to set up view
    public void SetField(string aFieldType, decimal aFieldInputLen, decimal aFieldShowLen, string aFieldName, string aDefaultValue, string aSkipValue, decimal aFieldShowLenDecode, bool aFieldReadOnly, bool aFieldNoTabStop, bool aFieldAllowEmpty, string aFieldAutoNumType, bool aFieldAutoNum, bool aFieldAutoNumOnSave)
    {
        // theFieldName must be assigned first, because the GetData calls below look up the stored
        // value under this name in the current document, section and row.
        theFieldName = aFieldName;
        theFieldReadOnly = aFieldReadOnly;
        theFieldNoTabStop = aFieldNoTabStop;
        theDefaultValue = aDefaultValue;
        theSkipValue = aSkipValue;
        theFieldSkipped = false;
        bool bAN;
        // The stored skipped flag is read only when a skip value exists. A null result, meaning
        // nothing is stored for the field, resets the flag to false.
        if (theSkipValue != "" && GetData(out bAN, out theFieldSkipped) == null)
        {
            theFieldSkipped = false;
        }
        theFieldAllowEmpty = aFieldAllowEmpty;
        theFieldAutoNumType = aFieldAutoNumType;
        theFieldAutoNum = false;
        theFieldAutoNumOnSave = aFieldAutoNumOnSave;
        if (theFieldAutoNumType != "")
        {
            // The stored auto-number flag wins over the configured one. The configured value is
            // kept in theFieldAutoNumInit so binding can fall back to it when no data exists.
            theFieldAutoNumInit = aFieldAutoNum;
            if (GetData(out theFieldAutoNum, out bAN) == null)
            {
                theFieldAutoNum = aFieldAutoNum;
            }
        }
        else
        {
            theFieldAutoNumInit = false;
        }
        // The type name is trimmed and upper-cased before lookup, so " str " is looked up as
        // "STR". The same call also yields the field length and the drop-down flag.
        theFieldType = pw().GetFieldType(aFieldType.Trim().ToUpper(), out theFieldLength, out theFieldDDL);
        theFieldInputLen = aFieldInputLen;
        theFieldShowLen = aFieldShowLen;
        theFieldShowLenDecode = aFieldShowLenDecode;
    }

    // tab ordering
    public string GetFieldName()
    {
        return theFieldName;
    }

    public void SetFieldLink(string aPrevFieldID, string aNextFieldID)
    {
        thePrevFieldID = aPrevFieldID;
        theNextFieldID = aNextFieldID;
    }

    public string GetNextFieldID()
    {
        return theNextFieldID;
    }

    public string GetPrevFieldID()
    {
        return thePrevFieldID;
    }

    public void SetDecodeView(string DecodeView, string DecodeSort, string DecodeParameters, string DecodeBehavior, bool DecodeAutoConfirm, decimal DecodeGridSize, string DecodeGridTitle, bool DecodeUnfiltered)
    {
        // These settings are only stored here. Page_Init, binding, spinning, focus and validation
        // read them later.
        theDecodeView = DecodeView;
        theDecodeParameters = DecodeParameters;
        theDecodeSort = DecodeSort;
        theDecodeBehavior = DecodeBehavior;
        theDecodeAutoConfirm = DecodeAutoConfirm;
        theDecodeGridSize = DecodeGridSize;
        theDecodeGridTitle = DecodeGridTitle;
        theDecodeUnfiltered = DecodeUnfiltered;
    }

    // enable/disable search / spinner buttons depending if field is empty or not
    public void EnableHotLink(bool bEnable)
    {
        // Only the enabled state is changed here; Page_Init decides whether the search buttons are
        // visible at all.
        srcCode.Enabled = bEnable;
        srcDesc.Enabled = bEnable;
    }

    public void EnableSpinner(bool bEnable)
    {
        spUp.Enabled = bEnable;
        spDown.Enabled = bEnable;
        // spUp and spDown need only bEnable. The new-row button also needs either a multi-row
        // current section or one of the three Select decode behaviours.
        spNew.Enabled = bEnable && (pw().CurrentSectionMultiRow || theDecodeBehavior == "SelectSingle" || theDecodeBehavior == "SelectFirst" || theDecodeBehavior == "SelectSingleOrOpen");
    }

    public void EnableAutoNum(bool bEnable)
    {
        // not enabled if readonly
        if (!theFieldReadOnly && !String.IsNullOrWhiteSpace(theFieldAutoNumType))
        {
            // When bEnable is true the number is generated: the text becomes read-only and only
            // numMan shows, so the user can switch to manual entry. When it is false the text
            // becomes editable and numAuto is offered.
            fldText.ReadOnly = bEnable;
            numAuto.Visible = !bEnable;
            numMan.Visible = bEnable;
        }
        else
        {
            // Fields without an auto-number type, and read-only fields, never show either button,
            // and their ReadOnly state is left unchanged.
            numAuto.Visible = false;
            numMan.Visible = false;
        }
    }

    public void EnableSkip(bool bEnable)
    {
        if (!theFieldReadOnly && !String.IsNullOrWhiteSpace(theSkipValue))
        {
            // bEnable is true while the field is not skipped: editing is allowed and skipDo shows.
            // A skipped field locks the text, the list and the check, and shows skipUndo.
            fldText.ReadOnly = !bEnable;
            ddlText.Enabled = bEnable;
            lkbCheck.Enabled = bEnable;
            skipDo.Visible = bEnable;
            skipUndo.Visible = !bEnable;
        }
        else
        {
            // Without a skip value, or when the field is read-only, both skip buttons stay hidden.
            skipDo.Visible = false;
            skipUndo.Visible = false;
        }
    }

    // check if field is empty
    public bool IsEmpty()
    {
        // Reads the visible control rather than the stored data, so the answer follows what is on
        // screen; the drop-down value is used when it is visible.
        if (fldText.Visible || ddlText.Visible)
        {
            string sVal = "";
            if (ddlText.Visible)
            {
                sVal = ddlText.SelectedValue;
            }
            else
            {
                sVal = fldText.Text;
            }
            switch (theFieldType)
            {
                case FieldTypes.Str:
                    // Str is empty only for ""; whitespace counts as content.
                    return sVal == "";
                case FieldTypes.Num:
                case FieldTypes.NumDec:
                    // Zero and unparsable text both count as empty. "abc" fails decimal.Parse, so
                    // nRes stays 0 and true is returned, while "2" returns false. Parsing uses the
                    // current culture.
                    decimal nRes = 0;
                    if (sVal != "")
                    {
                        try
                        {
                            nRes = decimal.Parse(sVal);
                        }
                        catch
                        {
                        }
                    }
                    return nRes == 0;
                case FieldTypes.Date:
                case FieldTypes.Time:
                case FieldTypes.DateTime:
                    // Unparsable text leaves DateTime.MinValue, so it reads as empty just like a
                    // blank field.
                    DateTime dRes = DateTime.MinValue;
                    if (sVal != "")
                    {
                        try
                        {
                            dRes = DateTime.Parse(sVal);
                        }
                        catch
                        {
                        }
                    }
                    return dRes == DateTime.MinValue;
            }
        }
        // This line is reached for Bool fields, for types not handled in the switch, and whenever
        // neither the text box nor the list is visible.
        return !lkbCheck.Visible; // a visible checkbox is never empty
    }

    // does not depend on autokeep
    public void Clear()
    {
        // Writes the type's empty value straight to storage and leaves the auto-number and skipped
        // flags as they are. The controls keep their text until the next binding, and types
        // outside these cases are left unchanged.
        switch (theFieldType)
        {
            case FieldTypes.Bool:
                SaveData(false, theFieldAutoNum, theFieldSkipped);
                break;
            case FieldTypes.Str:
                SaveData("", theFieldAutoNum, theFieldSkipped);
                break;
            case FieldTypes.Num:
            case FieldTypes.NumDec:
                SaveData(0, theFieldAutoNum, theFieldSkipped);
                break;
            case FieldTypes.Date:
            case FieldTypes.Time:
            case FieldTypes.DateTime:
                SaveData(DateTime.MinValue, theFieldAutoNum, theFieldSkipped);
                break;
        }
    }

    // get/save field data
    protected object GetData(out bool AutoNum, out bool Skipped)
    {
        // Looks up the value by document, section, current section row and field name; both flags
        // come back through the same call. Callers treat a null return as "nothing stored yet".
        AutoNum = false;
        Skipped = false;
        return pw().GetDocData(pw().CurrentDocument.Value, pw().CurrentSection.Value, pw().GetSectionRow(), theFieldName, out AutoNum, out Skipped, false);
    }

    protected void SaveData(object Value, bool AutoNum, bool Skipped)
    {
        // Value and both flags are always written together, so a caller that only changes the
        // value must pass the current flags back to keep them.
        pw().SetDocData(pw().CurrentDocument.Value, pw().CurrentSection.Value, pw().GetSectionRow(), theFieldName, Value, AutoNum, Skipped);
    }

    // field controls initializations depending on field view and data
    protected void fld_DataBinding(object sender, EventArgs e)
    {
        // bRW is true when the whole row is skipped. That row-level check is made only for fields
        // without their own skip value. In a skipped row the stored value is ignored and the
        // type's empty value is written back.
        bool bRW;
        if (String.IsNullOrWhiteSpace(theSkipValue))
        {
            bRW = pw().IsSkippedRow(pw().CurrentDocument.Value, pw().CurrentSection.Value, pw().GetSectionRow());
        }
        else
        {
            bRW = false;
        }
        bool bValue = false;
        string sValue = "";
        // Refreshes both flags from storage. When nothing is stored, they return to the configured
        // auto-number start value and not skipped.
        object ObjValue = this.GetData(out theFieldAutoNum, out theFieldSkipped);
        if (ObjValue == null)
        {
            theFieldAutoNum = theFieldAutoNumInit;
            theFieldSkipped = false;
        }
        switch (theFieldType)
        {
            case FieldTypes.Bool:
                // A stored value that is not a bool is parsed from its text; a failed parse leaves
                // false.
                if (!bRW)
                {
                    if (ObjValue != null)
                    {
                        if (ObjValue.GetType() == typeof(bool))
                        {
                            bValue = (bool)ObjValue;
                        }
                        else
                        {
                            bool.TryParse(ObjValue.ToString(), out bValue);
                        }
                    }
                }
                if (theDefaultValue != "" && !theFieldSkipped && !bRW)
                {
                    // as soon as bool is readonly, default has to be recalculated
                    if (ObjValue == null || theFieldReadOnly || theDefaultValue.Contains("{CURRENT}") || theDefaultValue.Contains("{CURRENT|"))
                    {
                        // The current value is passed only when one is stored, otherwise null. The
                        // result is true for bool text such as "True" or for "1"; "yes" or "0"
                        // gives false.
                        string sValue2 = pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theDefaultValue, false, false, (ObjValue == null) ? null : (object)bValue);
                        if (!bool.TryParse(sValue2, out bValue))
                        {
                            bValue = (sValue2 == "1");
                        }
                        // The recomputed default is saved every time, even when it equals the
                        // stored value.
                        SaveData(bValue, theFieldAutoNum, theFieldSkipped);
                    }
                }
                else if (bRW)
                {
                    // In a skipped row bValue is still false, so false is stored for the check.
                    SaveData(bValue, theFieldAutoNum, theFieldSkipped);
                }
                break;
            case FieldTypes.Str:
                if (!bRW && ObjValue != null)
                {
                    sValue = ObjValue.ToString();
                }
                if (theDefaultValue != "" && !theFieldSkipped && !bRW)
                {
                    // as soon as textbox is readonly, default has to be recalculated
                    if (ObjValue == null || String.IsNullOrWhiteSpace(sValue) || theFieldReadOnly || theDefaultValue.Contains("{CURRENT}") || theDefaultValue.Contains("{CURRENT|"))
                    {
                        // Blank stored text counts as no value, so the default receives null and
                        // replaces the text.
                        sValue = pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theDefaultValue, false, false, (ObjValue == null || String.IsNullOrWhiteSpace(sValue)) ? null : (object)sValue);
                        // to not allow all null value to be save
                        if (!String.IsNullOrWhiteSpace(sValue))
                        {
                            SaveData(sValue, theFieldAutoNum, theFieldSkipped);
                        }
                    }
                }
                else if (bRW)
                {
                    // In a skipped row sValue is still "", so the stored text is cleared.
                    SaveData(sValue, theFieldAutoNum, theFieldSkipped);
                }
                break;
            case FieldTypes.Num:
            case FieldTypes.NumDec:
                decimal nValue = 0;
                if (!bRW && ObjValue != null)
                {
                    if (ObjValue.GetType() == typeof(decimal))
                    {
                        nValue = (decimal)ObjValue;
                    }
                    else
                    {
                        // Stored text is parsed with invariant rules; a failed parse leaves 0.
                        decimal.TryParse(ObjValue.ToString(), System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out nValue);
                    }
                }
                if (theDefaultValue != "" && !theFieldSkipped && !bRW)
                {
                    // as soon as textbox is readonly, default has to be recalculated
                    if (ObjValue == null || nValue == 0 || theFieldReadOnly || theDefaultValue.Contains("{CURRENT}") || theDefaultValue.Contains("{CURRENT|"))
                    {
                        // An unparsable default leaves nValue at 0, and that 0 is saved. A default
                        // that resolves to "12.5" saves 12.5 whatever the page culture is.
                        decimal.TryParse(pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theDefaultValue, false, false, (ObjValue == null || nValue == 0) ? null : (object)nValue), System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out nValue);
                        SaveData(nValue, theFieldAutoNum, theFieldSkipped);
                    }
                }
                else if (bRW)
                {
                    SaveData(nValue, theFieldAutoNum, theFieldSkipped);
                }
                // The display text uses the invariant format, so 12.5 shows as "12.5", and zero
                // shows as "0" rather than blank.
                sValue = nValue.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                break;
            case FieldTypes.Date:
            case FieldTypes.Time:
            case FieldTypes.DateTime:
                DateTime dValue = DateTime.MinValue;
                if (!bRW && ObjValue != null)
                {
                    if (ObjValue.GetType() == typeof(DateTime))
                    {
                        dValue = (DateTime)ObjValue;
                    }
                    else
                    {
                        // Stored text is parsed with invariant date rules; a failed parse leaves
                        // DateTime.MinValue.
                        DateTime.TryParse(ObjValue.ToString(), System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out dValue);
                    }
                }
                if (theDefaultValue != "" && !theFieldSkipped && !bRW)
                {
                    // as soon as textbox is readonly, default has to be recalculated
                    if (ObjValue == null || dValue == DateTime.MinValue || theFieldReadOnly || theDefaultValue.Contains("{CURRENT}") || theDefaultValue.Contains("{CURRENT|"))
                    {
                        // A failed parse of the default leaves DateTime.MinValue, and that value
                        // is then saved.
                        DateTime.TryParse(pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theDefaultValue, false, false, (ObjValue == null || dValue == DateTime.MinValue) ? null : (object)dValue), System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out dValue);
                        SaveData(dValue, theFieldAutoNum, theFieldSkipped);
                    }
                }
                else if (bRW)
                {
                    SaveData(dValue, theFieldAutoNum, theFieldSkipped);
                }
                // Uses the current culture's short date, short time or general short pattern. An
                // empty value shows DateTime.MinValue formatted the same way.
                if (theFieldType == FieldTypes.Date)
                {
                    sValue = dValue.ToString("d");
                }
                else if (theFieldType == FieldTypes.Time)
                {
                    sValue = dValue.ToString("t");
                }
                else if (theFieldType == FieldTypes.DateTime)
                {
                    sValue = dValue.ToString("g");
                }
                break;
        }
        // EnableAutoNum and EnableSkip below can change fldText.ReadOnly again. That is why the
        // CSS classes are set only after those calls.
        fldText.ReadOnly = (bRW || theFieldReadOnly);
        ddlText.Enabled = !bRW && !theFieldReadOnly;
        lkbCheck.Enabled = !bRW && !theFieldReadOnly;
        // Auto-numbering, search and spinner are active only when the flags allow it and the row
        // is not skipped.
        EnableAutoNum(theFieldAutoNum && !theFieldSkipped && !bRW);
        EnableSkip(!theFieldSkipped);
        EnableHotLink(!theFieldAutoNum && !theFieldSkipped && !bRW);
        EnableSpinner(!theFieldAutoNum && !theFieldSkipped && !bRW);
        // css class depending on readonly status
        if (fldText.ReadOnly)
        {
            // While the text is read-only, the class is appended on each binding; the Replace in
            // the other branch removes every copy.
            fldText.CssClass += " readonly";
        }
        else
        {
            fldText.CssClass = fldText.CssClass.Replace(" readonly", "");
        }
        // css class depending on readonly status
        if (!ddlText.Enabled)
        {
            ddlText.CssClass += " readonly";
        }
        else
        {
            ddlText.CssClass = ddlText.CssClass.Replace(" readonly", "");
        }
        // The check link text is set for every type, but the link is only visible for Bool fields.
        if (bValue)
        {
            lkbCheck.Text = "¤";
        }
        else
        {
            lkbCheck.Text = "¢";
        }
        SetLkbClass(lkbCheck);
        if (fldText.Visible)
        {
            fldText.Text = sValue;
        }
        if (ddlText.Visible)
        {
            // The lookup result must provide CODE and DESCRIPTION columns. It is fetched with the
            // resolved decode parameters, and the stored value is selected only when it is not
            // blank.
            ddlText.DataValueField = "CODE";
            ddlText.DataTextField = "DESCRIPTION";
            bool bDFND = false;
            bool bStartEntered = false;
            ddlText.DataSource = new DataView(pw().GetDecodeDataSource(theDecodeView, theDecodeSort, pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theDecodeParameters), "", 0, 0, -1, "", -1, false, out bDFND, out bStartEntered));
            ddlText.DataBind();
            if (!String.IsNullOrWhiteSpace(sValue))
            {
                ddlText.SelectedValue = sValue;
            }
        }
        if (theDecodeView != "" && fldText.Visible && fldDecode.Visible)
        {
            bool bFND = false;
            bool bAEntered = false;
            // The decoded description is HTML-encoded before it goes into the label.
            fldDecode.InnerHtml = HttpUtility.HtmlEncode(pw().DecodeField(theDecodeView, theDecodeSort, pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theDecodeParameters), theFieldType, sValue, "", -1, true, out bFND, out bAEntered));
        }
    }

    // called on search button click
    public void DoSearch(bool ByCode)
    {
        // Sends the user to the Radar page with the field name, the current row and the typed
        // text. A description search prefixes the text with "§", so the two kinds of search can be
        // told apart.
        pw().Redirect(PageWrapper.Pages.Radar, null, null, theFieldName, pw().GetSectionRow(), true, ByCode ? fldText.Text : ("§" + fldText.Text));
    }

    // handles search button click
    protected void DoSearch(object sender, CommandEventArgs e)
    {
        // The command name SrcCode searches by code; any other command name searches by
        // description.
        DoSearch(e.CommandName == "SrcCode");
    }

    // called on spinner click
    public void DoSpin(bool Up, bool New)
    {
        // The flags read here are saved back unchanged together with the new value.
        bool bAN;
        bool bSkipped;
        bool bNumFound = false;
        object ObjValue = GetData(out bAN, out bSkipped);
        switch (theFieldType)
        {
            case FieldTypes.Num:
            case FieldTypes.NumDec:
                decimal nValue = 0;
                // if new row from spinner, check if another row exist (not current row)
                if (New && pw().CurrentSectionMultiRow)
                {
                    // For a new row the current value is ignored. nValue starts at 0 and takes the
                    // largest decimal value of the other rows when spinning up, so rows holding 3
                    // and 7 give 8, and a section with no other numbers gives 1.
                    DataTable dSection = pw().GetDataTable(pw().CurrentDocument.Value, pw().CurrentSection.Value);
                    if (dSection != null)
                    {
                        for (int i = 0; i < dSection.Rows.Count; i++)
                        {
                            if (i != pw().GetSectionRow())
                            {
                                // Values that are not stored as decimal, including DBNull, are
                                // passed over.
                                object ObjValueSpin = dSection.Rows[i][theFieldName];
                                if (ObjValueSpin != null && ObjValueSpin.GetType() == typeof(decimal))
                                {
                                    // the min or max is retrieve depending on up of down spin
                                    if ((decimal)ObjValueSpin > nValue && Up == true || (decimal)ObjValueSpin < nValue && Up == false)
                                    {
                                        nValue = (decimal)ObjValueSpin;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (ObjValue != null && ObjValue.GetType() == typeof(decimal))
                {
                    // Otherwise the spin starts from the stored value. A missing or non-decimal
                    // value starts from 0, so up gives 1 and down gives -1.
                    nValue = (decimal)ObjValue;
                }
                if (Up)
                {
                    nValue += 1;
                }
                else
                {
                    nValue -= 1;
                }
                if (fldText.Visible)
                {
                    // This ToString uses the current culture, not the invariant format used during
                    // binding.
                    fldText.Text = nValue.ToString();
                }
                if (ddlText.Visible)
                {
                    ddlText.SelectedValue = nValue.ToString();
                }
                SaveData(nValue, bAN, bSkipped);
                bNumFound = true;
                break;
        }
        // code for decode fields that have enough data = auto select single, or first (if the data is not in a table)
        if (!bNumFound && theDecodeView != "")
        {
            // Non-number fields with a decode view use the same auto-select rule as SetFocus, but
            // here the field is not checked for emptiness first.
            if (theDecodeBehavior == "SelectSingle" || theDecodeBehavior == "SelectFirst" || theDecodeBehavior == "SelectSingleOrOpen")
            {
                bool bOpen = false;
                bool bDFND = false;
                bool bStartEntered = false;
                DataTable dDecode = pw().GetDecodeDataSource(theDecodeView, theDecodeSort, pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theDecodeParameters), "", 2, 0, 2, "", -1, true, out bDFND, out bStartEntered);
                if (theDecodeBehavior == "SelectSingle" || theDecodeBehavior == "SelectSingleOrOpen")
                {
                    // SelectSingle and SelectSingleOrOpen pick a value only when the lookup
                    // returns exactly one row; SelectFirst takes the first of any rows.
                    if (dDecode != null && dDecode.Rows.Count == 1)
                    {
                        bOpen = true;
                    }
                }
                else
                {
                    // select first when one row or more, remind that the data returned is the correct one given the field value
                    // also remind that filtering view template also affects the result of the query and consequently this select
                    if (dDecode != null && dDecode.Rows.Count > 0)
                    {
                        bOpen = true;
                    }
                }
                if (bOpen)
                {
                    if (fldText.Visible)
                    {
                        fldText.Text = dDecode.Rows[0]["CODE"].ToString();
                    }
                    if (ddlText.Visible)
                    {
                        ddlText.SelectedValue = dDecode.Rows[0]["CODE"].ToString();
                    }
                    if (fldDecode.Visible)
                    {
                        fldDecode.InnerHtml = HttpUtility.HtmlEncode(dDecode.Rows[0]["DESCRIPTION"].ToString());
                    }
                    // The code is saved even when neither the text box nor the list is visible.
                    SaveData(dDecode.Rows[0]["CODE"].ToString(), bAN, bSkipped);
                }
            }
        }
        // bind only current section only
        if (String.IsNullOrWhiteSpace(thePrevFieldID))
        {
            // The argument is "+", with the previous field's ID appended when a previous field was
            // linked.
            pw().DataSectionBind("+");
        }
        else
        {
            pw().DataSectionBind("+" + thePrevFieldID);
        }
    }

    // handles spinners click
    protected void Spin(object sender, CommandEventArgs e)
    {
        // SpNew always spins upward as a new row; unknown command names do nothing and skip the
        // rebind.
        if (e.CommandName == "SpUp")
        {
            DoSpin(true, false);
        }
        else if (e.CommandName == "SpDown")
        {
            DoSpin(false, false);
        }
        else if (e.CommandName == "SpNew")
        {
            DoSpin(true, true);
        }
    }

    // handles auto numeration click
    protected void DoAutoNum(object sender, CommandEventArgs e)
    {
        if (e.CommandName == "Auto")
        {
            // The second argument is the inverse of theFieldAutoNumOnSave. An empty result changes
            // nothing and skips the rebind, so the field stays as it was.
            string sValue = pw().GetNextNumber(theFieldAutoNumType, !theFieldAutoNumOnSave);
            if (!String.IsNullOrWhiteSpace(sValue))
            {
                theFieldAutoNum = true;
                fldText.Text = sValue;
                SaveData(sValue, theFieldAutoNum, theFieldSkipped);
                // Rebinds with "+" followed by this field's name.
                pw().DataSectionBind("+" + theFieldName);
            }
        }
        else if (e.CommandName == "Manual")
        {
            // since it's manual data is not overwritten by previous autonumber
            object ObjValue = this.GetData(out theFieldAutoNum, out theFieldSkipped);
            // Re-reading first keeps the stored skipped flag, so only the auto-number flag
            // changes.
            theFieldAutoNum = false;
            SaveData(ObjValue, theFieldAutoNum, theFieldSkipped);
            // Unlike the other branches, the field name is passed here without the "+" prefix.
            pw().DataSectionBind(theFieldName);
        }
        else
        {
            // refresh binding (like all SYSKEY empty)
            pw().DataSectionBind(null);
        }
    }

    // handles skip buttons click
    protected void Skip(object sender, CommandEventArgs e)
    {
        if (e.CommandName == "Do")
        {
            switch (theFieldType)
            {
                case FieldTypes.Bool:
                    // The skip expression is resolved against the current section and row. Bool
                    // text or "1" gives true; anything else gives false.
                    string sValue = pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theSkipValue, false, false);
                    bool bValue;
                    if (!bool.TryParse(sValue, out bValue))
                    {
                        bValue = (sValue == "1");
                    }
                    if (bValue)
                    {
                        lkbCheck.Text = "¤";
                    }
                    else
                    {
                        lkbCheck.Text = "¢";
                    }
                    SetLkbClass(lkbCheck);
                    theFieldSkipped = true;
                    SaveData(bValue, theFieldAutoNum, theFieldSkipped);
                    break;
                case FieldTypes.Str:
                    // The resolved text is written as it is, even when blank.
                    string sValue2 = pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theSkipValue, false, false);
                    if (fldText.Visible)
                    {
                        fldText.Text = sValue2;
                    }
                    if (ddlText.Visible)
                    {
                        ddlText.SelectedValue = sValue2;
                    }
                    theFieldSkipped = true;
                    SaveData(sValue2, theFieldAutoNum, theFieldSkipped);
                    break;
                case FieldTypes.Num:
                case FieldTypes.NumDec:
                    decimal nValue;
                    // An unparsable result is stored as 0 and shown as "0".
                    if (!decimal.TryParse(pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theSkipValue, false, false), System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out nValue))
                    {
                        nValue = 0;
                    }
                    if (fldText.Visible)
                    {
                        fldText.Text = nValue.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                    }
                    if (ddlText.Visible)
                    {
                        ddlText.SelectedValue = nValue.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                    }
                    theFieldSkipped = true;
                    SaveData(nValue, theFieldAutoNum, theFieldSkipped);
                    break;
                case FieldTypes.Date:
                case FieldTypes.Time:
                case FieldTypes.DateTime:
                    DateTime dValue;
                    // An unparsable result is stored as DateTime.MinValue and shown in the type's
                    // short pattern.
                    if (!DateTime.TryParse(pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theSkipValue, false, false), System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out dValue))
                    {
                        dValue = DateTime.MinValue;
                    }
                    if (theFieldType == FieldTypes.Date)
                    {
                        if (fldText.Visible)
                        {
                            fldText.Text = dValue.ToString("d");
                        }
                        if (ddlText.Visible)
                        {
                            ddlText.SelectedValue = dValue.ToString("d");
                        }
                    }
                    else if (theFieldType == FieldTypes.Time)
                    {
                        if (fldText.Visible)
                        {
                            fldText.Text = dValue.ToString("t");
                        }
                        if (ddlText.Visible)
                        {
                            ddlText.SelectedValue = dValue.ToString("t");
                        }
                    }
                    else if (theFieldType == FieldTypes.DateTime)
                    {
                        if (fldText.Visible)
                        {
                            fldText.Text = dValue.ToString("g");
                        }
                        if (ddlText.Visible)
                        {
                            ddlText.SelectedValue = dValue.ToString("g");
                        }
                    }
                    theFieldSkipped = true;
                    SaveData(dValue, theFieldAutoNum, theFieldSkipped);
                    break;
            }
            // bind only current section only
            pw().DataSectionBind("+");
        }
        else if (e.CommandName == "Undo")
        {
            // The re-read keeps the auto-number flag. The value is replaced by DBNull.Value, so
            // the skip result does not survive an undo.
            GetData(out theFieldAutoNum, out theFieldSkipped);
            theFieldSkipped = false;
            SaveData(DBNull.Value, theFieldAutoNum, theFieldSkipped);
            // bind only current section only
            pw().DataSectionBind("+");
        }
        else
        {
            // refresh binding (like all SYSKEY empty)
            pw().DataSectionBind(null);
        }
    }

    // initial page validators for dynamic enableclientscript
    private void InitTableValidators()
    {
        // Adds at most one validator, checked in this order. Decode fields get a server-side
        // custom validator, Date, Num and NumDec get a type check, and any other field gets a
        // required check only when empty input is not allowed. Time and DateTime fields without a
        // decode view get no type check.
        if (fldText.Visible || ddlText.Visible)
        {
            if (theDecodeView != "")
            {
                // for decode field, check if decoded
                CustomValidator cstValue1 = new CustomValidator();
                cstValue1.ID = "cstValue1";
                if (ddlText.Visible)
                {
                    cstValue1.ControlToValidate = ddlText.ID;
                }
                else
                {
                    cstValue1.ControlToValidate = fldText.ID;
                }
                // With ValidateEmptyText set, empty input still reaches cstValue1_ServerValidate,
                // so a blank decode field that does not allow empty input can fail.
                cstValue1.ValidateEmptyText = !theFieldAllowEmpty;
                cstValue1.SetFocusOnError = true;
                cstValue1.ErrorMessage = "*";
                cstValue1.ServerValidate += new ServerValidateEventHandler(cstValue1_ServerValidate);
                // Client script is turned off for every validator here, so validation runs only on
                // the server.
                cstValue1.EnableClientScript = false;
                cstValue1.Display = ValidatorDisplay.Dynamic;
                cstValue1.CssClass = "fieldValid";
                // Inserting at index 0 puts the validator first in fld.Controls, where IsValid
                // looks for it.
                fld.Controls.AddAt(0, cstValue1);
            }
            else if (theFieldType == FieldTypes.Date || theFieldType == FieldTypes.Num || theFieldType == FieldTypes.NumDec)
            {
                CompareValidator cmpValue1 = new CompareValidator();
                cmpValue1.ID = "cmpValue1";
                if (ddlText.Visible)
                {
                    cmpValue1.ControlToValidate = ddlText.ID;
                }
                else
                {
                    cmpValue1.ControlToValidate = fldText.ID;
                }
                if (theFieldType == FieldTypes.Date)
                {
                    cmpValue1.Type = ValidationDataType.Date;
                }
                else if (theFieldType == FieldTypes.Num)
                {
                    // Num must pass the Integer type check and NumDec the Double type check.
                    cmpValue1.Type = ValidationDataType.Integer;
                }
                else
                {
                    cmpValue1.Type = ValidationDataType.Double;
                }
                cmpValue1.CultureInvariantValues = true;
                cmpValue1.Operator = ValidationCompareOperator.DataTypeCheck;
                cmpValue1.SetFocusOnError = true;
                cmpValue1.ErrorMessage = "*";
                cmpValue1.EnableClientScript = false;
                cmpValue1.Display = ValidatorDisplay.Dynamic;
                cmpValue1.CssClass = "fieldValid";
                fld.Controls.AddAt(0, cmpValue1);
            }
            else if (!theFieldAllowEmpty)
            {
                RequiredFieldValidator reqValue1 = new RequiredFieldValidator();
                reqValue1.ID = "reqValue1";
                if (ddlText.Visible)
                {
                    reqValue1.ControlToValidate = ddlText.ID;
                }
                else
                {
                    reqValue1.ControlToValidate = fldText.ID;
                }
                reqValue1.SetFocusOnError = true;
                reqValue1.ErrorMessage = "*";
                reqValue1.EnableClientScript = false;
                reqValue1.Display = ValidatorDisplay.Dynamic;
                reqValue1.CssClass = "fieldValid";
                fld.Controls.AddAt(0, reqValue1);
            }
        }
    }

    protected void Page_Init(object sender, EventArgs e)
    {
        // Pixel widths are set only under the CE5 theme. The factor defaults to 7 px per character
        // and can be replaced by the ch2px app setting; an unparsable setting yields 0 and turns
        // pixel widths off.
        int nCharTo2Px = 0;
        if (((Page)pw()).Theme == "CE5")
        {
            nCharTo2Px = 7;
            if (!String.IsNullOrWhiteSpace(WebConfigurationManager.AppSettings["ch2px"]))
            {
                int.TryParse(WebConfigurationManager.AppSettings["ch2px"], out nCharTo2Px);
            }
        }

        // This method reads the fields filled by SetLabel and SetField, so those calls must come
        // before Init; otherwise the blank defaults hide the label.
        if (theLabel != "")
        {
            fldLabel.InnerHtml = theLabel;
        }
        else
        {
            fldLabel.Visible = false;
        }

        // setting of text, label and metadata
        if (theFieldType == FieldTypes.Bool)
        {
            // Bool fields show only the check link; the spinner, decode label and search buttons
            // are all hidden.
            lkbCheck.Visible = true;
            fldText.Visible = false;
            ddlText.Visible = false;
            lkbCheck.Enabled = !theFieldReadOnly;
            spUp.Visible = false;
            spDown.Visible = false;
            spNew.Visible = false;
            fldDecode.Visible = false;
            srcCode.Visible = false;
            srcDesc.Visible = false;
        }
        else
        {
            // theFieldDDL chooses between free text and a drop-down.
            fldText.Visible = !theFieldDDL;
            ddlText.Visible = theFieldDDL;
            lkbCheck.Visible = false;
            SetLkbClass(lkbCheck);
            fldText.ReadOnly = theFieldReadOnly;
            ddlText.Enabled = !theFieldReadOnly;
            // css class depending on readonly status
            if (fldText.ReadOnly)
            {
                fldText.CssClass += " readonly";
            }
            else
            {
                fldText.CssClass = fldText.CssClass.Replace(" readonly", "");
            }
            // css class depending on readonly status
            if (!ddlText.Enabled)
            {
                ddlText.CssClass += " readonly";
            }
            else
            {
                ddlText.CssClass = ddlText.CssClass.Replace(" readonly", "");
            }
            // spinner only visible for number and not readonly, or if no value but visual can select opened
            if ((theFieldType != FieldTypes.Num && theFieldType != FieldTypes.NumDec) || theFieldReadOnly)
            {
                // Only editable Num and NumDec fields keep the up and down buttons.
                spUp.Visible = false;
                spDown.Visible = false;
                // when in multirow mode (actually, single or first) always display new even readonly, but disabled when not empty
                if (theDecodeBehavior != "SelectSingle" && theDecodeBehavior != "SelectFirst" && theDecodeBehavior != "SelectSingleOrOpen")
                {
                    spNew.Visible = false;
                }
            }
            // decode fields visible only when valid view
            fldDecode.Visible = (!String.IsNullOrWhiteSpace(theDecodeView) && theFieldShowLenDecode >= 0 && !theFieldDDL);
            // only needed when not readonly
            srcCode.Visible = (!String.IsNullOrWhiteSpace(theDecodeView) && !theFieldReadOnly && !theFieldDDL);
            srcDesc.Visible = (!String.IsNullOrWhiteSpace(theDecodeView) && !theFieldReadOnly && !theFieldDDL);
        }
        // auto num depending on data, readonly, autonum, field type
        EnableAutoNum(theFieldAutoNum && !theFieldSkipped);
        // These calls use the flags read in SetField and do not yet check for a skipped row;
        // fld_DataBinding repeats them with that check.
        EnableSkip(!theFieldSkipped);
        EnableHotLink(!theFieldAutoNum && !theFieldSkipped);
        EnableSpinner(!theFieldAutoNum && !theFieldSkipped);
        // set renderization
        if (fldText.Visible)
        {
            fld.Attributes.Add("class", "fieldValue");
            if (theFieldInputLen != 0)
            {
                // With input length 0 and type length 20, MaxLength is 20; with input length 8 it
                // is 8.
                fldText.MaxLength = (int)theFieldInputLen;
            }
            else
            {
                fldText.MaxLength = (int)theFieldLength;
            }
            // With factor 7 and show length 10, the box is 70 px wide and 10 columns; with show
            // length 0 the type length is used instead.
            if (theFieldShowLen > 0)
            {
                if (nCharTo2Px > 0)
                {
                    // for correct visualization in Chrome, Opera and Safari
                    fldText.Width = (int)theFieldShowLen * nCharTo2Px;
                }
                fldText.Columns = (int)theFieldShowLen;
            }
            else
            {
                if (nCharTo2Px > 0)
                {
                    // for correct visualization in Chrome, Opera and Safari
                    fldText.Width = (int)theFieldLength * nCharTo2Px;
                }
                fldText.Columns = (int)theFieldLength;
            }
            if (fldDecode.Visible && nCharTo2Px > 0)
            {
                // since the decode field does not have fixed width, it ha sto be calculated on the client
                string sWidth;
                // A positive decode length gives the label its own width, for example 30 × 7 =
                // "210px". Otherwise the text box's Unit width is copied as a string.
                if (theFieldShowLenDecode > 0)
                {
                    // for correct visualization in Chrome, Opera and Safari
                    sWidth = ((int)theFieldShowLenDecode * nCharTo2Px).ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + "px";
                }
                else
                {
                    sWidth = fldText.Width.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                }
                fldDecode.Style["width"] = sWidth;
            }
        }
        else if (ddlText.Visible)
        {
            // Drop-downs only get a pixel width, never columns or MaxLength.
            if (nCharTo2Px > 0)
            {
                if (theFieldShowLen > 0)
                {
                    // for correct visualization in Chrome, Opera and Safari
                    ddlText.Width = (int)theFieldShowLen * nCharTo2Px;
                }
                else
                {
                    // for correct visualization in Chrome, Opera and Safari
                    ddlText.Width = (int)theFieldLength * nCharTo2Px;
                }
            }
        }

        // validators
        InitTableValidators();

        // setting javascript onfocus event handler
        fldText.Attributes.Add("onactivate", "SetFocus('" + fldText.UniqueID + "')");
        // Each value control calls the client-side SetFocus function with its own UniqueID when it
        // is activated.
        ddlText.Attributes.Add("onactivate", "SetFocus('" + ddlText.UniqueID + "')");
        lkbCheck.Attributes.Add("onactivate", "SetFocus('" + lkbCheck.UniqueID + "')");
    }

    // called by PageWrapper when a field is desired to receive focus
    public bool SetFocus(bool bMngOpen, bool bStopMoving, ref bool bMoveForward, ref bool bMoveBack)
    {
        // Returns true when a decode code was auto-selected or a new number was taken.
        // bMoveForward and bMoveBack tell the caller whether focus should pass on: a move keeps
        // the caller's direction or defaults to forward, and staying here clears both.
        bool bNumFound = false;
        bool bDoMove = false;
        string sID;
        // With no visible value control, nothing happens: false is returned and the direction
        // flags are left unchanged.
        Control ctrlFocus = GetFocusControl(out sID);
        if (ctrlFocus != null && sID != "")
        {
            // code for decode fields that have enough data = auto select single, or first
            if (bMngOpen && theDecodeBehavior != "" && !theFieldSkipped)
            {
                // Auto-select needs bMngOpen, a configured decode behaviour, a field that is not
                // skipped, a decode view and an empty field.
                if (IsEmpty() && theDecodeView != "")
                {
                    if (theDecodeBehavior == "SelectSingle" || theDecodeBehavior == "SelectFirst" || theDecodeBehavior == "SelectSingleOrOpen")
                    {
                        bool bOpen = false;
                        bool bDFND = false;
                        bool bStartEntered = false;
                        // This is the same lookup call as in DoSpin, so both paths pick the same
                        // row.
                        DataTable dDecode = pw().GetDecodeDataSource(theDecodeView, theDecodeSort, pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theDecodeParameters), "", 2, 0, 2, "", -1, true, out bDFND, out bStartEntered);
                        if (theDecodeBehavior == "SelectSingle" || theDecodeBehavior == "SelectSingleOrOpen")
                        {
                            if (dDecode != null && dDecode.Rows.Count == 1)
                            {
                                bOpen = true;
                            }
                        }
                        else
                        {
                            // select first when one row or more, remind that the data returned is the correct one given the field value
                            // also remind that filtering view template also affects the result of the query and consequently this select
                            if (dDecode != null && dDecode.Rows.Count > 0)
                            {
                                bOpen = true;
                            }
                        }
                        if (bOpen)
                        {
                            if (fldText.Visible)
                            {
                                fldText.Text = dDecode.Rows[0]["CODE"].ToString();
                            }
                            if (ddlText.Visible)
                            {
                                ddlText.SelectedValue = dDecode.Rows[0]["CODE"].ToString();
                            }
                            if (fldDecode.Visible)
                            {
                                fldDecode.InnerHtml = HttpUtility.HtmlEncode(dDecode.Rows[0]["DESCRIPTION"].ToString());
                            }
                            SaveData(dDecode.Rows[0]["CODE"].ToString(), theFieldAutoNum, theFieldSkipped);
                            // With auto-confirm set, and unless the caller forbids moving, the
                            // field passes focus on, going forward when no direction was asked
                            // for.
                            if (theDecodeAutoConfirm && !bStopMoving)
                            {
                                bDoMove = true;
                                if (!bMoveBack && !bMoveForward)
                                {
                                    bMoveForward = true;
                                }
                            }
                            bNumFound = true;
                        }
                    }
                }
                // code for decode fields that need to be opened
                if (theDecodeBehavior == "Open" || ((theDecodeBehavior == "SelectSingleOrOpen" && !bNumFound && IsEmpty()) || (theDecodeBehavior == "OpenEmpty" && IsEmpty())))
                {
                    // Opening the search cancels any move. Open always redirects,
                    // SelectSingleOrOpen redirects only when nothing was auto-selected and the
                    // field is still empty, and OpenEmpty only when the field is empty.
                    bDoMove = false;
                    DoSearch(true);
                }
            }
            // autonum, readonly and skipped fields are not focusable because hardware ctrlF click on them is sufficent
            // the goal is to allow autolock code to run
            if (fldText.ReadOnly && !ddlText.Enabled && !lkbCheck.Enabled || (theFieldReadOnly || (theFieldAutoNum && IsEmpty()) || theFieldSkipped || (theFieldNoTabStop && bMngOpen)))
            {
                // specific for autonum
                if (theFieldAutoNum && !theFieldSkipped && fldText.Visible)
                {
                    // While auto-numbering is on and the field is not skipped, a new number is
                    // taken and put in the text every time this branch runs.
                    fldText.Text = pw().GetNextNumber(theFieldAutoNumType, !theFieldAutoNumOnSave);
                    bNumFound = true;
                }
                // move to next field if this is not due to user click but to page autofocus set
                if (!bStopMoving)
                {
                    // With bStopMoving set, the field keeps focus even though it is not editable.
                    bDoMove = true;
                }
                // saving of value to allow autokeep feature
                if (!IsEmpty())
                {
                    // Saves the value on screen; a Bool field saves true when its link shows "¤".
                    if (fldText.Visible)
                    {
                        SaveData(fldText.Text, theFieldAutoNum, theFieldSkipped);
                    }
                    else if (ddlText.Visible)
                    {
                        SaveData(ddlText.SelectedValue, theFieldAutoNum, theFieldSkipped);
                    }
                    else if (lkbCheck.Visible)
                    {
                        SaveData((lkbCheck.Text == "¤"), theFieldAutoNum, theFieldSkipped);
                    }
                }
            }
            if (bDoMove)
            {
                // block autonext when not needed, to allow autolock / changing events to run
                if (!bMoveForward && !bMoveBack)
                {
                    // A direction chosen by the caller is kept; when none was chosen, the move
                    // defaults to forward.
                    bMoveForward = true;
                }
            }
            else
            {
                // When staying here, both directions are cleared before and after saving, and the
                // value on screen is saved unless it is empty.
                bMoveForward = false;
                bMoveBack = false;
                if (!IsEmpty())
                {
                    if (fldText.Visible)
                    {
                        SaveData(fldText.Text, theFieldAutoNum, theFieldSkipped);
                    }
                    else if (ddlText.Visible)
                    {
                        SaveData(ddlText.SelectedValue, theFieldAutoNum, theFieldSkipped);
                    }
                    else if (lkbCheck.Visible)
                    {
                        SaveData((lkbCheck.Text == "¤"), theFieldAutoNum, theFieldSkipped);
                    }
                }
                bMoveBack = false;
                bMoveForward = false;
                // The startup script focuses and selects the control by its client ID. Scripts are
                // registered with this control's type and the key WctrlF, and ASP.NET keeps only
                // the first registration for a type and key, so within one request only the first
                // field that keeps focus gets its script.
                string initjs = "<script language=\"JScript\">\n";
                initjs += "var ctrlFElem = document.getElementById(\"" + sID + "\");\n";
                initjs += "ctrlFElem.focus();\n";
                initjs += "ctrlFElem.select();\n";
                initjs += "</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "WctrlF", initjs);
                // Also sets the server-side page focus to this user control.
                Focus();
            }
        }
        return bNumFound;
    }

    // used for SetFocus() and raising the data entry error
    private Control GetFocusControl(out string ControlID)
    {
        // Prefers the text box, then the drop-down, then the check link; when none is visible it
        // returns null with an empty ID.
        ControlID = "";
        if (fldText.Visible)
        {
            ControlID = fldText.ClientID;
            return fldText;
        }
        else if (ddlText.Visible)
        {
            ControlID = ddlText.ClientID;
            return ddlText;
        }
        else if (lkbCheck.Visible)
        {
            ControlID = lkbCheck.ClientID;
            return lkbCheck;
        }
        return null;
    }

    // raise the data entry error
    public bool IsValid(bool SetSound)
    {
        // the set is false (or hide) only on explicit change
        bool bRv = true;
        // Only the first validator found in fld.Controls counts, and a field with no validator is
        // valid. The validator's IsValid reflects a check only after page validation has run.
        foreach (Control c in fld.Controls)
        {
            if (c.GetType().IsSubclassOf(typeof(BaseValidator)) || c.GetType() == typeof(BaseValidator))
            {
                BaseValidator cv = (BaseValidator)c;
                bRv = cv.IsValid;
                break;
            }
        }
        if (SetSound)
        {
            if (!bRv)
            {
                // The sound value comes from the FieldNotValid or FieldValid app setting; a
                // missing setting gives null.
                pw().WOXSSound = WebConfigurationManager.AppSettings["FieldNotValid"];
            }
            else
            {
                pw().WOXSSound = WebConfigurationManager.AppSettings["FieldValid"];
            }
        }
        return bRv;
    }

    private void cstValue1_ServerValidate(object source, ServerValidateEventArgs args)
    {
        bool bRW;
        // Uses the same skipped-row rule as binding; skipped fields and skipped rows always pass.
        if (String.IsNullOrWhiteSpace(theSkipValue))
        {
            bRW = pw().IsSkippedRow(pw().CurrentDocument.Value, pw().CurrentSection.Value, pw().GetSectionRow());
        }
        else
        {
            bRW = false;
        }
        if (theFieldSkipped || bRW)
        {
            args.IsValid = true;
        }
        else
        {
            bool bDFND = false;
            bool bStartEntered = false;
            // args.Value is the raw text or selected value. The decode result also refreshes the
            // decode label.
            string sDecValue = pw().DecodeField(theDecodeView, theDecodeSort, pw().ParseDecodeParameters(pw().CurrentSection.Value, pw().GetSectionRow(), theDecodeParameters), theFieldType, args.Value, "", -1, true, out bDFND, out bStartEntered);
            if (fldDecode.Visible)
            {
                fldDecode.InnerHtml = HttpUtility.HtmlEncode(sDecValue);
            }
            // Valid when the code was found, or, for a field that allows empty input, when
            // bStartEntered comes back true.
            args.IsValid = (bDFND || (bStartEntered && theFieldAllowEmpty));
        }
    }

    // user change field handler
    protected void fldText_TextChanged(object sender, EventArgs e)
    {
        // Str input is first passed to AddBarCode. Only when that returns false is it saved as
        // plain text; otherwise the barcode sound is set according to whether an error text came
        // back.
        string sValue = fldText.Text;
        string sErr = string.Empty;
        switch (theFieldType)
        {
            case FieldTypes.Str:
                if (!pw().AddBarCode(pw().GetSectionRow(), sValue, false, out sErr))
                {
                    // check for disambiguation mask of char 3+
                    if (sValue.Length > 3 && sValue[0] == ']' && sValue[1] >= 'A' && sValue[1] <= 'Z' && sValue[2] >= '0' && sValue[2] <= '4')
                    {
                        // Strips a three-character prefix made of ']', an upper-case letter and a
                        // digit from 0 to 4. "]C1ABC" becomes "ABC", while "]C1" on its own is
                        // kept, because the length must be more than 3.
                        sValue = sValue.Substring(3);
                    }
                    SaveData(sValue, theFieldAutoNum, theFieldSkipped);
                }
                else
                {
                    if (!String.IsNullOrWhiteSpace(sErr))
                    {
                        pw().WOXSBarCodeSound = WebConfigurationManager.AppSettings["FieldNotValid"];
                    }
                    else
                    {
                        pw().WOXSBarCodeSound = WebConfigurationManager.AppSettings["FieldValid"];
                    }
                }
                break;
            case FieldTypes.Num:
            case FieldTypes.NumDec:
                decimal nValue;
                // Numbers are parsed with invariant rules. Unparsable text is not saved, so the
                // stored value stays as it was.
                if (decimal.TryParse(sValue, System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out nValue))
                {
                    SaveData(nValue, theFieldAutoNum, theFieldSkipped);
                }
                break;
            case FieldTypes.Date:
            case FieldTypes.Time:
            case FieldTypes.DateTime:
                DateTime dValue;
                // Dates are parsed with the current culture, and failures are ignored in the same
                // way. Bool fields have no case here.
                if (DateTime.TryParse(sValue, out dValue))
                {
                    SaveData(dValue, theFieldAutoNum, theFieldSkipped);
                }
                break;
        }
    }

    // user change ddl handler
    protected void ddlText_SelectedChanged(object sender, EventArgs e)
    {
        // Follows the same flow as fldText_TextChanged, taking the selected value instead of the
        // typed text.
        string sValue = ddlText.SelectedValue;
        string sErr = string.Empty;
        switch (theFieldType)
        {
            case FieldTypes.Str:
                if (!pw().AddBarCode(pw().GetSectionRow(), sValue, false, out sErr))
                {
                    // check for disambiguation mask of char 3+
                    if (sValue.Length > 3 && sValue[0] == ']' && sValue[1] >= 'A' && sValue[1] <= 'Z' && sValue[2] >= '0' && sValue[2] <= '4')
                    {
                        sValue = sValue.Substring(3);
                    }
                    SaveData(sValue, theFieldAutoNum, theFieldSkipped);
                }
                else
                {
                    if (!String.IsNullOrWhiteSpace(sErr))
                    {
                        pw().WOXSBarCodeSound = WebConfigurationManager.AppSettings["FieldNotValid"];
                    }
                    else
                    {
                        pw().WOXSBarCodeSound = WebConfigurationManager.AppSettings["FieldValid"];
                    }
                }
                break;
            case FieldTypes.Num:
            case FieldTypes.NumDec:
                decimal nValue;
                // Here the number is parsed with the current culture, unlike in the text box
                // handler.
                if (decimal.TryParse(sValue, out nValue))
                {
                    SaveData(nValue, theFieldAutoNum, theFieldSkipped);
                }
                break;
            case FieldTypes.Date:
            case FieldTypes.Time:
            case FieldTypes.DateTime:
                DateTime dValue;
                if (DateTime.TryParse(sValue, out dValue))
                {
                    SaveData(dValue, theFieldAutoNum, theFieldSkipped);
                }
                break;
        }
    }

    // user click checkbox
    protected void lkbCheck_Command(object sender, CommandEventArgs e)
    {
        // Toggles between "¤" (true) and "¢" (false) and saves at once. The sender is cast, so
        // only a LinkButton can raise this handler.
        LinkButton lkb = (LinkButton)sender;
        if (lkb.Text == "¤")
        {
            lkb.Text = "¢";
            SetLkbClass(lkb);
            SaveData(false, theFieldAutoNum, theFieldSkipped);
        }
        else
        {
            lkb.Text = "¤";
            SetLkbClass(lkb);
            SaveData(true, theFieldAutoNum, theFieldSkipped);
        }
    }

    // to implement css check
    private void SetLkbClass(LinkButton lkb)
    {
        // "¤" counts as checked and appends " checked". Each call while checked appends another
        // copy, and Replace removes all of them.
        if (lkb.Text == "¤")
        {
            lkb.CssClass += " checked";
        }
        else
        {
            lkb.CssClass = lkb.CssClass.Replace(" checked", "");
        }
    }

}
