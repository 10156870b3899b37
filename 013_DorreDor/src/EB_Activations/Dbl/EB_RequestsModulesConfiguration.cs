/*
 * Defines the request-module entity in three layers: a data object whose properties are backed by
 * DataStr fields, a concrete class bound to table EB_RequestsModules and its configuration, and a
 * sealed configuration that defers to the generic EB_RequestsModulesConfiguration<TEntity>. The
 * DataStr fields are hidden from EF mapping and from Newtonsoft, System.Text.Json and XML
 * serialization. As a result, only the plain string properties are persisted and serialized, and
 * they read and write through those fields.
 */
using Microsoft.EntityFrameworkCore;
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.EB_Activations.Dbl
{
	//============================================================================
	public class EB_RequestsModulesObj : BaseEntity
	{
		//---------------------------------------------------------------------
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_RequestGUID { get; } = new DataStr("", 40, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_Product { get; } = new DataStr("", 10, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_Module { get; } = new DataStr("", 10, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_Serial { get; } = new DataStr("", 20, false, false);

        /// <summary>
        /// Unlike the four fields above, this field backs a property that carries no TbPrimaryKey
        /// attribute.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [XmlIgnore]
        public DataStr f_MAModule { get; } = new DataStr("", 50, false, false);

        //---------------------------------------------------------------------
        public EB_RequestsModulesObj(): base()
		{}
		
		/// <summary>
		/// TbPrimaryKey indexes 0 to 3 order the composite key as RequestGUID, Product, Module,
		/// Serial. Each getter and setter goes through the field's TypedDBValue, so the property
		/// and its DataStr always show the same value.
		/// </summary>
		[TbPrimaryKey(0)]
		public string RequestGUID { get { return f_RequestGUID.TypedDBValue; } set { f_RequestGUID.TypedDBValue = value; } }
		[TbPrimaryKey(1)]
		public string Product { get { return f_Product.TypedDBValue; } set { f_Product.TypedDBValue = value; } }
		[TbPrimaryKey(2)]
		public string Module { get { return f_Module.TypedDBValue; } set { f_Module.TypedDBValue = value; } }
		[TbPrimaryKey(3)]
		public string Serial { get { return f_Serial.TypedDBValue; } set { f_Serial.TypedDBValue = value; } }
		/// <summary>
		/// MAModule is outside the key, and its setter uses AssignNullableToDBValue instead of
		/// assigning TypedDBValue directly as the key properties do.
		/// </summary>
		public string MAModule { get { return f_MAModule.TypedDBValue; } set { f_MAModule.AssignNullableToDBValue(value); } }
	}
	
	//============================================================================
	[Table("EB_RequestsModules")]
	[TbEntityTypeConfiguration(typeof(EB_RequestsModulesConfiguration))]
	public class EB_RequestsModules : EB_RequestsModulesObj
	{
		//---------------------------------------------------------------------
		public EB_RequestsModules()
			: base()
		{}
		
	}
	
	//============================================================================
	public sealed class EB_RequestsModulesConfiguration : EB_RequestsModulesConfiguration<EB_RequestsModules>
	{
		//---------------------------------------------------------------------
		public EB_RequestsModulesConfiguration(DbType dbType, string subscription)
			: base(dbType, subscription)
		{}

		//---------------------------------------------------------------------
		public override void Configure(EntityTypeBuilder<EB_RequestsModules> entity)
		{
			// All mapping rules live in the generic base class; this override adds nothing, and
			// dropping the call would leave EB_RequestsModules without those rules.
			base.Configure(entity);
		}
	}
}
