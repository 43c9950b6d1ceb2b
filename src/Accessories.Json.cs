/*
 * Accessories is the catalogue list, stored as indented JSON in accessories/accessory.json. Each
 * method first checks whether the base directory, read with forward slashes, ends in a debug build
 * folder. If it does, that tail is swapped for the project folder path; otherwise the path is
 * resolved under the base directory.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace SyveDex.ModelRail
{
    public partial class Accessories
    {

        // Store
        public void Store()
        {
            if (AppContext.BaseDirectory.Replace('\\', '/').EndsWith(@"bin/Debug/"))
            {
                string path = AppContext.BaseDirectory.Replace('\\', '/').Replace(@"bin/Debug/", @"ModelRailWorkspace/accessories/accessory.json");
                string json = JsonConvert.SerializeObject(this, Formatting.Indented);
                // Overwrites any existing file; the folder must already exist.
                File.WriteAllText(path, json);
            }
            else
            {
                string path = AppContext.BaseDirectory + @"accessories/accessory.json";
                string json = JsonConvert.SerializeObject(this, Formatting.Indented);
                File.WriteAllText(path, json);
            }
        }

        // Read
        public void Read()
        {
            if (AppContext.BaseDirectory.Replace('\\', '/').EndsWith(@"bin/Debug/"))
            {
                string path = AppContext.BaseDirectory.Replace('\\', '/').Replace(@"bin/Debug/", @"ModelRailWorkspace/accessories/accessory.json");
                // A missing file leaves Items as it was.
                if (File.Exists(path))
                {
                    string json = File.ReadAllText(path);
                    Accessories accessories = JsonConvert.DeserializeObject<Accessories>(json);
                    // Items is replaced by a new list holding the loaded entries. The file must
                    // contain an Items array, because a missing one leaves accessories.Items null.
                    Items = new List<Accessory>();
                    foreach (Accessory acc in accessories.Items)
                    {
                        Items.Add(acc);
                    }
                }
            }
            else
            {
                string path = AppContext.BaseDirectory + @"accessories/accessory.json";
                if (File.Exists(path))
                {
                    string json = File.ReadAllText(path);
                    Accessories accessories = JsonConvert.DeserializeObject<Accessories>(json);
                    Items = new List<Accessory>();
                    foreach (Accessory acc in accessories.Items)
                    {
                        Items.Add(acc);
                    }
                }
            }
        }

    }
}
