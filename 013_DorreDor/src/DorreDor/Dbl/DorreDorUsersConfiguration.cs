using Microarea.Tbf.Model.Configuration;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace DorreDor.DorreDor.Dbl
{
	/// <summary>
	/// It corresponds to "DorreDorUsersConfiguration" System Table.<br/>
	/// <b>Feature Description</b>: <b>Directly-assigned</b> permissions for a user in a specific Configuration.<br/>
	/// <br/>
	/// "DorreDorUsersConfiguration" System Table columns doc: <br/>
	/// <br/>
	/// </summary>
	public class DorreDorUsersConfiguration<TEntity> : Microarea.Tbf.Model.Database.AbstractEntityTypeConfiguration<TEntity>
		where TEntity : DorreDorUsersObj
	{
		public DorreDorUsersConfiguration(DbType dbType, string subscription) : base(dbType, subscription) { }
		public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<TEntity> entity)
		{
			// The key is the triple of configuration, product and login, so a user holds at most
			// one allow/deny row per product in a configuration; the key is declared
			// non-clustered.
			entity.HasKey(e => new { e.ConfigurationGUID, e.Product, e.Login }).HasName("PK_DorreDorUsers").IsClustered(false);
			// Only one provider branch applies at a time; if the database is neither SQL Server
			// nor PostgreSQL, no column mapping is set here beyond the key.
			if (Database.IsSqlServer())
			{
				entity.Property(e => e.ConfigurationGUID).HasDefaultValueSql("('')").HasMaxLength(40).IsRequired(true);
				entity.Property(e => e.Product).HasDefaultValueSql("('')").HasMaxLength(50).IsRequired(true);
				entity.Property(e => e.Login).HasDefaultValueSql("('')").HasMaxLength(100).IsRequired(true);
				// Flags are stored as a single character, false as '0' and true as '1'; the same
				// converter must be kept in both provider branches so the stored values stay the
				// same.
				entity.Property(e => e.IsAllow).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.IsDeny).HasColumnType("nchar(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));

				// "TbCreated" System Column <<COMPLEX mapping>>
				entity.Property(e => e.TbCreated).HasDefaultValueSql("getutcdate()").HasColumnType("datetime").IsRequired(true);

				// "TbModified" System Column <<COMPLEX mapping>>
				entity.Property(e => e.TbModified).HasDefaultValueSql("getutcdate()").HasColumnType("datetime").IsRequired(true);

				// "TbCreatedID" System Column <<COMPLEX mapping>>
				entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired(true);

				// "TbModifiedID" System Column <<COMPLEX mapping>>
				entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired(true);
			}
			if (Database.IsNpgsql())
			{
				entity.Property(e => e.ConfigurationGUID).HasDefaultValueSql("('')").HasMaxLength(40).IsRequired(true);
				entity.Property(e => e.Product).HasDefaultValueSql("('')").HasMaxLength(50).IsRequired(true);
				entity.Property(e => e.Login).HasDefaultValueSql("('')").HasMaxLength(100).IsRequired(true);
				// PostgreSQL uses char(1) where SQL Server uses nchar(1); the stored characters
				// and the conversion are the same.
				entity.Property(e => e.IsAllow).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));
				entity.Property(e => e.IsDeny).HasColumnType("char(1)").HasConversion(new BoolToTwoValuesConverter<char>('0', '1'));

				// "TbCreated" System Column <<COMPLEX mapping>>
				entity.Property(e => e.TbCreated).HasDefaultValueSql("CURRENT_TIMESTAMP").HasColumnType("TIMESTAMP").IsRequired(true);

				// "TbModified" System Column <<COMPLEX mapping>>
				entity.Property(e => e.TbModified).HasDefaultValueSql("CURRENT_TIMESTAMP").HasColumnType("TIMESTAMP").IsRequired(true);

				// "TbCreatedID" System Column <<COMPLEX mapping>>
				entity.Property(e => e.TbCreatedId).HasDefaultValueSql("0").IsRequired(true);

				// "TbModifiedID" System Column <<COMPLEX mapping>>
				entity.Property(e => e.TbModifiedId).HasDefaultValueSql("0").IsRequired(true);
			}
			// Runs after the provider-specific mapping so the check sees the final column
			// settings.
			CheckConfiguration(entity);
		}
	}
}
