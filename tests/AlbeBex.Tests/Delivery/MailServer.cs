/*
 * Runs a minimal SMTP listener on a background thread for delivery tests. Each client gets a 220
 * greeting and every command line is answered 250 OK. RCPT addresses are collected, and the text
 * after DATA up to a lone dot is parsed into a MimeMessage and stored with those addresses. The
 * constructor starts listening and then writes the chosen port into the engine database through
 * EngineJob.Execute, so it must be built after the EngineJob and before the engine runs. Tests
 * read the stored mails through Mails or To, and Dispose stops the listener, which ends the
 * serving thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AlbeBex.Tests.Engine;
using MimeKit;

namespace AlbeBex.Tests.Delivery
{
    /// <summary>
    /// A fake SMTP server on a free loopback port that keeps every mail with the recipients of its
    /// envelope, and points the engine's settings 4 and 25000 at itself. (netDumbster, the served
    /// fake server, drops every mail with an attachment on Mono: its parser reads the attachment's
    /// ContentId, which Mono leaves null.)
    /// </summary>
    public sealed class MailServer : IDisposable
    {
        /// <summary>
        /// ISO-8859-1 maps each byte 0–255 to exactly one char and back, so message bytes survive
        /// the trip through StreamReader, StringBuilder and GetBytes unchanged before MimeKit
        /// parses them.
        /// </summary>
        private static readonly Encoding bytes = Encoding.GetEncoding("ISO-8859-1");
        /// <summary>
        /// Port 0 lets the operating system pick a free port; the real port is only known from
        /// LocalEndpoint after Start.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Written by the serving thread and read by the test thread, so every access goes through
        /// lock (_mails).
        /// </summary>
        private readonly List<Mail> _mails = new List<Mail>();

        public MailServer(EngineJob engine)
        {
            // Start must come before the thread accepts and before LocalEndpoint is read for the
            // port below.
            _listener.Start();
            // A background thread does not keep the test process alive if AcceptTcpClient is still
            // blocking at the end.
            new Thread(serve) { IsBackground = true }.Start();
            // Setting 25000 gets the listener's port, replacing the value EngineJob wrote there,
            // so the engine's mail reaches this server.
            engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", ((IPEndPoint)_listener.LocalEndpoint).Port.ToString(), 25000);
            // Setting 5 gets the address that mail sent by the engine is expected to go to in
            // these tests.
            engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "admin@example.com", 5);
        }

        public List<Mail> Mails
        {
            // Returns a snapshot, so tests can enumerate it while the server thread keeps adding
            // mails.
            get { lock (_mails) return _mails.ToList(); }
        }

        /// <summary>The one mail whose envelope holds the address.</summary>
        public Mail To(string address)
        {
            // Single throws when no mail, or more than one mail, lists the address among its
            // envelope recipients.
            return Mails.Single(m => m.Recipients.Contains(address));
        }

        private void serve()
        {
            try
            {
                while (true)
                {
                    // Clients are served one after another on this thread; a second connection
                    // waits until the first one ends.
                    using (var client = _listener.AcceptTcpClient())
                    {
                        var reader = new StreamReader(client.GetStream(), bytes);
                        // AutoFlush sends each reply at once, and SMTP replies must end in CRLF.
                        var writer = new StreamWriter(client.GetStream(), bytes) { AutoFlush = true, NewLine = "\r\n" };
                        writer.WriteLine("220 localhost");
                        var recipients = new List<string>();
                        string line;
                        // The session ends on QUIT or when the client closes the stream (ReadLine
                        // returns null).
                        while ((line = reader.ReadLine()) != null && !line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                        {
                            if (line.StartsWith("RCPT", StringComparison.OrdinalIgnoreCase))
                                recipients.Add(line.Substring(line.IndexOf('<') + 1).TrimEnd('>'));
                            if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                            {
                                writer.WriteLine("354 go ahead");
                                var data = new StringBuilder();
                                // Message text runs until a line holding only a dot.
                                while ((line = reader.ReadLine()) != ".")
                                    data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                                lock (_mails)
                                    _mails.Add(new Mail(recipients, MimeMessage.Load(new MemoryStream(bytes.GetBytes(data.ToString())))));
                                // A fresh list, so the next transaction on the same connection
                                // starts with no recipients and the stored mail's list is not
                                // changed.
                                recipients = new List<string>();
                            }
                            // Answers every other command, and the end of DATA, with a plain 250.
                            writer.WriteLine("250 OK");
                        }
                        writer.WriteLine("221 bye");
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose()
        {
            // Stopping the listener is the only way the serving loop ends.
            _listener.Stop();
        }
    }

    /// <summary>
    /// One received mail: the envelope recipients from RCPT, which can include addresses not in the
    /// headers, and the parsed message.
    /// </summary>
    public sealed class Mail
    {
        public Mail(List<string> recipients, MimeMessage message)
        {
            Recipients = recipients;
            Message = message;
        }

        public List<string> Recipients { get; }
        public MimeMessage Message { get; }

        public string[] AttachmentNames
        {
            // Only attachments that are MimePart are listed; attached messages have no FileName
            // here and are skipped.
            get { return Message.Attachments.OfType<MimePart>().Select(a => a.FileName).ToArray(); }
        }

        public byte[] Attachment(string fileName)
        {
            var stream = new MemoryStream();
            // Single throws unless exactly one attachment has this file name; DecodeTo undoes the
            // transfer encoding, such as base64, so the raw file bytes are returned.
            Message.Attachments.OfType<MimePart>().Single(a => a.FileName == fileName).Content.DecodeTo(stream);
            return stream.ToArray();
        }
    }
}
