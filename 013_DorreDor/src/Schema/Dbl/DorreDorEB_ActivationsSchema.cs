/*
 * Declares the EB_Activations module of application EB_2C as ten tables. Each table has a name,
 * two code strings and a list of columns given as name, lowercase type name and .NET type. Product
 * data sits in tables that share a Code column, and requests and their logs sit in tables that
 * share RequestGUID. EB_Serials gathers per-serial order, activation, confirmation and server
 * columns. No keys or relations are declared, so the tables line up only through these repeated
 * column names.
 */
using Microarea.Tbf.Model.DataManager;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Interfaces.Database;
using System; 
using System.ComponentModel;

namespace DorreDor.Schema.Dbl
{
	/// <summary>
	/// The class body only overrides TbModuleSchema, so a table or column is added by editing the
	/// array below. The DorreDor module uses the same EB_2C application name and is declared in a
	/// sibling class, and DorreDorSchema lists this module ahead of it. EB_Serials carries
	/// ConfigurationGUID, which is the first column of eight DorreDor module tables, and a PingDate
	/// like the dated DorreDor tables. A serial row can therefore be matched to a configuration
	/// through that value.
	/// </summary>
	public class DorreDorEB_ActivationsSchema : BaseTbSchema, ITbSchema
	{
		/// <summary>
		/// The property initializer builds the module once for each instance of the class. The
		/// second table argument repeats across tables: it is 6 for EB_Logs and the three request
		/// tables, and 2 for EB_Products, EB_ProductsModules and EB_ProductsOrders. The third
		/// argument runs from 1 to 10 in declaration order. Columns that share a name can differ in
		/// width: CALs is long/Int32 in EB_ProductsOrders but integer/Int16 in EB_Serials.
		/// OrderDate, FulfillmentDate, ReleaseDate and MaxRelease use date, while LogDate,
		/// RequestDate and PingDate use datetime, and all of them map to the .NET datetime.
		/// </summary>
		public override ITbModuleSchema TbModuleSchema { get; }= new TbModuleSchema(
			"EB_2C",
			"EB_Activations",
			"16",
			"1",
			new ITbTableSchema[]
			{
				new TbTableSchema(
					"EB_Logs",
					"6",
					"1",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("LogGUID","string","string"),
						new TbColumnSchema("LogDate","datetime","datetime"),
						new TbColumnSchema("LogMessage","text","string"),
						new TbColumnSchema("RequestGUID","string","string"),
					}
				),
				new TbTableSchema(
					"EB_Producers",
					"1",
					"2",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("Code","string","string"),
						new TbColumnSchema("Description","string","string"),
						new TbColumnSchema("MAProducer","string","string"),
						new TbColumnSchema("Supplier","string","string"),
						new TbColumnSchema("MALogin","string","string"),
						new TbColumnSchema("MAPassword","string","string"),
						new TbColumnSchema("SerialsURL","string","string"),
					}
				),
				new TbTableSchema(
					"EB_Products",
					"2",
					"3",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("Code","string","string"),
						new TbColumnSchema("Description","string","string"),
						new TbColumnSchema("Producer","string","string"),
						new TbColumnSchema("MAProduct","string","string"),
						new TbColumnSchema("MAShortProduct","string","string"),
						new TbColumnSchema("Distributable","bool","bool"),
						new TbColumnSchema("Mago4","bool","bool"),
						new TbColumnSchema("MAFixedEdition","string","string"),
						new TbColumnSchema("MAFixedDatabase","string","string"),
					}
				),
				new TbTableSchema(
					"EB_ProductsModules",
					"2",
					"4",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("Code","string","string"),
						new TbColumnSchema("Module","string","string"),
						new TbColumnSchema("Description","string","string"),
						new TbColumnSchema("Released","bool","bool"),
						new TbColumnSchema("MultiCAL","bool","bool"),
						new TbColumnSchema("MAModule","string","string"),
						new TbColumnSchema("IsServer","bool","bool"),
						new TbColumnSchema("IsNFS","bool","bool"),
						new TbColumnSchema("WebFragment","bool","bool"),
						new TbColumnSchema("DeskModule","bool","bool"),
					}
				),
				new TbTableSchema(
					"EB_ProductsOrders",
					"2",
					"5",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("Code","string","string"),
						new TbColumnSchema("Line","long","Int32"),
						new TbColumnSchema("Module","string","string"),
						new TbColumnSchema("OrderDate","date","datetime"),
						new TbColumnSchema("Quantity","long","Int32"),
						new TbColumnSchema("CALs","long","Int32"),
						new TbColumnSchema("MAEdition","string","string"),
						new TbColumnSchema("MADatabase","string","string"),
						new TbColumnSchema("MAOpSystem","string","string"),
						new TbColumnSchema("MACountry","string","string"),
						new TbColumnSchema("Distributor","string","string"),
						new TbColumnSchema("Reseller","string","string"),
						new TbColumnSchema("Customer","string","string"),
					}
				),
				new TbTableSchema(
					"EB_ProductsVersions",
					"4",
					"6",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("Code","string","string"),
						new TbColumnSchema("Version","string","string"),
						new TbColumnSchema("ReleaseDate","date","datetime"),
					}
				),
				new TbTableSchema(
					"EB_Requests",
					"6",
					"7",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("RequestGUID","string","string"),
						new TbColumnSchema("RequestDate","datetime","datetime"),
						new TbColumnSchema("Activation","bool","bool"),
						new TbColumnSchema("Confirmation","bool","bool"),
						new TbColumnSchema("RequestXML","text","string"),
					}
				),
				new TbTableSchema(
					"EB_RequestsModules",
					"6",
					"8",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("RequestGUID","string","string"),
						new TbColumnSchema("Product","string","string"),
						new TbColumnSchema("Module","string","string"),
						new TbColumnSchema("Serial","string","string"),
						new TbColumnSchema("MAModule","string","string"),
					}
				),
				new TbTableSchema(
					"EB_RequestsProducts",
					"6",
					"9",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("RequestGUID","string","string"),
						new TbColumnSchema("Product","string","string"),
						new TbColumnSchema("MAProduct","string","string"),
						new TbColumnSchema("NewActivation","bool","bool"),
						new TbColumnSchema("DBMS","string","string"),
						new TbColumnSchema("ServerIP","string","string"),
						new TbColumnSchema("ActivationSession","string","string"),
						new TbColumnSchema("Producer","string","string"),
						new TbColumnSchema("MAProducer","string","string"),
						new TbColumnSchema("ServerSN","string","string"),
						new TbColumnSchema("Version","string","string"),
					}
				),
				new TbTableSchema(
					"EB_Serials",
					"5",
					"10",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("Product","string","string"),
						new TbColumnSchema("Module","string","string"),
						new TbColumnSchema("Serial","string","string"),
						new TbColumnSchema("CALs","integer","Int16"),
						new TbColumnSchema("MAEdition","string","string"),
						new TbColumnSchema("MADatabase","string","string"),
						new TbColumnSchema("MAOpSystem","string","string"),
						new TbColumnSchema("MACountry","string","string"),
						new TbColumnSchema("OrderDate","date","datetime"),
						new TbColumnSchema("FulfillmentDate","date","datetime"),
						new TbColumnSchema("IsDistributed","bool","bool"),
						new TbColumnSchema("Distributor","string","string"),
						new TbColumnSchema("Reseller","string","string"),
						new TbColumnSchema("Customer","string","string"),
						new TbColumnSchema("Activated","bool","bool"),
						new TbColumnSchema("ActivationGUID","string","string"),
						new TbColumnSchema("Confirmed","bool","bool"),
						new TbColumnSchema("ConfirmationGUID","string","string"),
						new TbColumnSchema("Notes","string","string"),
						new TbColumnSchema("DBMS","string","string"),
						new TbColumnSchema("ServerIP","string","string"),
						new TbColumnSchema("AnyIP","bool","bool"),
						new TbColumnSchema("ActivationSession","string","string"),
						new TbColumnSchema("AnySN","bool","bool"),
						new TbColumnSchema("ServerSN","string","string"),
						new TbColumnSchema("Version","string","string"),
						new TbColumnSchema("MaxRelease","date","datetime"),
						new TbColumnSchema("ConfigurationGUID","string","string"),
						new TbColumnSchema("PingDate","datetime","datetime"),
					}
				),
			}
		);

	}
}
