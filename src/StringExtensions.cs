/*
 * TryParse turns Point text such as "3,7" into a Point.
 */
using System.Drawing;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// Some extensions to simplify the usage of basic access methods of .NET.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Converts a comma separated string into a point.
        /// </summary>
        /// <param name="point">String which represents a 2D point "x,y".</param>
        /// <returns>A point instance</returns>
        public static Point TryParse(this string point)
        {
            var l_position = new Point(0, 0);
            var l_comp = point.Split(',');
            if (l_comp.Length == 2)
            {
                l_position.X = System.Convert.ToInt32(l_comp[0].Trim());
                l_position.Y = System.Convert.ToInt32(l_comp[1].Trim());
            }

            return l_position;
        }
    }
}
