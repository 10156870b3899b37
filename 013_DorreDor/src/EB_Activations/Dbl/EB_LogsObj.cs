/*
 * Keeps each log value in a DataStr or DataDate field object and exposes it through a plain
 * property that EF maps. The field objects are NotMapped and excluded from JSON and XML
 * serialization, so only the properties are persisted and serialized. LogGUID is the first
 * primary-key column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;

namespace DorreDor.EB_Activations.Dbl;

//================================================================================
public class EB_LogsObj : MasterEntity
{
	//---------------------------------------------------------------------
	[NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[JsonIgnore]
	[XmlIgnore]
	public DataStr f_LogGUID { get; } = new DataStr("", 40, false, false);
	//---------------------------------------------------------------------
	[NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[JsonIgnore]
	[XmlIgnore]
	public DataDate f_LogDate { get; } = new DataDate(new DateTime(1799, 12, 31));
	//---------------------------------------------------------------------
	[NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[JsonIgnore]
	[XmlIgnore]
	public DataStr f_LogMessage { get; } = new DataStr("");
	//---------------------------------------------------------------------
	[NotMapped]
	[Newtonsoft.Json.JsonIgnore]
	[JsonIgnore]
	[XmlIgnore]
	public DataStr f_RequestGUID { get; } = new DataStr("", 40, false, false);
	//---------------------------------------------------------------------
	public EB_LogsObj()
	{
	}

	/// <summary>
	/// LogGUID
	/// </summary>
	[TbPrimaryKey(0)]
	public string LogGUID
	{
		get { return this.f_LogGUID.TypedDBValue; }
		set { this.f_LogGUID.TypedDBValue = value; }
	}

	/// <summary>
	/// LogDate
	/// </summary>
	public DateTime? LogDate
	{
		get
		{
			// Returns the field's typed value; the field starts at 31 Dec 1799, not null.
			return this.f_LogDate.TypedDBValue;
		}
		set
		{
			// A null from EF goes through AssignNullableToDBValue rather than a direct
			// TypedDBValue assignment.
			this.f_LogDate.AssignNullableToDBValue(value);
		}
	}

	/// <summary>
	/// LogMessage
	/// </summary>
	public string LogMessage
	{
		get { return this.f_LogMessage.TypedDBValue; }
		// Uses the nullable assignment like LogDate, while both GUID setters assign TypedDBValue
		// directly.
		set { this.f_LogMessage.AssignNullableToDBValue(value); }
	}

	/// <summary>
	/// RequestGUID
	/// </summary>
	public string RequestGUID
	{
		get { return this.f_RequestGUID.TypedDBValue; }
		// RequestGUID carries no TbPrimaryKey attribute, so it is an ordinary column.
		set { this.f_RequestGUID.TypedDBValue = value; }
	}
}
