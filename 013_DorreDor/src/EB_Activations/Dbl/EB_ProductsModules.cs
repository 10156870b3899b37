/*
 * Describes one row of the EB_ProductsModules table as an entity whose public properties read and
 * write typed data objects instead of plain fields. Each f_ object carries the column's value and,
 * for strings, a length: 10 for Code and Module, 50 for MAModule and 250 for Description. The
 * attributes on these objects keep them out of Entity Framework mapping and out of Newtonsoft,
 * System.Text.Json and XML serialization, so only the properties are mapped and serialized. Code
 * and Module together form the primary key, in that order. The derived EB_ProductsModules class
 * binds the entity to its table and names the configuration class, which passes the database type
 * and subscription to its generic base.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.EB_Activations.Dbl
{
	///<summary> Entity Class - EB_ProductsModules</summary>
	public class EB_ProductsModulesObj : BaseEntity
	{
		///<summary>Field: Code -  Property: Code</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataStr f_Code { get; } = new DataStr("", 10, false, false); //000

		///<summary>Field: Module -  Property: Module</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataStr f_Module { get; } = new DataStr("", 10, false, false); //001

		///<summary>Field: Description -  Property: Description</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataStr f_Description { get; } = new DataStr("", 250, false, false); //002

		///<summary>Field: Released -  Property: Released</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataBool f_Released { get; } = new DataBool(false); //003

		///<summary>Field: MultiCAL -  Property: MultiCAL</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataBool f_MultiCAL { get; } = new DataBool(false); //004

		///<summary>Field: MAModule -  Property: MAModule</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataStr f_MAModule { get; } = new DataStr("", 50, false, false); //005

		///<summary>Field: IsServer -  Property: IsServer</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataBool f_IsServer { get; } = new DataBool(false); //006

		///<summary>Field: IsNFS -  Property: IsNFS</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataBool f_IsNFS { get; } = new DataBool(false); //007

		///<summary>Field: WebFragment -  Property: WebFragment</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataBool f_WebFragment { get; } = new DataBool(false); //008

		///<summary>Field: DeskModule -  Property: DeskModule</summary>
		[NotMapped][Newtonsoft.Json.JsonIgnoreAttribute][XmlIgnore][System.Text.Json.Serialization.JsonIgnore]
		public DataBool f_DeskModule { get; } = new DataBool(false); //009

		///<summary>Costructor</summary>
		public EB_ProductsModulesObj()
		{
		}
		///<summary>Field: Code - Property: Code</summary>
		[TbPrimaryKey(0)]
		public string Code
		{
			// The property holds no value of its own; the getter returns whatever the f_Code
			// object currently holds, so a change made through either one is seen by both.
			get { return f_Code.TypedDBValue; }
			// Key columns are written straight into TypedDBValue, whereas the non-key properties
			// below go through AssignNullableToDBValue.
			set { f_Code.TypedDBValue = value; }
		}

		///<summary>Field: Module - Property: Module</summary>
		[TbPrimaryKey(1)]
		public string Module
		{
			// Second part of the composite key (index 1), read from f_Module just as Code is read
			// from f_Code.
			get { return f_Module.TypedDBValue; }
			set { f_Module.TypedDBValue = value; }
		}

		///<summary>Field: Description - Property: Description</summary>
		public string Description
		{
			get { return f_Description.TypedDBValue; }
			// Description, like every other non-key property, is set through
			// AssignNullableToDBValue on its backing object, and the value is passed as given,
			// null included.
			set { f_Description.AssignNullableToDBValue(value); }
		}

		///<summary>Field: Released - Property: Released</summary>
		public bool? Released
		{
			// The flag properties are typed bool?, while their backing DataBool objects are
			// created with false as their starting value.
			get { return f_Released.TypedDBValue; }
			set { f_Released.AssignNullableToDBValue(value); }
		}

		///<summary>Field: MultiCAL - Property: MultiCAL</summary>
		public bool? MultiCAL
		{
			get { return f_MultiCAL.TypedDBValue; }
			set { f_MultiCAL.AssignNullableToDBValue(value); }
		}

		///<summary>Field: MAModule - Property: MAModule</summary>
		public string MAModule
		{
			// MAModule is the only string property outside the key with a length of 50, matching
			// the size its backing DataStr is declared with.
			get { return f_MAModule.TypedDBValue; }
			set { f_MAModule.AssignNullableToDBValue(value); }
		}

		///<summary>Field: IsServer - Property: IsServer</summary>
		public bool? IsServer
		{
			get { return f_IsServer.TypedDBValue; }
			set { f_IsServer.AssignNullableToDBValue(value); }
		}

		///<summary>Field: IsNFS - Property: IsNFS</summary>
		public bool? IsNFS
		{
			get { return f_IsNFS.TypedDBValue; }
			set { f_IsNFS.AssignNullableToDBValue(value); }
		}

		///<summary>Field: WebFragment - Property: WebFragment</summary>
		public bool? WebFragment
		{
			// WebFragment and DeskModule follow the same pattern: they read TypedDBValue and write
			// through AssignNullableToDBValue on their own DataBool.
			get { return f_WebFragment.TypedDBValue; }
			set { f_WebFragment.AssignNullableToDBValue(value); }
		}

		///<summary>Field: DeskModule - Property: DeskModule</summary>
		public bool? DeskModule
		{
			get { return f_DeskModule.TypedDBValue; }
			set { f_DeskModule.AssignNullableToDBValue(value); }
		}
	}

	///<summary> Entity Class - EB_ProductsModules</summary>
	[Table("EB_ProductsModules")]
	[TbEntityTypeConfiguration(typeof(EB_ProductsModulesConfiguration))]
	public class EB_ProductsModules : EB_ProductsModulesObj
	{
		/// <summary>
		/// Costruttore
		/// </summary>
		public EB_ProductsModules()
		{
		}
	}

	///<summary>Class EB_ProductsModulesConfiguration</summary>
	public sealed class EB_ProductsModulesConfiguration : EB_ProductsModulesConfiguration<EB_ProductsModules>
	{
		///<summary> Costruttore </summary>
		public EB_ProductsModulesConfiguration(DbType dbType, string subscription)
			: base(dbType, subscription)
		{
		}

		/// <summary>
		/// Calls the base configuration and adds nothing, so this entity's model setup is exactly
		/// what the generic base class applies for this type.
		/// </summary>
		public override void Configure(EntityTypeBuilder<EB_ProductsModules> entity)
		{
			base.Configure(entity);
		}
	}
}
