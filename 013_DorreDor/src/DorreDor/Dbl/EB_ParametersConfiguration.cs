/*
 * Ties the shared parameter mapping to the concrete EB_Parameters entity. The database type and
 * subscription pass straight to the generic base, which holds all key and column rules.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace DorreDor.DorreDor.Dbl
{
	//============================================================================
	public sealed class EB_ParametersConfiguration : EB_ParametersConfiguration<EB_Parameters>
	{
		//---------------------------------------------------------------------------
		//---
		public EB_ParametersConfiguration(DbType dbType, string subscription):base(dbType, subscription)
		{
		}
		//---------------------------------------------------------------------------
		//---
		override public void Configure(EntityTypeBuilder<EB_Parameters> entity)
		{
			// All key and column setup comes from the generic configuration. Rules for
			// EB_Parameters alone would go after this call.
			base.Configure(entity);
		}
	}
}
