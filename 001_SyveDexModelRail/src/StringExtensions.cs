/*
 * TryParse (in the other half) turns Point text such as "3,7" into a Point.
 */
using System;
using System.Drawing;

namespace SyveDex.ModelRail
{
    public static partial class StringExtensions
    {
    }
}
