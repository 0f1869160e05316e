using System;
using System.Linq;

namespace AlbeBex.EngineProcessor.Code.Helper
{
    /// <summary>
    /// Class to create a more error tolerant mail address. Faxnumbers are turned to [typewriterNumber]@[faxGateway]
    /// </summary>
    public sealed class ErrorTolerantMailAddress
    {
        bool isFax;
        bool isProcessed;
        string address = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorTolerantMailAddress"/> class.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="displayName">The display name.</param>
        public ErrorTolerantMailAddress(string address, string displayName)
        {
            this.address    = address;
            this.DisplayName = displayName;

            this.CheckForFax();
        }


        private void CheckForFax()
        {
            // check if the address is a fax
            this.isFax = TokenBag.IsFaxNumber(address);

            // check if the address is a fax and replace it with "[typewriterNumber]@bcfax"
            if (this.isFax)
            {
                // remove some things from the fax number
                string normalisedFaxNumber = new InternalSettings().FaxReplacements.Replace(this.address);

                // create a valid email address 
                this.address = string.Format("{0}@{1}", normalisedFaxNumber , Code.CoreProcessing.Processor.TokenBag.ProcessorSettings.FaxGatewaySuffix);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is processed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is processed]; otherwise, <c>false</c>.
        /// </value>
        public bool IsProcessed
        {
            get { return this.isProcessed; }
            set { this.isProcessed = value; }
        }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        public string Address
        {
            get { return this.address; }
            set { this.address = value; this.CheckForFax(); }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a typewriter number.
        /// </summary>        
        public bool IsFax
        {
            get { return this.isFax; }
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Gives the form "address <name>", the reverse of the usual mail display order; with
            // no name the result is "address <>".
            return string.Format("{0} <{1}>", this.address ?? string.Empty, this.DisplayName ?? string.Empty).Trim();
        }
    }
}
