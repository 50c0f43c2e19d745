/*
 * Checks the palettes that FractalPoint colours escaping points with: each must colour every count
 * from 6 to FractalPoint.Limit + 6, LinearPalette is yellow at Limit but not at Limit - 1, and
 * LinearPalette1 and LinearPalette2 give the same colour for counts 153 apart.
 */
using System.Drawing;
using MobileFractal.Palette;
using Xunit;

namespace MobileFractal.Tests
{
	public class PaletteTests
	{
		[Fact]
		public void EveryPaletteColoursEveryCountFractalPointHandsIt()
		{
			foreach (IPalette palette in new IPalette[] { new LinearPalette(), new LinearPalette1(), new LinearPalette2(), new SimplePalette() })
			{
				// FractalPoint.Palette is static, so this replaces the palette for every point
				// until it is set again.
				FractalPoint.Palette = palette;
				Color color;
				// (2, 2) escapes at its first step, which FractalPoint hands on as count 6.
				Assert.True(new FractalPoint(2, 2).Calculate(new Bitmap(1, 1), out color));
				Assert.Equal(palette.GetColor(6), color);
				// The results are discarded; the loop fails the test only if some count in this
				// range throws.
				for (int count = 6; count <= FractalPoint.Limit + 6; count++)
					palette.GetColor(count);
			}
		}

		[Fact]
		public void LinearPaletteTurnsYellowPastItsTable()
		{
			LinearPalette palette = new LinearPalette();
			Assert.NotEqual(Color.Yellow.ToArgb(), palette.GetColor(FractalPoint.Limit - 1).ToArgb());
			Assert.Equal(Color.Yellow.ToArgb(), palette.GetColor(FractalPoint.Limit).ToArgb());
		}

		[Fact]
		public void LinearPalettes1And2WrapAroundTheir765Colours()
		{
			foreach (IPalette palette in new IPalette[] { new LinearPalette1(), new LinearPalette2() })
			{
				// Counts lie 10 entries apart, so 153 counts go twice round the 765 entries.
				Assert.Equal(palette.GetColor(6), palette.GetColor(6 + 153));
				Assert.NotEqual(palette.GetColor(6), palette.GetColor(7));
			}
		}
	}
}
