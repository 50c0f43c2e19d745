/*
 * Escape-time iteration of z = z² + c for one pixel, where c is the start value. Each Calculate
 * call advances it one step. When |z|² passes 4 or the step count passes Limit, the point ends and
 * takes its color from the static Palette, which must be set first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MobileFractal.Palette;

namespace MobileFractal
{
	public class FractalPoint
	{
		private const int _limit = 1000;
		private static int _startPoint = -1;
		private bool _execute = true;
		
		private readonly ComplexNumber _start;
		private ComplexNumber _current;
		private bool _ended = false;
		private int _count;
		
		private Color _color = Color.Black;
		private int _colorCount;
		
		private static IPalette _palette = null;
		public static IPalette Palette 
		{
			set {_palette = value;}
		}
		
		/// <summary>
		/// Succeeds only while unset (negative) or when given a negative value. After
		/// StartPoint(-1), the first StartPoint(0) returns true and the next returns false.
		/// </summary>
		public static bool StartPoint(int value)
		{
			if(_startPoint < 0 || value < 0)
			{
				_startPoint = value;
				return true;
			}
			return false;
		}
		
		private Dictionary<Image,Color> _calculated;
		private int _found = 0;
		
		public bool Execute
		{
			get {return _execute;}
			set {_execute = value;}
		}
		
		public bool Ended
		{
			get {return _ended;}
		}
		
		public static int Limit
		{
			get {return _limit;}
		}
		
		public double X
		{
			get {return _start.Real;}
		}
		
		public double Y
		{
			get {return _start.Imaginary;}
		}
		
		public FractalPoint(double x, double y)
		{
			_start = new ComplexNumber(x, y);
			_current = _start.Clone();
			_count = 0;
			_colorCount = 5;
			
			_calculated = new Dictionary<Image,Color>();
		}
		
		/// <summary>
		/// Once the point has ended, its color is returned once per new Image key. When calls with
		/// already-recorded keys reach the number of keys, the dictionary is dropped and every
		/// later call returns false.
		/// </summary>
		public bool Calculate(Image img,out Color ret)
		{
			ret = Color.Black;
			if(_calculated == null)
				return false;
			
			if(_ended)
			{
				if(_calculated.ContainsKey(img))
				{
					_found++;
					if(_found == _calculated.Count)
						_calculated = null;
					return false;
				}
				else
				{
					ret = _color;
					_calculated[img] = _color;
					return true;
				}
			}
			
			_current.Pow(2).Add(_start);
			_ended = _current.AbsolutePow2 > 4 || _count > _limit;
			_count++;
			_colorCount++;
			
			if (_ended)
			{
				_color = _palette.GetColor(_colorCount);
				_calculated[img] = _color;
				ret = _color;
				return true;
			}
			
			return false;
		}
	}
}
