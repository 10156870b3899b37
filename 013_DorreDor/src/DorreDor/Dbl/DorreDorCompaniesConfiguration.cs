/*
 * Maps the DorreDorCompaniesObj entity, or any subtype, onto its database table for SQL Server and
 * PostgreSQL. Configure first sets a non-clustered composite primary key. It then asks the base
 * class's Database which provider is active and applies that provider's column types, lengths and
 * server-side defaults. It finishes by calling the base CheckConfiguration on the same builder.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

//The following using must ALWAYS exist.
using System.Diagnostics.CodeAnalysis;


//REGION: using_plus
//ENDREGION: using_plus

//Compiled files
//Source file used: DorreDorCompaniesObj.cs
namespace DorreDor.DorreDor.Dbl
{
    /// <summary>
    /// Mapping dati tipi applicativi - dati dei tipi db
    /// </summary>
    public class DorreDorCompaniesConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity>
        where TEntity : DorreDorCompaniesObj
    {
        ///<summary>
        /// Costruttore
        ///</summary>
        /// <param name="dbType">Tipo del db</param>
        /// <param name="subscription">The vertical subscription</param>
        public DorreDorCompaniesConfiguration(DbType dbType, string subscription) : base(dbType, subscription) { }

        ///<summary>
        /// Configurazione delle proprietà del TEntity
        ///</summary>
        ///<param name="entity">Configurazione dell'entità del database</param>
        public override void Configure(EntityTypeBuilder<TEntity> entity)
        {
            //Specifica una chiave primaria e opzioni di configurazione per una determinata proprietà
            entity.HasKey(e => new { e.ConfigurationGUID, e.DBServer, e.Name, e.EnableDate })
                    .HasName("PK_DorreDorCompanies")
                    .IsClustered(false);

            // The two provider checks are separate ifs, not an else chain. If neither provider
            // matches, only the key is configured before CheckConfiguration runs.
            if (Database.IsSqlServer())
            {
                // ConfigurationGUID, DBServer and Name belong to the primary key, so they are
                // marked required. Each gets an empty-string server default.
                entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).IsRequired().HasDefaultValueSql("('')");

                entity.Property(e => e.DBServer).HasMaxLength(50).IsRequired().HasDefaultValueSql("('')");

                entity.Property(e => e.Name).HasMaxLength(100).IsRequired().HasDefaultValueSql("('')");

                // DBName is not part of the key, so it is left optional and only gets the
                // empty-string default.
                entity.Property(e => e.DBName).HasMaxLength(50).HasDefaultValueSql("('')");

                // EnableDate is also a key column but has no IsRequired call. It shares the fixed
                // 1799-12-31 midnight default used by PingDate and DisableDate.
                entity.Property(e => e.EnableDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");

                entity.Property(e => e.PingDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");

                entity.Property(e => e.DisableDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");

                // CompanyGUID uses the same 40-character limit as ConfigurationGUID.
                entity.Property(e => e.CompanyGUID).HasMaxLength(40).HasDefaultValueSql("('')");

                entity.Property(e => e.CompanyName).HasMaxLength(250).HasDefaultValueSql("('')");

                entity.Property(e => e.TaxIdNumber).HasMaxLength(50).HasDefaultValueSql("('')");

                entity.Property(e => e.FiscalCode).HasMaxLength(50).HasDefaultValueSql("('')");

                // Campi definiti dal Framework
                entity.Property(e => e.TbCreated).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired();
                // TbCreated and TbModified both default to getutcdate(), so a row inserted without
                // them gets the same server UTC time in each.
                entity.Property(e => e.TbModified).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired();
                // The creator and modifier ids default to 0 when the insert supplies no value.
                entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired();
                entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired();

            }

            // Lengths, required flags and string defaults here match the SQL Server branch. Only
            // the date column types and the time defaults differ.
            if (Database.IsNpgsql())
            {
                entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).IsRequired().HasDefaultValueSql("('')");

                entity.Property(e => e.DBServer).HasMaxLength(50).IsRequired().HasDefaultValueSql("('')");

                entity.Property(e => e.Name).HasMaxLength(100).IsRequired().HasDefaultValueSql("('')");

                entity.Property(e => e.DBName).HasMaxLength(50).HasDefaultValueSql("('')");

                // "timestamp without time zone" stores the same 1799-12-31 default with no offset,
                // matching SQL Server datetime.
                entity.Property(e => e.EnableDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");

                entity.Property(e => e.PingDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");

                entity.Property(e => e.DisableDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");

                entity.Property(e => e.CompanyGUID).HasMaxLength(40).HasDefaultValueSql("('')");

                entity.Property(e => e.CompanyName).HasMaxLength(250).HasDefaultValueSql("('')");

                entity.Property(e => e.TaxIdNumber).HasMaxLength(50).HasDefaultValueSql("('')");

                entity.Property(e => e.FiscalCode).HasMaxLength(50).HasDefaultValueSql("('')");

                // Campi definiti dal Framework
                entity.Property(e => e.TbCreated).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired();
                // Unlike getutcdate, CURRENT_TIMESTAMP gives the transaction start time. Storing
                // it in a TIMESTAMP column drops the zone, so the value follows the session time
                // zone rather than being fixed to UTC.
                entity.Property(e => e.TbModified).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired();
                entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired();
                entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired();
            }

            // This runs after whichever provider branch matched, so it sees the key plus that
            // branch's settings.
            CheckConfiguration(entity);
        }

        //REGION: chkdigit
        //ENDREGION: chkdigit
    }
}
