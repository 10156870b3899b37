// Stands in for the ERP data context that the engine hands to the *MMP plug-ins (016, 019): its
// customers/suppliers table, the columns the plug-ins read. EF Core does the work.
using Microsoft.EntityFrameworkCore;
using Microarea.ERP.CustomersSuppliers.Dbl;

namespace Microarea.ERP.CustomersSuppliers.Dbl
{
	//=========================================================================
	public class MA_CustSupp
	{
		public int CustSuppType { get; set; }
		public string CustSupp { get; set; }
		public string CompanyName { get; set; }
		public string ContactPerson { get; set; }
		public string EMail { get; set; }
		public string Language { get; set; }
	}
}

namespace MagoServices.DAL
{
	//=========================================================================
	public class MagoEntities : DbContext
	{
		public MagoEntities(DbContextOptions options) : base(options) { }

		public DbSet<MA_CustSupp> MA_CustSupp { get; set; }

		//---------------------------------------------------------------------
		protected override void OnModelCreating(ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<MA_CustSupp>().ToTable("MA_CustSupp").HasKey(e => new { e.CustSuppType, e.CustSupp });
		}
	}
}
