/*
 * Describes a command bound to an available printer that exposes display texts, an input-field
 * flag and a string-returning Execute.
 */
using AlbeBex.Configurator.DAL.EntityInterfaces;

namespace AlbeBex.Configurator.BLL.Command.Printer
{
    public interface IPrinterCommand
    {
        string Caption { get; }
        string Message { get; }
        string Comment { get; }
        bool DisplayInputFields { get; }
        IAvailablePrinter Printer { get; }
        string Execute(string InputString, string commentString);
    }
}
