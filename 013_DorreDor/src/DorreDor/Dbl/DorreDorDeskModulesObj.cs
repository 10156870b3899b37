/*
 * Holds one desk-module row, where each property reads and writes through a typed data-object
 * field instead of storing its own value. The TbPrimaryKey indexes make ConfigurationGUID,
 * DeskModule and EnableDate, in that order, one composite key. The nullable properties assign
 * through AssignNullableToDBValue, while the key properties set TypedDBValue directly. Only the
 * wrapper properties take part in mapping and JSON or XML output, since every f_ field carries
 * NotMapped and ignore attributes.
 */
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace DorreDor.DorreDor.Dbl
{
	public class DorreDorDeskModulesObj : BaseEntity
	{
		/// <summary>
		/// Index 0 places this column first in the composite key, ahead of DeskModule (1) and
		/// EnableDate (2).
		/// </summary>
		[TbPrimaryKey(0)]
		public string ConfigurationGUID
        {
			get { return f_ConfigurationGUID.TypedDBValue; }
            set { f_ConfigurationGUID.TypedDBValue = value; }
        }
		[TbPrimaryKey(1)]
		public string DeskModule
        {
			get { return f_DeskModule.TypedDBValue; }
            set { f_DeskModule.TypedDBValue = value; }
        }
		[TbPrimaryKey(2)]
		public DateTime EnableDate
        {
			get { return f_EnableDate.TypedDBValue; }
            set { f_EnableDate.TypedDBValue = value; }
        }
		/// <summary>
		/// The setter passes a possibly null value to AssignNullableToDBValue, and the getter reads
		/// it back from TypedDBValue.
		/// </summary>
		public DateTime? PingDate
        {
			get { return f_PingDate.TypedDBValue; }
            set { f_PingDate.AssignNullableToDBValue(value); }
        }
		public DateTime? DisableDate
        {
			get { return f_DisableDate.TypedDBValue; }
            set { f_DisableDate.AssignNullableToDBValue(value); }
        }
		public Int16? MaxUsers
        {
			get { return f_MaxUsers.TypedDBValue; }
            set { f_MaxUsers.AssignNullableToDBValue(value); }
        }
		public bool? DefaultAllow
        {
			get { return f_DefaultAllow.TypedDBValue; }
            set { f_DefaultAllow.AssignNullableToDBValue(value); }
        }
		public bool? DefaultDeny
        {
			get { return f_DefaultDeny.TypedDBValue; }
            set { f_DefaultDeny.AssignNullableToDBValue(value); }
        }
		/// <summary>
		/// Each field object is created once per instance and never replaced, because it has only a
		/// getter, so the properties always share the same backing objects.
		/// </summary>
		[NotMapped, Newtonsoft.Json.JsonIgnore, JsonIgnore, XmlIgnore]
		public DataStr f_ConfigurationGUID { get; } = new DataStr("", 40);
		[NotMapped, Newtonsoft.Json.JsonIgnore, JsonIgnore, XmlIgnore]
		public DataStr f_DeskModule { get; } = new DataStr("", 50);
		[NotMapped, Newtonsoft.Json.JsonIgnore, JsonIgnore, XmlIgnore]
		public DataDate f_EnableDate { get; } = new DataDate(new DateTime(1799,12,31,0,0,0));
		[NotMapped, Newtonsoft.Json.JsonIgnore, JsonIgnore, XmlIgnore]
		public DataDate f_PingDate { get; } = new DataDate(new DateTime(1799,12,31,0,0,0));
		[NotMapped, Newtonsoft.Json.JsonIgnore, JsonIgnore, XmlIgnore]
		public DataDate f_DisableDate { get; } = new DataDate(new DateTime(1799,12,31,0,0,0));
		[NotMapped, Newtonsoft.Json.JsonIgnore, JsonIgnore, XmlIgnore]
		public DataInt f_MaxUsers { get; } = new DataInt(0);
		[NotMapped, Newtonsoft.Json.JsonIgnore, JsonIgnore, XmlIgnore]
		public DataBool f_DefaultAllow { get; } = new DataBool(false);
		[NotMapped, Newtonsoft.Json.JsonIgnore, JsonIgnore, XmlIgnore]
		public DataBool f_DefaultDeny { get; } = new DataBool(false);
	}
}
