/*
 * Concrete log entity for table EB_Logs; the attribute links it to EB_LogsConfiguration, and all
 * columns come from EB_LogsObj.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Microarea.Tbf.Model.Database;

namespace DorreDor.EB_Activations.Dbl;

//================================================================================
[Table("EB_Logs")]
[TbEntityTypeConfiguration(typeof(EB_LogsConfiguration))]
public class EB_Logs : EB_LogsObj
{
	public EB_Logs()
	{
	}
}
