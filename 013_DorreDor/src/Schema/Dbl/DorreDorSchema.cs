/*
 * Gathers the EB_Activations, DorreDor and TbOleDb module schemas into one list, in that order,
 * built new for each instance.
 */
using Microarea.Tbf.Model.DataManager;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Interfaces.Database;
using System.Collections.Generic;

namespace DorreDor.Schema.Dbl
{
	public class DorreDorSchema : BaseTbSchemas, ITbSchemas
	{
		public override IEnumerable<ITbSchema> Schemas { get; } = new List<ITbSchema>()
		{
			new DorreDorEB_ActivationsSchema(), 
			new DorreDorDorreDorSchema(),
			new Framework.Schema.Dbl.FrameworkTbOleDbSchema(), 
		};
	}
}
