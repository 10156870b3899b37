/*
 * Maps any entity derived from EB_RequestsObj for Entity Framework Core: it declares a
 * non-clustered primary key on RequestGUID, then sets column types, defaults and required flags in
 * one branch for SQL Server and one for PostgreSQL (Npgsql), and finally passes the builder to the
 * inherited CheckConfiguration. Both branches configure the same eleven properties and differ only
 * in SQL types and default expressions.
 */
using Microsoft.EntityFrameworkCore;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.EB_Activations.Dbl
{
	//============================================================================
	public class EB_RequestsConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity>
		where TEntity : EB_RequestsObj
	{
		//---------------------------------------------------------------------
		public EB_RequestsConfiguration(DbType dbType, string subscription)
			: base(dbType, subscription)
		{ }

		//---------------------------------------------------------------------
		public override void Configure(EntityTypeBuilder<TEntity> entity)
		{
			// The key is set before any provider check, so it is configured whichever provider the
			// inherited Database reports.
			_ = entity
				? .HasKey(e => e.RequestGUID)
				? .HasName("PK_EB_Requests").IsClustered(false);

			// These are two separate ifs, not if/else; when neither provider matches, only the key
			// above is configured.
			if (Database.IsSqlServer())
			{
				// An insert that leaves RequestGUID out gets the empty-string default, and
				// IsRequired makes the column NOT NULL.
				_ = entity
					? .Property(e => e.RequestGUID)
					? .HasDefaultValueSql("('')")
					? .HasMaxLength(40)
					? .IsRequired();

				_ = entity
					? .Property(e => e.RequestDate)
					? .HasDefaultValueSql("('1799-12-31T00:00:00')")
					? .HasColumnType("datetime");

				// The converter writes false as '0' and true as '1' into the one-character column,
				// so Activation = true is stored as '1' and read back as true.
				_ = entity
					? .Property(e => e.Activation)
					? .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'))
					? .HasColumnType("nchar(1)");

				_ = entity
					? .Property(e => e.Confirmation)
					? .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'))
					? .HasColumnType("nchar(1)");

				_ = entity
					? .Property(e => e.RequestXML)
					? .HasDefaultValueSql("('')")
					? .HasColumnType("ntext");

				// getutcdate() fills TbCreated with the server's UTC time when an insert gives no
				// value.
				_ = entity
					? .Property(e => e.TbCreated)
					? .HasDefaultValueSql("getutcdate()")
					? .HasColumnType("datetime")
					? .IsRequired();

				_ = entity
					? .Property(e => e.TbModified)
					? .HasDefaultValueSql("getutcdate()")
					? .HasColumnType("datetime")
					? .IsRequired();

				_ = entity
					? .Property(e => e.TbCreatedId)
					? .HasDefaultValueSql("0")
					? .IsRequired();

				_ = entity
					? .Property(e => e.TbModifiedId)
					? .HasDefaultValueSql("0")
					? .IsRequired();

				_ = entity
					? .Property(e => e.TbGuid)
					? .HasDefaultValueSql("NEWID()")
					? .IsRequired();
			}

			// Mirrors the SQL Server branch with PostgreSQL types: timestamp without time zone
			// instead of datetime, char(1) instead of nchar(1), Text instead of ntext.
			if (Database.IsNpgsql())
			{
				_ = entity
					? .Property(e => e.RequestGUID)
					? .HasDefaultValueSql("('')")
					? .HasMaxLength(40)
					? .IsRequired();

				_ = entity
					? .Property(e => e.RequestDate)
					? .HasDefaultValueSql("('1799-12-31T00:00:00')")
					? .HasColumnType("timestamp without time zone");

				_ = entity
					? .Property(e => e.Activation)
					? .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'))
					? .HasColumnType("char(1)");

				_ = entity
					? .Property(e => e.Confirmation)
					? .HasConversion(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.BoolToTwoValuesConverter<char>('0', '1'))
					? .HasColumnType("char(1)");

				_ = entity
					? .Property(e => e.RequestXML)
					? .HasDefaultValueSql("('')")
					? .HasColumnType("Text");

				// Here the default is CURRENT_TIMESTAMP rather than an explicit UTC function as in
				// the SQL Server branch.
				_ = entity
					? .Property(e => e.TbCreated)
					? .HasDefaultValueSql("CURRENT_TIMESTAMP")
					? .HasColumnType("TIMESTAMP")
					? .IsRequired();

				_ = entity
					? .Property(e => e.TbModified)
					? .HasDefaultValueSql("CURRENT_TIMESTAMP")
					? .HasColumnType("TIMESTAMP")
					? .IsRequired();

				_ = entity
					? .Property(e => e.TbCreatedId)
					? .HasDefaultValueSql("0")
					? .IsRequired();

				_ = entity
					? .Property(e => e.TbModifiedId)
					? .HasDefaultValueSql("0")
					? .IsRequired();

				// uuid_generate_v1() comes from the uuid-ossp extension, which must be installed
				// in the database for this default to work.
				_ = entity
					? .Property(e => e.TbGuid)
					? .HasDefaultValueSql("uuid_generate_v1()")
					? .IsRequired();
			}
			// Runs after both provider branches, so it sees the finished configuration.
			CheckConfiguration(entity);
		}
	}
}
