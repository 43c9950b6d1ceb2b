using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Provides a crossing.
    /// </summary>
    partial class Crossing : Item
    {
        private readonly float Depth = 8f;

        /// <inheritdoc/>
        public override void Rotate()
        {
            // Crossings need only three possibilities
            if (Rotation == 0)
            {
                Rotation = 45;
                return;
            }

            if (Rotation == 45)
            {
                Rotation = 90;
                return;
            }

            if (Rotation == 90)
            {
                Rotation = 0;
                return;
            }
        }

    }
}
