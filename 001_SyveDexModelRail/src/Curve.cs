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

        // Ctor
        public Curve(Workspace parent)
        {
            SetParent(parent);
            Type = Item.Curve;
        }

        // Ctor
        public Curve(Workspace parent, Item clone)
        {
            SetParent(parent);
            // Type is set after Assign because Assign copies the clone's Type and picks the add-on
            // from it.
            Assign(clone);
            Type = Item.Curve;
        }

        // Has rotation
        public override bool SupportsRotation()
        {
            return false;
        }

        // Has no directions
        public override bool SupportsDirection()
        {
            return false;
        }

        public override bool SupportsStartOrTarget()
        {
            return false;
        }

        // Label text
        public override string GetLabel()
        {
            return State != ItemState.None || (Direction != ItemDirection.Unknown && Direction != ItemDirection.Normal) ? "Aktiv" : "Info";
        }

    }
}
