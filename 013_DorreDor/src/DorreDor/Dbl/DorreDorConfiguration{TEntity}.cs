/*
 * Defines the Entity Framework Core mapping for DorreDorObj and its subclasses, with column types,
 * lengths and database-side defaults chosen for either SQL Server or PostgreSQL. Configure first
 * sets the primary key. It then applies one of two parallel blocks of property rules, depending on
 * the provider that Database reports, and finally passes the builder to CheckConfiguration. Both
 * blocks cover the same properties with the same lengths and defaults, so changing one column
 * normally needs the matching change in the other block.
 */
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace DorreDor.DorreDor.Dbl
{
    /// <summary>
    /// Maps DorreDorObj, or a type derived from it, to its table. The column rules are set
    /// per database provider.
    /// </summary>
    public class DorreDorConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity> where TEntity : DorreDorObj
    {
        /// <summary>
        /// Only forwards the database type and subscription to the base class; the generic
        /// parameter lets types derived from DorreDorObj reuse the same table rules.
        /// </summary>
        public DorreDorConfiguration(Microarea.Tbf.Model.Database.DbType dbType, string subscription) : base(dbType, subscription)
        {
        }

        /// <summary>
        /// The order of steps matters: the key comes first, the provider rules second, and
        /// CheckConfiguration last. The two provider checks are separate ifs, so for any other
        /// provider only the key is configured before CheckConfiguration runs.
        /// </summary>
        public override void Configure(EntityTypeBuilder<TEntity> entity)
        {
            // The primary key is on ConfigurationGUID under the fixed name PK_DorreDor.
            // It is declared nonclustered, which is a SQL Server setting.
            entity.HasKey(e => e.ConfigurationGUID).HasName("PK_DorreDor").IsClustered(false);

            if (Database.IsSqlServer())
            {
                // The numeric columns in this block get no explicit column type, so their SQL type
                // comes from the provider's default mapping of each property's CLR type. Their
                // defaults are quoted literals such as ('0'), which SQL Server converts to the
                // column type when an insert leaves the value out.
                entity.Property(e => e.ConfigurationGUID).HasDefaultValueSql("('')").HasMaxLength(40).IsRequired(true);
                entity.Property(e => e.MaxHosts).HasDefaultValueSql("('0')");
                entity.Property(e => e.MaxCompanies).HasDefaultValueSql("('0')");
                entity.Property(e => e.CompanyValidityMinH).HasDefaultValueSql("('0')");
                entity.Property(e => e.CompanyValidityMaxH).HasDefaultValueSql("('0')");
                entity.Property(e => e.HostValidityMinH).HasDefaultValueSql("('0')");
                entity.Property(e => e.HostValidityMaxH).HasDefaultValueSql("('0')");
                entity.Property(e => e.ConfigurationValidityMinH).HasDefaultValueSql("('0')");
                entity.Property(e => e.ConfigurationValidityMaxH).HasDefaultValueSql("('0')");
                // BoolToTwoValuesConverter writes false as '0' and true as '1' into a
                // one-character nchar column, and reading '1' back gives true.
                entity.Property(e => e.NFS).HasConversion(new BoolToTwoValuesConverter<char>('0', '1')).HasColumnType("nchar(1)");
                entity.Property(e => e.IsDisabled).HasConversion(new BoolToTwoValuesConverter<char>('0', '1')).HasColumnType("nchar(1)");
                entity.Property(e => e.DisableReason).HasDefaultValueSql("('')").HasMaxLength(500);
                entity.Property(e => e.WebInstance).HasDefaultValueSql("('')").HasMaxLength(25);
                entity.Property(e => e.WebSubscription).HasDefaultValueSql("('')").HasMaxLength(25);
                entity.Property(e => e.WebCustomer).HasDefaultValueSql("('')").HasMaxLength(12);
                entity.Property(e => e.WebDealer).HasDefaultValueSql("('')").HasMaxLength(12);
                entity.Property(e => e.PingService).HasDefaultValueSql("('')").HasMaxLength(20);
                entity.Property(e => e.MaxUsers).HasDefaultValueSql("('0')");
                entity.Property(e => e.DeskCustomer).HasDefaultValueSql("('')").HasMaxLength(12);
                entity.Property(e => e.DeskDealer).HasDefaultValueSql("('')").HasMaxLength(12);
                entity.Property(e => e.DeskServerSerial).HasDefaultValueSql("('')").HasMaxLength(20);
                entity.Property(e => e.DeskVersion).HasDefaultValueSql("('')").HasMaxLength(30);
                entity.Property(e => e.WebVersion).HasDefaultValueSql("('')").HasMaxLength(30);
                // The release columns use the datetime type with a fixed constant default that
                // applies when an insert omits the value.
                entity.Property(e => e.DeskMaxRelease).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
                entity.Property(e => e.WebMaxRelease).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
                // ntext holds unbounded Unicode text, so Annotations has no length limit, unlike
                // the other string columns.
                entity.Property(e => e.Annotations).HasColumnType("ntext").HasDefaultValueSql("('')");
                entity.Property(e => e.DeskConfiguration).HasMaxLength(25).HasDefaultValueSql("('')");
                // The Tb columns are required and filled in by the server when an insert omits
                // them: getutcdate() supplies the current UTC time for both timestamps, both ids
                // default to 0, and NEWID() generates a new GUID for each row.
                entity.Property(e => e.TbCreated).IsRequired(true).HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
                entity.Property(e => e.TbModified).IsRequired(true).HasColumnType("datetime").HasDefaultValueSql("getutcdate()");
                entity.Property(e => e.TbCreatedId).IsRequired(true).HasDefaultValueSql("0");
                entity.Property(e => e.TbModifiedId).IsRequired(true).HasDefaultValueSql("0");
                entity.Property(e => e.TbGuid).IsRequired(true).HasDefaultValueSql("NEWID()");
            }

            if (Database.IsNpgsql())
            {
                // This block sets the same columns as the SQL Server block, using PostgreSQL
                // types: char(1) for nchar(1), timestamp without time zone for datetime, and Text
                // for ntext. The number columns get explicit types here, so their ranges are
                // fixed. For example, smallint holds −32768 to 32767, so MaxHosts, MaxCompanies,
                // MaxUsers and the configuration validity bounds must stay within it.
                entity.Property(e => e.ConfigurationGUID).HasDefaultValueSql("('')").HasMaxLength(40).IsRequired(true);
                entity.Property(e => e.MaxHosts).HasColumnType("smallint").HasDefaultValueSql("('0')");
                entity.Property(e => e.MaxCompanies).HasColumnType("smallint").HasDefaultValueSql("('0')");
                entity.Property(e => e.CompanyValidityMinH).HasColumnType("integer").HasDefaultValueSql("('0')");
                entity.Property(e => e.CompanyValidityMaxH).HasColumnType("integer").HasDefaultValueSql("('0')");
                entity.Property(e => e.HostValidityMinH).HasColumnType("integer").HasDefaultValueSql("('0')");
                entity.Property(e => e.HostValidityMaxH).HasColumnType("integer").HasDefaultValueSql("('0')");
                entity.Property(e => e.ConfigurationValidityMinH).HasColumnType("smallint").HasDefaultValueSql("('0')");
                entity.Property(e => e.ConfigurationValidityMaxH).HasColumnType("smallint").HasDefaultValueSql("('0')");
                // Uses the same '0'/'1' mapping as the SQL Server block, so the stored flag values
                // are identical on both providers.
                entity.Property(e => e.NFS).HasConversion(new BoolToTwoValuesConverter<char>('0', '1')).HasColumnType("char(1)");
                entity.Property(e => e.IsDisabled).HasConversion(new BoolToTwoValuesConverter<char>('0', '1')).HasColumnType("char(1)");
                entity.Property(e => e.DisableReason).HasDefaultValueSql("('')").HasMaxLength(500);
                entity.Property(e => e.WebInstance).HasDefaultValueSql("('')").HasMaxLength(25);
                entity.Property(e => e.WebSubscription).HasDefaultValueSql("('')").HasMaxLength(25);
                entity.Property(e => e.WebCustomer).HasDefaultValueSql("('')").HasMaxLength(12);
                entity.Property(e => e.WebDealer).HasDefaultValueSql("('')").HasMaxLength(12);
                entity.Property(e => e.PingService).HasDefaultValueSql("('')").HasMaxLength(20);
                entity.Property(e => e.MaxUsers).HasColumnType("smallint").HasDefaultValueSql("('0')");
                entity.Property(e => e.DeskCustomer).HasDefaultValueSql("('')").HasMaxLength(12);
                entity.Property(e => e.DeskDealer).HasDefaultValueSql("('')").HasMaxLength(12);
                entity.Property(e => e.DeskServerSerial).HasDefaultValueSql("('')").HasMaxLength(20);
                entity.Property(e => e.DeskVersion).HasDefaultValueSql("('')").HasMaxLength(30);
                entity.Property(e => e.WebVersion).HasDefaultValueSql("('')").HasMaxLength(30);
                entity.Property(e => e.DeskMaxRelease).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
                entity.Property(e => e.WebMaxRelease).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
                entity.Property(e => e.Annotations).HasColumnType("Text").HasDefaultValueSql("('')");
                entity.Property(e => e.DeskConfiguration).HasMaxLength(25).HasDefaultValueSql("('')");
                // CURRENT_TIMESTAMP takes the place of getutcdate() as the server-side default for
                // the two audit timestamps.
                entity.Property(e => e.TbCreated).IsRequired(true).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
                entity.Property(e => e.TbModified).IsRequired(true).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP");
                entity.Property(e => e.TbCreatedId).IsRequired(true).HasDefaultValueSql("0");
                entity.Property(e => e.TbModifiedId).IsRequired(true).HasDefaultValueSql("0");
                // uuid_generate_v1() comes from PostgreSQL's uuid-ossp extension, so this default
                // works only where that extension is installed. It produces a time-based UUID,
                // whereas NEWID() produces a random one.
                entity.Property(e => e.TbGuid).IsRequired(true).HasDefaultValueSql("uuid_generate_v1()");
            }

            // Runs after every rule above, so it receives the builder with the key and all column
            // rules already applied.
            CheckConfiguration(entity);
        }
    }
}
