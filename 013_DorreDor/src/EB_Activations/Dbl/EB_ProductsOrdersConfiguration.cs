/*
 * Supplies the Entity Framework configuration for EB_ProductsOrders by closing the generic base
 * configuration over that entity type.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.EB_Activations.Dbl
{
	//------------------------------------------------------------------------------
	public sealed class EB_ProductsOrdersConfiguration : EB_ProductsOrdersConfiguration<EB_ProductsOrders>
	{
		
		public EB_ProductsOrdersConfiguration(Microarea.Tbf.Model.Database.DbType dbType, string subscription) : base(dbType, subscription)
		{

		}

		//-------------------------------------------------------------------------------
		public override void Configure(EntityTypeBuilder<EB_ProductsOrders> entity)
		{
			// All mapping setup comes from the generic base configuration.
			base.Configure(entity);
		}
	}
}
