// RulesProcessor imports AlbeBex.EngineProcessor.Code.HelperObjects and PrintLogManager imports
// AlbeBex.Runtime.Code.Logging, but neither uses a type from them. They are declared here, empty,
// so that the imports resolve.
namespace AlbeBex.EngineProcessor.Code.HelperObjects
{
}

namespace AlbeBex.Runtime.Code.Logging
{
}
