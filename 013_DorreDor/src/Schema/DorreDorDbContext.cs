/*
 * Gives EF Core one DbSet for each table declared by the three module schemas that DorreDorSchema
 * groups: the ten activation tables, the ten configuration tables and TB_CustomTBFS. A single
 * context therefore reaches all of them. The second constructor turns a database type and
 * connection string into options through TbDbContextFactory. It then runs the first constructor,
 * which hands everything on to TbDbContext.
 */
using Microarea.Tbf.Model.Database;
using Microarea.Tbf.Model.Interfaces;
using Microarea.Tbf.Model.Interfaces.Database;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using DorreDor.EB_Activations.Dbl;
using DorreDor.DorreDor.Dbl;
using DorreDor.Framework.TbOleDb.Dbl;

namespace DorreDor.Schema
{
  public class DorreDorDbContext : TbDbContext
  {
    //Activations
    public DbSet<EB_Logs> EB_Logs { get; set; }
    public DbSet<EB_Producers> EB_Producers { get; set; }
    public DbSet<EB_Products> EB_Products { get; set; }
    public DbSet<EB_ProductsModules> EB_ProductsModules { get; set; }
    public DbSet<EB_ProductsOrders> EB_ProductsOrders { get; set; }
    public DbSet<EB_ProductsVersions> EB_ProductsVersions { get; set; }
    public DbSet<EB_Requests> EB_Requests { get; set; }
    public DbSet<EB_RequestsModules> EB_RequestsModules { get; set; }
    public DbSet<EB_RequestsProducts> EB_RequestsProducts { get; set; }
    public DbSet<EB_Serials> EB_Serials { get; set; }
    //Configurations
    public DbSet<DorreDor.Dbl.DorreDor> DorreDor { get; set; }
    public DbSet<DorreDorCompanies> DorreDorCompanies { get; set; }
    public DbSet<DorreDorDeskModules> DorreDorDeskModules { get; set; }
    public DbSet<DorreDorHosts> DorreDorHosts { get; set; }
    public DbSet<DorreDorInformations> DorreDorInformations { get; set; }
    public DbSet<DorreDorUsers> DorreDorUsers { get; set; }
    public DbSet<DorreDorWebFragments> DorreDorWebFragments { get; set; }
    public DbSet<DorreDorSubscriptions> DorreDorSubscriptions { get; set; }
    /// <summary>
    /// Each set name equals a table name from the schemas, one to one, so a table added to a schema
    /// has no set here until a matching property is added.
    /// </summary>
    public DbSet<EB_Parameters> EB_Parameters { get; set; }
    /// <summary>
    /// The configuration tables follow the DorreDor module schema, including the two
    /// parameter tables.
    /// </summary>
    public DbSet<EB_ParametersTexts> EB_ParametersTexts { get; set; }

    // FRAMEWORK
    //TbOleDb
    public DbSet<TB_CustomTBFS> TB_CustomTBFS { get; set; }

    /// <summary>
    /// Here the caller supplies ready options and may pass a caller context. The other constructor
    /// always passes null for that context and forwards its optional logger factory only to option
    /// creation.
    /// </summary>
    public DorreDorDbContext(DbContextOptions options, string subscription, DbDataContextProduct product, ICheckAddOn checkAddOn = null, ITbCallerContext tbCallerContext = null)
    : base(options, subscription, product, checkAddOn, tbCallerContext)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public DorreDorDbContext(DbType type, string connectionString, string subscription, DbDataContextProduct product, ICheckAddOn checkAddOn = null, ILoggerFactory logFactory = null)
    : this(TbDbContextFactory.CreateDbContextOptions(type, connectionString, logFactory), subscription, product, checkAddOn, null)
    {
    }
  }
}
