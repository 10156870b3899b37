/*
 * Maps any entity type derived from DorreDorWebFragmentsObj to the DorreDorWebFragments table
 * through Entity Framework Core. Configure first sets a composite, non-clustered primary key, then
 * applies column types and SQL defaults for SQL Server or for PostgreSQL, depending on which
 * provider the Database check reports. The two branches set the same defaults but differ in column
 * types, and Configure ends by handing the builder to the base class's CheckConfiguration.
 */
using DorreDor.DorreDor.Dbl;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace DorreDor.DorreDor.Dbl
{
	//============================================================================
	public class DorreDorWebFragmentsConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity> where TEntity : DorreDorWebFragmentsObj
	{
		//---------------------------------------------------------------------------
		//---
		public DorreDorWebFragmentsConfiguration(DbType dbType, string subscription):base(dbType, subscription)
		{
		}
		//---------------------------------------------------------------------------
		//---
		public override void Configure(EntityTypeBuilder<TEntity> entity)
		{
			// The key spans three columns, so one configuration and fragment can have several rows
			// as long as each has a different EnableDate.
			entity.HasKey(e => new { e.ConfigurationGUID, e.WebFragment, e.EnableDate }).HasName("PK_DorreDorWebFragments").IsClustered(false);
			// The two provider checks are independent: under any other provider, none of the
			// property settings below are applied.
			if (Database.IsSqlServer())
			{
				entity.Property(e => e.ConfigurationGUID).HasDefaultValueSql("('')").HasMaxLength(40).IsRequired();
				entity.Property(e => e.WebFragment).HasDefaultValueSql("('')").HasMaxLength(50).IsRequired();
				// The three date columns share one literal default and use plain datetime.
				entity.Property(e => e.EnableDate).HasDefaultValueSql("('1799-12-31T00:00:00')").HasColumnType("datetime");
				entity.Property(e => e.PingDate).HasDefaultValueSql("('1799-12-31T00:00:00')").HasColumnType("datetime");
				entity.Property(e => e.DisableDate).HasDefaultValueSql("('1799-12-31T00:00:00')").HasColumnType("datetime");
				entity.Property(e => e.MaxUsers).HasDefaultValueSql("('0')");
				// The converter takes the false value first: false is stored as '0' and true as
				// '1', in a one-character column.
				entity.Property(e => e.DefaultAllow).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.DefaultDeny).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				// getutcdate() fills the audit timestamps with the server's UTC time whenever an
				// insert omits them.
				entity.Property(e => e.TbCreated).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbModified).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
			}
			if (Database.IsNpgsql())
			{
				entity.Property(e => e.ConfigurationGUID).HasDefaultValueSql("('')").HasMaxLength(40).IsRequired();
				entity.Property(e => e.WebFragment).HasDefaultValueSql("('')").HasMaxLength(50).IsRequired();
				entity.Property(e => e.EnableDate).HasDefaultValueSql("('1799-12-31T00:00:00')").HasColumnType("timestamp without time zone");
				entity.Property(e => e.PingDate).HasDefaultValueSql("('1799-12-31T00:00:00')").HasColumnType("timestamp without time zone");
				entity.Property(e => e.DisableDate).HasDefaultValueSql("('1799-12-31T00:00:00')").HasColumnType("timestamp without time zone");
				// Only this branch sets smallint explicitly; the SQL Server branch leaves the
				// MaxUsers type to convention.
				entity.Property(e => e.MaxUsers).HasDefaultValueSql("('0')").HasColumnType("smallint");
				entity.Property(e => e.DefaultAllow).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.DefaultDeny).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				// CURRENT_TIMESTAMP stored into a TIMESTAMP column takes the session's local time,
				// not UTC as in the SQL Server branch.
				entity.Property(e => e.TbCreated).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbModified).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
			}
			// This runs after both provider branches, so it sees the finished mapping.
			CheckConfiguration(entity);
		}
	}
}
