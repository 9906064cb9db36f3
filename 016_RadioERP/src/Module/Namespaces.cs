// CondactorListMode.cs imports these namespaces; none of their types is used.
namespace Microsoft.Module.Drawing
{
}

namespace Microsoft.Module.Helper
{
}
