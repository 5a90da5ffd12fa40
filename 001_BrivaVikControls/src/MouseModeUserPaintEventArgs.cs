/*
 * Paint event arguments that also carry the mouse-down and current mouse positions, each in screen
 * pixels and as a signal-space point.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrivaVik.Controls
{
    public class MouseModeUserPaintEventArgs : PaintEventArgs
    {

        private Point _mouseDownScreen;
        private Point _mouseMoveScreen;
        private PointD _mouseDownSignal;
        private PointD _mouseMoveSignal;

        public Point MouseDownScreen { get { return _mouseDownScreen; } }
        public Point MouseMoveScreen { get { return _mouseMoveScreen; } }

        public PointD MouseDownSignal { get { return _mouseDownSignal; } }
        public PointD MouseMoveSignal { get { return _mouseMoveSignal; } }

        /// <summary>
        /// The four positions are stored as given and exposed read-only.
        /// </summary>
        public MouseModeUserPaintEventArgs(Graphics graphics, Rectangle clipRect, Point mouseDownScreen, Point mouseMoveScreen, PointD mouseDownSignal, PointD mouseMoveSignal) : base(graphics, clipRect)
        {
            this._mouseDownScreen = mouseDownScreen;
            this._mouseMoveScreen = mouseMoveScreen;
            this._mouseDownSignal = mouseDownSignal;
            this._mouseMoveSignal = mouseMoveSignal;
        }
    }
}
