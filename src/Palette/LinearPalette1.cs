/*
 * Builds a 765-color cycle once, under a lock on the shared list, from three 255-step ramps:
 * magenta to cyan, cyan to yellow, and yellow back to magenta. GetColor spaces entries ten apart
 * and wraps around, so pos 6 gives entry 60 and pos 80 gives entry 35.
 */
using System.Collections.Generic;
using System.Drawing;

namespace MobileFractal.Palette
{
    public class LinearPalette1 : IPalette
    {
        public static void CreateColorPallete()
        {
            // Repeat calls and later instances return early once the list is filled.
            lock (_palette)
            {
                if (_palette.Count > 0)
                    return;

                int r = 255;
                int g = 0;
                int b = 255;
                for (; r > 0; )
                {
                    r--;
                    g++;
                    _palette.Add(Color.FromArgb(r, g, b));
                }

                for (; b > 0; )
                {
                    b--;
                    r++;
                    _palette.Add(Color.FromArgb(r, g, b));
                }

                for (; g > 0; )
                {
                    g--;
                    b++;
                    _palette.Add(Color.FromArgb(r, g, b));
                }

            }
        }

        private static List<Color> _palette = new List<Color>();

        private static Color GetColorFromArray(int count)
        {
            if (_palette.Count == 0)
                return Color.Red;

            // Red comes back only while the list is empty.
            return _palette[count % _palette.Count];
        }

        public LinearPalette1()
        {
            CreateColorPallete();
        }

        /// <summary>
        /// Gets the color of the specified pos.
        /// </summary>
        /// <param name="pos">The pos.</param>
        /// <returns>The color to use.</returns>
        public Color GetColor(int pos)
        {
            return GetColorFromArray(pos * 10);
        }
    }
}
