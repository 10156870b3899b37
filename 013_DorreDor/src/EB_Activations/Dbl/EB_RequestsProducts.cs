using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore; 

using Microarea.Generic.DataObj;
using Microarea.Generic.DataRes;
using Microarea.Generic.ObjModel;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.DataLayer;

namespace DorreDor.EB_Activations.Dbl
{
	//================================================================================
	[Table("EB_RequestsProducts")]
	[TbEntityTypeConfiguration(typeof(EB_RequestsProductsConfiguration))]
	public class EB_RequestsProducts : EB_RequestsProductsObj
	{
		//---------------------------------------------------------------------
		public EB_RequestsProducts() : base()
		{
		}
	}
}
