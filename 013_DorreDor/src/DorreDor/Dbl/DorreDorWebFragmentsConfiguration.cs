using Microarea.Tbf.Model.Configuration;
using Microarea.Tbf.Model.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations.Schema;

#pragma warning disable 1591
namespace DorreDor.DorreDor.Dbl
{
	/// <summary>
	/// It corresponds to "DorreDorWebFragments" System Table.<br/>
	/// <b>Feature Description</b>: A list of products that will be available to this Configuration's users.<br/>
	/// <br/>
	/// "DorreDorWebFragments" System Table columns doc: <br/>
	/// <br/>
	/// </summary>
	public sealed class DorreDorWebFragmentsConfiguration : Dbl.DorreDorWebFragmentsConfiguration<DorreDorWebFragments>
	{
		public DorreDorWebFragmentsConfiguration(DbType dbType, string subscription) : base(dbType, subscription) { }

		/// <summary>
		/// Adds nothing to the generic mapping; it exists so the concrete entity named in
		/// TbEntityTypeConfiguration has a non-generic configuration type.
		/// </summary>
		public override void Configure(EntityTypeBuilder<DorreDorWebFragments> entity)
		{
			base.Configure(entity);
		}
	}
}
