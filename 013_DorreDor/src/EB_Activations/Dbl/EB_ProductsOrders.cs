/*
 * Defines a row of the EB_ProductsOrders table as an entity. Each column's value is held in a
 * typed DataObj wrapper field, and a public property reads and writes that wrapper's DB value. The
 * wrappers are hidden from the database model and from JSON and XML serializers, so only the
 * properties take part in mapping and serialization. Code and Line form the composite key, and the
 * empty subclass at the end adds the table name and its configuration type.
 */
#nullable enable

namespace DorreDor.EB_Activations.Dbl
{
#pragma warning disable CS1587
/// <summary>EB_ProductsOrders</summary>
public class EB_ProductsOrdersObj :
	Microarea.Tbf.Model.Database.BaseEntity
{
	#pragma warning restore CS1587

	/// <summary>
	/// The wrapper is get-only and built once per instance, so the property setters change its
	/// value and never replace it. NotMapped and the three ignore attributes keep it out of the
	/// model and out of serialized output.
	/// </summary>
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataStr f_Code { get; } = new Microarea.Generic.DataObj.DataStr("", 10, false, false);
	/// <summary>
	/// DataLng also backs Quantity and CALs, whose getters cast its value to int?.
	/// </summary>
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataLng f_Line { get; } = new Microarea.Generic.DataObj.DataLng(0);
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataStr f_Module { get; } = new Microarea.Generic.DataObj.DataStr("", 10, false, false);
	/// <summary>
	/// Starts at the fixed date passed to the DataDate constructor rather than at an empty value.
	/// </summary>
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataDate f_OrderDate { get; } = new Microarea.Generic.DataObj.DataDate(new System.DateTime(1799, 12, 31, 0, 0, 0));
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataLng f_Quantity { get; } = new Microarea.Generic.DataObj.DataLng(0);
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataLng f_CALs { get; } = new Microarea.Generic.DataObj.DataLng(0);
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataStr f_MAEdition { get; } = new Microarea.Generic.DataObj.DataStr("", 5, false, false);
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataStr f_MADatabase { get; } = new Microarea.Generic.DataObj.DataStr("", 5, false, false);
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataStr f_MAOpSystem { get; } = new Microarea.Generic.DataObj.DataStr("", 5, false, false);
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataStr f_MACountry { get; } = new Microarea.Generic.DataObj.DataStr("", 5, false, false);
	/// <summary>
	/// The second constructor argument is 12 for Distributor, Reseller and Customer, 5 for the MA
	/// fields, and 10 for Code and Module.
	/// </summary>
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataStr f_Distributor { get; } = new Microarea.Generic.DataObj.DataStr("", 12, false, false);
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataStr f_Reseller { get; } = new Microarea.Generic.DataObj.DataStr("", 12, false, false);
	[System.ComponentModel.DataAnnotations.Schema.NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[System.Text.Json.Serialization.JsonIgnore]
	[System.Xml.Serialization.XmlIgnore]
	public Microarea.Generic.DataObj.DataStr f_Customer { get; } = new Microarea.Generic.DataObj.DataStr("", 12, false, false);
	/// <summary>
	/// Has no body because every wrapper field is already created by its initializer.
	/// </summary>
	public EB_ProductsOrdersObj()
	{
	}

	/// <summary>Code</summary>
	[Microarea.Tbf.Model.Database.TbPrimaryKey(0)]
	public string Code
	{
		// TbPrimaryKey index 0 here and 1 on Line set the order of the parts in the composite key.
		get
		{
			return f_Code.TypedDBValue;
		}
		// Key setters write TypedDBValue directly, while the nullable columns below go through
		// AssignNullableToDBValue, which is handed a value that may be null.
		set
		{
			f_Code.TypedDBValue = value;
		}
	}
	/// <summary>Line</summary>
	[Microarea.Tbf.Model.Database.TbPrimaryKey(1)]
	public int Line
	{
		get
		{
			return f_Line.TypedDBValue;
		}
		set
		{
			f_Line.TypedDBValue = value;
		}
	}
	/// <summary>Module</summary>
	public string? Module
	{
		get
		{
			return f_Module.TypedDBValue;
		}
		set
		{
			// A null string from the caller goes to the wrapper's nullable assignment instead of
			// to TypedDBValue.
			f_Module.AssignNullableToDBValue(value);
		}
	}
	/// <summary>OrderDate</summary>
	public System.DateTime? OrderDate
	{
		get
		{
			return f_OrderDate.TypedDBValue;
		}
		set
		{
			f_OrderDate.AssignNullableToDBValue(value);
		}
	}
	/// <summary>Quantity</summary>
	public int? Quantity
	{
		get
		{
			// The cast to int? lets the wrapper's value be returned through the nullable property
			// type.
			return (int?)f_Quantity.TypedDBValue;
		}
		set
		{
			f_Quantity.AssignNullableToDBValue(value);
		}
	}
	/// <summary>CALs</summary>
	public int? CALs
	{
		get
		{
			return (int?)f_CALs.TypedDBValue;
		}
		set
		{
			f_CALs.AssignNullableToDBValue(value);
		}
	}
	/// <summary>MAEdition</summary>
	public string? MAEdition
	{
		get
		{
			return f_MAEdition.TypedDBValue;
		}
		set
		{
			f_MAEdition.AssignNullableToDBValue(value);
		}
	}
	/// <summary>MADatabase</summary>
	public string? MADatabase
	{
		get
		{
			return f_MADatabase.TypedDBValue;
		}
		set
		{
			f_MADatabase.AssignNullableToDBValue(value);
		}
	}
	/// <summary>MAOpSystem</summary>
	public string? MAOpSystem
	{
		get
		{
			return f_MAOpSystem.TypedDBValue;
		}
		set
		{
			f_MAOpSystem.AssignNullableToDBValue(value);
		}
	}
	/// <summary>MACountry</summary>
	public string? MACountry
	{
		get
		{
			return f_MACountry.TypedDBValue;
		}
		set
		{
			f_MACountry.AssignNullableToDBValue(value);
		}
	}
	/// <summary>Distributor</summary>
	public string? Distributor
	{
		get
		{
			return f_Distributor.TypedDBValue;
		}
		set
		{
			f_Distributor.AssignNullableToDBValue(value);
		}
	}
	/// <summary>Reseller</summary>
	public string? Reseller
	{
		get
		{
			return f_Reseller.TypedDBValue;
		}
		set
		{
			f_Reseller.AssignNullableToDBValue(value);
		}
	}
	/// <summary>Customer</summary>
	public string? Customer
	{
		get
		{
			return f_Customer.TypedDBValue;
		}
		set
		{
			f_Customer.AssignNullableToDBValue(value);
		}
	}
}

#pragma warning disable CS1591
// Names the table and the configuration class for this entity; the empty subclass carries these
// attributes while its base holds the columns.
[System.ComponentModel.DataAnnotations.Schema.Table("EB_ProductsOrders")]
[Microarea.Tbf.Model.Database.TbEntityTypeConfiguration(typeof(global::DorreDor.EB_Activations.Dbl.EB_ProductsOrdersConfiguration))]
#pragma warning restore CS1591
/// <summary>EB_ProductsOrders</summary>
public class EB_ProductsOrders :
	EB_ProductsOrdersObj
{
}
}
