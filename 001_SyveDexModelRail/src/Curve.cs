/*
 * Curve draws a quarter circle of radius itemSize around the origin. Like the crossing, it cannot
 * be rotated, given a direction or used as start or target. Pens follow mode, selection and route,
 * and edit mode adds the same eight-point outline used by the straight pieces.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SyveDex.ModelRail
{
    internal partial class Curve : Item
    {

    }
}
