using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;

namespace AlbeBex.Configurator.BLL.Command.Printer
{
    /// <summary>
    /// Base of the printer commands: the texts the printer dialog shows, the printer it works on
    /// (null when a new one is added) and the printer repository it saves to.
    /// </summary>
    public abstract class PrinterCommand : IPrinterCommand
    {
        protected PrinterCommand(string caption, string message, string comment, IAvailablePrinter printer, IAvailablePrinterRepository printerRepo)
        {
            this.caption = caption;
            this.message = message;
            this.comment = comment;
            this.printer = printer;
            this.printerRepo = printerRepo;
        }

        public string Caption
        {
            get { return caption; }
        }

        public string Message
        {
            get { return message; }
        }

        public string Comment
        {
            get { return comment; }
        }

        /// <summary>
        /// True when the dialog asks for a printer name and comment; a command that needs no
        /// input (a delete) turns it off.
        /// </summary>
        public virtual bool DisplayInputFields
        {
            get { return true; }
        }

        public IAvailablePrinter Printer
        {
            get { return printer; }
        }

        /// <summary>
        /// Runs the command with the entered name and comment; returns string.Empty on success,
        /// otherwise the error message.
        /// </summary>
        public abstract string Execute(string InputString, string CommentString);

        #region Fields

        private readonly string caption;
        private readonly string message;
        private readonly string comment;
        protected IAvailablePrinter printer;
        protected IAvailablePrinterRepository printerRepo;

        #endregion
    }
}
