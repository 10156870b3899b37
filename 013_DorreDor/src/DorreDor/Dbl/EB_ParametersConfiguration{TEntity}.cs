/*
 * Maps any entity derived from EB_ParametersObj to its table for Entity Framework Core, with
 * column types and SQL defaults chosen per database provider. Configure first declares the primary
 * key. It then applies either the SQL Server or the PostgreSQL column rules, depending on which
 * provider Database reports. Last, it passes the builder to the base CheckConfiguration.
 */
using Microarea.Tbf.Model.Database;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.DorreDor.Dbl
{
	public class EB_ParametersConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity> where TEntity : EB_ParametersObj
	{
		public EB_ParametersConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
		{ }

		public override void Configure(EntityTypeBuilder<TEntity> entity)
		{
			// The key keeps the fixed name PK_EB_Parameters for every TEntity and is declared
			// non-clustered.
			entity.HasKey(e => e.Id).HasName("PK_EB_Parameters").IsClustered(false);


			// The two provider checks are independent. On any other provider, only the key is
			// configured before CheckConfiguration.
			if (Database.IsSqlServer())
			{
				entity.Property(e => e.Id)
					.IsRequired(true)
					.HasDefaultValueSql("('0')");
				entity.Property(e => e.DefaultCustomersLanguage)
					.HasMaxLength(8)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.TbCreated)
					.IsRequired(true)
					.HasColumnType("datetime")
					.HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbModified)
					.IsRequired(true)
					.HasColumnType("datetime")
					.HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbCreatedId)
					.IsRequired(true)
					.HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId)
					.IsRequired(true)
					.HasDefaultValueSql("0");
				entity.Property(e => e.TbGuid)
					.IsRequired(true)
					.HasDefaultValueSql("NEWID()");
			}
			if (Database.IsNpgsql())
			{
				// Only the PostgreSQL branch pins Id to smallint. On SQL Server the column type is
				// left to the default mapping.
				entity.Property(e => e.Id)
					.IsRequired(true)
					.HasColumnType("smallint")
					.HasDefaultValueSql("('0')");
				entity.Property(e => e.DefaultCustomersLanguage)
					.HasMaxLength(8)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.TbCreated)
					.IsRequired(true)
					.HasColumnType("TIMESTAMP")
					.HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbModified)
					.IsRequired(true)
					.HasColumnType("TIMESTAMP")
					.HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbCreatedId)
					.IsRequired(true)
					.HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId)
					.IsRequired(true)
					.HasDefaultValueSql("0");
				// uuid_generate_v1() comes from the PostgreSQL uuid-ossp extension, so that
				// extension must be installed for inserts to use this default.
				entity.Property(e => e.TbGuid)
					.IsRequired(true)
					.HasDefaultValueSql("uuid_generate_v1()");
			}
			// Called last, once the key and the provider's column rules are in place.
			base.CheckConfiguration(entity);
		}
	}

}
