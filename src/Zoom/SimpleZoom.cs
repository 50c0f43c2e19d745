/*
 * Tracks a mouse drag and keeps ZoomArea as the rectangle between the press point and the latest
 * point, recomputed on every event while Zooming is set. OnMouseUp records the final point before
 * clearing the flag, so ZoomArea keeps the last drag.
 */
namespace MobileFractal.Zoom
{
	public class SimpleZoom : IZoom
	{
		private int _startX = 0;
		private int _startY = 0;
		private int _endX = 0;
		private int _endY = 0;
		private int _width = 0;
		private int _height = 0;
		
		private bool _keepAspectRatio;
		
		/// <summary>
		/// width and height only set the ratio used when keepAspectRatio is true.
		/// </summary>
		public SimpleZoom(int width, int height, bool keepAspectRatio)
		{
			_width = width;
			_height = height;
			_keepAspectRatio = keepAspectRatio;
		}
		
		public override void OnMouseDown(int xPos, int yPos)
        {
            Zooming = true;
            _startX = xPos;
            _startY = yPos;
            _endX = xPos;
            _endY = yPos;
            CalculateRectangle();
        }

        public override void OnMouseUp(int xPos, int yPos)
        {
            OnMouseMove(xPos, yPos);
            Zooming = false;
        }

        public override void OnMouseMove(int xPos, int yPos)
        {
            // Moves made without a press are ignored.
            if (!Zooming)
                return;

            _endX = xPos;
            _endY = yPos;
            CalculateRectangle();
        }

        private void CalculateRectangle()
        {
            if (_startX > _endX)
            {
                _rectangle.X = _endX;
                _rectangle.Width = _startX - _endX;
            }
            else
            {
                _rectangle.X = _startX;
                _rectangle.Width = _endX - _startX;
            }
            
            if (_keepAspectRatio)
            {
            	// Height comes from width and is truncated, so with a 600 by 600 size a 150-wide
            	// drag gives 150 tall. The rectangle grows upward from the start point when the
            	// pointer is above it.
            	_rectangle.Height = (_rectangle.Width * _height) / _width;
            	if(_startY > _endY)
            		_rectangle.Y = _startY - _rectangle.Height;
            	else
            		_rectangle.Y = _startY;
            }
            else
            {
	            if (_startY > _endY)
	            {
	                _rectangle.Y = _endY;
	                _rectangle.Height = _startY - _endY;
	            }
	            else
	            {
	                _rectangle.Y = _startY;
	                _rectangle.Height = _endY - _startY;
	            }
            }
        }
	}
}
