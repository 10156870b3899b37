/*
 * Maps rows of the EB_Requests table, one per request identified by a GUID string, holding the
 * request date, activation and confirmation flags and the request XML. As with the
 * products-versions entity, each public property reads and writes a per-column data object, and
 * the concrete EB_Requests is tied by attribute to EB_RequestsConfiguration. Unlike that entity,
 * the column holder derives from MasterEntity rather than BaseEntity.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;

namespace DorreDor.EB_Activations.Dbl
{
    [Table("EB_Requests")]
    [TbEntityTypeConfigurationAttribute(typeof(EB_RequestsConfiguration))]
    public class EB_Requests : EB_RequestsObj
    {
        public EB_Requests() : base()
        {
        }
    }

    public class EB_RequestsObj : MasterEntity
	{
        #region Private DataObjs
        /// <summary>
        /// Length 40 bounds the GUID text stored in RequestGUID, the single primary key column
        /// (ordinal 0).
        /// </summary>
        [NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public Microarea.Generic.DataObj.DataStr f_RequestGUID { get; } = new Microarea.Generic.DataObj.DataStr("", 40, false, false);
        /// <summary>
        /// Same 31 December 1799 starting value that ReleaseDate uses on the products-versions
        /// entity.
        /// </summary>
        [NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public Microarea.Generic.DataObj.DataDate f_RequestDate { get; } = new Microarea.Generic.DataObj.DataDate(new DateTime (1799, 12, 31));
        [NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public Microarea.Generic.DataObj.DataBool f_Activation { get; } = new Microarea.Generic.DataObj.DataBool(false);
        [NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public Microarea.Generic.DataObj.DataBool f_Confirmation { get; } = new Microarea.Generic.DataObj.DataBool(false);
        /// <summary>
        /// Built with only an initial value and no length, unlike the other string column in this
        /// class.
        /// </summary>
        [NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public Microarea.Generic.DataObj.DataStr f_RequestXML { get; } = new Microarea.Generic.DataObj.DataStr("");
        #endregion
        public EB_RequestsObj () : base () { }

        /// <summary>
        /// Chiave primaria della tabella
        /// </summary>
        [TbPrimaryKey(0)]
        public string RequestGUID 
        {
            get { return f_RequestGUID.TypedDBValue; }
            set { f_RequestGUID.TypedDBValue = value; }
        }

        /// <summary>
        /// The nullable properties from here on write through AssignNullableToDBValue, so callers
        /// may pass null; only RequestGUID assigns TypedDBValue directly.
        /// </summary>
        public DateTime? RequestDate 
        {
            get { return f_RequestDate.TypedDBValue; }
            set { f_RequestDate.AssignNullableToDBValue(value); }
        }

        /// <summary>
        /// Activation and Confirmation are independent flags, each starting as false.
        /// </summary>
        public bool? Activation 
        {
            get { return f_Activation.TypedDBValue; }
            set { f_Activation.AssignNullableToDBValue(value); }
        }

        public bool? Confirmation 
        {
            get { return f_Confirmation.TypedDBValue; }
            set { f_Confirmation.AssignNullableToDBValue(value); }
        }

        public string RequestXML 
        {
            get { return f_RequestXML.TypedDBValue; }
            set { f_RequestXML.AssignNullableToDBValue(value); }
        }
	}
}
