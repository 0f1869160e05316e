/*
 * Declares the basic command contract: one parameterless Execute without a result.
 */
namespace AlbeBex.Configurator.BLL.Command
{
    public interface ICommand
    {
        void Execute();
    }
}
