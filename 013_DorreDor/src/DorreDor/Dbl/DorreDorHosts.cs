/*
 * Maps the host entity to the DorreDorHosts table and ties it, through the
 * TbEntityTypeConfiguration attribute, to a configuration class that the framework builds with a
 * database type and a subscription.
 */
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

// Attenzione
// Le seguenti regole di annotazione dell'entità devono essere preservate durante la generazione
// di questo codice 

namespace DorreDor.DorreDor.Dbl
{
    [Table("DorreDorHosts")]
    [TbEntityTypeConfiguration(typeof(DorreDorHostsConfiguration))]
    public class DorreDorHosts : DorreDorHostsObj
    {
        public DorreDorHosts() { }
    }
    public sealed class DorreDorHostsConfiguration : DorreDorHostsConfiguration<DorreDorHosts>
    {
        public DorreDorHostsConfiguration(Microarea.Tbf.Model.Database.DbType dbType, string subscription) : base(dbType, subscription) { }

        /// <summary>
        /// Adds no mapping rules of its own, so the entity is configured only by the base call; add
        /// any entity-specific rules after that call.
        /// </summary>
        public override void Configure(EntityTypeBuilder<DorreDorHosts> entity)
        {
            base.Configure(entity);
        }
    }
}
