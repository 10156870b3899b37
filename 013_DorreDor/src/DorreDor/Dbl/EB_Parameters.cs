using Microarea.Tbf.Model.Database;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace DorreDor.DorreDor.Dbl
{
	/// <summary>
	/// Entity with specific Methods for Parameters table
	/// </summary>
	//=====================================================
	[Table("EB_Parameters")]
	[TbEntityTypeConfiguration(typeof(EB_ParametersConfiguration))]
	public class EB_Parameters : EB_ParametersObj
	{
		//---------------------------------------------------------------------------
		public EB_Parameters() : base()
		{
		}
	}
}
