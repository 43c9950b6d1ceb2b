/*
 * Main form part: EditAddon scripts a start-then-edit sequence on the window's thread, and Dispose
 * shuts the whole program down.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Timer = System.Windows.Forms.Timer;

namespace SyveDex.ModelRail
{
    public partial class MainDlg : Form
    {
        /// <summary>
        /// Clicks start, waits 200 ms without blocking the window's thread, clicks edit and undocks
        /// the form. A 50 ms timer then calls SetLocation(null) once and disposes itself. All of it
        /// runs on the window's thread, so its errors reach the window.
        /// </summary>
        public void EditAddon()
        => BeginInvoke((MethodInvoker)(async () =>
        {
            var window = gameBoyStyleControl.Parent;
            window.StartButton_Click(null, null);
            await Task.Delay(200);
            window.EditButton_Click(null, null);
            Dock = DockStyle.None;
            var timer = new Timer
            {
                Interval = 50
            };
            timer.Tick += (s, e) =>
            {
                window.SetLocation(null);
                timer.Dispose();
            };
            timer.Start();
        }));
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The settings section is refreshed so it is read again from disk, and then the
                // config file's path and existence are written to the console.
                ConfigurationManager.RefreshSection("SyveDex.ModelRail.Properties.Settings");
                Console.WriteLine(Path.Combine(Environment.CurrentDirectory, "SyveDex.ModelRail.exe.config"));
                Console.WriteLine(File.Exists(Path.Combine(Environment.CurrentDirectory, "SyveDex.ModelRail.exe.config")));
                components?.Dispose();

                // Shutdown order: stop command and log-off, handlers detached, slaves cancelled
                // and cleared, StopExecute set, a 400 ms pause, then disconnect, close and dispose
                // of the shared connection. Any exception is swallowed so that the exit below
                // still runs.
                try
                {
                    Globals.DCC.SetStop();
                    Globals.DCC.LogOFF();

                    Globals.DCC.OnReceive -= DCC_OnReceive;
                    AccessoriesDlgSrc = true;
                    Globals.DCC.OnTrackOut -= DCC_OnTrackOutAsync;
                    for (int i = 0; i < Workspace.Slaves.Count; i++)
                        Workspace.Slaves[i].Cancel = true;
                    Workspace.Slaves.Clear();
                    StopExecute = true;

                    Thread.Sleep(400);
                    Globals.DCC.Disconnect();
                    Globals.DCC.Close();
                    Globals.DCC.Dispose();
                    GC.Collect();
                }
                catch { }
                // Environment.Exit ends the process here, so base.Dispose below is not reached.
                Environment.Exit(0);
            }
            base.Dispose(disposing);
        }
    }
}
