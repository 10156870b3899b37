/*
 * Maps a desk-module entity to its table for Entity Framework Core: a composite key, then column
 * types and defaults that differ between SQL Server and PostgreSQL. Configure sets the key for
 * every provider and then applies the block for the current provider, chosen through the base
 * class's Database. It ends by handing the builder to CheckConfiguration. Being generic over
 * TEntity lets entity types derived from DeskModulesObj reuse this mapping.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace DorreDor.DorreDor.Dbl
{
	public class DorreDorDeskModulesConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity>
		where TEntity : DorreDorDeskModulesObj
	{
		public DorreDorDeskModulesConfiguration(DbType dbType, string subscription) : base(dbType, subscription) { }

		public override void Configure(EntityTypeBuilder<TEntity> entity)
		{
			// Because the key spans three columns, one configuration can hold several rows for the
			// same module as long as their enable dates differ. The key is nonclustered and has a
			// fixed constraint name.
			entity.HasKey(e => new { e.ConfigurationGUID, e.DeskModule, e.EnableDate })
				.IsClustered(false)
				.HasName("PK_DorreDorDeskModules");

			// The two provider blocks apply the same rules in each dialect. For any other provider
			// neither block runs, so only the key is set here.
			if (Database.IsSqlServer())
			{
				entity.Property(e => e.ConfigurationGUID).HasDefaultValueSql("('')").IsRequired().HasMaxLength(40);
				entity.Property(e => e.DeskModule).HasDefaultValueSql("('')").IsRequired().HasMaxLength(50);
				// The three date columns default to one fixed date literal instead of allowing
				// null.
				entity.Property(e => e.EnableDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.PingDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.DisableDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.MaxUsers).HasDefaultValueSql("('0')");
				// The converter stores false as '0' and true as '1' in a one-character column.
				entity.Property(e => e.DefaultAllow).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.DefaultDeny).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.TbCreated).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbModified).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");

			}

			if (Database.IsNpgsql())
			{
				entity.Property(e => e.ConfigurationGUID).HasDefaultValueSql("('')").IsRequired().HasMaxLength(40);
				entity.Property(e => e.DeskModule).HasDefaultValueSql("('')").IsRequired().HasMaxLength(50);
				entity.Property(e => e.EnableDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.PingDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.DisableDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
				// Only the PostgreSQL block fixes MaxUsers as smallint. On SQL Server the column
				// type comes from convention.
				entity.Property(e => e.MaxUsers).HasColumnType("smallint").HasDefaultValueSql("('0')");
				entity.Property(e => e.DefaultAllow).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.DefaultDeny).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.TbCreated).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbModified).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
			}

			// Called last so it gets the builder with every setting above already applied.
			CheckConfiguration(entity);
		}
	}
}
