/*
 * Sealed model configuration for EB_Serials that adds no setup of its own: the constructor
 * forwards dbType and subscription, and Configure only calls the generic base for the same entity
 * type.
 */
using Microarea.Tbf.Model.Database;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.EB_Activations.Dbl
{ 
    //============================================================================
    public sealed class EB_SerialsConfiguration : EB_SerialsConfiguration<EB_Serials>
	{
		public EB_SerialsConfiguration(DbType dbType, string subscription) : base(dbType, subscription) { }

		//---------------------------------------------------------------------------
		public override void Configure(EntityTypeBuilder<EB_Serials> entity)
		{
			base.Configure(entity);
		}
	}
}
