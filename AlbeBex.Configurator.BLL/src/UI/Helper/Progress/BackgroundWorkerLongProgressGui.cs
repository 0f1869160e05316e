using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace AlbeBex.Configurator.UI.Helper.Progress
{
    /// <summary>
    /// Runs a long piece of work on a background thread while a small progress window shows its
    /// description; the constructor returns when the work has ended, and rethrows what the work
    /// threw.
    /// </summary>
    public class BackgroundWorkerLongProgressGui : IDisposable
    {
        public enum CancellationMode
        {
            NotCancelable
        }

        public BackgroundWorkerLongProgressGui(DoWorkEventHandler doWork, string description, CancellationMode cancellationMode)
        {
            form = new Form
            {
                Text = "albebex Configurator",
                FormBorderStyle = FormBorderStyle.FixedDialog,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                ClientSize = new Size(420, 90)
            };
            form.Controls.Add(new Label { Text = description, Location = new Point(12, 12), Size = new Size(396, 36) });
            form.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 56), Size = new Size(396, 20) });

            worker.DoWork += doWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            // The work starts once the window shows, so its end can close the window.
            form.Shown += (sender, e) => worker.RunWorkerAsync();
            // The user cannot close the window while the work runs.
            form.FormClosing += (sender, e) => e.Cancel = !finished;

            form.ShowDialog();

            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public void Dispose()
        {
            worker.Dispose();
            form.Dispose();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            error = e.Error;
            finished = true;

            if (form.InvokeRequired)
            {
                form.BeginInvoke(new MethodInvoker(form.Close));
            }
            else
            {
                form.Close();
            }
        }

        #region Fields

        private readonly Form form;
        private readonly BackgroundWorker worker = new BackgroundWorker();
        private volatile bool finished;
        private Exception error;

        #endregion
    }
}
