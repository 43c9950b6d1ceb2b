/*
 * Switch add-on that draws a slash and a circle in the given rectangle. Edit mode uses the edit
 * pen; otherwise the pen is chosen by route. Both constructors run CreateDefaults so the
 * collections exist before use.
 */
using SyveDex.ModelRail;
using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public partial class Switch : Addon
    {

    }
}
