// Control fields of DocSection.aspx (the page's code-behind is a partial class in 004_part).
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class DocSection
{
    protected PlaceHolder phViewPort;
    protected PlaceHolder phSound;
    protected PlaceHolder wx_DocSection;
    protected TextBox ctrlFocus;
    protected HtmlGenericControl lblSection;
    protected HtmlGenericControl lblRecord;
    protected HtmlGenericControl navRecord;
    protected LinkButton btnPrev;
    protected LinkButton btnNext;
    protected LinkButton firstRec;
    protected LinkButton prevRec;
    protected LinkButton nextRec;
    protected LinkButton lastRec;
    protected LinkButton gridRec;
    protected LinkButton delRec;
    protected Button btnEnter;
    protected Button btnBack;
    protected Button btnClear;
    protected LinkButton btnBarCode;
    protected Button btnMenu;
    protected HtmlForm frmDocSection;
}
