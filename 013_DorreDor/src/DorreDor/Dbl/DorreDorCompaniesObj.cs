/*
 * Maps rows of the DorreDorCompanies table to an entity whose public properties read and write
 * through per-column DataStr and DataDate holders. DorreDorCompaniesObj holds the columns and the
 * four-part key, DorreDorCompanies binds that shape to the table name and a configuration type,
 * and DorreDorCompaniesConfiguration passes the database type and subscription to its generic
 * base, which does the model setup.
 */
using Microarea.Generic.Core.DataManager;
using Microarea.Generic.DataObj;
using Microarea.Generic.TBExceptions;
using Microarea.Tbf.Model;
using Microarea.Tbf.Model.Attributes;
using Microarea.Tbf.Model.BusinessReflection;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Interfaces;
using Microarea.Tbf.Model.Translations;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using DorreDor;

namespace DorreDor.DorreDor.Dbl
{
	public class DorreDorCompaniesObj : BaseEntity
	{
		#region DorreDorCompanies table
		
		/// <summary>
		/// Each column lives in a read-only holder created once per instance; the attributes keep
		/// these holders out of EF mapping and out of both JSON serializers and XML serialization,
		/// so only the typed properties below are mapped or serialized.
		/// </summary>
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataStr f_ConfigurationGUID { get; } = new DataStr("", 40);		
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataStr f_DBServer { get; } = new DataStr("", 50);		
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataStr f_Name { get; } = new DataStr("", 100);		
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataStr f_DBName { get; } = new DataStr("", 50);		
		/// <summary>
		/// The three date holders start at 31 December 1799, midnight, so a new entity reports that
		/// date until one is assigned.
		/// </summary>
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataDate f_EnableDate { get; } = new DataDate(new DateTime(1799,12,31,0,0,0));		
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataDate f_PingDate { get; } = new DataDate(new DateTime(1799,12,31,0,0,0));		
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataDate f_DisableDate { get; } = new DataDate(new DateTime(1799,12,31,0,0,0));		
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataStr f_CompanyGUID { get; } = new DataStr("", 40);		
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataStr f_CompanyName { get; } = new DataStr("", 250);		
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataStr f_TaxIdNumber { get; } = new DataStr("", 50);		
		[NotMapped,JsonIgnore,System.Text.Json.Serialization.JsonIgnore,XmlIgnore] public DataStr f_FiscalCode { get; } = new DataStr("", 50);				
		#endregion

		#region
		/// <summary>
		/// Key parts are ordered 0 to 3: ConfigurationGUID, DBServer, Name and EnableDate together
		/// identify a row, so changing any of them addresses a different row.
		/// </summary>
		[TbPrimaryKey(0)] 
		public string ConfigurationGUID { get { return f_ConfigurationGUID.TypedDBValue; } set { f_ConfigurationGUID.TypedDBValue = value; } }		
		[TbPrimaryKey(1)] 
		public string DBServer { get { return f_DBServer.TypedDBValue; } set { f_DBServer.TypedDBValue = value; } }		
		[TbPrimaryKey(2)] 
		public string Name { get { return f_Name.TypedDBValue; } set { f_Name.TypedDBValue = value; } }		
		/// <summary>
		/// Non-key setters hand the caller's value to AssignNullableToDBValue, whereas the four key
		/// setters assign TypedDBValue directly.
		/// </summary>
		public string DBName { get { return f_DBName.TypedDBValue; } set { f_DBName.AssignNullableToDBValue(value); } }		
		[TbPrimaryKey(3)] 
		public DateTime EnableDate { get { return f_EnableDate.TypedDBValue; } set { f_EnableDate.TypedDBValue = value; } }		
		public DateTime? PingDate { get { return f_PingDate.TypedDBValue; } set { f_PingDate.AssignNullableToDBValue(value); } }		
		public DateTime? DisableDate { get { return f_DisableDate.TypedDBValue; } set { f_DisableDate.AssignNullableToDBValue(value); } }		
		public string CompanyGUID { get { return f_CompanyGUID.TypedDBValue; } set { f_CompanyGUID.AssignNullableToDBValue(value); } }		
		public string CompanyName { get { return f_CompanyName.TypedDBValue; } set { f_CompanyName.AssignNullableToDBValue(value); } }		
		public string TaxIdNumber { get { return f_TaxIdNumber.TypedDBValue; } set { f_TaxIdNumber.AssignNullableToDBValue(value); } }		
		public string FiscalCode { get { return f_FiscalCode.TypedDBValue; } set { f_FiscalCode.AssignNullableToDBValue(value); } }
		#endregion

	}

	/// <summary>
	/// The empty subclass carries the table name and configuration type, so the column shape in
	/// DorreDorCompaniesObj has no table mapping of its own.
	/// </summary>
	[Table("DorreDorCompanies")]
	[TbEntityTypeConfiguration(typeof(DorreDorCompaniesConfiguration))]
	public class DorreDorCompanies : DorreDorCompaniesObj {}

	/// <summary>
	/// Closes the generic configuration over DorreDorCompanies; it shares the base's name but
	/// differs by type-parameter count.
	/// </summary>
	public sealed class DorreDorCompaniesConfiguration
		: DorreDorCompaniesConfiguration<DorreDorCompanies>
	{
		public DorreDorCompaniesConfiguration(DbType dbType, string subscription) : base(dbType, subscription) { }

		public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<DorreDorCompanies> entity)
		{
			// Configure adds nothing of its own, so removing this call would drop every setting
			// the base applies.
			base.Configure(entity);
		}
	}
	
}
