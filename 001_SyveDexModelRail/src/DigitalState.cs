/*
 * DigitalState names one selectable output of an item: a number, the accessory address, the
 * digital command to send, a display name and an image resource path, saved under lower-case JSON
 * names.
 */
using Newtonsoft.Json;

namespace SyveDex.ModelRail
{
    public partial class DigitalState
    {

    }
}
