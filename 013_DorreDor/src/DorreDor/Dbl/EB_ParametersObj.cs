/*
 * Defines the entity for the EB_Parameters table. Each public property reads and writes the
 * TypedDBValue of a private Data* field object. These backing fields carry NotMapped and the
 * ignore attributes for both JSON libraries and for XML. As a result, only Id and
 * DefaultCustomersLanguage reach the database mapping and the serializers.
 */
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace DorreDor.DorreDor.Dbl
{
	/// <summary>
	/// Entity with generic Methods for EB_Parameters table
	/// </summary>
	//=====================================================
	public class EB_ParametersObj : MasterEntity
	{
		//=====================================================
		#region Constructors
		/// <summary>
		/// Class constructor of Parameters table entity
		/// </summary>
		public  EB_ParametersObj()
		{
		}
		#endregion
		//=====================================================
		#region DataObj's members definition
		[NotMapped] [Newtonsoft.Json.JsonIgnore] [XmlIgnore] [System.Text.Json.Serialization.JsonIgnore]
		public DataInt f_Id { get; } = new DataInt(0);
		/// <summary>
		/// Unlike the Id setter, which assigns TypedDBValue directly, the DefaultCustomersLanguage
		/// setter goes through AssignNullableToDBValue, so a null string is handed to that method
		/// instead of being assigned as is.
		/// </summary>
		[NotMapped] [Newtonsoft.Json.JsonIgnore] [XmlIgnore] [System.Text.Json.Serialization.JsonIgnore]
		public DataStr f_DefaultCustomersLanguage { get; } = new DataStr("", 8, false, false);
		#endregion
		//=====================================================
		#region properties
		/// <summary>
		/// Id property
		/// </summary>
		[TbPrimaryKey(0)]
		public  short Id { get { return f_Id.TypedDBValue; } set { f_Id.TypedDBValue = value; }}
		/// <summary>
		/// DefaultCustomersLanguage property
		/// </summary>
		public  string DefaultCustomersLanguage { get { return f_DefaultCustomersLanguage.TypedDBValue; } set { f_DefaultCustomersLanguage.AssignNullableToDBValue(value); }}
		#endregion
	}
}
