// Stands in for the outside ORM framework's entity bases (BaseEntity with the Tb* audit columns,
// MasterEntity with TbGuid) and the attributes that bind an entity to its key and configuration.
using System;
using System.Reflection;

namespace Microarea.Tbf.Model.Database
{
	//=========================================================================
	public class BaseEntity
	{
		public DateTime TbCreated { get; set; }
		public DateTime TbModified { get; set; }
		public int TbCreatedId { get; set; }
		public int TbModifiedId { get; set; }

		// Copy of every read/write property into a new T (arrays copied too), e.g. to insert it again
		//---------------------------------------------------------------------
		public T Clone<T>() where T : BaseEntity, new()
		{
			T copy = new T();
			foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
				{
					object value = p.GetValue(this);
					p.SetValue(copy, value is Array a ? a.Clone() : value);
				}
			return copy;
		}
	}

	//=========================================================================
	public class MasterEntity : BaseEntity
	{
		public Guid TbGuid { get; set; }
	}

	//=========================================================================
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class TbPrimaryKeyAttribute : Attribute
	{
		public TbPrimaryKeyAttribute(int position) { Position = position; }
		public int Position { get; }
	}

	//=========================================================================
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TbEntityTypeConfigurationAttribute : Attribute
	{
		public TbEntityTypeConfigurationAttribute(Type configurationType) { ConfigurationType = configurationType; }
		public Type ConfigurationType { get; }
	}

	// named by `using static` lines only
	//=========================================================================
	public static class Entity
	{
		public static class DmsTable { }
	}
}
