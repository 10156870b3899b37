/*
 * Maps the DorreDorSubscriptions table with the same pattern as the information entity: field
 * objects hold the values, public properties wrap them, and the table class names the
 * configuration to apply. Each row ties a ConfigurationGUID to an AuxSubscription, and the two
 * form the key by TbPrimaryKey order. AuxInstance is the only non-key value.
 */
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace DorreDor.DorreDor.Dbl
{
    public class DorreDorSubscriptionsObj : BaseEntity
    {

        /// <summary>
        /// The lengths of 40, 25 and 25 bound the values these field objects hold. The objects are
        /// kept out of mapping and serialization so that only the properties are exposed.
        /// </summary>
        [NotMapped]
		[JsonIgnore]
		[XmlIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public DataStr f_ConfigurationGUID { get; } = new DataStr("", 40, false);
        [NotMapped]
		[JsonIgnore]
		[XmlIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public DataStr f_AuxSubscription { get; } = new DataStr("", 25, false);
        [NotMapped]
		[JsonIgnore]
		[XmlIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public DataStr f_AuxInstance { get; } = new DataStr("", 25, false);

		#region Encapsulation of field objects
		
        public DorreDorSubscriptionsObj()
        {
        }
		#region ConfigurationGUID KEY

        [TbPrimaryKey(0)]
		public string ConfigurationGUID { get => f_ConfigurationGUID.TypedDBValue; set => f_ConfigurationGUID.TypedDBValue = value; }
		#endregion
		#region AuxSubscription KEY

        [TbPrimaryKey(1)]
		public string AuxSubscription { get => f_AuxSubscription.TypedDBValue; set => f_AuxSubscription.TypedDBValue = value; }
		#endregion
		#region AuxInstance

        /// <summary>
        /// As a non-key value, AuxInstance is set through AssignNullableToDBValue rather than by
        /// direct assignment.
        /// </summary>
        public string AuxInstance { get => f_AuxInstance.TypedDBValue; set => f_AuxInstance.AssignNullableToDBValue(value); }
		#endregion
		#endregion
    }

	#region DorreDorSubscriptions

[Table("DorreDorSubscriptions")]
	[TbEntityTypeConfiguration(typeof(DorreDorSubscriptionsConfiguration))]
	public class DorreDorSubscriptions : DorreDorSubscriptionsObj
{
	}

	#endregion

	#region DorreDorSubscriptionsConfiguration

	/// <summary>
	/// Configure does nothing but call the base Configure for the concrete table class.
	/// </summary>
	public sealed class DorreDorSubscriptionsConfiguration : DorreDorSubscriptionsConfiguration<DorreDorSubscriptions>
{
		public DorreDorSubscriptionsConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
	{   
	}

		public override void Configure(EntityTypeBuilder<DorreDorSubscriptions> entity)
	{
		base.Configure(entity);
	}
}
#endregion
}
