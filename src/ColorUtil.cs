/*
 * Parses hex colour text into a Color, each two-digit pair becoming one channel scaled to 0–1.
 */
using System.Globalization;
using UnityEngine;

namespace Hexagon
{
    public static class ColorUtil
    {
        /// <summary>
        /// "RRGGBB", with an optional "AA" after it.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            // A pair past the end of the text reads as 1, so "FF8000" gets alpha 1.
            float Channel(int index) => index + 2 <= hex.Length ? byte.Parse(hex.Substring(index, 2), NumberStyles.HexNumber) / 255f : 1;
            return new Color(Channel(0), Channel(2), Channel(4), Channel(6));
        }
    }
}
