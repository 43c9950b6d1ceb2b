/*
 * DriveCommand holds a drive command's id, text, speed and speed text, aliases, and visible and
 * default flags. FB0 to FB5 are fixed id strings equal to their own names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SyveDex.ModelRail
{
    public class DriveCommand
    {
        public const string FB0 = "FB0";
        public const string FB1 = "FB1";
        public const string FB2 = "FB2";
        public const string FB3 = "FB3";
        public const string FB4 = "FB4";
        public const string FB5 = "FB5";
        public string Id { get; set; }
        public string Text { get; set; }
        public string SpeedText { get; set; }
        public int Speed { get; set; }
        public string[] Aliases { get; set; }
        public bool Visible { get; set; }
        public bool Default { get; set; }

        // Reads the members of one entry of the settings' DriveCommands array by name.
        public DriveCommand(JObject json)
        {
            JsonConvert.PopulateObject(json.ToString(), this);
        }
    }
}
