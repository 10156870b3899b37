/*
 * Maps entity types derived from DorreDorSubscriptionsObj onto their table for Entity Framework
 * Core. Configure first declares the composite primary key, then applies column lengths, required
 * flags and default values for SQL Server or PostgreSQL depending on the active provider, and ends
 * by calling the base CheckConfiguration. The two provider blocks are separate checks, so on any
 * other provider only the key is configured here.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microarea.Generic.DataObj;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore.Storage;

namespace DorreDor.DorreDor.Dbl
{
//=================================================================================
	/// <summary>
	/// DorreDorSubscriptionsConfiguration
	/// <remarks>
	/// Class that inherits the abstract configuration class on <cref="AbstractEntityTypeConfiguration{TEntity}"/> for the Standard table:
	/// <para>DorreDorSubscriptions</para>
	/// </remarks>
	/// </summary>
	public class DorreDorSubscriptionsConfiguration<TEntity> : Microarea.Tbf.Model.Database.AbstractEntityTypeConfiguration<TEntity> where TEntity : DorreDorSubscriptionsObj
	{
		///<summary>
		/// Constructor
		/// </summary>
		public DorreDorSubscriptionsConfiguration(Microarea.Tbf.Model.Database.DbType dbType, string subscription) : base(dbType, subscription)
		{ }

		/// <summary>
		/// Table Configuration.
		/// <para>Define key and sequence: override if necessary.</para>
		/// </summary>
		/// <param name="entity">type of the Table</param>
		public override void Configure(EntityTypeBuilder<TEntity> entity)
		{
			// The key pairs ConfigurationGUID with AuxSubscription, so one configuration can hold
			// many subscriptions but each subscription only once; IsClustered(false) asks for a
			// non-clustered primary key index.
			entity.HasKey(e => new { e.ConfigurationGUID, e.AuxSubscription}).HasName("PK_DorreDorSubscriptions")
                        .IsClustered(false);

			// define database specific configuration
			if (Database.IsSqlServer())
			{
				// ConfigurationGUID and AuxSubscription default to an empty string and are
				// required, while AuxInstance has the same default but may stay null.
				entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).IsRequired().HasDefaultValueSql("('')");
				entity.Property(e => e.AuxSubscription).HasMaxLength(25).IsRequired().HasDefaultValueSql("('')");
				entity.Property(e => e.AuxInstance).HasMaxLength(25).HasDefaultValueSql("('')");
				// Audit timestamps are filled by the server in UTC when an insert leaves them
				// unset.
				entity.Property(e => e.TbCreated).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbModified).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
				entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
			}

			// PostgreSQL repeats the SQL Server settings but swaps datetime and getutcdate() for
			// TIMESTAMP and CURRENT_TIMESTAMP.
			if (Database.IsNpgsql())
			{
				entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).IsRequired().HasDefaultValueSql("('')");
				entity.Property(e => e.AuxSubscription).HasMaxLength(25).IsRequired().HasDefaultValueSql("('')");
				entity.Property(e => e.AuxInstance).HasMaxLength(25).HasDefaultValueSql("('')");
				entity.Property(e => e.TbCreated).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbModified).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
				entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
				entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
			}

			// Runs after every property is set, so the base check sees the finished configuration.
			CheckConfiguration(entity);
		}
	}

}
