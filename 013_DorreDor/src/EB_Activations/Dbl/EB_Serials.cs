/*
 * Maps the EB_Serials table onto the columns defined in EB_SerialsObj, with
 * EB_SerialsConfiguration registered to build its model.
 */
using Microarea.Tbf.Model.Database;

using System.ComponentModel.DataAnnotations.Schema;


namespace DorreDor.EB_Activations.Dbl
{

	//================================================================================
	[Table("EB_Serials")]
    [TbEntityTypeConfiguration(typeof(EB_SerialsConfiguration))]

	public class EB_Serials : EB_SerialsObj
	{
		public EB_Serials() : base()
		{
		}
	}
}
