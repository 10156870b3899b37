/*
 * Maps the entity to the database for Entity Framework Core: a named composite primary key, fixed
 * maximum lengths with key columns required, then default values and audit columns that depend on
 * the active provider. The SQL Server and PostgreSQL branches are checked one after the other, so
 * a provider matching neither gets only the key and length rules. The base class receives the
 * database type and subscription, and its CheckConfiguration call ends the setup.
 */
using System.Reflection;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using Microarea.Generic.DataRes;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Diagnostics;

namespace DorreDor.EB_Activations.Dbl
{
	//================================================================================
	public class EB_RequestsModulesConfiguration<TEntity> :  AbstractEntityTypeConfiguration<TEntity> where TEntity : EB_RequestsModulesObj
	{
		//---------------------------------------------------------------------
		public EB_RequestsModulesConfiguration(DbType dbType, string subscription) : base(dbType, subscription) { }

		//---------------------------------------------------------------------
		public override void Configure(EntityTypeBuilder<TEntity> entity)
        {
			// The key order is RequestGUID, Product, Module, Serial. A row is unique only for the
			// whole combination, so one request can hold the same module under different serials.
			entity
				.HasKey(e => new
										{
											e.RequestGUID, 
											e.Product, 
											e.Module, 
											e.Serial
										})
				.HasName("PK_EB_RequestsModules");

			// These lengths and required flags sit outside any provider branch, so they apply on
			// every database.
			entity.Property(e => e.Serial)
				.HasMaxLength(20)
				.IsRequired();

			entity.Property(e => e.RequestGUID)
				.HasMaxLength(40)
				.IsRequired();

			entity.Property(e => e.Product)
				.HasMaxLength(10)
				.IsRequired();

			entity.Property(e => e.Module)
				.HasMaxLength(10)
				.IsRequired();

			// MAModule is the one column here that is neither part of the key nor marked required.
			entity.Property(e => e.MAModule)
				.HasMaxLength(50);

			// On SQL Server, string columns default to an empty string and both timestamps default
			// to getutcdate(), which gives UTC time.
			if (Database.IsSqlServer())
			{
				entity.Property(e => e.RequestGUID)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.Product)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.Module)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.Serial)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.MAModule)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.TbCreated)
					.HasColumnType("datetime")
					.IsRequired(true)
					.HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbModified)
					.HasColumnType("datetime")
					.IsRequired(true)
					.HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbCreatedId)
					.IsRequired(true)
					.HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId)
					.IsRequired(true)
					.HasDefaultValueSql("0");
			}

			// On PostgreSQL, the timestamps default to CURRENT_TIMESTAMP stored in a TIMESTAMP
			// column. That value follows the session time zone, so it matches the SQL Server UTC
			// default only when the session runs in UTC.
			if (Database.IsNpgsql())
			{
				entity.Property(e => e.RequestGUID)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.Product)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.Module)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.Serial)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.MAModule)
					.HasDefaultValueSql("('')");
				entity.Property(e => e.TbCreated)
					.HasColumnType("TIMESTAMP")
					.IsRequired(true)
					.HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbModified)
					.HasColumnType("TIMESTAMP")
					.IsRequired(true)
					.HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbCreatedId)
					.IsRequired(true)
					.HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId)
					.IsRequired(true)
					.HasDefaultValueSql("0");
			}
			// This runs after every property rule above, so the check sees the finished builder.
			CheckConfiguration (entity);
        }
	}
}
