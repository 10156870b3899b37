/*
 * Maps an entity type derived from EB_ProductsModulesObj onto a table keyed by product code and
 * module, with column settings chosen per database provider. Configure first declares the
 * composite key, then applies either a SQL Server block or a PostgreSQL block, and finally hands
 * the builder to CheckConfiguration. Both blocks declare the same properties with the same lengths
 * and defaults, but differ in the types of the flag and timestamp columns and in the expression
 * used for the current time.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.EB_Activations.Dbl;
/// <summary>
/// The generic parameter lets the same mapping serve EB_ProductsModulesObj and any subclass of it,
/// since the constraint gives the lambdas access to its properties.
/// </summary>
public class EB_ProductsModulesConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity>
      where TEntity : EB_ProductsModulesObj
{
     /// <summary>
     /// Both arguments go unchanged to the base configuration, which keeps them for its own use.
     /// </summary>
     public EB_ProductsModulesConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
     {
     }
     // Proprietà
     public override void Configure(EntityTypeBuilder<TEntity> entity)
     {
          // The key is the pair Code plus Module, so one code may appear with many modules but
          // each pair only once. The constraint is given a fixed name and is made nonclustered on
          // SQL Server.
          entity.HasKey(e => new { e.Code, e.Module })
                              .HasName("PK_EB_ProductsModules")
                              .IsClustered(false);

          // The two provider checks are separate ifs, not an else chain, so a provider that
          // matches neither gets only the key settings.
          if (Database.IsSqlServer())
          {
               // Sql Server only
               entity.Property(e => e.Code)
                         .HasMaxLength(10)
                         .IsRequired(true)
                         .HasDefaultValueSql("('')");

               entity.Property(e => e.Module)
                         .HasMaxLength(10)
                         .IsRequired(true)
                         .HasDefaultValueSql("('')");

               entity.Property(e => e.Description)
                         .HasMaxLength(250)
                         .HasDefaultValueSql("('')");

               // BoolToTwoValuesConverter stores false as '0' and true as '1', so a true Released
               // is written as the single character '1'. The five flag properties below use the
               // same pattern.
               entity.Property(e => e.Released)
                         .HasColumnType("nchar(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.MultiCAL)
                         .HasColumnType("nchar(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.MAModule)
                         .HasMaxLength(50)
                         .HasDefaultValueSql("('')");

               entity.Property(e => e.IsServer)
                         .HasColumnType("nchar(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.IsNFS)
                         .HasColumnType("nchar(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.WebFragment)
                         .HasColumnType("nchar(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.DeskModule)
                         .HasColumnType("nchar(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               // When an insert leaves TbCreated unset, the server fills it with getutcdate(), the
               // current UTC time on the server.
               entity.Property(e => e.TbCreated)
                         .HasColumnType("datetime")
                         .IsRequired(true)
                         .HasDefaultValueSql("getutcdate()");

               entity.Property(e => e.TbModified)
                         .HasColumnType("datetime")
                         .IsRequired(true)
                         .HasDefaultValueSql("getutcdate()");
               // The creator and modifier ids are required and fall back to 0 when an insert does
               // not supply them.
               entity.Property(e => e.TbCreatedId)
                         .IsRequired(true)
                         .HasDefaultValueSql("0");
               entity.Property(e => e.TbModifiedId)
                         .IsRequired(true)
                         .HasDefaultValueSql("0");
          }
          // This block mirrors the SQL Server block property by property, so any change to a
          // column's length, requiredness or default must be made in both blocks.
          if (Database.IsNpgsql())
          {
               // PostgreSQL only
               entity.Property(e => e.Code)
                         .HasMaxLength(10)
                         .IsRequired(true)
                         .HasDefaultValueSql("('')");

               entity.Property(e => e.Module)
                         .HasMaxLength(10)
                         .IsRequired(true)
                         .HasDefaultValueSql("('')");

               entity.Property(e => e.Description)
                         .HasMaxLength(250)
                         .HasDefaultValueSql("('')");

               // PostgreSQL uses char(1) where SQL Server uses nchar(1), but the flags are still
               // stored as the characters '0' and '1'.
               entity.Property(e => e.Released)
                         .HasColumnType("char(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.MultiCAL)
                         .HasColumnType("char(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.MAModule)
                         .HasMaxLength(50)
                         .HasDefaultValueSql("('')");

               entity.Property(e => e.IsServer)
                         .HasColumnType("char(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.IsNFS)
                         .HasColumnType("char(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.WebFragment)
                         .HasColumnType("char(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               entity.Property(e => e.DeskModule)
                         .HasColumnType("char(1)")
                         .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'));

               // TIMESTAMP and CURRENT_TIMESTAMP take the place of SQL Server's datetime and
               // getutcdate() for both audit times.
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

          // CheckConfiguration runs last, after the key and all provider-specific property
          // settings have been applied to the builder.
          CheckConfiguration(entity);

     }
}
