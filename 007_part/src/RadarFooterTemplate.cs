/*
 * Puts a filter TextBox for one field into a grid cell. Its text starts from the page's GetFilter
 * value for that field, and when the posted text changes, the handler passes the new text back
 * through SetFilter.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public class RadarFooterTemplate : System.Web.UI.ITemplate
{
	Radar thePage;
	string theFieldName;
	decimal theFieldLen;
	int theFieldWidth;

	public RadarFooterTemplate(Radar aPage, string FieldName, decimal FieldLen, int FieldWidth)
	{
		this.thePage = aPage;
		this.theFieldName = FieldName;
		this.theFieldLen = FieldLen;
		this.theFieldWidth = FieldWidth;
	}

	public void InstantiateIn(System.Web.UI.Control container)
	{
		TextBox txt = new TextBox();
		txt.TextChanged += new System.EventHandler(this.txt_TextChanged);
		txt.Text = this.thePage.GetFilter(this.theFieldName);
		txt.CssClass = "radarText";

		if (thePage.OnSession)
		{
			txt.CssClass += " session";
}

		txt.EnableViewState = false;
		// Only a positive width is applied; zero or less keeps the default width.
		if (this.theFieldWidth > 0)
		{
			txt.Width = this.theFieldWidth;
		}
		// The decimal length is truncated toward zero, so 10.7 gives 10 columns.
		txt.Columns = (int)this.theFieldLen;
		container.Controls.Add(txt);
	}

	private void txt_TextChanged(object sender, System.EventArgs e)
	{
		this.thePage.SetFilter(this.theFieldName, ((TextBox)sender).Text);
	}
}
