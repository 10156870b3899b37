/*
 * Defines each column of the serial record as a pair: a hidden Data* wrapper that holds the value,
 * and a public property that reads and writes through that wrapper. The wrappers carry NotMapped
 * and the ignore attributes of both JSON serializers and of XML serialization, so only the plain
 * properties reach the database model and JSON or XML output. Code that works with the wrappers
 * directly still sees the same value as the properties. Product, Module and Serial form the
 * primary key in that order and, like CALs, are assigned directly through TypedDBValue. All other
 * columns are nullable and are assigned through AssignNullableToDBValue. Each wrapper is created
 * once per instance and is get-only, so a property and its wrapper share one value for the
 * object's lifetime.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

using Microarea.Generic.DataObj;
using Microarea.Generic.DataTypes;
using Microarea.Tbf.Model;
using Microarea.Tbf.Model.Database;

using Newtonsoft.Json;

namespace DorreDor.EB_Activations.Dbl
{
	//==============================================================================
	public class EB_SerialsObj : MasterEntity
	{
		/// <summary>
		/// The get-only wrapper is created with the object, and the public Product property is its
		/// only mapped and serialized view. Removing these attributes would expose the wrapper type
		/// to EF Core or the serializers as a member of its own.
		/// </summary>
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_Product { get; } = new DataStr(""	,10	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_Module { get; } = new DataStr(""	,10	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_Serial { get; } = new DataStr(""	,20	, false, false);
		/// <summary>
		/// Unlike the string wrappers, this one is built from a single initial value of zero, so a
		/// new record starts with 0 CALs until something assigns them.
		/// </summary>
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataInt f_CALs { get; } = new DataInt(0);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_MAEdition { get; } = new DataStr(""	,5	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_MADatabase { get; } = new DataStr(""	,5	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_MAOpSystem { get; } = new DataStr(""	,5	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_MACountry { get; } = new DataStr(""	,2	, false, false);
		/// <summary>
		/// The date wrappers are created with one fixed DateTime rather than null, so a new
		/// record's dates begin with that value until assigned.
		/// </summary>
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataDate f_OrderDate { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0));
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataDate f_FulfillmentDate { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0));
		/// <summary>
		/// The boolean flags start false, so before any assignment IsDistributed, Activated,
		/// Confirmed, AnyIP and AnySN wrap false rather than no value.
		/// </summary>
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataBool f_IsDistributed { get; } = new DataBool(false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_Distributor { get; } = new DataStr(""	,12	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_Reseller { get; } = new DataStr(""	,12	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_Customer { get; } = new DataStr(""	,12	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataBool f_Activated { get; } = new DataBool(false);
		/// <summary>
		/// The GUID-named columns share one wrapper shape: they start empty and are built with 40
		/// as the second argument. Their content is whatever string callers assign, because this
		/// class creates no Guid values itself.
		/// </summary>
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_ActivationGUID { get; } = new DataStr(""	,40	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataBool f_Confirmed { get; } = new DataBool(false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_ConfirmationGUID { get; } = new DataStr(""	,40	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_Notes { get; } = new DataStr(""	,250	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_DBMS { get; } = new DataStr(""	,20	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_ServerIP { get; } = new DataStr(""	,20	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataBool f_AnyIP { get; } = new DataBool(false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_ActivationSession { get; } = new DataStr(""	,50	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataBool f_AnySN { get; } = new DataBool(false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_ServerSN { get; } = new DataStr(""	,20	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_Version { get; } = new DataStr(""	,50	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataDate f_MaxRelease { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0));
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_ConfigurationGUID { get; } = new DataStr(""	,40	, false, false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataDate f_PingDate { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0));

		//--------------------------------------------------------------------------
		[TbPrimaryKey(0)]
		public String Product
		{
			// This is key part 0 of (Product, Module, Serial). Because the property type is a
			// non-nullable String, the setter writes TypedDBValue directly instead of using the
			// nullable path that the non-key columns use.
			get { return f_Product.TypedDBValue; }
			set { f_Product.TypedDBValue = value; }
		}
		//--------------------------------------------------------------------------
		[TbPrimaryKey(1)]
		public String Module
		{
			get { return f_Module.TypedDBValue; }
			set { f_Module.TypedDBValue = value; }
		}
		//--------------------------------------------------------------------------
		[TbPrimaryKey(2)]
		public String Serial
		{
			// Position 2 completes the key order. Changing any TbPrimaryKey index reorders the
			// composite key that these three attributes describe.
			get { return f_Serial.TypedDBValue; }
			set { f_Serial.TypedDBValue = value; }
		}
		//--------------------------------------------------------------------------
		public short CALs
		{
			// CALs is non-nullable like the key columns, so its setter also writes TypedDBValue
			// directly instead of calling AssignNullableToDBValue.
			get { return f_CALs.TypedDBValue; }
			set { f_CALs.TypedDBValue = value; }
		}
		//--------------------------------------------------------------------------
		public String? MAEdition
		{
			get { return f_MAEdition.TypedDBValue; }
			// The setter goes through AssignNullableToDBValue so that null can be passed in. The
			// getter reads TypedDBValue without checking for null, so what a null reads back as
			// depends on that method. The same pattern holds for every String?, DateTime? and
			// bool? property below.
			set { f_MAEdition.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? MADatabase
		{
			get { return f_MADatabase.TypedDBValue; }
			set { f_MADatabase.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? MAOpSystem
		{
			get { return f_MAOpSystem.TypedDBValue; }
			set { f_MAOpSystem.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? MACountry
		{
			get { return f_MACountry.TypedDBValue; }
			set { f_MACountry.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public DateTime? OrderDate
		{
			get { return f_OrderDate.TypedDBValue; }
			// Before any assignment, the getter reads the DateTime that the wrapper was
			// constructed with.
			set { f_OrderDate.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public DateTime? FulfillmentDate
		{
			get { return f_FulfillmentDate.TypedDBValue; }
			set { f_FulfillmentDate.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public bool? IsDistributed
		{
			get { return f_IsDistributed.TypedDBValue; }
			set { f_IsDistributed.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? Distributor
		{
			get { return f_Distributor.TypedDBValue; }
			set { f_Distributor.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? Reseller
		{
			get { return f_Reseller.TypedDBValue; }
			set { f_Reseller.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? Customer
		{
			get { return f_Customer.TypedDBValue; }
			set { f_Customer.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public bool? Activated
		{
			get { return f_Activated.TypedDBValue; }
			// Activated and ActivationGUID are separate columns, as are Confirmed and
			// ConfirmationGUID. Nothing in this class keeps a flag and its GUID consistent, so
			// callers must set both.
			set { f_Activated.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? ActivationGUID
		{
			get { return f_ActivationGUID.TypedDBValue; }
			set { f_ActivationGUID.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public bool? Confirmed
		{
			get { return f_Confirmed.TypedDBValue; }
			set { f_Confirmed.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? ConfirmationGUID
		{
			get { return f_ConfirmationGUID.TypedDBValue; }
			set { f_ConfirmationGUID.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? Notes
		{
			get { return f_Notes.TypedDBValue; }
			set { f_Notes.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? DBMS
		{
			get { return f_DBMS.TypedDBValue; }
			set { f_DBMS.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? ServerIP
		{
			get { return f_ServerIP.TypedDBValue; }
			set { f_ServerIP.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public bool? AnyIP
		{
			get { return f_AnyIP.TypedDBValue; }
			// AnyIP and ServerIP are independent columns, as are AnySN and ServerSN, and no rule
			// in this class ties them together.
			set { f_AnyIP.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? ActivationSession
		{
			get { return f_ActivationSession.TypedDBValue; }
			set { f_ActivationSession.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public bool? AnySN
		{
			get { return f_AnySN.TypedDBValue; }
			set { f_AnySN.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? ServerSN
		{
			get { return f_ServerSN.TypedDBValue; }
			set { f_ServerSN.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? Version
		{
			get { return f_Version.TypedDBValue; }
			set { f_Version.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public DateTime? MaxRelease
		{
			get { return f_MaxRelease.TypedDBValue; }
			set { f_MaxRelease.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public String? ConfigurationGUID
		{
			get { return f_ConfigurationGUID.TypedDBValue; }
			set { f_ConfigurationGUID.AssignNullableToDBValue(value); }
		}
		//--------------------------------------------------------------------------
		public DateTime? PingDate
		{
			get { return f_PingDate.TypedDBValue; }
			// This is the last column. Any new column should follow the same pair: a wrapper with
			// the same ignore attributes plus a property that reads and writes through it.
			set { f_PingDate.AssignNullableToDBValue(value); }
		}
	}
}
