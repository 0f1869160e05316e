using System.Collections.Generic;
using System.Linq;

namespace AlbeBex.EngineProcessor.Code.Meta
{
    /// <summary>
    /// Base of every token: the value setters record conversion problems in Errorlist instead of
    /// throwing, and Validate adds the token's own checks to the same list.
    /// </summary>
    public abstract class MetaDataBase : IMetaData
    {
        protected List<string> errors = new List<string>();

        public abstract string PostScriptToken { get; }

        public abstract object Value { get; set; }

        public abstract MetaGroup MetaDataGroup { get; }

        public abstract string GetAsFormattedString();

        public List<string> Errorlist
        {
            get { return this.errors; }
            set { this.errors = value ?? new List<string>(); }
        }

        public bool HasErrors
        {
            get { return this.errors.Any(); }
        }

        /// <summary>
        /// Where the value came from: "PostScript" for the job, "Rules" for a default rule.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// The base check adds nothing; it returns the errors recorded so far.
        /// </summary>
        public virtual List<string> Validate()
        {
            return this.errors;
        }
    }
}
