using System.Drawing;

namespace MobileFractal.Palette
{
    public class SimplePalette : IPalette
    {
        public SimplePalette()
        {
        }

        public Color GetColor(int pos)
        {
			pos *= 5;
            // Red cycles every 51 positions. Green and blue fall with the next base-255 digits of
            // pos.
            return Color.FromArgb(255 - (pos % 255), 255 - (pos % 65025) / 255, 255 - (pos % 16581375) / 65025);
        }
    }
}
