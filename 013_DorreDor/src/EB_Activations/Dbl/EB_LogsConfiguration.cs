/*
 * Closes the generic EB_LogsConfiguration over EB_Logs, giving the TbEntityTypeConfiguration
 * attribute on EB_Logs a non-generic, sealed type to name, built from a database type and
 * subscription.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Logging;

using Microarea.Tbf.Model.AbstractInterfaces;
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Database.Interfaces;

namespace DorreDor.EB_Activations.Dbl;

//================================================================================
public sealed class EB_LogsConfiguration : EB_LogsConfiguration<EB_Logs>
{
	//----------------------------------------------------------------------------
	public EB_LogsConfiguration(DbType dbType, string subscription) : base(dbType, subscription)
	{
	}
	//----------------------------------------------------------------------------
	public override void Configure(EntityTypeBuilder<EB_Logs> entity)
	{
		// Adds nothing of its own, so any mapping change belongs in the generic base.
		base.Configure(entity);
	}
}
