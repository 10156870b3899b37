/*
 * Holds the columns of a request-product row, with each value stored in a DataStr or DataBool
 * wrapper. Each public property reads the wrapper's TypedDBValue and writes back into it, so the
 * wrapper is the only storage and there is no separate backing field. The two key properties,
 * RequestGUID and Product, assign TypedDBValue directly. Every other property goes through
 * AssignNullableToDBValue, which lets a null from the database or a caller reach the wrapper. The
 * wrappers are excluded from EF mapping and from Newtonsoft, System.Text.Json and XML
 * serialization, so only the plain properties are mapped and serialized.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

using Microarea.Generic.DataObj;
using Microarea.Generic.DataRes;
using Microarea.Generic.ObjModel;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.DataLayer;

namespace DorreDor.EB_Activations.Dbl
{
	//================================================================================
	public class EB_RequestsProductsObj : BaseEntity
		{
		/// <summary>
		/// RequestGUID is key position 0 in TbPrimaryKey. Its wrapper starts as an empty string,
		/// and its setter skips the nullable assignment path.
		/// </summary>
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_RequestGUID { get; } = new DataStr("", 40, false);
		/// <summary>
		/// Product is key position 1 and, like RequestGUID, is assigned directly rather than
		/// through the nullable path.
		/// </summary>
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_Product { get; } = new DataStr("", 10, false);
		/// <summary>
		/// MAProduct is created with 25 as its numeric argument, unlike the 10 used for Product.
		/// </summary>
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_MAProduct { get; } = new DataStr("", 25, false);
		/// <summary>
		/// NewActivation is exposed as bool?. A null value is passed through
		/// AssignNullableToDBValue instead of being turned into false.
		/// </summary>
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataBool f_NewActivation { get; } = new DataBool();
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_DBMS { get; } = new DataStr("", 20, false);
		/// <summary>
		/// ServerIP and DBMS use the same numeric argument of 20 as MAProducer and ServerSN.
		/// </summary>
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_ServerIP { get; } = new DataStr("", 20, false);
		/// <summary>
		/// ActivationSession and Version share the largest numeric argument among the wrappers, 50.
		/// </summary>
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_ActivationSession { get; } = new DataStr("", 50, false);
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_Producer { get; } = new DataStr("", 10, false);
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_MAProducer { get; } = new DataStr("", 20, false);
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_ServerSN { get; } = new DataStr("", 20, false);
		/// <summary>
		/// Version is the last wrapper. Any new column needs both a wrapper here and a matching
		/// property below, or it will never be read or written.
		/// </summary>
		[NotMapped][Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore] public DataStr f_Version { get; } = new DataStr("", 50, false);

		//---------------------------------------------------------------------
		[TbPrimaryKey(0)]
		public string RequestGUID { get { return f_RequestGUID.TypedDBValue; } set { f_RequestGUID.TypedDBValue = value; } }

		//---------------------------------------------------------------------
		[TbPrimaryKey(1)]
		public string Product { get { return f_Product.TypedDBValue; } set { f_Product.TypedDBValue = value; } }

		//---------------------------------------------------------------------
		public string MAProduct { get { return f_MAProduct.TypedDBValue; } set { f_MAProduct.AssignNullableToDBValue(value); } }

		//---------------------------------------------------------------------
		public bool? NewActivation { get { return f_NewActivation.TypedDBValue; } set { f_NewActivation.AssignNullableToDBValue(value); } }

		//---------------------------------------------------------------------
		public string DBMS { get { return f_DBMS.TypedDBValue; } set { f_DBMS.AssignNullableToDBValue(value); } }

		//---------------------------------------------------------------------
		public string ServerIP { get { return f_ServerIP.TypedDBValue; } set { f_ServerIP.AssignNullableToDBValue(value); } }

		//---------------------------------------------------------------------
		public string ActivationSession { get { return f_ActivationSession.TypedDBValue; } set { f_ActivationSession.AssignNullableToDBValue(value); } }

		//---------------------------------------------------------------------
		public string Producer { get { return f_Producer.TypedDBValue; } set { f_Producer.AssignNullableToDBValue(value); } }

		//---------------------------------------------------------------------
		public string MAProducer { get { return f_MAProducer.TypedDBValue; } set { f_MAProducer.AssignNullableToDBValue(value); } }

		//---------------------------------------------------------------------
		public string ServerSN { get { return f_ServerSN.TypedDBValue; } set { f_ServerSN.AssignNullableToDBValue(value); } }

		//---------------------------------------------------------------------
		public string Version { get { return f_Version.TypedDBValue; } set { f_Version.AssignNullableToDBValue(value); } }
	} 
}
