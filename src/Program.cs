/*
 * Starts the Windows Forms application after filling Globals from an optional appsettings.json
 * next to the executable. The Z21 object sets address, port and Q1, DriveCommands becomes
 * DriveCommand objects, and Settings sets home, language and timings. An absent key keeps the
 * current Globals value, and a parse or cast failure skips the rest of the file while keeping what
 * was already assigned.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// The application starts here.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Application entry point.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Created before the file is read, so the list exists, possibly empty, even when the
            // file is missing or fails.
            Globals.DriveCommands = new List<DriveCommand>();

            // now load application specific settings from the file where the executing
            // assembly is located. Program shall work even if no settings could be
            // successfully extracted.
            //
            String l_configFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            l_configFilePath = Path.Combine(l_configFilePath, "appsettings.json");
            try
            {
                if (File.Exists(l_configFilePath))
                {
                    // scan the received string for Z21 and the drive commandos
                    JObject? jsonobj = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(l_configFilePath));
                    if (null != jsonobj)
                    {
                        // scan for Z21
                        if (jsonobj.ContainsKey("Z21"))
                        {
                            // If Z21 is not a JSON object, the cast throws, so none of its keys
                            // are read.
                            JObject z21 = (JObject)jsonobj["Z21"];
                            Globals.Url = z21.ContainsKey("Address") ? (String)z21["Address"] : Globals.Url;
                            Globals.Port = z21.ContainsKey("Port") ? (int)z21["Port"] : Globals.Port;
                            Globals.Q1 = z21.ContainsKey("Q1") ? (Boolean)z21["Q1"] : Globals.Q1;
                        }

                        // scan for drive commands
                        if (jsonobj.ContainsKey("DriveCommands"))
                        {
                            JArray driveCommands = (JArray)jsonobj["DriveCommands"];
                            for (int i = 0; i < driveCommands.Count; i++)
                            {
                                // Each element must be an object; commands are appended one at a
                                // time, so a bad element midway leaves the earlier ones in the
                                // list.
                                DriveCommand driveCommand = new DriveCommand((JObject)driveCommands[i]);
                                Globals.DriveCommands.Add(driveCommand);
                            }
                        }

                        // scan for settings
                        if (jsonobj.ContainsKey("Settings"))
                        {
                            JObject settings = (JObject)jsonobj["Settings"];
                            // Unlike the other keys, a missing or empty Home clears the value to
                            // an empty string instead of keeping the earlier one.
                            Globals.Home = settings.ContainsKey("Home") && !String.IsNullOrEmpty((String)settings["Home"]) ? (String)settings["Home"] : String.Empty;
                            // Environment variables are expanded only when a percent sign is
                            // present; other paths pass through unchanged.
                            if (Globals.Home.Contains("%"))
                            {
                                Globals.Home = Environment.ExpandEnvironmentVariables(Globals.Home);
                            }
                            if (settings.ContainsKey("Language"))
                            {
                                Globals.Language = (String)settings["Language"];
                            }
                            if (settings.ContainsKey("Delay"))
                            {
                                Globals.Delay = (int)settings["Delay"];
                            }
                            if (settings.ContainsKey("AccessoriesTime"))
                            {
                                // The file key AccessoriesTime feeds AccessorySwitchTime, just as
                                // DefaultTime below feeds DefaultSwitchTime.
                                Globals.AccessorySwitchTime = (int)settings["AccessoriesTime"];
                            }
                            if (settings.ContainsKey("DefaultTime"))
                            {
                                Globals.DefaultSwitchTime = (int)settings["DefaultTime"];
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A settings file that cannot be read keeps the defaults from the failing value on
            }
            
            Application.EnableVisualStyles();
            // This must run before any window is created, which is why it comes ahead of
            // constructing MainDlg.
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks in the message loop until the main dialog closes, and the program ends after
            // that.
            Application.Run(new MainDlg());
        }
    }
}
