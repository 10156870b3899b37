using Microarea.Tbf.Model.DataManager;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Interfaces.Database;
using System; 

namespace DorreDor.Schema.Dbl
{
	/// <summary>
	/// Column catalogue of the DorreDor module. Hosts, companies, desk modules, web
	/// fragments and informations each carry EnableDate, PingDate and DisableDate columns.
	/// </summary>
	public class DorreDorDorreDorSchema : BaseTbSchema, ITbSchema
	{
		/// <summary>
		/// The application is "EB_2C", the same as in the activations module. Both modules are
		/// grouped under it in DorreDorSchema.
		/// </summary>
		public override ITbModuleSchema TbModuleSchema { get; }= new TbModuleSchema(
			"EB_2C",
			"DorreDor",
			"27",
			"1",
			new ITbTableSchema[]
			{
				new TbTableSchema(
					"DorreDor",
					"1",
					"1",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("ConfigurationGUID","string","string"),
						new TbColumnSchema("MaxHosts","integer","Int16"),
						new TbColumnSchema("MaxCompanies","integer","Int16"),
						new TbColumnSchema("CompanyValidityMinH","long","Int32"),
						new TbColumnSchema("CompanyValidityMaxH","long","Int32"),
						new TbColumnSchema("HostValidityMinH","long","Int32"),
						new TbColumnSchema("HostValidityMaxH","long","Int32"),
						new TbColumnSchema("ConfigurationValidityMinH","integer","Int16"),
						new TbColumnSchema("ConfigurationValidityMaxH","integer","Int16"),
						new TbColumnSchema("NFS","bool","bool"),
						new TbColumnSchema("IsDisabled","bool","bool"),
						new TbColumnSchema("DisableReason","string","string"),
						new TbColumnSchema("WebInstance","string","string"),
						new TbColumnSchema("WebSubscription","string","string"),
						new TbColumnSchema("WebCustomer","string","string"),
						new TbColumnSchema("WebDealer","string","string"),
						new TbColumnSchema("PingService","string","string"),
						new TbColumnSchema("MaxUsers","integer","Int16"),
						new TbColumnSchema("DeskCustomer","string","string"),
						new TbColumnSchema("DeskDealer","string","string"),
						new TbColumnSchema("DeskServerSerial","string","string"),
						new TbColumnSchema("DeskVersion","string","string"),
						new TbColumnSchema("WebVersion","string","string"),
						new TbColumnSchema("DeskMaxRelease","date","datetime"),
						new TbColumnSchema("WebMaxRelease","date","datetime"),
						new TbColumnSchema("Annotations","text","string"),
						new TbColumnSchema("DeskConfiguration","string","string"),
					}
				),
				new TbTableSchema(
					"DorreDorCompanies",
					"4",
					"2",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("ConfigurationGUID","string","string"),
						new TbColumnSchema("DBServer","string","string"),
						new TbColumnSchema("Name","string","string"),
						new TbColumnSchema("DBName","string","string"),
						new TbColumnSchema("EnableDate","datetime","datetime"),
						new TbColumnSchema("PingDate","datetime","datetime"),
						new TbColumnSchema("DisableDate","datetime","datetime"),
						new TbColumnSchema("CompanyGUID","string","string"),
						new TbColumnSchema("CompanyName","string","string"),
						new TbColumnSchema("TaxIdNumber","string","string"),
						new TbColumnSchema("FiscalCode","string","string"),
					}
				),
				new TbTableSchema(
					"DorreDorDeskModules",
					"17",
					"3",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("ConfigurationGUID","string","string"),
						new TbColumnSchema("DeskModule","string","string"),
						new TbColumnSchema("EnableDate","datetime","datetime"),
						new TbColumnSchema("PingDate","datetime","datetime"),
						new TbColumnSchema("DisableDate","datetime","datetime"),
						new TbColumnSchema("MaxUsers","integer","Int16"),
						new TbColumnSchema("DefaultAllow","bool","bool"),
						new TbColumnSchema("DefaultDeny","bool","bool"),
					}
				),
				new TbTableSchema(
					"DorreDorHosts",
					"3",
					"4",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("ConfigurationGUID","string","string"),
						new TbColumnSchema("HostName","string","string"),
						new TbColumnSchema("MACAddress","string","string"),
						new TbColumnSchema("M4GOHost","string","string"),
						new TbColumnSchema("M4GOInstance","string","string"),
						new TbColumnSchema("IPAddress","string","string"),
						new TbColumnSchema("DNSSuffix","string","string"),
						new TbColumnSchema("EnableDate","datetime","datetime"),
						new TbColumnSchema("PingDate","datetime","datetime"),
						new TbColumnSchema("DisableDate","datetime","datetime"),
						new TbColumnSchema("HostGUID","string","string"),
						new TbColumnSchema("ClientToken","string","string"),
						new TbColumnSchema("EscapeTo","date","datetime"),
					}
				),
				new TbTableSchema(
					"DorreDorInformations",
					"2",
					"5",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("ConfigurationGUID","string","string"),
						new TbColumnSchema("Name","string","string"),
						new TbColumnSchema("Value","string","string"),
						new TbColumnSchema("EnableDate","datetime","datetime"),
						new TbColumnSchema("PingDate","datetime","datetime"),
						new TbColumnSchema("DisableDate","datetime","datetime"),
					}
				),
				new TbTableSchema(
					"DorreDorUsers",
					"22",
					"7",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("ConfigurationGUID","string","string"),
						new TbColumnSchema("Product","string","string"),
						new TbColumnSchema("Login","string","string"),
						new TbColumnSchema("IsAllow","bool","bool"),
						new TbColumnSchema("IsDeny","bool","bool"),
					}
				),
				new TbTableSchema(
					"DorreDorWebFragments",
					"13",
					"8",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("ConfigurationGUID","string","string"),
						new TbColumnSchema("WebFragment","string","string"),
						new TbColumnSchema("EnableDate","datetime","datetime"),
						new TbColumnSchema("PingDate","datetime","datetime"),
						new TbColumnSchema("DisableDate","datetime","datetime"),
						new TbColumnSchema("MaxUsers","integer","Int16"),
						new TbColumnSchema("DefaultAllow","bool","bool"),
						new TbColumnSchema("DefaultDeny","bool","bool"),
					}
				),
				new TbTableSchema(
					"DorreDorSubscriptions",
					"23",
					"6",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("ConfigurationGUID","string","string"),
						new TbColumnSchema("AuxSubscription","string","string"),
						new TbColumnSchema("AuxInstance","string","string"),
					}
				),
				new TbTableSchema(
					"EB_Parameters",
					"24",
					"9",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("Id","integer","Int16"),
						new TbColumnSchema("DefaultCustomersLanguage","string","string"),
					}
				),
				new TbTableSchema(
					"EB_ParametersTexts",
					"26",
					"10",
					new ITbColumnSchema[]
					{
						new TbColumnSchema("Id","integer","Int16"),
						new TbColumnSchema("eMailText","enum","int"),
						new TbColumnSchema("Language","string","string"),
						new TbColumnSchema("TextValue","text","string"),
					}
				),
			}
		);

	}
}
