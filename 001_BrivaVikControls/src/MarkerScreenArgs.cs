/*
 * Maps signal-space values, given by an X range and a Y range, onto pixels in a screen rectangle
 * with one linear scale and offset per axis fixed in the constructor. The Y scale is negative, so
 * the low end of the Y range lands on the bottom edge. Infinite values, and on X also values
 * outside the range, map one pixel beyond the matching edge.
 */
using System;
using System.Drawing;

using BrivaVik.Ranges;

namespace BrivaVik.Controls
{
    public struct MarkerScreenArgs
    {
        public readonly RangeD VirtualScreenX, VirtualScreenY;
        public readonly RangeI RealScreenX, RealScreenY;
        public readonly double OffsetX, ScaleX;
        public readonly double OffsetY, ScaleY;

        public MarkerScreenArgs(Rectangle realScreen, RangeD rangeX, RangeD rangeY)
        {
            VirtualScreenX = new RangeD(rangeX);
            VirtualScreenY = new RangeD(rangeY);

            RealScreenX = new RangeI(realScreen.Left, realScreen.Right);
            RealScreenY = new RangeI(realScreen.Top, realScreen.Bottom);

            // For x from 10 to 110 and range 0..50, ScaleX is 2 and OffsetX 10, so 20 maps to 50.
            // For y from 0 to 100 and range 0..10, ScaleY is -10 and OffsetY 100, so 3 maps to 70.
            ScaleX = (realScreen.Right - realScreen.Left) / rangeX.Length;
            OffsetX = realScreen.Left - rangeX.Low * ScaleX;
			
            ScaleY = (realScreen.Top - realScreen.Bottom) / rangeY.Length;
            OffsetY = realScreen.Bottom - rangeY.Low * ScaleY;
        }

        public Point FromSignal(PointD p)
        {
            return new Point(FromSignalX(p.X), FromSignalY(p.Y));
        }

        public int FromSignalX(double d)
        {
            if (double.IsInfinity(d))
            {
                // Negative infinity goes past the low edge unless a negative scale reverses the
                // axis.
                if (double.IsNegativeInfinity(d) ^ ScaleX < 0)
                {
                    return RealScreenX.Low - 1;
                }
                else
                {
                    return RealScreenX.High + 1;
                }
            }
            else if (VirtualScreenX.Excludes(d))
            {
                if (d < VirtualScreenX.Low)
                {
                    return RealScreenX.Low - 1;
                }
                else
                {
                    return RealScreenX.High + 1;
                }
            }
            else
            {
                return (int)Math.Round(OffsetX + d * ScaleX);
            }
        }

        public RangeI FromSignalX(RangeD rangeX)
        {
            return new RangeI(FromSignalX(rangeX.Low), FromSignalX(rangeX.High));
        }

        public int FromSignalY(double d)
        {
            if (double.IsInfinity(d))
            {
                // With the usual negative Y scale, negative infinity lands one pixel below the
                // bottom edge.
                if (double.IsNegativeInfinity(d) ^ ScaleY < 0)
                {
                    return RealScreenY.Low - 1;
                }
                else
                {
                    return RealScreenY.High + 1;
                }
            }
            else
            {
                return (int)Math.Round(OffsetY + d * ScaleY);
            }
        }

        public RangeI FromSignalY(RangeD rangeY)
        {
            return new RangeI(FromSignalY(rangeY.Low), FromSignalY(rangeY.High));
        }
    }
}
