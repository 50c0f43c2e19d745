using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The form tests share FractalPoint's static palette and the display, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileFractal.Tests
{
	public class MainFormTests : IDisposable
	{
		private readonly MainForm _form = new MainForm();
		private readonly FractalPictureBox _picture;
		private readonly Label _labelCycle;

		public MainFormTests()
		{
			_form.Show();
			_picture = (FractalPictureBox)_form.Controls[0];
			_labelCycle = (Label)_form.Controls[2];
		}

		public void Dispose()
		{
			if (!_form.IsDisposed)
				_form.Close();
		}

		private static bool PumpUntil(Func<bool> done, int seconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				if (watch.Elapsed.TotalSeconds > seconds)
					return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		private int Passes()
		{
			int passes;
			return int.TryParse(_labelCycle.Text, out passes) ? passes : -1;
		}

		private bool IsBlack(int x, int y)
		{
			lock (_picture)
				return ((Bitmap)_picture.Image).GetPixel(x, y).ToArgb() == Color.Black.ToArgb();
		}

		private bool HasBlackPixel()
		{
			for (int x = 0; x < _picture.Width; x += 10)
				for (int y = 0; y < _picture.Height; y += 10)
					if (IsBlack(x, y))
						return true;
			return false;
		}

		/// <summary>
		/// Drags on the picture through the mouse handlers that InitializeComponent wires.
		/// </summary>
		private void Drag(int x, int y, int width)
		{
			Mouse("OnMouseDown", x, y);
			Mouse("OnMouseMove", x + width, y + width);
			Mouse("OnMouseUp", x + width, y + width);
		}

		private void Mouse(string handler, int x, int y)
		{
			typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(_picture, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		[Fact]
		public void StartDrawsTheSetBlackAndTheOutsideInColour()
		{
			Assert.True(PumpUntil(() => Passes() >= 5, 60));
			// The view starts at (-2.5, -3) with 5 units across: the origin lies in the set, the
			// corner escapes at once.
			Assert.True(IsBlack(_picture.Width / 2, _picture.Width * 3 / 5));
			Assert.False(IsBlack(5, 5));
		}

		[Fact]
		public void CloseButtonStopsTheCalculationAndClosesTheForm()
		{
			Assert.True(PumpUntil(() => Passes() >= 1, 60));
			Stopwatch watch = Stopwatch.StartNew();
			((Button)_form.Controls[1]).PerformClick();
			Assert.True(_form.IsDisposed);
			Assert.True(watch.Elapsed.TotalSeconds < 10);
		}

		[Fact]
		public void CalculationEndsAfterTheLastPassAndAZoomStartsANewRun()
		{
			string last = (FractalPoint.Limit + 1).ToString();
			Assert.True(PumpUntil(() => _labelCycle.Text == last, 300));
			Assert.False(PumpUntil(() => _labelCycle.Text != last, 1));
			Drag(10, 10, 50);
			Assert.True(PumpUntil(() => Passes() > 0 && Passes() <= FractalPoint.Limit, 30));
		}

		[Fact]
		public void DragZoomsIntoTheRectangle()
		{
			Assert.True(PumpUntil(() => Passes() >= 3, 60));
			Assert.True(HasBlackPixel());
			// Near the top-left corner every point lies far outside the set.
			Drag(10, 10, 50);
			Assert.True(PumpUntil(() => !HasBlackPixel(), 60));
		}

		[Fact]
		public void DragPastTheBottomEdgeZooms()
		{
			// The rectangle keeps the aspect ratio, so its bottom lies below the picture.
			Drag(100, 450, 200);
			Assert.True(PumpUntil(() => Passes() >= 1, 60));
		}
	}
}
