using System.ComponentModel.DataAnnotations.Schema;
using Microarea.Tbf.Model.Database;

namespace DorreDor.EB_Activations.Dbl
{
	/// <summary>
	/// The main model class of EB_Producers table.
	/// </summary>
	//============================================================
    [Table("EB_Producers")]
    [TbEntityTypeConfiguration(typeof(EB_ProducersConfiguration))]
    public class EB_Producers : EB_ProducersObj
	{
		/// <summary>
		/// The table name and its configuration class are attached to this subclass, so the base
		/// object can be reused without tying it to one table.
		/// </summary>
		public EB_Producers()
			: base()
		{ }
	}
}
