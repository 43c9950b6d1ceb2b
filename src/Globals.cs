/*
 * Process-wide state shared through static fields: display switches, the station host and port,
 * the cell size, accessory switching times, brushes, and one shared Z21 connection in DCC. The
 * dialogs detach from DCC and leave it open; the main window disposes it. All three brushes are
 * built from ColorBack when the class initializes, so changing ColorBack later leaves them
 * unchanged.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace SyveDex.ModelRail
{
    public static class Globals
    {
        public static int Delay = 0;
        public static string Home = null;
        public static bool ShowGrid = false;
        public static bool ShowSpeedLabels = false;
        public static bool ShowSignalLabels { get; set; } = false;
        public static bool ShuntingMode = false;
        public static string Url = "";
        public static int Port = 21105;
        public static bool Q1 = false;
        /// <summary>
        /// Side of one layout cell in pixels; Workspace multiplies each item's X and Y by it and
        /// sizes the layout with it.
        /// </summary>
        public static int ItemSize = 32;
        private static List<DriveCommand> driveCommands = new();
        public static byte[] ColorBack = 
        { 
            0x24, 
            0x24, 
            0x24 
        };
        public static Brush ColorRouteOff = new SolidBrush(Color.FromArgb(ColorBack[0], ColorBack[1], ColorBack[2]));

        public static Brush ColorRouteOn = new SolidBrush(Color.FromArgb(ColorBack[0], ColorBack[1], ColorBack[2]));

        public static Brush SignalBack = new SolidBrush(Color.FromArgb(ColorBack[0], ColorBack[1], ColorBack[2]));
        public static Z21.Z21 DCC = new();
        public static bool DccCentralOn = false;
        public static bool DccTrackVoltageOn = false;
        public static int AccessorySwitchTime = 60;
        public static int DefaultSwitchTime = 150;
        public static string Language = null;

        public static List<DriveCommand> DriveCommands { get => driveCommands; set => driveCommands = value; }

        /// <summary>
        /// Targets not starting with "http" are treated as files in Home's Translation folder, and
        /// both kinds open through the shell's default handler. Home must be set first, since
        /// Path.Combine throws on null.
        /// </summary>
        public static void OpenUrl(string url)
        {
            if (!url.StartsWith("http"))
                Process.Start(new ProcessStartInfo(Path.Combine(Home, "Translation", url)) { UseShellExecute = true });
            else
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
