//-----------------------------------------------------------------------------
#region Using directives

using System;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using Microarea.Generic.DataObj;
using Microarea.Tbf.Model.Database;

#endregion

//-----------------------------------------------------------------------------
namespace DorreDor.EB_Activations.Dbl
{
	//--------------------------------------------------------------------------
	#region EB_ProductsVersionsConfiguration CLASS
	/// <summary>
	/// Non-Generic EB_ProductsVersionsConfiguration
	/// </summary>
	public sealed class EB_ProductsVersionsConfiguration
		: EB_ProductsVersionsConfiguration<EB_ProductsVersions>
	{
		/// <summary>
		/// Closes the generic mapping over EB_ProductsVersions. This is the type that the entity's
		/// TbEntityTypeConfigurationAttribute names, and it forwards the database type and
		/// subscription unchanged to the base.
		/// </summary>
		public EB_ProductsVersionsConfiguration
		(DbType dbType, string subscription)
			: base(dbType, subscription)
		{
		}

		/// <summary>
		/// Configure
		/// </summary>
		public override void Configure(EntityTypeBuilder<EB_ProductsVersions> entity)
		{
			// The shared generic mapping runs first, so anything added after this call can refine
			// or override what it set.
			base.Configure(entity);
			// Add any incremental configuration here
		}
	}
	#endregion

	//---------------------------------------------------------------------------
	/// <summary>
	/// Generic EB_ProductsVersionsConfiguration
	/// </summary>
	public class EB_ProductsVersionsConfiguration<TEntity>
			: AbstractEntityTypeConfiguration<TEntity>
			where TEntity : EB_ProductsVersionsObj
	{
		/// <summary>
		/// Because TEntity only has to derive from EB_ProductsVersionsObj, any entity built on
		/// those columns can reuse this mapping, not only EB_ProductsVersions.
		/// </summary>
		public EB_ProductsVersionsConfiguration(DbType dbType, string subscription)
				: base(dbType, subscription)
		{
		}

		/// <summary>
		/// Configure
		/// </summary> 
		public override void Configure(EntityTypeBuilder<TEntity> entity)
		{
			// Composite key of Code then Version, matching the TbPrimaryKey ordinals on the
			// entity, named PK_EB_ProductsVersions and not clustered; it is set for every
			// provider, outside the provider checks below.
			entity.HasKey(e => new { e.Code, e.Version })
			.HasName("PK_EB_ProductsVersions")
			.IsClustered(false);


			//---------------------------------------------------------------------
			if (Database.IsSqlServer())
			{
				// The two provider blocks are separate ifs, so on a provider that is neither SQL
				// Server nor PostgreSQL only the key is configured before CheckConfiguration runs.
				entity.Property(e => e.Code).HasColumnType("nvarchar")
					.HasMaxLength(10)
					.IsRequired()
					.HasDefaultValueSql("('')");

				entity.Property(e => e.Version).HasColumnType("nvarchar")
					.HasMaxLength(50)
					.IsRequired()
					.HasDefaultValueSql("('')");

				// ReleaseDate is the only column in this block left optional, matching its
				// DateTime? property; its default of 1799-12-31 matches the starting value of
				// f_ReleaseDate.
				entity.Property(e => e.ReleaseDate).HasColumnType("datetime")
					.HasDefaultValueSql("('1799-12-31T00:00:00')");

				// TbCreated, TbModified and their Id columns are not declared on
				// EB_ProductsVersionsObj and come from its base type; here the timestamps default
				// to the server's UTC time.
				entity.Property(e => e.TbCreated).HasColumnType("datetime")
					.IsRequired()
					.HasDefaultValueSql("getutcdate()");

				entity.Property(e => e.TbModified).HasColumnType("datetime")
					.IsRequired()
					.HasDefaultValueSql("getutcdate()");

				entity.Property(e => e.TbCreatedId)
					.IsRequired()
					.HasDefaultValueSql("0");

				entity.Property(e => e.TbModifiedId)
					.IsRequired()
					.HasDefaultValueSql("0");
			}
			//---------------------------------------------------------------------
			if (Database.IsNpgsql())
			{
				entity.Property(e => e.Code).HasColumnType("VARCHAR")
					.HasMaxLength(10)
					.IsRequired()
					.HasDefaultValueSql("('')");

				entity.Property(e => e.Version).HasColumnType("VARCHAR")
					.HasMaxLength(50)
					.IsRequired()
					.HasDefaultValueSql("('')");

				entity.Property(e => e.ReleaseDate).HasColumnType("timestamp without time zone")
						.HasDefaultValueSql("('1799-12-31T00:00:00')");

				// CURRENT_TIMESTAMP stored in a timestamp without time zone follows the session
				// time zone, so unlike getutcdate() on SQL Server the default is not necessarily
				// UTC.
				entity.Property(e => e.TbCreated).HasColumnType("TIMESTAMP")
					.IsRequired()
					.HasDefaultValueSql("CURRENT_TIMESTAMP");

				entity.Property(e => e.TbModified).HasColumnType("TIMESTAMP")
					.IsRequired()
					.HasDefaultValueSql("CURRENT_TIMESTAMP");

				entity.Property(e => e.TbCreatedId)
					.IsRequired()
					.HasDefaultValueSql("0");

				entity.Property(e => e.TbModifiedId)
					.IsRequired()
					.HasDefaultValueSql("0");
			}
			// Called once, after the key and any provider-specific property mappings have been
			// applied.
			CheckConfiguration(entity);
		}
	}
}
