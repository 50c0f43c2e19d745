/*
 * Maps an escape step count to the color of a pixel.
 */
using System.Drawing;

namespace MobileFractal.Palette
{
	public interface IPalette
    {
        Color GetColor(int pos);     
    }
}
