/*
 * Maps the requests-products entity for Entity Framework Core onto a table keyed by request and
 * product, with column sizes, defaults and types that differ by database provider. Configure sets
 * the key first, then applies either the SQL Server block or the PostgreSQL block, depending on
 * what Database reports, and finally passes the builder to CheckConfiguration. The two provider
 * blocks are kept in step column by column.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace DorreDor.EB_Activations.Dbl;

/// <summary>
/// Entity mapping configuration for <c>EB_RequestsProducts</c>.
/// </summary>
public class EB_RequestsProductsConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity>
    where TEntity : EB_RequestsProductsObj
{
    /// <summary>
    /// Hands dbType and subscription straight to the base class and keeps no state of its own.
    /// </summary>
    public EB_RequestsProductsConfiguration(
        DbType dbType,
        string subscription)
            : base(dbType, subscription)
    {
    }


    public override void Configure(EntityTypeBuilder<TEntity> entity)
    {
        // The composite key lets one RequestGUID appear in several rows as long as each row has a
        // different Product. The key is non-clustered, and its constraint is named explicitly.
        _ = entity.HasKey(e => new { e.RequestGUID, e.Product }).IsClustered(false).HasName("PK_EB_RequestsProducts");

        if (Database.IsSqlServer())
        {
            // Each text column that has a default gets an empty string from the database when an
            // insert leaves it unset.
            _ = entity.Property(e => e.RequestGUID).IsRequired().HasMaxLength(40).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.Product).IsRequired().HasMaxLength(10).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.MAProduct).HasMaxLength(25).HasDefaultValueSql("('')");
            // The converter stores false as '0' and true as '1' in a single nchar character.
            _ = entity.Property(e => e.NewActivation).HasConversion(new BoolToTwoValuesConverter<char>('0', '1')).HasColumnType("nchar(1)");
            _ = entity.Property(e => e.DBMS).HasMaxLength(20).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.ServerIP).HasMaxLength(20).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.ActivationSession).HasMaxLength(50).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.Producer).HasMaxLength(10).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.MAProducer).HasMaxLength(20).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.ServerSN).HasMaxLength(20).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.Version).HasMaxLength(50).HasDefaultValueSql("('')");
            // Both audit timestamps default to the server's UTC time at insert.
            _ = entity.Property(e => e.TbCreated).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
            _ = entity.Property(e => e.TbModified).IsRequired().HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
            _ = entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
            _ = entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
        }
        // This is a separate if, not an else, so a provider matching neither check gets only the
        // key.
        if (Database.IsNpgsql())
        {
            _ = entity.Property(e => e.RequestGUID).IsRequired().HasMaxLength(40).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.Product).IsRequired().HasMaxLength(10).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.MAProduct).HasMaxLength(25).HasDefaultValueSql("('')");
            // PostgreSQL uses char(1) where SQL Server uses nchar(1), with the same '0' and '1'
            // mapping.
            _ = entity.Property(e => e.NewActivation).HasConversion(new BoolToTwoValuesConverter<char>('0', '1')).HasColumnType("char(1)");
            _ = entity.Property(e => e.DBMS).HasMaxLength(20).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.ServerIP).HasMaxLength(20).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.ActivationSession).HasMaxLength(50).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.Producer).HasMaxLength(10).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.MAProducer).HasMaxLength(20).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.ServerSN).HasMaxLength(20).HasDefaultValueSql("('')");
            _ = entity.Property(e => e.Version).HasMaxLength(50).HasDefaultValueSql("('')");
            // CURRENT_TIMESTAMP fills the TIMESTAMP column from the database clock at insert.
            _ = entity.Property(e => e.TbCreated).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
            _ = entity.Property(e => e.TbModified).IsRequired().HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
            _ = entity.Property(e => e.TbCreatedId).IsRequired().HasDefaultValueSql("0");
            _ = entity.Property(e => e.TbModifiedId).IsRequired().HasDefaultValueSql("0");
        }

        // This runs last, after the key and any provider-specific properties have been set.
        CheckConfiguration(entity);
    }
}
