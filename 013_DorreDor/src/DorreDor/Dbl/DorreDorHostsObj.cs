/*
 * Defines the column data for a host row. Each column is held in a private-style wrapper field (a
 * DataStr or DataDate created with the instance), and a matching public property reads and writes
 * that wrapper's typed value. The wrapper fields carry NotMapped and JsonIgnore/XmlIgnore, so
 * Entity Framework and the JSON and XML serializers see only the plain string and DateTime
 * properties. Four properties, marked TbPrimaryKey 0 to 3, make up a composite key.
 */
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using static Microarea.Tbf.Model.Database.Entity;
using static Microarea.Tbf.Model.Database.Entity.DmsTable;

// Attenzione
// Le seguenti regole di annotazione dell'entità devono essere preservate durante la generazione
// di questo codice 

namespace DorreDor.DorreDor.Dbl
{
    public class DorreDorHostsObj : BaseEntity
    {
        /// <summary>
        /// The getter-only property means the wrapper object is never replaced after construction;
        /// only its value changes, so code holding a reference to it stays in step with the column
        /// property.
        /// </summary>
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataStr f_ConfigurationGUID { get; } = new DataStr("", 40);

        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataStr f_HostName { get; } = new DataStr("", 50);
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataStr f_MACAddress { get; } = new DataStr("", 50);

        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataStr f_M4GOHost { get; } = new DataStr("", 50);
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataStr f_M4GOInstance { get; } = new DataStr("", 50);
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataStr f_IPAddress { get; } = new DataStr("", 50);
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataStr f_DNSSuffix { get; } = new DataStr("", 100);

        /// <summary>
        /// The date wrappers all start from the same fixed initial date, so an unset date reads
        /// back as that value, not as DateTime.MinValue.
        /// </summary>
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataDate f_EnableDate { get; } = new DataDate(new DateTime(1799, 12, 31));
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataDate f_PingDate { get; } = new DataDate(new DateTime(1799, 12, 31));
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataDate f_DisableDate { get; } = new DataDate(new DateTime(1799, 12, 31));

        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataStr f_HostGUID { get; } = new DataStr("", 40);
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataStr f_ClientToken { get; } = new DataStr("", 10);
        [NotMapped, Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, XmlIgnore()]
        public DataDate f_EscapeTo { get; } = new DataDate(new DateTime(1799, 12, 31));




        /// <summary>
        /// The wrapper fields are initialised by their declarations, so this constructor needs no
        /// extra setup.
        /// </summary>
        public DorreDorHostsObj() { }

        #region columns properties		
        /// <summary>
        /// The key order is ConfigurationGUID, HostName, MACAddress, EnableDate, and the indexes
        /// passed to TbPrimaryKey set that order.
        /// </summary>
        [TbPrimaryKey(0)]
        public string? ConfigurationGUID { get => f_ConfigurationGUID.TypedDBValue; set => f_ConfigurationGUID.TypedDBValue = value; }
        [TbPrimaryKey(1)]
        public string? HostName { get => f_HostName.TypedDBValue; set => f_HostName.TypedDBValue = value; }
        /// <summary>
        /// Because EnableDate is part of the key, the same configuration, host name and MAC address
        /// can appear in several rows, one for each enable date.
        /// </summary>
        [TbPrimaryKey(2)]
        public string? MACAddress { get => f_MACAddress.TypedDBValue; set => f_MACAddress.TypedDBValue = value; }
        /// <summary>
        /// Key setters assign TypedDBValue directly. The non-key setters instead go through
        /// AssignNullableToDBValue, so null handling for these columns is left to that method.
        /// </summary>
        public string? M4GOHost { get => f_M4GOHost.TypedDBValue; set => f_M4GOHost.AssignNullableToDBValue(value); }
        public string? M4GOInstance { get => f_M4GOInstance.TypedDBValue; set => f_M4GOInstance.AssignNullableToDBValue(value); }
        public string? IPAddress { get => f_IPAddress.TypedDBValue; set => f_IPAddress.AssignNullableToDBValue(value); }
        public string? DNSSuffix { get => f_DNSSuffix.TypedDBValue; set => f_DNSSuffix.AssignNullableToDBValue(value); }
        /// <summary>
        /// EnableDate is a non-nullable DateTime, unlike the other dates, because a key column has
        /// to hold a value.
        /// </summary>
        [TbPrimaryKey(3)]
        public DateTime EnableDate { get => f_EnableDate.TypedDBValue; set => f_EnableDate.TypedDBValue = value; }
        /// <summary>
        /// PingDate, DisableDate and EscapeTo are exposed as nullable DateTime even though their
        /// wrappers start from a fixed date.
        /// </summary>
        public DateTime? PingDate { get => f_PingDate.TypedDBValue; set => f_PingDate.AssignNullableToDBValue(value); }
        public DateTime? DisableDate { get => f_DisableDate.TypedDBValue; set => f_DisableDate.AssignNullableToDBValue(value); }
        public string? HostGUID { get => f_HostGUID.TypedDBValue; set => f_HostGUID.AssignNullableToDBValue(value); }
        /// <summary>
        /// ClientToken's wrapper is created with 10 as its numeric argument, while the GUID columns
        /// use 40 and most other text columns use 50 or 100.
        /// </summary>
        public string? ClientToken { get => f_ClientToken.TypedDBValue; set => f_ClientToken.AssignNullableToDBValue(value); }
        public DateTime? EscapeTo { get => f_EscapeTo.TypedDBValue; set => f_EscapeTo.AssignNullableToDBValue(value); }
        #endregion
    }
}
