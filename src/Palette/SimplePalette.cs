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
            // Only red cycles, every 51 positions. Green and blue fall once pos exceeds 255 and
            // can go negative, which makes FromArgb throw.
            return Color.FromArgb(255 - (pos % 255), 255 - (pos % 65025), 255 - (pos % 16581375));
        }
    }
}
