/*
 * Concrete mapping for EB_ParametersTexts. It passes the database type and subscription to the
 * generic texts configuration and adds no rules of its own.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace DorreDor.DorreDor.Dbl
{
	public sealed class EB_ParametersTextsConfiguration : EB_ParametersTextsConfiguration<EB_ParametersTexts>
	{
		public EB_ParametersTextsConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
		{
		}

		public override void Configure(EntityTypeBuilder<EB_ParametersTexts> entity)
		{
			base.Configure(entity);
		}
	}
}
