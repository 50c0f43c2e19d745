using System.Drawing;
using System.Windows.Forms;

namespace MobileFractal
{
	/// <summary>
	/// Draws into one bitmap while the control shows the other. All access to the bitmaps is
	/// guarded by lock(this), which OnPaint also takes.
	/// </summary>
	public class FractalPictureBox : System.Windows.Forms.PictureBox
	{
		private int _width;
		private int _height;
		
		private Bitmap _current;
		/// <summary>
		/// _buffer holds the previous frame. Switch shows it and keeps the visible one as the next
		/// buffer.
		/// </summary>
		private Bitmap _buffer;
		
		public FractalPictureBox(int width, int height):base()
		{
			_width = width;
			_height = height;
			
			_current = new Bitmap(_width,_height);
			_buffer = new Bitmap(_width,_height);
			
			ClearImage(_current,Color.Black);
			ClearImage(_buffer,Color.Black);
			
			this.Image = _current;
		}
		
		/// <summary>
		/// Clears the image buffer.
		/// </summary>
		public void ClearBuffer()
		{
			lock(this)
			{
				ClearImage(_buffer,Color.Black);
			}
		}
		
		/// <summary>
		/// Clears the specified image with the color.
		/// </summary>
		/// <param name="image">The Bitmap image.</param>
		/// <param name="color">The color to use.</param>
		private static void ClearImage(Bitmap image, Color color)
		{
			Graphics graph = Graphics.FromImage(image);
			graph.Clear(color);
			graph.Dispose();
		}
		
		/// <summary>
		/// Sets the pixel on the current image.
		/// </summary>
		/// <param name="xPos">The x position.</param>
		/// <param name="yPos">The y position.</param>
		/// <param name="color">The color to set.</param>
		public void SetPixel(int xPos, int yPos,Color color)
		{
			lock(this)
			{
				// Throws if xPos or yPos falls outside the bitmap made in the constructor.
				_current.SetPixel(xPos,yPos,color);
			}
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			lock(this)
			{
				// Painting under the same lock keeps it from reading a bitmap while SetPixel
				// writes to it.
				base.OnPaint(e);
			}
		}
		
		public void Switch()
		{
			// Called from the calculation thread, so the swap is posted to the UI thread without
			// waiting.
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new delegateSwitch(Switch),new object[]{});
				return;
			}
			
			lock(this)
			{
				this.Image = _buffer;
				// After the swap, _buffer and the displayed Image are the same bitmap, and
				// _current is left unchanged.
				_buffer = _current;
			}
		}
		
		private delegate void delegateSwitch();
		
		public int ImageWidth
		{
			get
			{
				return _width;
			}
		}
		
		public int ImageHeight
		{
			get
			{
				return _height;
			}
		}
	}
}
