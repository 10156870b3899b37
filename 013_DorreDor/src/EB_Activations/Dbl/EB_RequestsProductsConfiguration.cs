/*
 * Binds the generic products configuration to the concrete EB_RequestsProducts type. The class
 * passes the database type and subscription straight to the base and adds no mapping rules of its
 * own.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using Microarea.Generic.DataRes;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Diagnostics;

namespace DorreDor.EB_Activations.Dbl
{
	//================================================================================
	public sealed class EB_RequestsProductsConfiguration : EB_RequestsProductsConfiguration<EB_RequestsProducts>
	{
		//---------------------------------------------------------------------
		public EB_RequestsProductsConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
		{ 
		}

		//---------------------------------------------------------------------
		public override void Configure(EntityTypeBuilder<EB_RequestsProducts> entity)
		{
			// All mapping comes from the generic base. Rules for this one entity would go after
			// this call, because later builder calls override earlier ones.
			base.Configure(entity);
		}
	}
}
