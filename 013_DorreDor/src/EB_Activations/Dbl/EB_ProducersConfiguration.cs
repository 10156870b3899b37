using System;

using Microarea.Tbf.Model;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.EB_Activations.Dbl
{
	/// <summary>
	/// The Entity Framework Type Configuration class of the EB_Producers entity.
	/// </summary>
	//------------------------------------------------------------
	public sealed class EB_ProducersConfiguration : EB_ProducersConfiguration<EB_Producers>
	{
		/// <summary>
		/// constructor
		/// </summary>
		//------------------------------------------------------------
		public EB_ProducersConfiguration(DbType dbType, string subscription)
			: base(dbType, subscription)
		{
			// Empty Ctor
		}

		/// <summary>
		/// Configuration method
		/// </summary>
		//------------------------------------------------------------
		public override void Configure(EntityTypeBuilder<EB_Producers> entity)
        {
			// Only the generic base configuration is applied; this sealed class just fixes the
			// entity type to EB_Producers.
			base.Configure(entity);
        }
    }
}
