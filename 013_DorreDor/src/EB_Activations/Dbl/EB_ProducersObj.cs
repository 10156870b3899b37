/*
 * Holds one EB_Producers row, keeping each column value in a DataStr data object and exposing it
 * as a plain string property. The f_ objects carry NotMapped and all three serializer ignore
 * attributes. As a result, Entity Framework, JSON and XML see only the string properties, and each
 * property reads and writes its backing object's TypedDBValue. Code is tagged as key position 0.
 * The other six setters go through AssignNullableToDBValue instead of a direct assignment.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

using Newtonsoft.Json;

using Microarea.Generic.DataObj;
using Microarea.Tbf.Model;
using Microarea.Tbf.Model.Database;

namespace DorreDor.EB_Activations.Dbl
{
	/// <summary>
	/// The entity model class of EB_Producers table.
	/// </summary>
	//============================================================
	public class EB_ProducersObj : MasterEntity
	{
		/// <summary>
		/// constructor
		/// </summary>
		//------------------------------------------------------------
		public EB_ProducersObj()
			: base()
		{ }
		#region model

		#region Data objects

		/// <summary>
		/// Every data object is created once, get-only, and starts from an empty value. Only the
		/// second constructor argument varies per field: 10, 250, 20, 12, 25, 25 or 255.
		/// </summary>
		[NotMapped]										// for EntityFramework
		[Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]	// for JSON and XML serialization
		public DataStr f_Code					{ get; } = new DataStr("",10, false, false);
		/// <summary>
		/// Description is given the largest second argument after SerialsURL.
		/// </summary>
		[NotMapped]										// for EntityFramework
		[Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]	// for JSON and XML serialization
		public DataStr f_Description			{ get; } = new DataStr("",250, false, false);
		[NotMapped]										// for EntityFramework
		[Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]	// for JSON and XML serialization
		public DataStr f_MAProducer				{ get; } = new DataStr("",20, false, false);
		[NotMapped]										// for EntityFramework
		[Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]	// for JSON and XML serialization
		public DataStr f_Supplier				{ get; } = new DataStr("",12, false, false);
		/// <summary>
		/// f_MALogin and f_MAPassword are built with identical arguments.
		/// </summary>
		[NotMapped]										// for EntityFramework
		[Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]	// for JSON and XML serialization
		public DataStr f_MALogin				{ get; } = new DataStr("",25, false, false);
		[NotMapped]										// for EntityFramework
		[Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]	// for JSON and XML serialization
		public DataStr f_MAPassword				{ get; } = new DataStr("",25, false, false);
		/// <summary>
		/// f_SerialsURL is built with 255, the largest value among these fields.
		/// </summary>
		[NotMapped]										// for EntityFramework
		[Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore]	// for JSON and XML serialization
		public DataStr f_SerialsURL				{ get; } = new DataStr("",255, false, false);
		#endregion Data objects

		#region Public Properties

		//------------------------------------------------------------
		[TbPrimaryKey(0)]
		public string Code
		{
			// Reads through the DataStr, so the value seen by EF and serializers is whatever the
			// data object currently holds.
			get { return f_Code.TypedDBValue; }
			// The key is the only property that assigns TypedDBValue directly. A value given here
			// is stored as is, with no nullable handling.
			set { f_Code.TypedDBValue = value; }
		}
		//------------------------------------------------------------
		public string Description
		{
			get { return f_Description.TypedDBValue; }
			// Writes through AssignNullableToDBValue rather than setting TypedDBValue, unlike
			// Code.
			set { f_Description.AssignNullableToDBValue(value); }
		}
		//------------------------------------------------------------
		public string MAProducer
		{
			get { return f_MAProducer.TypedDBValue; }
			// The same read-typed, write-through-AssignNullableToDBValue pattern applies to each
			// remaining property.
			set { f_MAProducer.AssignNullableToDBValue(value); }
		}
		//------------------------------------------------------------
		public string Supplier
		{
			get { return f_Supplier.TypedDBValue; }
			set { f_Supplier.AssignNullableToDBValue(value); }
		}
		//------------------------------------------------------------
		public string MALogin
		{
			get { return f_MALogin.TypedDBValue; }
			set { f_MALogin.AssignNullableToDBValue(value); }
		}
		//------------------------------------------------------------
		public string MAPassword
		{
			get { return f_MAPassword.TypedDBValue; }
			// Stored and read back exactly like the other string columns.
			set { f_MAPassword.AssignNullableToDBValue(value); }
		}
		//------------------------------------------------------------
		public string SerialsURL
		{
			get { return f_SerialsURL.TypedDBValue; }
			// Last of the seven mapped properties, each paired one-to-one with an f_ data object
			// above.
			set { f_SerialsURL.AssignNullableToDBValue(value); }
		}
		#endregion Public Properties
		#endregion model
	}
}
