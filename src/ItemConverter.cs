/*
 * Reads a layout item as the class its type names, with the type names of both parts ("Track" and
 * "TRACK", "DoubleTurnout" and "DOUBLE", "Image" and "IMAGE"); an item of older layouts that has
 * only an itemType is read by that, and EnsureTypes then moves it into Type. An add-on is read as
 * the class named in its saved $type and gets the item as its Parent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace SyveDex.ModelRail
{
    public class ItemConverter : JsonConverter
    {
        private readonly Workspace workspace;

        public ItemConverter(Workspace workspace)
        {
            this.workspace = workspace;
        }

        public override bool CanConvert(Type objectType) => objectType == typeof(Item);

        public override bool CanWrite => false;

        // New item of the class that type names, a plain Item for any other type, with two
        // addresses and eight outputs
        public static Item Create(Workspace parent, string type)
        {
            Item item = CreateItem(parent, type);
            item.Addresses = new int[2];
            item.Outputs = new int[8];
            return item;
        }

        private static Item CreateItem(Workspace parent, string type)
        {
            switch (type?.ToUpperInvariant())
            {
                case "TRACK": return new Track(parent);
                case "CURVE": return new Curve(parent);
                case "CROSSING": return new Crossing(parent);
                case "TURNOUT": return new Turnout(parent) { Type = Item.Turnout };
                case "DOUBLE":
                case "DOUBLETURNOUT": return new DoubleTurnout(parent);
                case "TEXT": return new Text(parent);
                case "IMAGE": return new Picture(parent);
                default: return new Item(parent) { Type = type };
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            JObject json = JObject.Load(reader);
            Item item = Create(workspace, (string)json["type"] ?? (string)json["itemType"]);
            serializer.Populate(json.CreateReader(), item);
            if (item.Addon != null)
                item.Addon.Parent = item;
            if (json["type"] == null)
                item.Type = null;
            return item;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }
}
