/*
 * Base for rubber-band zoom helpers. Subclasses turn mouse down, move and up into the protected
 * rectangle, and Zooming tells callers whether a drag is under way.
 */
using System.Drawing;

namespace MobileFractal.Zoom
{
	public abstract class IZoom
    {
        protected Rectangle _rectangle;

        private bool _zooming;
        public abstract void OnMouseDown(int xPos, int yPos);
        public abstract void OnMouseUp(int xPos, int yPos);
        public abstract void OnMouseMove(int xPos, int yPos);

        public bool Zooming
        {
            get { return _zooming; }
            set { _zooming = value; }
        }

        public Rectangle ZoomArea
        {
            get { return _rectangle; }
        }
    }
}
