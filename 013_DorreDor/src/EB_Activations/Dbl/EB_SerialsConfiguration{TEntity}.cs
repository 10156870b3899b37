/*
 * Maps the EB_Serials entity for Entity Framework Core, giving it a composite primary key and
 * provider-specific column sizes, types and SQL defaults. Configure sets the key first. It then
 * applies one of two near-identical blocks, chosen by whether the context's database is SQL Server
 * or PostgreSQL, and finally passes the builder to the inherited CheckConfiguration. The two
 * blocks differ mainly in the date column types, the type of CALs, and the SQL used for
 * current-time and new-GUID defaults. Both store boolean flags as a single character.
 */
using System;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System.ComponentModel.Design;

namespace DorreDor.EB_Activations.Dbl
{
    ///<summary>
    /// Configuration di EB_Serials
    ///</summary>
    public class EB_SerialsConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity> where TEntity: EB_SerialsObj
    {
        /// <summary>
        /// Passes both arguments to the base configuration unchanged; this class keeps no state of
        /// its own.
        /// </summary>
        public EB_SerialsConfiguration(DbType dbType, string subscription)
        : base(dbType, subscription)
        {}
        /// <summary>
        /// Called during model building. Because TEntity is only constrained to EB_SerialsObj,
        /// every derived entity type registered with this configuration gets the same table
        /// mapping.
        /// </summary>
        public override void Configure(EntityTypeBuilder<TEntity> entity)
        {
            // Product, Module and Serial together identify a row, so the same serial can appear
            // under different products or modules. The constraint name is fixed so the created
            // schema always uses it. IsClustered(false) is a SQL Server annotation asking for a
            // nonclustered primary key index.
            entity.HasKey(e => new { e.Product, e.Module, e.Serial }).HasName("PK_EB_Serials").IsClustered(false);

            //Questo codice viene utilizzato per la creazione dello schema - inizio
            if (this.Database.IsSqlServer())
            {
                // Key columns are required and get an empty-string default, so an insert that
                // omits them stores '' rather than NULL. The maximum lengths set the string column
                // sizes used when the schema is created.
                entity.Property(e => e.Product).HasMaxLength(10).IsRequired().HasDefaultValueSql("('')");
                entity.Property(e => e.Module).HasMaxLength(10).IsRequired().HasDefaultValueSql("('')");
                entity.Property(e => e.Serial).HasMaxLength(20).IsRequired().HasDefaultValueSql("('')");
                // CALs gets only a default in this block, so its column type is whatever SQL
                // Server maps from the property's CLR type. The PostgreSQL block pins it to
                // smallint instead.
                entity.Property(e => e.CALs).HasDefaultValueSql("('0')");
                entity.Property(e => e.MAEdition).HasMaxLength(5).HasDefaultValueSql("('')");
                entity.Property(e => e.MADatabase).HasMaxLength(5).HasDefaultValueSql("('')");
                entity.Property(e => e.MAOpSystem).HasMaxLength(5).HasDefaultValueSql("('')");
                entity.Property(e => e.MACountry).HasMaxLength(2).HasDefaultValueSql("('')");
                // Dates not supplied on insert default to a fixed literal timestamp rather than
                // NULL. The same literal is used for every such date column in both provider
                // blocks.
                entity.Property(e => e.OrderDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
                entity.Property(e => e.FulfillmentDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
                // BoolToTwoValuesConverter stores false as '0' and true as '1' in a one-character
                // column. For example, a model value of true is written as '1', and a stored '0'
                // reads back as false. These flag columns carry no SQL default in either block.
                entity.Property(e => e.IsDistributed).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.Distributor).HasMaxLength(12).HasDefaultValueSql("('')");
                entity.Property(e => e.Reseller).HasMaxLength(12).HasDefaultValueSql("('')");
                entity.Property(e => e.Customer).HasMaxLength(12).HasDefaultValueSql("('')");
                entity.Property(e => e.Activated).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.ActivationGUID).HasMaxLength(40).HasDefaultValueSql("('')");
                entity.Property(e => e.Confirmed).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.ConfirmationGUID).HasMaxLength(40).HasDefaultValueSql("('')");
                entity.Property(e => e.Notes).HasMaxLength(250).HasDefaultValueSql("('')");
                entity.Property(e => e.DBMS).HasMaxLength(20).HasDefaultValueSql("('')");
                entity.Property(e => e.ServerIP).HasMaxLength(20).HasDefaultValueSql("('')");
                entity.Property(e => e.AnyIP).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.ActivationSession).HasMaxLength(50).HasDefaultValueSql("('')");
                entity.Property(e => e.AnySN).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.ServerSN).HasMaxLength(20).HasDefaultValueSql("('')");
                entity.Property(e => e.Version).HasMaxLength(50).HasDefaultValueSql("('')");
                entity.Property(e => e.MaxRelease).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
                entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).HasDefaultValueSql("('')");
                entity.Property(e => e.PingDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
                // Audit timestamps default to the server's UTC time through getutcdate(), so rows
                // inserted without them are stamped by the database.
                entity.Property(e => e.TbCreated).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired(true);
                entity.Property(e => e.TbModified).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired(true);
                entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired(true);
                entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired(true);
                // NEWID() gives each inserted row a fresh GUID when the application leaves the
                // property at its default.
                entity.Property(e => e.TbGuid).HasDefaultValueSql("NEWID()").IsRequired(true);
            }

            // This check runs independently of the SQL Server one. If the context uses neither
            // provider, only the key is configured before CheckConfiguration runs.
            if (this.Database.IsNpgsql())
            {
                entity.Property(e => e.Product).HasMaxLength(10).IsRequired().HasDefaultValueSql("('')");
                entity.Property(e => e.Module).HasMaxLength(10).IsRequired().HasDefaultValueSql("('')");
                entity.Property(e => e.Serial).HasMaxLength(20).IsRequired().HasDefaultValueSql("('')");
                // Unlike the SQL Server block, CALs is explicitly typed as smallint here.
                entity.Property(e => e.CALs).HasColumnType("smallint").HasDefaultValueSql("('0')");
                entity.Property(e => e.MAEdition).HasMaxLength(5).HasDefaultValueSql("('')");
                entity.Property(e => e.MADatabase).HasMaxLength(5).HasDefaultValueSql("('')");
                entity.Property(e => e.MAOpSystem).HasMaxLength(5).HasDefaultValueSql("('')");
                entity.Property(e => e.MACountry).HasMaxLength(2).HasDefaultValueSql("('')");
                // PostgreSQL has no datetime type, so dates use timestamp without time zone, which
                // likewise stores no offset.
                entity.Property(e => e.OrderDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
                entity.Property(e => e.FulfillmentDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
                // The flags use char(1) here instead of SQL Server's nchar(1), with the same
                // '0'/'1' conversion.
                entity.Property(e => e.IsDistributed).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.Distributor).HasMaxLength(12).HasDefaultValueSql("('')");
                entity.Property(e => e.Reseller).HasMaxLength(12).HasDefaultValueSql("('')");
                entity.Property(e => e.Customer).HasMaxLength(12).HasDefaultValueSql("('')");
                entity.Property(e => e.Activated).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.ActivationGUID).HasMaxLength(40).HasDefaultValueSql("('')");
                entity.Property(e => e.Confirmed).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.ConfirmationGUID).HasMaxLength(40).HasDefaultValueSql("('')");
                entity.Property(e => e.Notes).HasMaxLength(250).HasDefaultValueSql("('')");
                entity.Property(e => e.DBMS).HasMaxLength(20).HasDefaultValueSql("('')");
                entity.Property(e => e.ServerIP).HasMaxLength(20).HasDefaultValueSql("('')");
                entity.Property(e => e.AnyIP).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.ActivationSession).HasMaxLength(50).HasDefaultValueSql("('')");
                entity.Property(e => e.AnySN).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
                entity.Property(e => e.ServerSN).HasMaxLength(20).HasDefaultValueSql("('')");
                entity.Property(e => e.Version).HasMaxLength(50).HasDefaultValueSql("('')");
                entity.Property(e => e.MaxRelease).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
                entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).HasDefaultValueSql("('')");
                entity.Property(e => e.PingDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
                // TIMESTAMP with no qualifier is without time zone. CURRENT_TIMESTAMP is therefore
                // converted using the session's time zone setting, whereas the SQL Server block
                // uses getutcdate() explicitly.
                entity.Property(e => e.TbCreated).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired(true);
                entity.Property(e => e.TbModified).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired(true);
                entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired(true);
                entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired(true);
                // uuid_generate_v1() is provided by PostgreSQL's uuid-ossp extension, so that
                // extension must be installed in the database for this default to work.
                entity.Property(e => e.TbGuid).HasDefaultValueSql("uuid_generate_v1()").IsRequired(true);
            }
			//Questo codice viene utilizzato per la creazione dello schema - fine
            CheckConfiguration(entity);
        }
    }
}
