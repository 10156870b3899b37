using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;


namespace DorreDor.DorreDor.Dbl
{
    /// <summary>
    /// Closes the generic configuration over DorreDor so the attribute on the entity can
    /// name a non-generic type.
    /// </summary>
    public sealed class DorreDorConfiguration : DorreDorConfiguration<DorreDor>
    {
        /// <summary>
        /// Database type and subscription are handed straight to the generic base, which receives
        /// them unchanged.
        /// </summary>
        public DorreDorConfiguration(Microarea.Tbf.Model.Database.DbType dbType, String subscription)
            : base(dbType, subscription)
        {

        }

        /// <summary>
        /// Keep the base call first; any entity-specific mapping added here should come after it so
        /// the shared setup is in place.
        /// </summary>
        public override void Configure(EntityTypeBuilder<DorreDor> entity)
        {

            base.Configure(entity);


        }
    }
}
