/*
 * Maps rows of the DorreDorWebFragments table to an entity whose public properties keep no fields
 * of their own and read and write through typed data holders. The f_ holders are marked NotMapped
 * and hidden from JSON and XML serialization, so only the plain properties are mapped and
 * serialized. The sealed DorreDorWebFragmentsConfiguration named on the concrete subclass supplies
 * the table's model setup.
 */
using Microarea.Tbf.Model.Attributes.Patterns;
using Microarea.Tbf.Model.Database;
using System;
using System.ComponentModel.DataAnnotations.Schema;

using Microarea.Generic.DataObj;
using Newtonsoft.Json;
using System.Xml.Serialization;

#pragma warning disable 1591
namespace DorreDor.DorreDor.Dbl
{

	/// <summary>
	/// It corresponds to "DorreDorWebFragments" System Table.<br/>
	/// <b>Feature Description</b>: A list of products that will be available to this Configuration's users.<br/>
	/// <br/>
	/// "DorreDorWebFragments" System Table columns doc: <br/>
	/// <br/>
	/// </summary>
	public class DorreDorWebFragmentsObj : BaseEntity
	{
		#region Class - Constructors
		#endregion

		#region Class - Data Members

		/// <summary>
		/// Starts as an empty string with a length limit of 40; the getter and setter of
		/// ConfigurationGUID read and write this holder.
		/// </summary>
		[NotMapped]
		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_ConfigurationGUID { get; } = new DataStr("", 40, false, /*useUnicode*/ false);
		[NotMapped]
		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataStr f_WebFragment { get; } = new DataStr("", 50, false, /*useUnicode*/ false);
		/// <summary>
		/// The three date holders start from the same fixed DateTime, so a new entity holds that
		/// value until one is assigned.
		/// </summary>
		[NotMapped]
		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataDate f_EnableDate { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0));
		[NotMapped]
		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataDate f_PingDate { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0));
		[NotMapped]
		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataDate f_DisableDate { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0));
		[NotMapped]
		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataInt f_MaxUsers { get; } = new DataInt(0);
		[NotMapped]
		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataBool f_DefaultAllow { get; } = new DataBool(false);
		[NotMapped]
		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]
		public DataBool f_DefaultDeny { get; } = new DataBool(false);
		#endregion

		#region Class - Declaration of properties
		/// <summary>
		/// The indexes 0, 1 and 2 order ConfigurationGUID, WebFragment and EnableDate as a
		/// three-part key.
		/// </summary>
		[TbPrimaryKey(0)]
		public string ConfigurationGUID
		{
			get { return this.f_ConfigurationGUID.TypedDBValue; }
			set { this.f_ConfigurationGUID.TypedDBValue = value; }

		}
		[TbPrimaryKey(1)]
		public string WebFragment
		{
			get { return this.f_WebFragment.TypedDBValue; }
			set { this.f_WebFragment.TypedDBValue = value; }

		}
		[TbPrimaryKey(2)]
		public DateTime EnableDate
		{
			get { return this.f_EnableDate.TypedDBValue; }
			set { this.f_EnableDate.TypedDBValue = value; }

		}
		/// <summary>
		/// Nullable properties set their holder through AssignNullableToDBValue, while the key
		/// properties assign TypedDBValue directly; the holder decides how a null is stored.
		/// </summary>
		public DateTime? PingDate
		{
			get { return this.f_PingDate.TypedDBValue; }
			set { this.f_PingDate.AssignNullableToDBValue(value); }
		}
		public DateTime? DisableDate
		{
			get { return this.f_DisableDate.TypedDBValue; }
			set { this.f_DisableDate.AssignNullableToDBValue(value); }
		}
		/// <summary>
		/// Exposed as short? although its holder is a DataInt that starts at 0.
		/// </summary>
		public short? MaxUsers
		{
			get { return this.f_MaxUsers.TypedDBValue; }
			set { this.f_MaxUsers.AssignNullableToDBValue(value); }
		}
		public bool? DefaultAllow
		{
			get { return this.f_DefaultAllow.TypedDBValue; }
			set { this.f_DefaultAllow.AssignNullableToDBValue(value); }
		}
		public bool? DefaultDeny
		{
			get { return this.f_DefaultDeny.TypedDBValue; }
			set { this.f_DefaultDeny.AssignNullableToDBValue(value); }
		}
		#endregion
	}
	/// <summary>
	/// It corresponds to "DorreDorWebFragments" System Table.<br/>
	/// <br/>
	/// "DorreDorWebFragments" System Table columns doc: <br/>
	/// <br/>
	/// </summary>
	[Table("DorreDorWebFragments")]
	[TbEntityTypeConfiguration(typeof(DorreDorWebFragmentsConfiguration))]
	public class DorreDorWebFragments : DorreDorWebFragmentsObj
	{
		/// <summary>
		/// Needs no arguments because every holder is already set by its property initializer.
		/// </summary>
		public DorreDorWebFragments() { }
	}
}
