/*
 * TryParse turns Point text such as "{X=3,Y=7}" into a Point by stripping the labels and the
 * closing brace; any other format makes int.Parse throw.
 */
using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public static class StringExtensions
    {
        public static Point TryParse(this string point)
        {
            point = point.Replace("{X=", "").Replace(",Y=", " ");
            point = point[..(point.Length - 1)];
            return new Point(int.Parse(point.Split(' ')[0]), int.Parse(point.Split(' ')[1]));
        }
    }
}
