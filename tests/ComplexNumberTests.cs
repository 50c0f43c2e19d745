/*
 * Checks ComplexNumber against hand-worked values: sums, products, powers, the squared modulus,
 * the principal square root, and equality with other complex numbers and with plain reals.
 */
using Xunit;

namespace MobileFractal.Tests
{
	public class ComplexNumberTests
	{
		[Fact]
		public void ArithmeticGivesComplexResults()
		{
			// One step of z = z² + c as FractalPoint takes it: (1 + 2i)² + (0.5 - i) = -2.5 + 3i.
			Assert.Equal(new ComplexNumber(-2.5, 3), new ComplexNumber(1, 2).Pow(2).Add(new ComplexNumber(0.5, -1)));
			// (1 + 2i)(3 + 4i) = 3 + 4i + 6i - 8 = -5 + 10i.
			Assert.Equal(new ComplexNumber(-5, 10), new ComplexNumber(1, 2).Multiply(new ComplexNumber(3, 4)));
			Assert.Equal(25, new ComplexNumber(3, 4).AbsolutePow2);
		}

		[Fact]
		public void SquareRootTakesThePrincipalRoot()
		{
			// The principal root of -4 is 2i, not -2i.
			Assert.Equal(new ComplexNumber(0, 2), new ComplexNumber(-4).SquareRoot());
			Assert.Equal(new ComplexNumber(3), new ComplexNumber(9).SquareRoot());
			// (1 + i)² = 1 + 2i - 1 = 2i.
			Assert.Equal(new ComplexNumber(1, 1), new ComplexNumber(0, 2).SquareRoot());
		}

		[Fact]
		public void EqualsComparesBothParts()
		{
			Assert.True(new ComplexNumber(2, 5).Equals(new ComplexNumber(2, 5)));
			Assert.False(new ComplexNumber(2, 5).Equals(new ComplexNumber(2, 4)));
			Assert.True(new ComplexNumber(2).Equals(2.0));
			Assert.False(new ComplexNumber(2, 5).Equals(2.0));
			Assert.False(new ComplexNumber(2, 5).Equals(2f));
			Assert.False(new ComplexNumber(2, 5).Equals(2));
		}
	}
}
