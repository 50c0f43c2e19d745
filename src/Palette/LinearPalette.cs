/*
 * Builds a static table of FractalPoint.Limit colors once, shared by every instance, and looks
 * colors up by index. The table raises one channel at a time in steps of 8: red, then green, then
 * blue. When a channel would pass 254 it drops back to a floor that rises by 8 each time, so later
 * ramps start brighter. An index past the table gives yellow, and red is returned if the table was
 * never built.
 */
using System.Drawing;

namespace MobileFractal.Palette
{
    public class LinearPalette : IPalette
    {
    
        private static Color[] _palette = null;
        public static void CreateColorPallete()
        {
            _palette = new Color[FractalPoint.Limit];
            int inc = 8;
            int count = 0;
            int min = inc;
            int max = inc;
            int med = inc;
            int red = inc;
            int green = inc;
            int blue = inc;
            int step = 0;
            while (count < FractalPoint.Limit)
            {
                // The first entries are (8,8,8) and (16,8,8) up to (248,8,8), then (16,8,8) again
                // as green starts to climb.
                _palette[count] = Color.FromArgb(red, green, blue);
                switch (step)
                {
                    case 0:
                        red += inc;
                        if (red >= 255)
                        {
                            step = 1;
                            min += inc;
                            red = min;
                        }
                        break;
                    case 1:
                        green += inc;
                        if (green >= 255)
                        {
                            step = 2;
                            med += inc;
                            green = med;
                        }
                        break;
                    
                    case 2:
                        blue += inc;
                        if (blue >= 255)
                        {
                            step = 0;
                            max += inc;
                            blue = max;
                        }
                        break;
                    
                }
                count++;
            }
        }

        private static Color GetColorFromArray(int count)
        {
            if (_palette == null)
                return Color.Red;

            if (_palette.Length <= count)
                return Color.Yellow;
            return _palette[count];
        }

        public LinearPalette()
        {
            if(_palette == null)
                CreateColorPallete();
        }

        /// <summary>
        /// Gets the color of the specified pos.
        /// </summary>
        /// <param name="pos">The pos.</param>
        /// <returns>The color to use.</returns>
        public Color GetColor(int pos)
        {
            return GetColorFromArray(pos);
        }
    }
}
