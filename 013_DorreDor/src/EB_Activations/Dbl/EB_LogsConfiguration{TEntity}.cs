/*
 * Maps the EB_Logs entity onto its table for Entity Framework Core, generic over any TEntity
 * derived from EB_LogsObj so that subclasses reuse the same mapping. Configure first declares
 * LogGUID as a non-clustered primary key named PK_EB_Logs. It then applies column types and
 * server-side defaults for whichever provider the base class's Database reports, SQL Server or
 * PostgreSQL. It ends with CheckConfiguration. The constructor only forwards dbType and
 * subscription to AbstractEntityTypeConfiguration.
 */
using System;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.EB_Activations.Dbl
{
	/// <summary>
	/// The Entity Framework Type Configuration class of the EB_Logs entity.
	/// </summary>
	//------------------------------------------------------------
	public class EB_LogsConfiguration<TEntity>  : AbstractEntityTypeConfiguration<TEntity> where TEntity : EB_LogsObj
	{
		/// <summary>
		/// constructor
		/// </summary>
		//------------------------------------------------------------
		public EB_LogsConfiguration(DbType dbType, string subscription)
			: base(dbType, subscription)
		{
			// Empty Ctor
		}

		/// <summary>
		/// Configuration method
		/// </summary>
		//------------------------------------------------------------
		public override void Configure(EntityTypeBuilder<TEntity> entity)
		{
			// Primary Key
			entity.HasKey(e => e.LogGUID).HasName("PK_EB_Logs")
				.IsClustered(false);

			// The two provider checks are separate ifs, not else-if; for any other provider only
			// the key is configured before the check.
			if (Database.IsSqlServer())
			{
				// LogGUID and RequestGUID are length-40 required strings, the same in both
				// branches.
				entity.Property(e => e.LogGUID).HasMaxLength(40).IsRequired(true).HasDefaultValueSql("('')");
				entity.Property(e => e.LogDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.LogMessage).HasColumnType("ntext").HasDefaultValueSql("('')");
				entity.Property(e => e.RequestGUID).HasMaxLength(40).IsRequired(true).HasDefaultValueSql("('')");
				// On SQL Server, getutcdate() fills TbCreated and TbModified with the current UTC
				// time when an insert omits them.
				entity.Property(e => e.TbCreated).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbModified).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
				// NEWID() gives each inserted row a fresh GUID.
				entity.Property(e => e.TbGuid).IsRequired().HasDefaultValueSql("NEWID()");
			}
            
			if (Database.IsNpgsql())
			{
                entity.Property(e => e.LogGUID).HasMaxLength(40).IsRequired(true).HasDefaultValueSql("('')");
                // The PostgreSQL branch mirrors the SQL Server columns with native types:
                // timestamp without time zone for datetime and Text for ntext.
                entity.Property(e => e.LogDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
                entity.Property(e => e.LogMessage).HasColumnType("Text").HasDefaultValueSql("('')");
                entity.Property(e => e.RequestGUID).HasMaxLength(40).IsRequired(true).HasDefaultValueSql("('')");

                // CURRENT_TIMESTAMP is evaluated by the server at insert time.
                entity.Property(e => e.TbCreated).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
                entity.Property(e => e.TbModified).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
                entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
                entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
                // In PostgreSQL, uuid_generate_v1() comes from the uuid-ossp extension, so that
                // extension must be installed in the target database.
                entity.Property(e => e.TbGuid).IsRequired().HasDefaultValueSql("uuid_generate_v1()");
            }
			// Runs after all provider-specific mappings, so it sees the finished configuration.
			this.CheckConfiguration(entity);
		}
	}
}
