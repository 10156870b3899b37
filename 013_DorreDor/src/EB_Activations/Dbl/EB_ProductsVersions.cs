/*
 * Maps rows of the EB_ProductsVersions table, keyed by a product code plus a version string, to an
 * entity whose public properties read and write per-column data objects. EB_ProductsVersions is
 * the concrete type tied by attribute to its configuration class, while EB_ProductsVersionsObj
 * holds the columns so that other types can derive from it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;

namespace DorreDor.EB_Activations.Dbl
{
	[Table("EB_ProductsVersions")]
	[TbEntityTypeConfigurationAttribute(typeof(EB_ProductsVersionsConfiguration))]
	public class EB_ProductsVersions : EB_ProductsVersionsObj
	{
		public EB_ProductsVersions() : base()
		{
		}
	}

	public class EB_ProductsVersionsObj : BaseEntity
	{
		#region Private DataObjs
		/// <summary>
		/// The length 10 here matches HasMaxLength(10) for Code in the configuration, so change
		/// both together.
		/// </summary>
		[NotMapped]
		[Newtonsoft.Json.JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[System.Xml.Serialization.XmlIgnore]
		public Microarea.Generic.DataObj.DataStr f_Code { get; } = new Microarea.Generic.DataObj.DataStr ("", 10, false, false);
		[NotMapped]
		[Newtonsoft.Json.JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[System.Xml.Serialization.XmlIgnore]
		public Microarea.Generic.DataObj.DataStr f_Version { get; } = new Microarea.Generic.DataObj.DataStr ("", 50, false, false);
		/// <summary>
		/// Starts at 31 December 1799, the same value the configuration uses as the ReleaseDate
		/// column default.
		/// </summary>
		[NotMapped]
		[Newtonsoft.Json.JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[System.Xml.Serialization.XmlIgnore]
		public Microarea.Generic.DataObj.DataDate f_ReleaseDate { get; } = new Microarea.Generic.DataObj.DataDate (new DateTime (1799, 12, 31));
		#endregion
		public EB_ProductsVersionsObj () : base () { }

		/// <summary>
		/// Chiave primaria della tabella
		/// </summary>
		[TbPrimaryKey(0)]
		public string Code 
		{
			// TbPrimaryKey ordinal 0 puts Code first in the composite key, the same order as
			// HasKey(Code, Version) in the configuration.
			get { return f_Code.TypedDBValue; }
			set { f_Code.TypedDBValue = value; }
		}
		/// <summary>
		/// Chiave primaria della tabella
		/// </summary>
		[TbPrimaryKey(1)]
		public string Version 
		{
			// Ordinal 1 makes Version the second key part; its length 50 matches HasMaxLength(50)
			// in the configuration.
			get { return f_Version.TypedDBValue; }
			set { f_Version.TypedDBValue = value; }
		}

		public DateTime? ReleaseDate 
		{
			get { return f_ReleaseDate.TypedDBValue; }
			// Unlike Code and Version, writes go through AssignNullableToDBValue because the value
			// may be null, and the mapped column is not marked required.
			set { f_ReleaseDate.AssignNullableToDBValue(value); }
		}
	}
}
