/*
 * Declares what a container exposes to its child controls: the child collection, layout and
 * repaint invalidation, graphics creation and point conversion.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SimpleControls
{
	public interface ISimpleContainer
	{
		ICollection<SimpleControl> Controls
		{
			get;
		}

		void InvalidateLayout();

		void InvalidateLayout(SimpleControl changedControl);

		void Invalidate();

		void Invalidate(Rectangle rectangle);

		Graphics CreateGraphics();

		Point PointToRoot(Point p);
	}
}
