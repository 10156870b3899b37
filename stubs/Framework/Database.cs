// Stands in for the outside ORM framework's data layer: the database types, the base of the entity
// configurations, the base context that applies them, and the factory of context options.
// EF Core does the work.
using System;
using System.Linq;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.Logging;
using Microarea.Tbf.Model.Interfaces;
using Microarea.Tbf.Model.Interfaces.Database;

namespace Microarea.Tbf.Model.Database
{
	//=========================================================================
	public enum DbType { SqlServer, Npgsql, Sqlite }

	//=========================================================================
	public enum DbDataContextProduct { Framework, ERP }

	//=========================================================================
	public static class DbTypeExtensions
	{
		public static bool IsSqlServer(this DbType dbType) { return dbType == DbType.SqlServer; }
		public static bool IsNpgsql(this DbType dbType) { return dbType == DbType.Npgsql; }
	}

	//=========================================================================
	public abstract class AbstractEntityTypeConfiguration<TEntity> : IEntityTypeConfiguration<TEntity> where TEntity : class
	{
		protected AbstractEntityTypeConfiguration(DbType dbType, string subscription)
		{
			Database = dbType;
			Subscription = subscription;
		}

		public DbType Database { get; }
		public string Subscription { get; }

		public abstract void Configure(EntityTypeBuilder<TEntity> entity);

		// The configured primary key must be the [TbPrimaryKey] properties of the entity, in their order
		//---------------------------------------------------------------------
		protected void CheckConfiguration(EntityTypeBuilder<TEntity> entity)
		{
			string[] expected = typeof(TEntity).GetProperties()
				.Select(p => new { p.Name, Key = p.GetCustomAttribute<TbPrimaryKeyAttribute>() })
				.Where(p => p.Key != null).OrderBy(p => p.Key.Position).Select(p => p.Name).ToArray();
			string[] actual = entity.Metadata.FindPrimaryKey()?.Properties.Select(p => p.Name).ToArray() ?? new string[0];
			if (!expected.SequenceEqual(actual))
				throw new InvalidOperationException($"{typeof(TEntity).Name}: primary key ({string.Join(", ", actual)}) differs from TbPrimaryKey ({string.Join(", ", expected)})");
		}
	}

	//=========================================================================
	public class TbDbContext : DbContext
	{
		private readonly string subscription;

		public TbDbContext(DbContextOptions options, string subscription, DbDataContextProduct product, ICheckAddOn checkAddOn = null, ITbCallerContext tbCallerContext = null)
			: base(options)
		{
			this.subscription = subscription;
		}

		// Each DbSet entity is mapped by the class named in its [TbEntityTypeConfiguration]
		//---------------------------------------------------------------------
		protected override void OnModelCreating(ModelBuilder modelBuilder)
		{
			DbType dbType = Database.IsSqlServer() ? DbType.SqlServer
				: Database.ProviderName == "Npgsql.EntityFrameworkCore.PostgreSQL" ? DbType.Npgsql : DbType.Sqlite;
			MethodInfo apply = typeof(TbDbContext).GetMethod(nameof(ApplyConfiguration), BindingFlags.NonPublic | BindingFlags.Static);
			foreach (PropertyInfo set in GetType().GetProperties())
			{
				if (!set.PropertyType.IsGenericType || set.PropertyType.GetGenericTypeDefinition() != typeof(DbSet<>))
					continue;
				Type entityType = set.PropertyType.GetGenericArguments()[0];
				TbEntityTypeConfigurationAttribute attribute = entityType.GetCustomAttribute<TbEntityTypeConfigurationAttribute>();
				if (attribute == null)
					continue;
				object configuration = Activator.CreateInstance(attribute.ConfigurationType, dbType, subscription);
				try
				{
					apply.MakeGenericMethod(entityType).Invoke(null, new[] { modelBuilder, configuration });
				}
				catch (TargetInvocationException e)
				{
					throw e.InnerException;
				}
			}
		}

		//---------------------------------------------------------------------
		private static void ApplyConfiguration<TEntity>(ModelBuilder modelBuilder, object configuration) where TEntity : class
		{
			modelBuilder.ApplyConfiguration((IEntityTypeConfiguration<TEntity>)configuration);
		}

		//---------------------------------------------------------------------
		public int SaveChanges(IDbDataContext dataContext)
		{
			return SaveChanges();
		}
	}

	//=========================================================================
	public static class TbDbContextFactory
	{
		public static DbContextOptions CreateDbContextOptions(DbType type, string connectionString, ILoggerFactory logFactory = null)
		{
			DbContextOptionsBuilder builder = new DbContextOptionsBuilder();
			switch (type)
			{
				case DbType.SqlServer: builder.UseSqlServer(connectionString); break;
				case DbType.Sqlite: builder.UseSqlite(connectionString); break;
				default: throw new NotSupportedException($"Database type {type} is not supported");
			}
			if (logFactory != null)
				builder.UseLoggerFactory(logFactory);
			return builder.Options;
		}
	}
}
