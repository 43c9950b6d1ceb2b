using System;
using System.Collections.Generic;
using CsvHelper;
using CsvHelper.Configuration;
using System.Dynamic;
using System.Globalization;
using System.IO;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Data type to handle with accessory states.
    /// </summary>
    public class AccessoryState
    {
        /// <summary>
        /// Text that shows the function state.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Command to be sent for this function state.
        /// </summary>
        public DigitalCommand Command { get; set; }

        /// <summary>
        /// Set this state to used.
        /// </summary>
        public bool Used { get; set; }

        /// <summary>
        /// Constructor initializes the state as used by default.
        /// </summary>
        public AccessoryState()
        {
            Used = true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="text">Human readable text.</param>
        /// <param name="command">Command that belong to the text, e.g. "Red".</param>
        /// <param name="used">State is used or not.</param>
        public AccessoryState(string text, DigitalCommand command, bool used)
        {
            Text = text;
            Command = command;
            Used = used;
        }
    }

    /// <summary>
    /// Data class to hold accessory information.
    /// </summary>
    public partial class Accessory
    {
        /// <summary>
        /// Human-readable name of the data set.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the accessory.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Hardware address.
        /// </summary>
        public int Address { get; set; }

        /// <summary>
        /// States of the accessory. 0 = state 1, 1 = state 2.
        /// </summary>
        public List<AccessoryState> States { get; set; }

        /// <summary>
        /// Images of the accessory. 0 = state 1, 1 = state 2.
        /// </summary>
        public List<string> Images { get; set; }

        /// <summary>
        /// Constructor. Initializes the object with some defaults. States are named Red
        /// and Green based.
        /// </summary>
        public Accessory()
        {
            States = new List<AccessoryState> {
                                                   new AccessoryState("Red", DigitalCommand.Red, true),
                                                   new AccessoryState("Green", DigitalCommand.Green, true)
                                               };
            Images = new List<string>();
        }

    }

    /// <summary>
    /// List of accessories.
    /// </summary>
    public partial class Accessories
    {
        /// <summary>
        /// Returns the local image path, where to store accessory images
        /// </summary>
        /// <returns>Path to the images folder.</returns>
        public static string ImagesPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "syvedex", "images");
            if (!string.IsNullOrEmpty(Globals.Home))
            {
                path = Path.Combine(Globals.Home, "images");
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// All accessories.
        /// </summary>
        public List<Accessory> Items { get; set; }

        /// <summary>
        /// Default constructor of accessories list object.
        /// </summary>
        public Accessories()
        {
            Items = new List<Accessory>();
        }

        /// <summary>
        /// Store list of accessories as comma seperated values.
        /// </summary>
        public void StoreCsv()
        {
            List<dynamic> records = new List<dynamic>();

            foreach (var acc in Items)
            {
                dynamic item = new ExpandoObject();

                item.Address = acc.Address;
                item.Name = acc.Name;
                item.Description = acc.Description;
                item.State1Command = acc.States.Count >= 1 ? acc.States[0].Command : DigitalCommand.Red;
                item.State1Name = acc.States.Count >= 1 ? acc.States[0].Text : "";
                item.State1Image = acc.Images.Count >= 1 ? acc.Images[0] : "";
                item.State1Used = acc.States.Count >= 1 ? acc.States[0].Used : true;
                item.State2Command = acc.States.Count >= 2 ? acc.States[1].Command : DigitalCommand.Green;
                item.State2Name = acc.States.Count >= 2 ? acc.States[1].Text : "";
                item.State2Image = acc.Images.Count >= 2 ? acc.Images[1] : "";
                item.State2Used = acc.States.Count >= 2 ? acc.States[1].Used : true;

                records.Add(item);
            }

            CsvConfiguration config = new CsvConfiguration(CultureInfo.CurrentCulture)
            {
                Delimiter = ";",
                Encoding = System.Text.Encoding.UTF8
            };

            using (var writer = new StringWriter())
            using (var csv = new CsvWriter(writer, config))
            {
                csv.WriteRecords(records);
                var text = writer.ToString();
                string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "syvedex", "accessories.csv");
                if (!string.IsNullOrEmpty(Globals.Home))
                {
                    filepath = Path.Combine(Globals.Home, "accessories.csv");
                }
                if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                }
                File.WriteAllText(filepath, text);
            }
        }

        /// <summary>
        /// Read in list of accessories, stored as comma seperated values.
        /// </summary>
        public void ReadCsv()
        {
            string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "syvedex", "accessories.csv");
            if (!string.IsNullOrEmpty(Globals.Home))
            {
                filepath = Path.Combine(Globals.Home, "accessories.csv");
            }

            if (File.Exists(filepath))
            {
                Items.Clear();

                CsvConfiguration config = new CsvConfiguration(CultureInfo.CurrentCulture)
                {
                    Delimiter = ";",
                    Encoding = System.Text.Encoding.UTF8
                };

                using (var reader = new StreamReader(filepath))
                using (var csv = new CsvReader(reader, config))
                {
                    csv.Read();
                    csv.ReadHeader();

                    while (csv.Read())
                    {
                        bool state1Used = true;
                        if (csv.TryGetField(typeof(bool), "State1Used", out object state1UsedTry))
                        {
                            state1Used = (bool)state1UsedTry;
                        }
                        bool state2Used = true;
                        if (csv.TryGetField(typeof(bool), "State2Used", out object state2UsedTry))
                        {
                            state2Used = (bool)state2UsedTry;
                        }

                        Accessory acc = new Accessory
                                        {
                                            Address = csv.GetField<int>("Address"),
                                            Name = csv.GetField<string>("Name"),
                                            Description = csv.GetField<string>("Description"),
                                            States = new List<AccessoryState>
                                                     {
                                                         new AccessoryState(csv.GetField<string>("State1Name"), csv.GetField<DigitalCommand>("State1Command"), state1Used),
                                                         new AccessoryState(csv.GetField<string>("State2Name"), csv.GetField<DigitalCommand>("State2Command"), state2Used),
                                                     },
                                            Images = new List<string>
                                                     {
                                                         csv.GetField<string>("State1Image"),
                                                         csv.GetField<string>("State2Image")
                                                     }
                                        };
                        Items.Add(acc);
                    }
                }
            }
        }
    }
}
