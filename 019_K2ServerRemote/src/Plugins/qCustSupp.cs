/*
 * Holds one customer/supplier record: its type code, identifier, company name, contact person,
 * email and language.
 */
namespace K2ServerRemote.Plugins
{
	//-----------------------------------------------------------------------
	internal class qCustSupp
	{
		public int CustSuppType;
		public string CustSupp;
		public string CompanyName;
		public string ContactPerson;
		public string EMail;
		public string Language;
	}
}
