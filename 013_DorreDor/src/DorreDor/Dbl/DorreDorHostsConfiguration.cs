/*
 * Maps an entity type derived from DorreDorHostsObj to its table through Entity Framework Core.
 * Configure first sets a composite primary key, then picks the column lengths, types and SQL
 * defaults by asking the inherited Database which provider is in use, and ends with the inherited
 * CheckConfiguration. The SQL Server and PostgreSQL branches set the same columns with the same
 * lengths and defaults, differing only in date types and the current-time function.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
namespace DorreDor.DorreDor.Dbl
{
    //---------------------------------------------------------------------------
    public class DorreDorHostsConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity> where TEntity : DorreDorHostsObj
    {
        //---------------------------------------------------------------------------
        public DorreDorHostsConfiguration(DbType dbType, string subscription)
            : base(dbType, subscription)
        { }

		//---------------------------------------------------------------------------
		public override void Configure(EntityTypeBuilder<TEntity> entity)
        {
			// One row is identified by configuration, host name, MAC address and enable date
			// together, so the same host and MAC can hold several rows that differ only by
			// EnableDate. The key is declared non-clustered.
			entity.HasKey(e => new { e.ConfigurationGUID, e.HostName, e.MACAddress, e.EnableDate }).HasName("PK_DorreDorHosts").IsClustered(false);

            // Only SQL Server and Npgsql get column settings; under any other provider only the
            // key above is configured before CheckConfiguration runs.
            if (Database.IsSqlServer())
			{
				// The three text key columns are required and default to an empty string; the
				// other text columns set no IsRequired call here.
				entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).IsRequired(true).HasDefaultValueSql("('')");
				entity.Property(e => e.HostName).HasMaxLength(50).IsRequired(true).HasDefaultValueSql("('')");
				entity.Property(e => e.MACAddress).HasMaxLength(50).IsRequired(true).HasDefaultValueSql("('')");
				entity.Property(e => e.M4GOHost).HasMaxLength(50).HasDefaultValueSql("('')");
				entity.Property(e => e.M4GOInstance).HasMaxLength(50).HasDefaultValueSql("('')");
				entity.Property(e => e.IPAddress).HasMaxLength(50).HasDefaultValueSql("('')");
				entity.Property(e => e.DNSSuffix).HasMaxLength(100).HasDefaultValueSql("('')");
				// Every date column except the audit ones shares one fixed literal default, in the
				// SQL Server datetime type.
				entity.Property(e => e.EnableDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.PingDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.DisableDate).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.HostGUID).HasMaxLength(40).HasDefaultValueSql("('')");
				entity.Property(e => e.ClientToken).HasMaxLength(10).HasDefaultValueSql("('')");
				entity.Property(e => e.EscapeTo).HasColumnType("datetime").HasDefaultValueSql("('1799-12-31T00:00:00')");

                // The audit columns are required: timestamps default to the server's UTC time and
                // the user ids default to 0.
                entity.Property(e => e.TbCreated).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired(true);
                entity.Property(e => e.TbModified).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").IsRequired(true);
                entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired(true);
                entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired(true);
            }
            else if (Database.IsNpgsql())
            {
				entity.Property(e => e.ConfigurationGUID).HasMaxLength(40).IsRequired(true).HasDefaultValueSql("('')");
				entity.Property(e => e.HostName).HasMaxLength(50).IsRequired(true).HasDefaultValueSql("('')");
				entity.Property(e => e.MACAddress).HasMaxLength(50).IsRequired(true).HasDefaultValueSql("('')");
				entity.Property(e => e.M4GOHost).HasMaxLength(50).HasDefaultValueSql("('')");
				entity.Property(e => e.M4GOInstance).HasMaxLength(50).HasDefaultValueSql("('')");
				entity.Property(e => e.IPAddress).HasMaxLength(50).HasDefaultValueSql("('')");
				entity.Property(e => e.DNSSuffix).HasMaxLength(100).HasDefaultValueSql("('')");
				// PostgreSQL's timestamp without time zone replaces datetime; lengths and defaults
				// must stay aligned with the SQL Server branch above.
				entity.Property(e => e.EnableDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.PingDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.DisableDate).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");
				entity.Property(e => e.HostGUID).HasMaxLength(40).HasDefaultValueSql("('')");
				entity.Property(e => e.ClientToken).HasMaxLength(10).HasDefaultValueSql("('')");
				entity.Property(e => e.EscapeTo).HasColumnType("timestamp without time zone").HasDefaultValueSql("('1799-12-31T00:00:00')");

                // TIMESTAMP in PostgreSQL means timestamp without time zone, and CURRENT_TIMESTAMP
                // fills the value on insert.
                entity.Property(e => e.TbCreated).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired(true);
                entity.Property(e => e.TbModified).HasColumnType("TIMESTAMP").HasDefaultValueSql("CURRENT_TIMESTAMP").IsRequired(true);
                entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired(true);
                entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired(true);
            }
			// Runs after either branch, or with none, so it sees the finished configuration for
			// every provider.
			CheckConfiguration(entity);
        }
    }
}
