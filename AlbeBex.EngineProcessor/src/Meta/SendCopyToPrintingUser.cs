/*
 * Controls, under the bccopyme token, whether the printing user gets a copy of an outgoing mail.
 * Value converts its input to a bool through MetaValueConvertHelper and records failures in
 * Errorlist. Execute then adds the user's address to To when the value is true, or strips it from
 * To, CC and Bcc when it is false. A value with errors blocks both reading Value and changing the
 * mail.
 */
namespace AlbeBex.EngineProcessor.Code.Meta
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Mail;
    using AlbeBex.EngineProcessor.Code.Helper;

    public class SendCopyToPrintingUser : MetaDataBase, IExecutable, IMetaData
    {
        private bool metaValue;
        
        public override string PostScriptToken
        {
            get { return "bccopyme"; }
        }

        public override object Value
        {
            get 
            {
                // Reading after a failed set throws, carrying the first recorded error message.
                if (this.HasErrors)
                {
                    throw new InvalidOperationException("Validation error:" + this.Errorlist.FirstOrDefault());
                }

                return this.metaValue;
            }
            set
            {
                try
                {
                    // Clearing first means Errorlist reflects only the latest assignment.
                    this.Errorlist.Clear();
                    this.metaValue = MetaValueConvertHelper.ObjectToBool(value);
                }
                catch (Exception)
                {
                    Errorlist.Add(string.Format("Error while setting Value. Could not convert '{0}' to bool", value));
                }
            }
        }

        public bool Execute(TokenBag tokenBag, params object[] args)
        {
            // Returns false only when no arguments are given. A first argument that is not a
            // MailMessage, or a value with errors, leaves the mail untouched but still returns
            // true.
            if (args.Any())
            {
                MailMessage message = args[0] as MailMessage;
                // A value with conversion errors leaves the mail as it is.
                if (message != null && !this.HasErrors)
                {
                    RoutingUser user = RoutingUser.GetUserByName(tokenBag.UserName);

                    var containsAddress = this.CheckForAddress(message, user.EMailAddress);
                    // Example: a true value with the address already in CC adds nothing; a false
                    // value with it in To and Bcc removes it from both. Addresses are compared as
                    // exact strings, so a difference in case counts as a different address.
                    if (this.metaValue && !containsAddress)
                    {
                        message.To.Add(new MailAddress(user.EMailAddress));
                    }
                    else if (!this.metaValue)
                    {
                        if (containsAddress)
                        {
                            this.RemoveAddress(message.To, user.EMailAddress);
                            this.RemoveAddress(message.CC, user.EMailAddress);
                            this.RemoveAddress(message.Bcc, user.EMailAddress);
                        }
                    }                    
                }

                return true;
            }

            return false;
        }

        private bool CheckForAddress(MailMessage message, string searchAddress)
        {
            return message.To.Any(address => address.Address == searchAddress) ||
                   message.CC.Any(address => address.Address == searchAddress) ||
                   message.Bcc.Any(address => address.Address == searchAddress);
        }

        private void RemoveAddress(MailAddressCollection addressCollection, string addressToRemove)
        {
            // The matches are copied to a list first, because removing items while the Where query
            // still enumerates the collection would throw.
            var addressesToRemove = addressCollection.Where(address => address.Address == addressToRemove).ToList();
            addressesToRemove.ForEach(address => addressCollection.Remove(address));
        }

        public override string GetAsFormattedString()
        {
            return String.Format("{0}: {1}", PostScriptToken, this.metaValue);
        }

        public override List<string> Validate()
        {
            return this.Errorlist;
        }


        public override MetaGroup MetaDataGroup
        {
            get { return MetaGroup.PdfDelivery; }
        }       
    }
}
