/*
 * Declares a command that runs asynchronously and reports through the Completed event.
 */
using System;

namespace AlbeBex.Configurator.BLL.Command
{
    public interface IBackgroundCommand
    {
        void ExecuteAsync();
        event EventHandler Completed;
    }
}
