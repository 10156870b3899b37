/*
 * Maps producer and product records to database tables through Entity Framework Core, with
 * separate column rules for SQL Server and PostgreSQL. Product entities keep each value in a typed
 * data object that EF Core, both JSON serializers and the XML serializer skip, and the public
 * properties read and write through those objects. Persistence and serialization therefore see
 * only the plain properties. The producers configuration sets the key, applies the column rules
 * for the active provider and then calls CheckConfiguration. The products configuration forwards
 * to its generic base.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using Microarea.Tbf.Model.Database;
using Microarea.Generic.DataObj;
using System.Xml.Serialization;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using JsonIgnoreAttribute = Newtonsoft.Json.JsonIgnoreAttribute;

namespace DorreDor.EB_Activations.Dbl
{
	/// <summary>
	/// Generic over TEntity so any type deriving from EB_ProducersObj reuses the same table
	/// mapping.
	/// </summary>
	public class EB_ProducersConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity>
		where TEntity : EB_ProducersObj
	{
		public EB_ProducersConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
		{

		}

		public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<TEntity> entity)
		{
			// Code is the sole primary key, with the constraint named PK_EB_Producers and created
			// nonclustered.
			entity.HasKey(e => e.Code)
				.HasName("PK_EB_Producers")
				.IsClustered(false);

			// Column rules are applied per provider; on any other provider only the key mapping
			// above and the final check take effect.
			if (Database.IsSqlServer())
			{
				entity.Property(e => e.Code).HasDefaultValueSql("('')").HasMaxLength(10).IsRequired();

				entity.Property(e => e.Description).HasDefaultValueSql("('')").HasMaxLength(250);

				entity.Property(e => e.MAProducer).HasDefaultValueSql("('')").HasMaxLength(20);

				entity.Property(e => e.Supplier).HasDefaultValueSql("('')").HasMaxLength(12);

				entity.Property(e => e.MALogin).HasDefaultValueSql("('')").HasMaxLength(25);

				entity.Property(e => e.MAPassword).HasDefaultValueSql("('')").HasMaxLength(25);

				entity.Property(e => e.SerialsURL).HasDefaultValueSql("('')").HasMaxLength(255);

				// The database fills these timestamps with the UTC time when an insert leaves the
				// column out.
				entity.Property(e => e.TbCreated).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired();

				entity.Property(e => e.TbModified).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired();

				entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired();

				entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired();

				// NEWID() generates the row GUID on SQL Server; the PostgreSQL branch uses
				// uuid_generate_v1() instead.
				entity.Property(e => e.TbGuid).HasDefaultValueSql("NEWID()").IsRequired();
			}

			// Mirrors the SQL Server branch with PostgreSQL column types and default functions;
			// lengths and required flags match.
			if (Database.IsNpgsql())
			{
				entity.Property(e => e.Code).HasDefaultValueSql("('')").HasMaxLength(10).IsRequired(true);

				entity.Property(e => e.Description).HasDefaultValueSql("('')").HasMaxLength(250);

				entity.Property(e => e.MAProducer).HasDefaultValueSql("('')").HasMaxLength(20);

				entity.Property(e => e.Supplier).HasDefaultValueSql("('')").HasMaxLength(12);

				entity.Property(e => e.MALogin).HasDefaultValueSql("('')").HasMaxLength(25);

				entity.Property(e => e.MAPassword).HasDefaultValueSql("('')").HasMaxLength(25);

				entity.Property(e => e.SerialsURL).HasDefaultValueSql("('')").HasMaxLength(255);

				// CURRENT_TIMESTAMP stored in a TIMESTAMP column follows the session time zone
				// rather than being explicitly UTC as in the SQL Server branch.
				entity.Property(e => e.TbCreated).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired();

				entity.Property(e => e.TbModified).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired();

				entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired(true);

				entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired(true);

				// uuid_generate_v1() comes from the uuid-ossp extension, so the database must have
				// it installed.
				entity.Property(e => e.TbGuid).HasDefaultValueSql("uuid_generate_v1()").IsRequired(true);
			}

			// Runs after the provider branches, so it sees whichever property rules were applied.
			CheckConfiguration(entity);
		}

	}

	public class EB_ProductsObj : MasterEntity
	{
		/// <summary>
		/// Backing value objects are hidden from EF Core, JSON and XML; only the wrapper properties
		/// below are mapped or serialized. The length here, 10, matches the Code column length.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_Code { get; } = new DataStr("", 10, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_Description { get; } = new DataStr("", 250, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_Producer { get; } = new DataStr("", 10, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_MAProduct { get; } = new DataStr("", 25, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_MAShortProduct { get; } = new DataStr("", 2, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataBool f_Distributable { get; } = new DataBool(false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataBool f_Mago4 { get; } = new DataBool(false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_MAFixedEdition { get; } = new DataStr("", 1, false, false);

		[NotMapped]
		[JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		[XmlIgnore]
		public DataStr f_MAFixedDatabase { get; } = new DataStr("", 1, false, false);

		public EB_ProductsObj()
		{
		}

		/// <summary>
		/// TbPrimaryKey(0) marks Code as the first key column. Its setter writes TypedDBValue
		/// directly, while every other setter goes through AssignNullableToDBValue.
		/// </summary>
		[TbPrimaryKey(0)]
		public string Code
		{
			get { return f_Code.TypedDBValue; }
			set { f_Code.TypedDBValue = value; }
		}
		public string Description
		{
			get { return f_Description.TypedDBValue; }
			set { f_Description.AssignNullableToDBValue(value); }
		}
		public string Producer
		{
			get { return f_Producer.TypedDBValue; }
			set { f_Producer.AssignNullableToDBValue(value); }
		}
		public string MAProduct
		{
			get { return f_MAProduct.TypedDBValue; }
			set { f_MAProduct.AssignNullableToDBValue(value); }
		}
		public string MAShortProduct
		{
			get { return f_MAShortProduct.TypedDBValue; }
			set { f_MAShortProduct.AssignNullableToDBValue(value); }
		}
		/// <summary>
		/// Exposed as bool? over a DataBool that starts as false.
		/// </summary>
		public bool? Distributable
		{
			get { return f_Distributable.TypedDBValue; }
			set { f_Distributable.AssignNullableToDBValue(value); }
		}
		public bool? Mago4
		{
			get { return f_Mago4.TypedDBValue; }
			set { f_Mago4.AssignNullableToDBValue(value); }
		}
		public string MAFixedEdition
		{
			get { return f_MAFixedEdition.TypedDBValue; }
			set { f_MAFixedEdition.AssignNullableToDBValue(value); }
		}
		public string MAFixedDatabase
		{
			get { return f_MAFixedDatabase.TypedDBValue; }
			set { f_MAFixedDatabase.AssignNullableToDBValue(value); }
		}
	}

	/// <summary>
	/// Table binds the entity to EB_Products, and TbEntityTypeConfiguration names the class that
	/// configures it.
	/// </summary>
	[Table("EB_Products")]
	[TbEntityTypeConfiguration(typeof(EB_ProductsConfiguration))]
	public class EB_Products : EB_ProductsObj
	{
		public EB_Products() { }
	}

	public sealed class EB_ProductsConfiguration : EB_ProductsConfiguration<EB_Products>
	{
		public EB_ProductsConfiguration(DbType dbType, string subscription)
			: base(dbType, subscription) { }

		/// <summary>
		/// Adds nothing beyond the base mapping; rules specific to this table would go after the
		/// base call.
		/// </summary>
		public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<EB_Products> entity)
		{
			base.Configure(entity);
		}
	}
}
