/*
 * Declares the entity stored in the DorreDorDeskModules table, with its data and keys inherited
 * from DorreDorDeskModulesObj. The attribute ties it to DorreDorDeskModulesConfiguration, which
 * passes the database type and subscription to its generic base.
 */
using Microarea.Tbf.Model.Database;
using System.ComponentModel.DataAnnotations.Schema;
using Microarea.Generic.DataObj;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;


namespace DorreDor.DorreDor.Dbl
{
	[Table("DorreDorDeskModules"), TbEntityTypeConfiguration(typeof(DorreDorDeskModulesConfiguration))]
	public class DorreDorDeskModules : DorreDorDeskModulesObj
	{ 
	} 

	public sealed class DorreDorDeskModulesConfiguration : DorreDorDeskModulesConfiguration<DorreDorDeskModules>
	{
		public DorreDorDeskModulesConfiguration(DbType dbType, string subscription)
		: base(dbType, subscription)
		{
		}

		public override void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<DorreDorDeskModules> entity)
		{
            // Adds no mapping of its own, so the base configuration alone shapes the entity.
            base.Configure(entity);
        }
    }
}
