/*
 * Supplies the mapping configuration for TB_CustomTBFS by closing the generic base over that
 * entity and passing database type and subscription straight through.
 */
using System.CodeDom.Compiler;
using Microsoft.EntityFrameworkCore;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DorreDor.Framework.TbOleDb.Dbl
{
	public sealed class TB_CustomTBFSConfiguration : TB_CustomTBFSConfiguration<TB_CustomTBFS>
	{
		public TB_CustomTBFSConfiguration(DbType dbType, string subscription) : base (dbType,  subscription)
		{
		}
		
		public override void Configure(EntityTypeBuilder<TB_CustomTBFS> entity)
		{
			// All mapping comes from the generic base; nothing is added here.
			base.Configure(entity);
		}
	}
	
}
