// Placeholder for the ws.winx.platform namespace of the InputEx input plugin: src only has `using ws.winx.platform;`.
namespace ws.winx.platform
{
	/// <summary>Namespace marker (an internal type is enough for a using in another assembly).</summary>
	internal static class NamespaceMarker { }
}
