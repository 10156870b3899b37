/*
 * Maps the parameter-texts entity for EF Core, for whichever entity type derives from
 * EB_ParametersTextsObj. The composite key is Id, eMailText and Language. Column types and
 * database defaults are then set only for the provider in use, SQL Server or PostgreSQL.
 * CheckConfiguration runs last on the finished builder.
 */
using System.ComponentModel.DataAnnotations.Schema;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Logging;

using Microarea.Tbf.Model.AbstractInterfaces;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Database.Interfaces;

namespace DorreDor.DorreDor.Dbl;

//================================================================================
public class EB_ParametersTextsConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity> where TEntity : EB_ParametersTextsObj
{
	//----------------------------------------------------------------------------
	public EB_ParametersTextsConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
	{
	}
	//----------------------------------------------------------------------------
	public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<TEntity> entity)
	{
		// Primary key
		entity.HasKey(e => new { e.Id, e.eMailText, e.Language }).HasName("PK_EB_ParametersTexts");

		// Only the key above applies to every provider; with neither SQL Server nor PostgreSQL, no
		// column types or defaults are set.
		if (this.Database.IsSqlServer())
		{
			// cmq abbiamo messo dei DefaultValueSql
			entity.Property(e => e.Id)
				.IsRequired()
				.HasDefaultValueSql("('0')");
			// Every key column, eMailText included, gets a SQL default, so an insert that omits it
			// still fills it from the database.
			entity.Property(e => e.eMailText)
				.IsRequired()
				.HasDefaultValueSql("(2108424192)");
			entity.Property(e => e.Language)
				.IsRequired()
				.HasMaxLength(8)
				.HasDefaultValueSql("('')");
			// ntext has no length limit, unlike Language, which is capped at 8 characters.
			entity.Property(e => e.TextValue)
				.HasColumnType("ntext")
				.HasDefaultValueSql("('')");
			// TbCreated and TbModified both default to getutcdate(), so a new row starts with
			// equal UTC timestamps.
			entity.Property(e => e.TbCreated)
				.IsRequired()
				.HasColumnType("datetime")
				.HasDefaultValueSql("(getutcdate())");
			entity.Property(e => e.TbModified)
				.IsRequired()
				.HasColumnType("datetime")
				.HasDefaultValueSql("(getutcdate())");
			entity.Property(e => e.TbCreatedId)
				.IsRequired()
				.HasDefaultValueSql("(0)");
			entity.Property(e => e.TbModifiedId)
				.IsRequired()
				.HasDefaultValueSql("(0)");
		}

		if (this.Database.IsNpgsql())
		{
			// Unlike the SQL Server branch, Id is given an explicit smallint column type here.
			entity.Property(e => e.Id)
				.HasColumnType("smallint")
				.IsRequired()
				.HasDefaultValueSql("('0')");
			entity.Property(e => e.eMailText)
				.IsRequired()
				.HasDefaultValueSql("(2108424192)");
			entity.Property(e => e.Language)
				.IsRequired()
				.HasMaxLength(8)
				.HasDefaultValueSql("('')");
			entity.Property(e => e.TextValue)
				.HasColumnType("Text")
				.HasDefaultValueSql("('')");
			// The PostgreSQL defaults use CURRENT_TIMESTAMP in place of getutcdate().
			entity.Property(e => e.TbCreated)
				.IsRequired()
				.HasColumnType("TIMESTAMP")
				.HasDefaultValueSql("CURRENT_TIMESTAMP");
			entity.Property(e => e.TbModified)
				.IsRequired()
				.HasColumnType("TIMESTAMP")
				.HasDefaultValueSql("CURRENT_TIMESTAMP");
			entity.Property(e => e.TbCreatedId)
				.IsRequired()
				.HasDefaultValueSql("(0)");
			entity.Property(e => e.TbModifiedId)
				.IsRequired()
				.HasDefaultValueSql("(0)");
		}

		// Called after both provider branches, so it sees the final mapping.
		CheckConfiguration(entity);

	}
}
