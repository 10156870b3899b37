/*
 * Maps the DorreDorInformations table for Entity Framework Core. Each column value lives in a
 * Data* field object, and the public properties read and write through it, so EF Core and callers
 * see plain strings and dates. The key is ConfigurationGUID, Name and EnableDate. It is declared
 * twice, by TbPrimaryKey order on the properties and by HasKey in Configure, and the two must stay
 * in step. The table class names its configuration through TbEntityTypeConfiguration. That
 * configuration sets sizes, column types and server defaults for SQL Server or PostgreSQL, then
 * calls CheckConfiguration.
 */
using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace DorreDor.DorreDor.Dbl
{
    public class DorreDorInformationsObj : BaseEntity
    {

        /// <summary>
        /// The field objects hold the values but are excluded from mapping and from all three
        /// serializers, so only the wrapping properties become columns or serialized members. Their
        /// lengths of 40, 50 and 250 match HasMaxLength in Configure.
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
		public DataStr f_Name { get; } = new DataStr("", 50, false);
        [NotMapped]
		[JsonIgnore]
		[XmlIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public DataStr f_Value { get; } = new DataStr("", 250, false);
        /// <summary>
        /// Dates start at 31 December 1799, the same value Configure writes as the server default
        /// for the date columns.
        /// </summary>
        [NotMapped]
		[JsonIgnore]
		[XmlIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public DataDate f_EnableDate { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0, 0));
        [NotMapped]
		[JsonIgnore]
		[XmlIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public DataDate f_PingDate { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0, 0));
        [NotMapped]
		[JsonIgnore]
		[XmlIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public DataDate f_DisableDate { get; } = new DataDate(new DateTime(1799, 12, 31, 0, 0, 0, 0));

		#region Encapsulation of field objects
		
        public DorreDorInformationsObj()
        {
        }
		#region ConfigurationGUID KEY

        /// <summary>
        /// Key setters assign TypedDBValue directly, while the non-key setters below go through
        /// AssignNullableToDBValue.
        /// </summary>
        [TbPrimaryKey(0)]
		public string ConfigurationGUID { get => f_ConfigurationGUID.TypedDBValue; set => f_ConfigurationGUID.TypedDBValue = value; }
		#endregion
		#region Name KEY

        [TbPrimaryKey(1)]
		public string Name { get => f_Name.TypedDBValue; set => f_Name.TypedDBValue = value; }
		#endregion
		#region Value

        public string Value { get => f_Value.TypedDBValue; set => f_Value.AssignNullableToDBValue(value); }
		#endregion
		#region EnableDate KEY

        /// <summary>
        /// Because EnableDate is part of the key, one configuration and name can hold several rows
        /// that differ only by enable date.
        /// </summary>
        [TbPrimaryKey(2)]
		public DateTime EnableDate { get => f_EnableDate.TypedDBValue; set => f_EnableDate.TypedDBValue = value; }
		#endregion
		#region PingDate

        public DateTime? PingDate { get => f_PingDate.TypedDBValue; set => f_PingDate.AssignNullableToDBValue(value); }
		#endregion
		#region DisableDate

        public DateTime? DisableDate { get => f_DisableDate.TypedDBValue; set => f_DisableDate.AssignNullableToDBValue(value); }
		#endregion
		#endregion
    }

	#region DorreDorInformations

/// <summary>
/// The concrete table class adds nothing: it binds the Obj layout to the table name and to the
/// configuration EF Core applies.
/// </summary>
[Table("DorreDorInformations")]
	[TbEntityTypeConfiguration(typeof(DorreDorInformationsConfiguration))]
	public class DorreDorInformations : DorreDorInformationsObj
{
	}

	#endregion

	#region DorreDorInformationsConfiguration

	/// <summary>
	/// Closes the generic configuration over the concrete table class, and its Configure only
	/// defers to the generic version.
	/// </summary>
	public sealed class DorreDorInformationsConfiguration : DorreDorInformationsConfiguration<DorreDorInformations>
{
		public DorreDorInformationsConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
	{   
	}

		public override void Configure(EntityTypeBuilder<DorreDorInformations> entity)
	{
		base.Configure(entity);
	}
}

	public class DorreDorInformationsConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity>
		where TEntity : DorreDorInformationsObj
{
		public DorreDorInformationsConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
	{
	}

		public override void Configure(EntityTypeBuilder<TEntity> entity)
	{
		// The key gets an explicit constraint name and is non-clustered, with columns in the same
		// order as TbPrimaryKey indexes 0, 1 and 2.
		entity.HasKey(e => new { e.ConfigurationGUID, e.Name, e.EnableDate }).HasName("PK_DorreDorInformations").IsClustered(false);
			// For a provider other than these two, only the key is configured before
			// CheckConfiguration runs.
			if (Database.IsSqlServer())
		{
			entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).IsRequired().HasDefaultValueSql("('')");
			entity.Property(e => e.Name).HasMaxLength(50).IsRequired().HasDefaultValueSql("('')");
			entity.Property(e => e.Value).HasMaxLength(250).IsRequired().HasDefaultValueSql("('')");
			entity.Property(e => e.EnableDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
			entity.Property(e => e.PingDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
			entity.Property(e => e.DisableDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
			// The audit columns are not declared on DorreDorInformationsObj, so they come from
			// BaseEntity. On the server they default to the current UTC time and to zero.
			entity.Property(e => e.TbCreated).HasColumnType("datetime").IsRequired().HasDefaultValueSql("getutcdate()");
			entity.Property(e => e.TbModified).HasColumnType("datetime").IsRequired().HasDefaultValueSql("getutcdate()");
			entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
			entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
		}
		// Mirrors the SQL Server branch with timestamp column types, but TbCreated and TbModified
		// default to CURRENT_TIMESTAMP rather than an explicit UTC function.
		if (Database.IsNpgsql())
		{
			entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).IsRequired().HasDefaultValueSql("('')");
			entity.Property(e => e.Name).HasMaxLength(50).IsRequired().HasDefaultValueSql("('')");
			entity.Property(e => e.Value).HasMaxLength(250).IsRequired().HasDefaultValueSql("('')");
			entity.Property(e => e.EnableDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
			entity.Property(e => e.PingDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
			entity.Property(e => e.DisableDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
			entity.Property(e => e.TbCreated).HasColumnType("TIMESTAMP").IsRequired().HasDefaultValueSql("CURRENT_TIMESTAMP");
			entity.Property(e => e.TbModified).HasColumnType("TIMESTAMP").IsRequired().HasDefaultValueSql("CURRENT_TIMESTAMP");
			entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
			entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
		}
		CheckConfiguration(entity);
	}
}
#endregion
}
