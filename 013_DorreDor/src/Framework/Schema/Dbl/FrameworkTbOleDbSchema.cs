/*
 * Describes the TbOleDb module of application Framework as one table, TB_CustomTBFS, with eighteen
 * columns for stored file entries: identifiers, path and name parts, size, owning module, times,
 * flags and the file content.
 */
using Microarea.Tbf.Model.DataManager;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Interfaces.Database;
using System; 

namespace DorreDor.Framework.Schema.Dbl
{
	/// <summary>
	/// DorreDorSchema lists an instance of this class beside the two EB_2C module schemas, so this
	/// table joins the same set of schemas.
	/// </summary>
	public class FrameworkTbOleDbSchema : BaseTbSchema, ITbSchema
	{
		/// <summary>
		/// Each column is given as a name, a type name and a .NET type. FileContent is the only
		/// byte[] column and FileTextContent the only VarcharMax one. FileID, ParentID and FileSize
		/// all map to Int32.
		/// </summary>
		public override ITbModuleSchema TbModuleSchema { get; }= new TbModuleSchema(
			"Framework",
			"TbOleDb",
			"406",
			"1",
			new ITbTableSchema[]
			{
				new TbTableSchema(
					"TB_CustomTBFS",
					"401",
					"2",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("FileID","Long","Int32"),
						new TbColumnSchema("ParentID","Long","Int32"),
						new TbColumnSchema("PathName","String","string"),
						new TbColumnSchema("FileName","String","string"),
						new TbColumnSchema("CompleteFileName","String","string"),
						new TbColumnSchema("FileType","String","string"),
						new TbColumnSchema("FileSize","Long","Int32"),
						new TbColumnSchema("Namespace","String","string"),
						new TbColumnSchema("Application","String","string"),
						new TbColumnSchema("Module","String","string"),
						new TbColumnSchema("ObjectType","String","string"),
						new TbColumnSchema("CreationTime","Date","DateTime"),
						new TbColumnSchema("LastWriteTime","Date","DateTime"),
						new TbColumnSchema("IsDirectory","Bool","bool"),
						new TbColumnSchema("FileContent","Blob","byte[]"),
						new TbColumnSchema("FileTextContent","VarcharMax","string"),
						new TbColumnSchema("AccountName","String","string"),
						new TbColumnSchema("IsOpen","Bool","bool"),
					}
				),
			}
		);

	}
}
