/*
 * Window that renders the fractal progressively. A background thread runs passes over a grid of
 * FractalPoint objects; each pass advances every point one iteration, draws the points that
 * escape, then flips the picture box frames. Dragging a rectangle picks a new region, after which
 * the grid is rebuilt and the thread restarted. The worker and the UI share _stop, _calculos and
 * the grid, and StopThread waits for the worker to clear _calculos before the grid is replaced.
 * Label updates from the worker go through BeginInvoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using MobileFractal.Palette;
using MobileFractal.Zoom;

namespace MobileFractal
{
	public class MainForm : Form
	{
		private const int kButtonHeight = 20;
		
		/// <summary>
		/// The window is at most 600 pixels each way, and smaller when the screen's working area
		/// is.
		/// </summary>
		private static readonly int _windowWidth = Screen.PrimaryScreen.WorkingArea.Width > 600 ? 600 : Screen.PrimaryScreen.WorkingArea.Width;
		private static readonly int _windowHeight = Screen.PrimaryScreen.WorkingArea.Height > 600 ? 600 : Screen.PrimaryScreen.WorkingArea.Height;
		
		private Thread _calculos = null;
		private bool _stop = false;
		
		private FractalPoint[,] _fractalData = null;
		
		/// <summary>
		/// Complex-plane value of the top-left pixel and the width of the view; the height follows
		/// from the same per-pixel step.
		/// </summary>
		private double _startX = -2.5;
		private double _lengthX = 5;
		private double _startY = -3;
		
		/// <summary>
		/// _cycles counts completed passes. _nCalc counts the points drawn or still iterating in
		/// the last pass and seeds the next pass's missing countdown.
		/// </summary>
		private int _cycles = 0;
		private int _nCalc;
		
		private IZoom _zoomobject;
		
		private Pen _rectPen = new Pen(Color.Red);
		
		private System.ComponentModel.IContainer components = null;
		
		public static void Main()
	    {
			Application.Run(new MainForm());
	    }
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public MainForm()
		{
			try
			{
				//
				// The InitializeComponent() call is required for Windows Forms designer support.
				//
				InitializeComponent();
			}
			catch(Exception ex)
			{
				MessageBox.Show("MainForm: Erro a inicializar:\n" + ex.Message);
				throw;
			}
		}
		
		void MainFormLoad(object sender, EventArgs e)
		{
			_zoomobject = new SimpleZoom(this.Width, this.Height, true);
			FractalPoint.Palette = new LinearPalette1();
			initFractal(_windowWidth, _windowHeight - kButtonHeight);
			// runFractal starts a thread only when _calculos is null, so this does nothing if
			// initFractal has already started one.
			runFractal();
		}
		
		void MainFormClosed(object sender, EventArgs e)
		{
			StopThread();
		}
		
		/// <summary>
		/// Blocks the caller, polling every 50 ms, until the worker clears _calculos on its way
		/// out.
		/// </summary>
		private void StopThread()
		{
			updateLabelCycle("Stop");
			_stop = true;
			while(_calculos != null)
				Thread.Sleep(50);
			updateLabelCycle("Stoped");
		}

		void ImgFractalMouseDown(object sender, MouseEventArgs e)
		{
			_zoomobject.OnMouseDown(e.X,e.Y);
		}
		
		void ImgFractalMouseUp(object sender, MouseEventArgs e)
		{
			_zoomobject.OnMouseUp(e.X,e.Y);
			
			// The zoom rectangle is read as grid indices, so it is kept inside the grid: Right and
			// Bottom stay valid indices.
			Rectangle r = Rectangle.Intersect(_zoomobject.ZoomArea, new Rectangle(0, 0, _fractalData.GetLength(0) - 1, _fractalData.GetLength(1) - 1));
			// The corners of the dragged rectangle become the new origin and width. For example,
			// dragging over columns 150 to 450 of the starting 600-wide view gives x from −1.25 to
			// 1.25.
			FractalPoint start = _fractalData[r.Left,r.Top];
			FractalPoint end = _fractalData[r.Right,r.Bottom];
			
			_startX = start.X;
			_startY = start.Y;
			_lengthX = end.X - start.X;
			
			lock(this)
			{
				initFractal(imgFractal.Width,imgFractal.Height);		
			}
		}
		
		void ImgFractalMouseMove(object sender, MouseEventArgs e)
		{
			_zoomobject.OnMouseMove(e.X,e.Y);
			DrawZoomRectangle();
		}
		
		private void DrawZoomRectangle()
		{
			// Nothing is drawn unless a drag is in progress. The rectangle is drawn on the control
			// surface, not into either bitmap.
			if (!_zoomobject.Zooming)
				return;
			
			Rectangle r = _zoomobject.ZoomArea;
			try
			{
				Graphics graph = imgFractal.CreateGraphics();
				graph.DrawRectangle(_rectPen, r);
				graph.Dispose();
			}
			catch
			{}
		}

		/// <summary>
		/// One pass advances each point a step. Points that draw a pixel or are still iterating are
		/// counted into _nCalc, while missing counts down from the last pass's count to show
		/// progress.
		/// </summary>
		private void drawFractal(FractalPoint[,] data)
        {
            try
            {
                int width = data.GetLength(0);
                int height = data.GetLength(1);
                Color color;
                int missing = _nCalc;
                _nCalc = 0;
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        if (_stop)
                            return;

                        FractalPoint frac = data[i, j];
                        if (frac.Calculate(imgFractal.Image,out color))
                        {
                            // The first pixel drawn after initFractal resets the start point
                            // clears the back buffer, once per run.
                            if(FractalPoint.StartPoint(_cycles))
                            	imgFractal.ClearBuffer();
                            
                            imgFractal.SetPixel(i, j, color);
                            _nCalc++;
                        }
                        else if (!frac.Ended)
                            _nCalc++;

                        missing--;
                        updateLabelMissing(missing);
                    }
                }
            }
            catch
            { }
        }

        private void initFractal(int w, int h)
        {
            if (w == 0 || h == 0)
                return;

            StopThread();
			
            _stop = false;

            FractalPoint.StartPoint(-1);
            labelCycle.Text = "Init...";
            
            // The grid is reused when its size matches and reallocated otherwise; every cell is
            // replaced below either way.
            if(_fractalData == null)
                _fractalData = new FractalPoint[w, h];
            else
            {
            	if(_fractalData.GetLength(0) != w || _fractalData.GetLength(1) != h)
                	_fractalData = new FractalPoint[w, h];
            }
            
            // One step serves both axes, so pixels stay square. With 600 columns and a width of 5
            // the step is 1/120, and y grows downward from _startY.
            double stepX = _lengthX / w;
            double tx = _startX;
            for (int i = 0; i < w; i++)
            {
                double ty = _startY;
                for (int j = 0; j < h; j++)
                {
                    _fractalData[i, j] = new FractalPoint(tx, ty);
                    ty += stepX;
                }
                tx += stepX;
            }

            _cycles = 0;
            // Before the first pass, every point counts as pending.
            _nCalc = w * h;
			updateLabelCycle("Running");
            runFractal();
        }

        private void runFractal()
        {
            if (_calculos == null)
            {
                _calculos = new Thread(runCalculos);
				_calculos.Start();
            }
        }

		/// <summary>
		/// Each loop runs one pass, swaps the frames, redraws the zoom rectangle on top and counts
		/// the cycle.
		/// </summary>
		private void runCalculos()
        {
            try
            {
                while (true)
                {
                    // Each exit clears _calculos, which is what StopThread waits on. The thread
                    // also ends once every pass is done.
                    if (_stop || _cycles > FractalPoint.Limit) { _calculos = null; return; }

                    drawFractal(_fractalData);

                    if (_stop){_calculos = null;return;}

                    imgFractal.Switch();
                    DrawZoomRectangle();

                    if (_stop) { _calculos = null; return; }

                    _cycles++;
                    updateLabelCycle(_cycles.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro a calcular fractal:\n"+ex.Message);
                _calculos = null;
            }
        }
        private delegate void updateLabelDelegateInt(int message);
        
        /// <summary>
        /// Number of label updates queued; the worker skips an update while more than two are
        /// queued.
        /// </summary>
        private int _pendingLabelUpdates = 0;
        
        private void updateLabelMissing(int message)
        {
            // Only multiples of 100 are shown, such as 1200 but not 1199, which limits how often
            // the UI thread is called.
            if (message % 100 != 0 || message < 0)
                return;
            
            if (labelMissing.InvokeRequired)
            {
            	lock(labelMissing)
            	{
            		if(_pendingLabelUpdates > 2)
            			return;
            		_pendingLabelUpdates++;
            	}
            	
                // Re-enters this method on the UI thread, where the else branch takes one off the
                // pending count.
                labelMissing.BeginInvoke(new updateLabelDelegateInt(updateLabelMissing), new object[] { message });
            }
            else
            {
            	lock(labelMissing)
            		_pendingLabelUpdates--;
				labelMissing.Text = message.ToString();                    
            }
        }

		private delegate void updateLabelDelegateStr(string message);
		
        private void updateLabelCycle(string message)
        {
            if (labelCycle.InvokeRequired)
                labelCycle.BeginInvoke(new updateLabelDelegateStr(updateLabelCycle), new object[] { message });
            else
                labelCycle.Text = message;
        }
		
		void ButtonCloseClick(object sender, EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
			// The pen is kept for the form's lifetime and released here.
			_rectPen.Dispose();
		}
		
		#region Designer Code. Needs to be last
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ClientSize = new System.Drawing.Size(_windowWidth, _windowHeight);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Fractal";
			this.Text = "Fractal";
			
			//Events
			this.Load += new EventHandler(MainFormLoad);
			this.Closed += new EventHandler(MainFormClosed);
			
			//Objects
			imgFractal = new FractalPictureBox(_windowWidth, _windowHeight);
			imgFractal.Width = _windowWidth;
			imgFractal.Height = _windowHeight - kButtonHeight;
			imgFractal.Location = new Point(0,0);
			imgFractal.MouseDown += new MouseEventHandler(ImgFractalMouseDown);
			imgFractal.MouseMove += new MouseEventHandler(ImgFractalMouseMove);
			imgFractal.MouseUp += new MouseEventHandler(ImgFractalMouseUp);
			
			buttonClose = new Button();
			buttonClose.Width = _windowWidth/2;
			buttonClose.Height = kButtonHeight;
			buttonClose.Location = new Point(_windowWidth/4,imgFractal.Height);
			buttonClose.Text = "Close";
			buttonClose.Click += new EventHandler(ButtonCloseClick);
			
			
			labelCycle = new Label();
			labelCycle.Width = _windowWidth/4;
			labelCycle.Height = kButtonHeight;
			labelCycle.Location = new Point(0,imgFractal.Height);
			labelCycle.TextAlign = ContentAlignment.TopRight;
			
			
			labelMissing = new Label();
			labelMissing.Width = _windowWidth/4;
			labelMissing.Height = kButtonHeight;
			labelMissing.Location = new Point((_windowWidth*3)/4,imgFractal.Height);
			labelMissing.TextAlign = ContentAlignment.TopRight;
			
			
			this.Controls.Add(imgFractal);
			this.Controls.Add(buttonClose);
			this.Controls.Add(labelCycle);
			this.Controls.Add(labelMissing);
			this.ResumeLayout(false);
		}
		
		private Button buttonClose;
		private Label labelCycle;
		private Label labelMissing;
		
		private FractalPictureBox imgFractal;
		#endregion
	}
}
