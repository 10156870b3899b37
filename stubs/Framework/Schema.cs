// Stands in for the outside ORM framework's schema catalogue: modules, their tables and columns,
// as the schema classes of a context describe them.
using System.Collections.Generic;
using Microarea.Tbf.Model.Interfaces.Database;

namespace Microarea.Tbf.Model.Interfaces.Database
{
	public interface ITbColumnSchema { string Name { get; } string DbType { get; } string NetType { get; } }
	public interface ITbTableSchema { string Name { get; } string Release { get; } string Id { get; } IEnumerable<ITbColumnSchema> Columns { get; } }
	public interface ITbModuleSchema { string Application { get; } string Module { get; } string Release { get; } string Id { get; } IEnumerable<ITbTableSchema> Tables { get; } }
	public interface ITbSchema { ITbModuleSchema TbModuleSchema { get; } }
	public interface ITbSchemas { IEnumerable<ITbSchema> Schemas { get; } }
}

namespace Microarea.Tbf.Model.DataManager
{
	//=========================================================================
	public class TbColumnSchema : ITbColumnSchema
	{
		public TbColumnSchema(string name, string dbType, string netType) { Name = name; DbType = dbType; NetType = netType; }
		public string Name { get; }
		public string DbType { get; }
		public string NetType { get; }
	}

	//=========================================================================
	public class TbTableSchema : ITbTableSchema
	{
		public TbTableSchema(string name, string release, string id, ITbColumnSchema[] columns) { Name = name; Release = release; Id = id; Columns = columns; }
		public string Name { get; }
		public string Release { get; }
		public string Id { get; }
		public IEnumerable<ITbColumnSchema> Columns { get; }
	}

	//=========================================================================
	public class TbModuleSchema : ITbModuleSchema
	{
		public TbModuleSchema(string application, string module, string release, string id, ITbTableSchema[] tables) { Application = application; Module = module; Release = release; Id = id; Tables = tables; }
		public string Application { get; }
		public string Module { get; }
		public string Release { get; }
		public string Id { get; }
		public IEnumerable<ITbTableSchema> Tables { get; }
	}

	//=========================================================================
	public abstract class BaseTbSchema : ITbSchema
	{
		public abstract ITbModuleSchema TbModuleSchema { get; }
	}

	//=========================================================================
	public abstract class BaseTbSchemas : ITbSchemas
	{
		public abstract IEnumerable<ITbSchema> Schemas { get; }
	}
}
