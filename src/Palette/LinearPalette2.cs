/*
 * Builds a 765-color cycle once, under a lock on the shared list, ramping red to green, green to
 * blue and blue back to red in 255 steps each. GetColor multiplies pos by 10 and wraps, so pos 100
 * gives entry 235.
 */
using System.Collections.Generic;
using System.Drawing;

namespace MobileFractal.Palette
{
    public class LinearPalette2 : IPalette
    {
        public static void CreateColorPallete()
        {
            lock (_palette)
            {
                if (_palette.Count > 0)
                    return;

                // The cycle starts from pure red, which is not itself stored; the last entry,
                // written by the third loop, is pure red again.
                int r = 255;
                int g = 0;
                int b = 0;
                for (; r > 0; )
                {
                    r--;
                    g++;
                    _palette.Add(Color.FromArgb(r, g, b));
                }

                for (; g > 0; )
                {
                    g--;
                    b++;
                    _palette.Add(Color.FromArgb(r, g, b));
                }

                for (; b > 0; )
                {
                    b--;
                    r++;
                    _palette.Add(Color.FromArgb(r, g, b));
                }
            }
        }

        private static List<Color> _palette = new List<Color>();

        private static Color GetColorFromArray(int count)
        {
            if (_palette.Count == 0)
                return Color.Red;

            return _palette[count % _palette.Count];
        }

        public LinearPalette2()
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
            return GetColorFromArray(pos*10);
        }
    }
}
