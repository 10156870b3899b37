/*
 * Maps the product-order entity to its table through EF Core. Configure first sets a composite,
 * non-clustered primary key on Code and Line for every provider. It then branches on the active
 * provider so that SQL Server and PostgreSQL each get their own column types, lengths and default
 * expressions. A provider matching neither branch gets no property settings here. The database
 * type and subscription are passed to the base class, and CheckConfiguration runs last on the
 * finished builder.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using Microarea.Tbf.Model.Database;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DorreDor.EB_Activations.Dbl
{
	/// <summary> EntityConfiguration per ProductsOrders </summary>
	public class EB_ProductsOrdersConfiguration<TEntity> : AbstractEntityTypeConfiguration<TEntity> where TEntity : EB_ProductsOrdersObj
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public EB_ProductsOrdersConfiguration(DbType dbType, string subscription)
			: base(dbType, subscription)
		{ }
		/// <summary>
		/// configuring EB_ProductsOrders
		/// </summary>
		public override void Configure(EntityTypeBuilder<TEntity> entity)
		{
			// -------------- BASE MODEL SCHEMA -----------------------
			// Primary Key
			entity.HasKey(e => new { e.Code, e.Line }).HasName("PK_EB_ProductsOrders").IsClustered(false);
			
			// The SQL Server block uses datetime columns and getutcdate() for audit stamps. It
			// mirrors the PostgreSQL block column for column, so a change to one column must be
			// made in both.
			if (Database.IsSqlServer())   //specifica SqlServer
			{
				// Properties
				
				entity.Property(e => e.Code)
					.HasDefaultValueSql("('')")
					.IsRequired()
					.HasMaxLength(10);
					
				entity.Property(e => e.Line)
					.HasDefaultValueSql("('0')")
					.ValueGeneratedNever();
					
				entity.Property(e => e.Module)
					.HasDefaultValueSql("('')")
					.HasMaxLength(10);
					
				// The default is a fixed literal date rather than NULL, so an order date that is
				// never set is stored as that literal.
				entity.Property(e => e.OrderDate)
					.HasDefaultValueSql("('1799-12-31T00:00:00')")
					.HasColumnType("datetime");
					
				entity.Property(e => e.Quantity)
					.HasDefaultValueSql("('0')");
					
				entity.Property(e => e.CALs)
					.HasDefaultValueSql("('0')");
					
				entity.Property(e => e.MAEdition)
					.HasDefaultValueSql("('')")
					.HasMaxLength(5);
					
				entity.Property(e => e.MADatabase)
					.HasDefaultValueSql("('')")
					.HasMaxLength(5);
					
				entity.Property(e => e.MAOpSystem)
					.HasDefaultValueSql("('')")
					.HasMaxLength(5);
					
				entity.Property(e => e.MACountry)
					.HasDefaultValueSql("('')")
					.HasMaxLength(5);
					
				entity.Property(e => e.Distributor)
					.HasDefaultValueSql("('')")
					.HasMaxLength(12);
					
				entity.Property(e => e.Reseller)
					.HasDefaultValueSql("('')")
					.HasMaxLength(12);
					
				entity.Property(e => e.Customer)
					.HasDefaultValueSql("('')")
					.HasMaxLength(12);
					
				// When an insert omits the audit timestamps, the server fills them in UTC.
				entity.Property(e => e.TbCreated)
					.HasDefaultValueSql("getutcdate()")
					.IsRequired()
					.HasColumnType("datetime"); ;
					
				entity.Property(e => e.TbModified)
					.HasDefaultValueSql("getutcdate()")
					.IsRequired()
					.HasColumnType("datetime"); ;
					
				// User id columns default to 0 when they are not supplied.
				entity.Property(e => e.TbCreatedId)
					.HasDefaultValueSql("0")
					.IsRequired();
					
				entity.Property(e => e.TbModifiedId)
					.HasDefaultValueSql("0")
					.IsRequired();
			}
			// The two checks are separate if statements. Only one provider is active for a
			// context, so at most one block runs.
			if (Database.IsNpgsql())   //specifica Npgsql
			{
				// Properties
				
				entity.Property(e => e.Code)
					.HasDefaultValueSql("('')")
					.IsRequired()
					.HasMaxLength(10);
					
				// The PostgreSQL block gives the numeric fields explicit integer column types,
				// which the SQL Server block leaves to convention.
				entity.Property(e => e.Line)
					.HasColumnType("integer")
					.HasDefaultValueSql("('0')")
					.ValueGeneratedNever();
					
				entity.Property(e => e.Module)
					.HasDefaultValueSql("('')")
					.HasMaxLength(10);
					
				// timestamp without time zone stores the value with no zone conversion, like SQL
				// Server datetime.
				entity.Property(e => e.OrderDate)
					.HasDefaultValueSql("('1799-12-31T00:00:00')")
					.HasColumnType("timestamp without time zone");
					;
					
				entity.Property(e => e.Quantity)
					.HasColumnType("integer")
					.HasDefaultValueSql("('0')");
					;
					
				entity.Property(e => e.CALs)
					.HasColumnType("integer")
					.HasDefaultValueSql("('0')");
					;
					
				entity.Property(e => e.MAEdition)
					.HasDefaultValueSql("('')")
					.HasMaxLength(5);
					
				entity.Property(e => e.MADatabase)
					.HasDefaultValueSql("('')")
					.HasMaxLength(5);
					
				entity.Property(e => e.MAOpSystem)
					.HasDefaultValueSql("('')")
					.HasMaxLength(5);
					
				entity.Property(e => e.MACountry)
					.HasDefaultValueSql("('')")
					.HasMaxLength(5);
					
				entity.Property(e => e.Distributor)
					.HasDefaultValueSql("('')")
					.HasMaxLength(12);
					
				entity.Property(e => e.Reseller)
					.HasDefaultValueSql("('')")
					.HasMaxLength(12);
					
				entity.Property(e => e.Customer)
					.HasDefaultValueSql("('')")
					.HasMaxLength(12);
					
				// CURRENT_TIMESTAMP yields the transaction start time in the session time zone,
				// whereas the SQL Server block uses UTC.
				entity.Property(e => e.TbCreated)
					.HasDefaultValueSql("CURRENT_TIMESTAMP")
					.IsRequired()
					.HasColumnType("TIMESTAMP");
					
				entity.Property(e => e.TbModified)
					.HasDefaultValueSql("CURRENT_TIMESTAMP")
					.IsRequired()
					.HasColumnType("TIMESTAMP");
					
				entity.Property(e => e.TbCreatedId)
					.HasDefaultValueSql("0")
					.IsRequired();
					
				entity.Property(e => e.TbModifiedId)
					.HasDefaultValueSql("0")
					.IsRequired();;
			}
			
			// This call comes after both provider blocks, so it sees whichever property settings
			// were applied.
			CheckConfiguration(entity);
		}
	}		
}
