/*
 * Holds one DorreDor row as a set of typed value wrappers from Microarea.Generic.DataObj, one per
 * column, and exposes each column through a plain CLR property that Entity Framework maps. Every
 * wrapper is excluded from EF mapping and from Newtonsoft, System.Text.Json and XML serialization,
 * so only the CLR properties are persisted or serialized. Getters return the wrapper's
 * TypedDBValue and setters write back into the same wrapper, so each wrapper is the single store
 * of its value and the property is only a typed view of it. The table name and configuration are
 * attached on the derived DorreDor entity, not here.
 */
using Microsoft.EntityFrameworkCore;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Interfaces;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using System.Text.Json;
using System.Xml.Serialization;

using Microarea.Generic.DataObj;


namespace DorreDor.DorreDor.Dbl
{
	/// <summary>
	/// Base for the DorreDor entity; on top of MasterEntity it adds only column storage and the
	/// accessors over it.
	/// </summary>
	public class DorreDorObj : MasterEntity
	{

		/// <summary>
		/// Each wrapper is a get-only auto-property created once with the entity, so its instance
		/// is never replaced and any reference to it sees later writes made through the CLR
		/// property. The four ignore attributes belong together, otherwise the wrapper would also
		/// be mapped or serialized alongside its CLR property.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_ConfigurationGUID { get; } =new DataStr("", 40, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataInt f_MaxHosts { get; } =new DataInt(0);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataInt f_MaxCompanies { get; } =new DataInt(0);

		/// <summary>
		/// Held in a DataLng wrapper but exposed by CompanyValidityMinH as int?; the other three
		/// CompanyValidity and HostValidity wrappers use the same pairing.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataLng f_CompanyValidityMinH { get; } =new DataLng(0);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataLng f_CompanyValidityMaxH { get; } =new DataLng(0);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataLng f_HostValidityMinH { get; } =new DataLng(0);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataLng f_HostValidityMaxH { get; } =new DataLng(0);

		/// <summary>
		/// Held in a DataInt wrapper but exposed as short?, like MaxHosts, MaxCompanies and
		/// MaxUsers, so values outside the short range cannot be set through the property.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataInt f_ConfigurationValidityMinH { get; } =new DataInt(0);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataInt f_ConfigurationValidityMaxH { get; } =new DataInt(0);

		/// <summary>
		/// Boolean wrappers are seeded with false on a new entity, as is f_IsDisabled below.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataBool f_NFS { get; } =new DataBool(false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataBool f_IsDisabled { get; } =new DataBool(false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_DisableReason { get; } =new DataStr("", 500, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_WebInstance { get; } =new DataStr("", 25, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_WebSubscription { get; } =new DataStr("", 25, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_WebCustomer { get; } =new DataStr("", 12, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_WebDealer { get; } =new DataStr("", 12, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_PingService { get; } =new DataStr("", 20, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataInt f_MaxUsers { get; } =new DataInt(0);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_DeskCustomer { get; } =new DataStr("", 12, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_DeskDealer { get; } =new DataStr("", 12, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_DeskServerSerial { get; } =new DataStr("", 20, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_DeskVersion { get; } =new DataStr("", 30, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_WebVersion { get; } =new DataStr("", 30, false, false);

		/// <summary>
		/// Both date wrappers start from the fixed DateTime passed to their constructor instead of
		/// from null, for DeskMaxRelease and WebMaxRelease alike.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataDate f_DeskMaxRelease { get; } =new DataDate(new System.DateTime(1799, 12, 31, 0, 0, 0));

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataDate f_WebMaxRelease { get; } =new DataDate(new System.DateTime(1799, 12, 31, 0, 0, 0));

		/// <summary>
		/// Unlike every other string wrapper here, this one is built from the initial value alone,
		/// with none of the extra constructor arguments.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_Annotations { get; } =new DataStr("");

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_DeskConfiguration { get; } =new DataStr("", 25, false, false);

		/// <summary>
		/// Parameterless constructor so EF and the serializers can create instances; all wrappers
		/// are already built by their initializers before this body runs.
		/// </summary>
		public DorreDorObj()
		{
		}

		/// <summary>
		/// The only primary key column in this class, at ordinal 0 as given to TbPrimaryKey.
		/// </summary>
		[TbPrimaryKey(0)]
		public string ConfigurationGUID
		{
			get
			{
				return f_ConfigurationGUID.TypedDBValue;
			}
			set
			{
				// The key setter writes TypedDBValue directly, while every other setter goes
				// through AssignNullableToDBValue.
				f_ConfigurationGUID.TypedDBValue=value;
			}
		}

		public short? MaxHosts
		{
			get
			{
				return f_MaxHosts.TypedDBValue;
			}
			set
			{
				// The nullable value is passed through unchanged, leaving any null handling to
				// AssignNullableToDBValue, so a null from the database or a caller reaches the
				// wrapper as is.
				f_MaxHosts.AssignNullableToDBValue(value);
			}
		}

		public short? MaxCompanies
		{
			get
			{
				return f_MaxCompanies.TypedDBValue;
			}
			set
			{
				f_MaxCompanies.AssignNullableToDBValue(value);
			}
		}

