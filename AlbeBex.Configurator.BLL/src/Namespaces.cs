// DefaultMetadatumViewModel imports AlbeBex.Configurator.BLL.EntityBuilder but uses no type from
// it. It is declared here, empty, so that the import resolves.
namespace AlbeBex.Configurator.BLL.EntityBuilder
{
}
