/*
 * Builds a command link for a Radar grid cell. InstantiateIn creates a LinkButton whose ID and
 * command name come from the chosen command type, and hooks a data-binding handler. That handler
 * later fills the button's CommandArgument from the row's command field and the bound table's row
 * count, joined by "§".
 */
using System;
using System.Web.UI;
using System.Data;
using System.Web.UI.WebControls;


public class RadarButtonTemplate : System.Web.UI.ITemplate
{
	private Radar thePage;
	public enum CommandType { Close = 0, Delete = 1, Search = 2, New = 3 };
	CommandType theCommandType;
	string theCommandField;

	public RadarButtonTemplate(Radar aPage, CommandType aType, string aCommandField)
	{
		theCommandType = aType;
		theCommandField = aCommandField;
		thePage = aPage;
	}

	public void InstantiateIn(System.Web.UI.Control container)
	{
		((TableCell)container).CssClass = "radarHeader";

		LinkButton label = new LinkButton();
		label.CssClass = "keySmall";
		label.Width = 20;

		if (thePage.OnSession)
		{
			label.CssClass += " session";
}

		// The enum name supplies both values, so Delete gives the ID "rdrDelete" and the
		// CommandName "Delete".
		label.ID = "rdr" + theCommandType.ToString();
		label.CommandName = theCommandType.ToString();
		switch (theCommandType)
		{
			case CommandType.Close:
				// Button Esci
				label.Text = "Å"; // chr(197)
				break;
			case CommandType.Delete:
				// Button Cancellazione
				label.Text = "û"; // chr(251)
				label.CssClass += " alert";
				break;
			case CommandType.Search:
				// Button Ricerca
				label.Text = "$"; // chr(36)
				break;
			case CommandType.New:
				// Button Nuovo
				label.Text = "ü"; // chr(252)
				break;
		}

		label.DataBinding += new EventHandler(this.RadarButtonDataBinding);
		container.Controls.Add(label);
	}

	private void RadarButtonDataBinding(object sender, EventArgs e)
	{
		// The exact-type check skips any subclass of LinkButton.
		if (sender.GetType() == typeof(LinkButton))
		{
			// The casts require a DataGridItem inside a DataGrid bound to a DataView. A missing
			// DataItem gives an empty first part, so 7 table rows give "§7".
			DataGridItem container = (DataGridItem)((LinkButton)sender).NamingContainer;
			DataGrid grid = (DataGrid)container.NamingContainer;
			((LinkButton)sender).CommandArgument = (container.DataItem != null ? System.Web.UI.DataBinder.Eval(container.DataItem, theCommandField).ToString() : "") + "§" + (((DataView)grid.DataSource).Table != null ? ((DataView)grid.DataSource).Table.Rows.Count.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) : "0");
		}
	}
}
