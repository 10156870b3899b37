/*
 * Maps product entities for Entity Framework Core on SQL Server or PostgreSQL, with Code as the
 * key. The same properties get lengths, server-side defaults and column types written in each
 * provider's own SQL, and the provider checks choose the set at model building. The class is
 * generic, so entity types derived from EB_ProductsObj reuse the mapping, and the database type
 * and subscription pass unchanged to the base configuration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microarea.Tbf.Model.Database;

namespace DorreDor.EB_Activations.Dbl
{
	public class EB_ProductsConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity>
		where TEntity : EB_ProductsObj
	{
		public EB_ProductsConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
		{
		}

		public override void Configure(EntityTypeBuilder<TEntity> entity)
		{
			// Code is the sole key, declared nonclustered.
			entity.HasKey(e => e.Code)
				.HasName("PK_EB_Products")
				.IsClustered(false);

			// The two provider checks are separate ifs, not if/else; with any other provider only
			// the key is configured before CheckConfiguration.
			if (Database.IsSqlServer())
			{
				// String columns default to an empty string on the server and are length-limited,
				// and only Code is required.
				entity.Property(e => e.Code).HasDefaultValueSql("('')").HasMaxLength(10).IsRequired();
				entity.Property(e => e.Description).HasDefaultValueSql("('')").HasMaxLength(250);
				entity.Property(e => e.Producer).HasDefaultValueSql("('')").HasMaxLength(10);
				entity.Property(e => e.MAProduct).HasDefaultValueSql("('')").HasMaxLength(25);
				entity.Property(e => e.MAShortProduct).HasDefaultValueSql("('')").HasMaxLength(2);
				// Flags are stored as '0'/'1' in a one-character column.
				entity.Property(e => e.Distributable).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.Mago4).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.MAFixedEdition).HasDefaultValueSql("('')").HasMaxLength(1);
				entity.Property(e => e.MAFixedDatabase).HasDefaultValueSql("('')").HasMaxLength(1);
				// SQL Server fills the audit dates with the server's UTC time, while the
				// PostgreSQL branch uses CURRENT_TIMESTAMP stored in a TIMESTAMP column without a
				// time zone.
				entity.Property(e => e.TbCreated).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired();
				entity.Property(e => e.TbModified).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired();
				entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired();
				entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired();
				// NEWID() gives each row a GUID on SQL Server, and the PostgreSQL branch uses
				// uuid_generate_v1(), which comes from the uuid-ossp extension.
				entity.Property(e => e.TbGuid).HasDefaultValueSql("NEWID()").IsRequired();
			}

			if (Database.IsNpgsql())
			{
				entity.Property(e => e.Code).HasDefaultValueSql("('')").HasMaxLength(10).IsRequired(true);
				entity.Property(e => e.Description).HasDefaultValueSql("('')").HasMaxLength(250);
				entity.Property(e => e.Producer).HasDefaultValueSql("('')").HasMaxLength(10);
				entity.Property(e => e.MAProduct).HasDefaultValueSql("('')").HasMaxLength(25);
				entity.Property(e => e.MAShortProduct).HasDefaultValueSql("('')").HasMaxLength(2);
				// PostgreSQL uses char(1) where SQL Server uses nchar(1), with the same '0'/'1'
				// conversion.
				entity.Property(e => e.Distributable).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.Mago4).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.MAFixedEdition).HasDefaultValueSql("('')").HasMaxLength(1);
				entity.Property(e => e.MAFixedDatabase).HasDefaultValueSql("('')").HasMaxLength(1);
				entity.Property(e => e.TbCreated).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired();
				entity.Property(e => e.TbModified).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired();
				entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired(true);
				entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired(true);
				entity.Property(e => e.TbGuid).HasDefaultValueSql("uuid_generate_v1()").IsRequired(true);
			}

			// Runs after both provider blocks, so it sees the complete mapping of the entity.
			CheckConfiguration(entity);
		}
	}
}
