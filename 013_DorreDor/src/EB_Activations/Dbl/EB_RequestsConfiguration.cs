//-----------------------------------------------------------------------------
#region Using directives

using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microarea.Tbf.Model.Database;
using Microarea.Generic.DataObj;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

#endregion

//-----------------------------------------------------------------------------
namespace DorreDor.EB_Activations.Dbl
{
	//--------------------------------------------------------------------------
	#region EB_RequestsConfiguration CLASS
	/// <summary>
	/// Non-Generic EB_RequestsConfiguration
	/// </summary>
	public sealed class EB_RequestsConfiguration
		: EB_RequestsConfiguration<EB_Requests>
	{
		/// <summary>
		/// Sealed closure of the generic configuration over EB_Requests, and the type that the
		/// entity's TbEntityTypeConfigurationAttribute names; the database type and subscription go
		/// straight to the base.
		/// </summary>
		public EB_RequestsConfiguration
		(DbType dbType, string subscription)
			: base(dbType, subscription)
		{
		}

		/// <summary>
		/// Configure
		/// </summary>
		public override void Configure(EntityTypeBuilder<EB_Requests> entity)
		{
			// Runs the generic EB_Requests mapping first, so anything added below is applied on
			// top of it.
			base.Configure(entity);
			// Add any incremental configuration here
		}
	}
	#endregion
}
