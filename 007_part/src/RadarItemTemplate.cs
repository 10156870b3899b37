/*
 * Renders one data cell per grid row for a field. A LinkButton is created when a command field is
 * given, otherwise a Label. The text is filled at data-binding time from the row's text field,
 * HTML-encoded. The LinkButton also gets the Select command and an argument joining the row's
 * command-field value and the bound table's row count with "§".
 */
using System;
using System.Web.UI;
using System.Data;
using System.Web.UI.WebControls;

public class RadarItemTemplate : System.Web.UI.ITemplate
{
	string theTextField;
	string theCommandField;
	int theFieldWidth;

	public RadarItemTemplate(string aTextField, string aCommandField, int FieldWidth)
	{
		theTextField = aTextField;
		theCommandField = aCommandField;
		theFieldWidth = FieldWidth;
	}

	public void InstantiateIn(System.Web.UI.Control container)
	{
		// A null or empty command field yields a display-only Label with no postback command.
		if (!string.IsNullOrEmpty(theCommandField))
		{
			LinkButton label = new LinkButton();
			label.DataBinding += new EventHandler(this.RadarItemDataBinding);
			// Only a positive width is applied; zero or less leaves the control's default width.
			if (theFieldWidth > 0)
			{
				label.Width = theFieldWidth;
			}
			container.Controls.Add(label);
		}
		else
		{
			Label label = new Label();
			label.DataBinding += new EventHandler(this.RadarItemDataBinding);
			if (theFieldWidth > 0)
			{
				label.Width = theFieldWidth;
			}
			container.Controls.Add(label);
		}
	}

	private void RadarItemDataBinding(object sender, EventArgs e)
	{
		if (sender.GetType() == typeof(LinkButton))
		{
			DataGridItem container = (DataGridItem)((LinkButton)sender).NamingContainer;
			DataGrid grid = (DataGrid)container.NamingContainer;
			LinkButton lbl = (LinkButton)sender;

			lbl.CommandName = "Select";
			// DataItem is read without a null check here. For example, a key of 42 with 7 rows in
			// the table gives "42§7".
			lbl.CommandArgument = System.Web.UI.DataBinder.Eval(container.DataItem, theCommandField).ToString() + "§" + (((DataView)grid.DataSource).Table != null ? ((DataView)grid.DataSource).Table.Rows.Count.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) : "0");
			// The text is HTML-encoded, so markup in the field's value shows as literal
			// characters.
			lbl.Text = System.Web.HttpUtility.HtmlEncode(System.Web.UI.DataBinder.Eval(container.DataItem, theTextField).ToString());
		}
		else if (sender.GetType() == typeof(Label))
		{
			DataGridItem container = (DataGridItem)((Label)sender).NamingContainer;
			DataGrid grid = (DataGrid)container.NamingContainer;
			Label lbl = (Label)sender;

			lbl.Text = System.Web.HttpUtility.HtmlEncode(System.Web.UI.DataBinder.Eval(container.DataItem, theTextField).ToString());
		}
	}
}