		public int? CompanyValidityMinH
		{
			get
			{
				return f_CompanyValidityMinH.TypedDBValue;
			}
			set
			{
				f_CompanyValidityMinH.AssignNullableToDBValue(value);
			}
		}

		public int? CompanyValidityMaxH
		{
			get
			{
				return f_CompanyValidityMaxH.TypedDBValue;
			}
			set
			{
				f_CompanyValidityMaxH.AssignNullableToDBValue(value);
			}
		}

		public int? HostValidityMinH
		{
			get
			{
				return f_HostValidityMinH.TypedDBValue;
			}
			set
			{
				f_HostValidityMinH.AssignNullableToDBValue(value);
			}
		}

		public int? HostValidityMaxH
		{
			get
			{
				return f_HostValidityMaxH.TypedDBValue;
			}
			set
			{
				f_HostValidityMaxH.AssignNullableToDBValue(value);
			}
		}

		public short? ConfigurationValidityMinH
		{
			get
			{
				return f_ConfigurationValidityMinH.TypedDBValue;
			}
			set
			{
				f_ConfigurationValidityMinH.AssignNullableToDBValue(value);
			}
		}

		public short? ConfigurationValidityMaxH
		{
			get
			{
				return f_ConfigurationValidityMaxH.TypedDBValue;
			}
			set
			{
				f_ConfigurationValidityMaxH.AssignNullableToDBValue(value);
			}
		}

		public bool? NFS
		{
			get
			{
				return f_NFS.TypedDBValue;
			}
			set
			{
				f_NFS.AssignNullableToDBValue(value);
			}
		}

		public bool? IsDisabled
		{
			get
			{
				return f_IsDisabled.TypedDBValue;
			}
			set
			{
				f_IsDisabled.AssignNullableToDBValue(value);
			}
		}

		public string DisableReason
		{
			get
			{
				return f_DisableReason.TypedDBValue;
			}
			set
			{
				f_DisableReason.AssignNullableToDBValue(value);
			}
		}

		public string WebInstance
		{
			get
			{
				return f_WebInstance.TypedDBValue;
			}
			set
			{
				f_WebInstance.AssignNullableToDBValue(value);
			}
		}

		public string WebSubscription
		{
			get
			{
				return f_WebSubscription.TypedDBValue;
			}
			set
			{
				f_WebSubscription.AssignNullableToDBValue(value);
			}
		}

		public string WebCustomer
		{
			get
			{
				return f_WebCustomer.TypedDBValue;
			}
			set
			{
				f_WebCustomer.AssignNullableToDBValue(value);
			}
		}

		public string WebDealer
		{
			get
			{
				return f_WebDealer.TypedDBValue;
			}
			set
			{
				f_WebDealer.AssignNullableToDBValue(value);
			}
		}

		public string PingService
		{
			get
			{
				return f_PingService.TypedDBValue;
			}
			set
			{
				f_PingService.AssignNullableToDBValue(value);
			}
		}

		public short? MaxUsers
		{
			get
			{
				return f_MaxUsers.TypedDBValue;
			}
			set
			{
				f_MaxUsers.AssignNullableToDBValue(value);
			}
		}

		public string DeskCustomer
		{
			get
			{
				return f_DeskCustomer.TypedDBValue;
			}
			set
			{
				f_DeskCustomer.AssignNullableToDBValue(value);
			}
		}

		public string DeskDealer
		{
			get
			{
				return f_DeskDealer.TypedDBValue;
			}
			set
			{
				f_DeskDealer.AssignNullableToDBValue(value);
			}
		}

		public string DeskServerSerial
		{
			get
			{
				return f_DeskServerSerial.TypedDBValue;
			}
			set
			{
				f_DeskServerSerial.AssignNullableToDBValue(value);
			}
		}

		public string DeskVersion
		{
			get
			{
				return f_DeskVersion.TypedDBValue;
			}
			set
			{
				f_DeskVersion.AssignNullableToDBValue(value);
			}
		}

		public string WebVersion
		{
			get
			{
				return f_WebVersion.TypedDBValue;
			}
			set
			{
				f_WebVersion.AssignNullableToDBValue(value);
			}
		}

		/// <summary>
		/// The getter returns whatever the wrapper holds, which is its constructor default when
		/// nothing has been assigned.
		/// </summary>
		public System.DateTime? DeskMaxRelease
		{
			get
			{
				return f_DeskMaxRelease.TypedDBValue;
			}
			set
			{
				f_DeskMaxRelease.AssignNullableToDBValue(value);
			}
		}

		public System.DateTime? WebMaxRelease
		{
			get
			{
				return f_WebMaxRelease.TypedDBValue;
			}
			set
			{
				f_WebMaxRelease.AssignNullableToDBValue(value);
			}
		}

		public string Annotations
		{
			get
			{
				return f_Annotations.TypedDBValue;
			}
			set
			{
				f_Annotations.AssignNullableToDBValue(value);
			}
		}

		public string DeskConfiguration
		{
			get
			{
				return f_DeskConfiguration.TypedDBValue;
			}
			set
			{
				// Last column; a new column needs a wrapper field with the same four ignore
				// attributes plus a property that reads TypedDBValue and writes through
				// AssignNullableToDBValue, as done here.
				f_DeskConfiguration.AssignNullableToDBValue(value);
			}
		}

	}
}
