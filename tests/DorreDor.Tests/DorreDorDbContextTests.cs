/*
 * Runs each test against one in-memory SQLite connection that the test class opens in its
 * constructor and disposes in Dispose, and every context from NewContext is built over that same
 * open connection. Because the database exists only while the connection stays open, the schema
 * and rows one context creates are visible to the next context and are gone after Dispose. The
 * tests check three things: that EnsureCreated makes exactly one table per DbSet property, that
 * the schema catalogue names the same tables as the EF model, and that rows saved through one
 * context read back through a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorreDor.DorreDor.Dbl;
using DorreDor.Schema;
using DorreDor.Schema.Dbl;
using Microarea.Tbf.Model.Database;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace DorreDor.Tests
{
	// The configuration database model (013) on SQLite, as the engine host builds it.
	public class DorreDorDbContextTests : IDisposable
	{
		/// <summary>
		/// An in-memory SQLite database lives only as long as its connection, so the contexts reuse
		/// this connection object; a new connection built from the same string would see an empty
		/// database.
		/// </summary>
		private readonly SqliteConnection connection = new SqliteConnection("Data Source=:memory:");

		public DorreDorDbContextTests()
		{
			connection.Open();
		}

		public void Dispose()
		{
			connection.Dispose();
		}

		private DorreDorDbContext NewContext()
		{
			// Handing EF the open connection, rather than a connection string, leaves its lifetime
			// to this class, so disposing a context does not drop the data.
			return new DorreDorDbContext(new DbContextOptionsBuilder().UseSqlite(connection).Options, "TEST", DbDataContextProduct.Framework);
		}

		private List<string> DatabaseTables()
		{
			using SqliteCommand cmd = connection.CreateCommand();
			// Leaves out SQLite's own internal tables, so only the tables the model created are
			// compared.
			cmd.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'";
			List<string> tables = new List<string>();
			using SqliteDataReader reader = cmd.ExecuteReader();
			while (reader.Read())
				tables.Add(reader.GetString(0));
			return tables;
		}

		[Fact]
		public void EnsureCreated_CreatesEveryTableOfTheContext()
		{
			using DorreDorDbContext ctx = NewContext();

			// EnsureCreated returns true only when it actually created the schema, so this also
			// shows the database started empty.
			Assert.True(ctx.Database.EnsureCreated());

			// Finds every DbSet<> property by reflection and sorts the names, so they can be
			// matched against the table names read from sqlite_master.
			string[] sets = typeof(DorreDorDbContext).GetProperties()
				.Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
				.Select(p => p.Name).OrderBy(n => n).ToArray();
			Assert.Equal(21, sets.Length);
			// The sorted arrays are equal only if each DbSet has a table named exactly as its
			// property and no other tables exist.
			Assert.Equal(sets, DatabaseTables().OrderBy(n => n).ToArray());
		}

		[Fact]
		public void SchemaCatalogue_ListsTheTablesOfTheModel()
		{
			using DorreDorDbContext ctx = NewContext();

			// Gathers the tables of every module schema in the catalogue; a table present in the
			// catalogue but not in the model, or the reverse, makes the arrays differ.
			string[] catalogue = new DorreDorSchema().Schemas
				.SelectMany(s => s.TbModuleSchema.Tables).Select(t => t.Name).OrderBy(n => n).ToArray();
			string[] model = ctx.Model.GetEntityTypes().Select(e => e.GetTableName()).OrderBy(n => n).ToArray();

			Assert.Equal(model, catalogue);
			// Assert.Equal compares sequences element by element, so the modules must also appear
			// in this order.
			Assert.Equal(new[] { "EB_Activations", "DorreDor", "TbOleDb" }, new DorreDorSchema().Schemas.Select(s => s.TbModuleSchema.Module));
		}

		[Fact]
		public void Configuration_WithCompaniesHostsUsersModulesAndFragments_SavesAndReadsBack()
		{
			DateTime enabled = new DateTime(2024, 3, 1);
			// The first context only writes and is disposed before the second opens, so the reads
			// below come from the database and not from the first context's change tracker.
			using (DorreDorDbContext ctx = NewContext())
			{
				ctx.Database.EnsureCreated();
				ctx.DorreDor.Add(new DorreDor.Dbl.DorreDor { ConfigurationGUID = "CFG-1", WebSubscription = "SUB1", WebCustomer = "C001", MaxHosts = 3, MaxCompanies = 2, NFS = true, HostValidityMaxH = 720 });
				ctx.DorreDorCompanies.Add(new DorreDorCompanies { ConfigurationGUID = "CFG-1", DBServer = "SRV", Name = "Company A", EnableDate = enabled, DBName = "DB_A", CompanyName = "Company A S.p.A." });
				ctx.DorreDorHosts.Add(new DorreDorHosts { ConfigurationGUID = "CFG-1", HostName = "HOST1", MACAddress = "00-11-22-33-44-55", EnableDate = enabled, IPAddress = "127.0.0.1", PingDate = null });
				ctx.DorreDorUsers.Add(new DorreDorUsers { ConfigurationGUID = "CFG-1", Product = "ERP", Login = "mario", IsAllow = true, IsDeny = false });
				ctx.DorreDorDeskModules.Add(new DorreDorDeskModules { ConfigurationGUID = "CFG-1", DeskModule = "SALES", EnableDate = enabled, MaxUsers = 5, DefaultAllow = true });
				ctx.DorreDorWebFragments.Add(new DorreDorWebFragments { ConfigurationGUID = "CFG-1", WebFragment = "ORDERS", EnableDate = enabled, MaxUsers = 10, DefaultDeny = true });
				// Six entities were added, one per set, so SaveChanges must report six rows
				// written.
				Assert.Equal(6, ctx.SaveChanges());
			}

			using (DorreDorDbContext ctx = NewContext())
			{
				// Single throws when no row or more than one row matches, so each lookup also
				// checks that nothing was stored twice.
				DorreDor.Dbl.DorreDor cfg = ctx.DorreDor.Single(c => c.WebSubscription == "SUB1");
				Assert.Equal("CFG-1", cfg.ConfigurationGUID);
				Assert.Equal((short)3, cfg.MaxHosts);
				Assert.Equal(720, cfg.HostValidityMaxH);
				Assert.True(cfg.NFS);
				Assert.Equal("Company A S.p.A.", ctx.DorreDorCompanies.Single(c => c.ConfigurationGUID == "CFG-1").CompanyName);
				DorreDorHosts host = ctx.DorreDorHosts.Single(h => h.ConfigurationGUID == "CFG-1");
				Assert.Equal(("HOST1", "127.0.0.1", enabled), (host.HostName, host.IPAddress, host.EnableDate));
				// a null date is held as the empty date 1799-12-31
				Assert.Equal(new DateTime(1799, 12, 31), host.PingDate);
				DorreDorUsers user = ctx.DorreDorUsers.Single(u => u.Login == "mario");
				Assert.Equal((true, false), (user.IsAllow, user.IsDeny));
				Assert.Equal((short)5, ctx.DorreDorDeskModules.Single(m => m.DeskModule == "SALES").MaxUsers);
				DorreDorWebFragments fragment = ctx.DorreDorWebFragments.Single(f => f.ConfigurationGUID == "CFG-1");
				// The expected MaxUsers is cast to short? so the tuple has the same element types
				// as the values read back.
				Assert.Equal(("ORDERS", (short?)10, true), (fragment.WebFragment, fragment.MaxUsers, fragment.DefaultDeny));
			}
		}
	}
}
