/*
 * Mutable complex number used by the fractal iteration. Each arithmetic method overwrites the
 * value in place and returns the same instance, so calls chain, as in z.Pow(2).Add(c). Clone gives
 * an independent copy to mutate. Equals compares both parts exactly and also accepts a bare
 * double, float or int.
 */
using System;

namespace MobileFractal
{
	public class ComplexNumber
	{
		/// <summary>
		/// Divisor in the half-angle formula that SquareRoot uses.
		/// </summary>
		private static readonly double kSqrt_2 = Math.Sqrt(2);
		
		private double _real = 0;
		private double _imaginary = 0;
		
		public ComplexNumber()
		{
		}
		
		public ComplexNumber(double real,double imaginary)
		{
			_real = real;
			_imaginary = imaginary;
		}
		
		public ComplexNumber(double real)
		{
			_real = real;
			_imaginary = 0f;
		}
		
		public double Real
		{
			get {return _real;}
			set {_real = value;}
		}
		
		public double Imaginary
		{
			get {return _imaginary;}
			set {_imaginary = value;}
		}
		
		public ComplexNumber Clone()
		{
			return new ComplexNumber(_real,_imaginary);
		}
		
		public ComplexNumber Add(ComplexNumber number)
		{
			_real += number.Real;
			_imaginary += number.Imaginary;
			return this;
		}
		
		public ComplexNumber Add(double number)
		{
			_real += number;
			return this;
		}
		
		public ComplexNumber Subtract(ComplexNumber number)
		{
			_real -= number.Real;
			_imaginary -= number.Imaginary;
			return this;
		}
		
		public ComplexNumber Multiply(ComplexNumber number)
		{
			// (a+bi)(c+di) = (ac−bd)+(ad+bc)i. Both parts go into temporaries first because each
			// needs the old values; for example, (1+2i)(3+4i) gives −5+10i.
			double tReal = (_real * number.Real) - (_imaginary * number.Imaginary);
			double tImaginary = (_imaginary * number.Real) + (_real * number.Imaginary);
			
			_real = tReal;
			_imaginary = tImaginary;
			
			// return this so it can be chained
			return this;
		}
		
		public ComplexNumber Pow2()
		{
			double x = _real;
			double y = _imaginary;
			_real = (x * x) - (y * y);
			_imaginary = 2 * y * x;
			return this;
		}
		
		/// <summary>
		/// Multiplies by the original value powValue−1 times, with x and y holding that original,
		/// so a powValue of 1 or less leaves the value unchanged. Pow(2) matches Pow2.
		/// </summary>
		public ComplexNumber Pow(int powValue)
		{
			double x = _real;
			double y = _imaginary;
			for (int i = 1; i < powValue; i++)
			{
				double tReal = _real;
				double tImaginary = _imaginary;
				
				_real = (tReal * x) - (tImaginary * y);
				_imaginary = (tImaginary * x) + (tReal * y);
			}
			return this;
		}
		
		/// <summary>
		/// Squared modulus, which needs no square root; comparing it with 4 tests whether the
		/// modulus exceeds 2.
		/// </summary>
		public double AbsolutePow2
		{
			get
			{
				return (_real * _real) + (_imaginary * _imaginary);
			}
		}
		
		public ComplexNumber SquareRoot()
		{
			if(_imaginary == 0)
			{
				// A negative real has an imaginary root, so √-4 gives 2i.
				_imaginary = Math.Sqrt(_real < 0? - _real: 0);
				_real = Math.Sqrt(_real > 0? _real: 0);
				return this;
			}
			
			double x = _real;
			double y = _imaginary;
			
			// Principal root: the real part is √((|z|+x)/2) and the imaginary part is
			// √((|z|−x)/2), signed like y. For example, 3+4i gives 2+i.
			_real = Math.Sqrt(Math.Sqrt(x * x + y * y) + x) / kSqrt_2;
			_imaginary = (y>0?1:-1)*Math.Sqrt(Math.Sqrt(x * x + y * y) - x) / kSqrt_2;
			
			return this;
		}
		
		// these next 2 overrides are needed for using in a hashtable
		public override int GetHashCode()
		{
			// The hash follows the current parts, so it changes whenever a mutating method runs.
			return Real.GetHashCode() ^ Imaginary.GetHashCode();
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			
			if(obj is ComplexNumber)
			{
				ComplexNumber objComplex = (ComplexNumber)obj;
				return Real == objComplex.Real && Imaginary == objComplex.Imaginary;	
			}
			
			// A bare number equals only a value whose imaginary part is 0.
			if(obj is double)
				return Real == (double)obj && Imaginary == 0;
			if (obj is float)
				return Real == (float)obj && Imaginary == 0;
			if (obj is int)
				return Real == (int)obj && Imaginary == 0;
			
			return false;
		}
	}
}
