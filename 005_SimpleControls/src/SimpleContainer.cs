/*
 * Groups SimpleControl children under one SimpleControl and paints them in list order, so later
 * children are drawn over earlier ones. InvalidateLayout and padding changes only set needLayout,
 * and the next OnPaint runs Layout before drawing any child. The base Layout only clears the flag,
 * so a derived container that places children can call it afterwards to stop the next paint from
 * laying out again. When this container gets a new parent, each child is detached and reattached
 * so its own OnParentChanged runs again.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SimpleControls
{
    /// <summary>
    /// SimpleControl Container.
    /// This is a control that contains other SimpleControl.
    /// </summary>
    public class SimpleContainer : SimpleControl, ISimpleContainer
    {
        /// <summary>
        /// Starts true so the first paint runs Layout before any child is drawn.
        /// </summary>
        protected bool needLayout = true;

        // CTOR
        protected SimpleContainer()
        {
        }

        /// <summary>
        /// The base constructor adds this container to parent's Controls collection.
        /// </summary>
        public SimpleContainer(ISimpleContainer parent) :
            base(parent)
        {

        }

        // Layout collection of controls
        public virtual void InvalidateLayout()
        {
            needLayout = true;
        }
        /// <summary>
        /// The child argument is ignored, so a change in any one child marks the whole container
        /// for layout.
        /// </summary>
        public virtual void InvalidateLayout(SimpleControl control)
        {
            needLayout = true;
        }
        public override void Layout()
        {
            // An override that places children and then calls base.Layout() leaves the flag false,
            // so OnPaint does not repeat the layout.
            needLayout = false;
        }

        // On Paint
        protected override void OnPaint(PaintEventArgs args)
        {
            if (needLayout)
            {
                Layout();
            }
            Graphics graphics = args.Graphics;
            foreach (SimpleControl control in controls)
            {
                if (control != null)
                {
                    // Child locations are relative to this container, so adding Location gives the
                    // child's box in the coordinates of args.ClipRectangle; a container at (10,20)
                    // with a 30x10 child at (5,5) gives (15,25,30x10).
                    Rectangle ctrlClip = new Rectangle(
                            new Point(Location.X + control.Location.X, Location.Y + control.Location.Y), 
                            control.Size);
                    // Children entirely outside the dirty area are skipped.
                    if (ctrlClip.IntersectsWith(args.ClipRectangle))
                    {
                        ctrlClip.Intersect(args.ClipRectangle);
                        // Saving the state lets the clip and translation below be undone for each
                        // child, so they do not build up across the loop.
                        GraphicsState state = graphics.Save();
                        graphics.SetClip(ctrlClip);

                        // Translate coordinate system
                        graphics.TranslateTransform(Location.X, Location.Y);
                        // The child receives its own rectangle in container coordinates rather
                        // than the intersected clip.
                        control.Paint(new PaintEventArgs(args.Graphics, new Rectangle(control.Location, control.Size)));
                        graphics.Restore(state);
                    }
                }
            }
        }

        // On Parent Change
        protected override void OnParentChanged(EventArgs args)
        {
            foreach (SimpleControl control in controls)
            {
                if (control != null)
                {
                    // Clearing first makes the Parent setter see a change, because setting the
                    // same parent again does nothing.
                    control.Parent = null;
                    control.Parent = this;
                }
            }
            base.OnParentChanged(args);
        }

        // On Padding Changed
        protected override void OnPaddingChanged(EventArgs args)
        {
            // Padding changes the client area, so children need layout again.
            needLayout = true;
        }

        // Child Control List
        public ICollection<SimpleControl> Controls
        {
            get { return controls; }
        }

        // Child Control List
        protected List<SimpleControl> controls = new List<SimpleControl>();
    }
}
