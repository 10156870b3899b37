// Stands in for the outside ORM framework's interfaces that the contexts take (no member is called),
// and for the namespaces that 013's files only name in `using` lines.
namespace Microarea.Tbf.Model.Interfaces
{
	public interface ICheckAddOn { }
	public interface ITbCallerContext { }
}

namespace Microarea.Tbf.Model.Interfaces.Database
{
	public interface IDbDataContext { }
}

namespace Microarea.Tbf.Model { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.Diagnostics { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.Database.Interfaces { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.DataLayer { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.Configuration { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.AbstractInterfaces { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.Translations { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.Json { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.Interface { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.BusinessReflection { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.Attributes { internal static class NamespaceMarker { } }
namespace Microarea.Tbf.Model.Attributes.Patterns { internal static class NamespaceMarker { } }
namespace Microarea.Generic.DataRes { internal static class NamespaceMarker { } }
namespace Microarea.Generic.ObjModel { internal static class NamespaceMarker { } }
namespace Microarea.Generic.TBExceptions { internal static class NamespaceMarker { } }
namespace Microarea.Generic.DataTypes { internal static class NamespaceMarker { } }
namespace Microarea.Generic.Core.DataManager { internal static class NamespaceMarker { } }
namespace DorreDor.Framework.Model.Base.Interfaces { internal static class NamespaceMarker { } }
