using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;

namespace BrivaVik.Signals
{

    [Serializable]
    /// <summary>
    /// Represents a signal with a range in y coordinate for each sample.
    /// </summary>
    public class SignalRD : Signal1<BrivaVik.Ranges.RangeD>, System.Runtime.Serialization.ISerializable, IEnumerable<BrivaVik.Ranges.RangeD>
    {
        /// <summary>
        /// The data contained in this signal.
        /// </summary>
        protected BrivaVik.Ranges.RangeD[] data;

        #region Conversion
        public static explicit operator SignalRD(SignalSB s)
        {
            return Convert(s);
        }

        public static explicit operator SignalRD(SignalB s)
        {
            return Convert(s);
        }

        public static explicit operator SignalRD(SignalS s)
        {
            return Convert(s);
        }

        public static explicit operator SignalRD(SignalUS s)
        {
            return Convert(s);
        }

        public static explicit operator SignalRD(SignalI s)
        {
            return Convert(s);
        }

        public static explicit operator SignalRD(SignalUI s)
        {
            return Convert(s);
        }

        public static explicit operator SignalRD(SignalL s)
        {
            return Convert(s);
        }

        public static explicit operator SignalRD(SignalUL s)
        {
            return Convert(s);
        }

        public static explicit operator SignalRD(SignalF s)
        {
            return Convert(s);
        }

        public static explicit operator SignalRD(SignalD s)
        {
            return Convert(s);
        }

        public static SignalRD Convert(Signal s)
        {
            if (ReferenceEquals(s, null))
                throw new ArgumentNullException("s");

            if (s is SignalRD)
                return (SignalRD)s;

            throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalRD).Name);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the SignalRD class.
        /// </summary>
        public SignalRD() : base() { }
        /// <summary>
        /// Creates a new instance of the SignalRD class from an array of data.
        /// </summary>
        /// <param name="data">The array containing the data to fill the new instance of the SignalRD class.</param>
        public SignalRD(BrivaVik.Ranges.RangeD[] data) : base(data) { this.data = dataArray; }
        /// <summary>
        /// Creates a new instance of the SignalRD class from a part of an array of data.
        /// </summary>
        /// <param name="s">The signal whose settings are used.</param>
        /// <param name="data">The array containing the data.</param>
        /// <param name="offset">The offset in the array.</param>
        /// <param name="count">The number of samples.</param>
        protected SignalRD(Signal1 s, BrivaVik.Ranges.RangeD[] data, int offset, int count) : base(s, data, offset, count) { this.data = dataArray; }
        /// <summary>
		/// Creates a new instance of the SignalRD class from an array of data.
		/// </summary>
		/// <param name="data">The array containing the data to fill the new instance of the SignalRD class.</param>
		/// <param name="scaleX">The X scale in the new instance of the SignalRD class.</param>
		/// <param name="scaleY">The Y scale in the new instance of the SignalRD class.</param>
        public SignalRD(BrivaVik.Ranges.RangeD[] data, double scaleX, double scaleY) : this(data) { x.Scale = scaleX; y.Scale = scaleY; }
        /// <summary>
        /// Creates a new instance of the SignalRD class from another instance of the same class.
        /// </summary>
        /// <param name="s">THe instance used to initialize the new instance of the SignalRD class.</param>
        public SignalRD(SignalRD s) : this(s, true) { }
		/// <summary>
		/// Creates a new instance of the SignalRD class from another instance of the same class.
		/// </summary>
		/// <param name="s">THe instance used to initialize the new instance of the SignalRD class.</param>
		/// <param name="copyData">Whether to copy data.</param>
		protected SignalRD(SignalRD s, bool copyData) : base(s)
        {
            if (copyData)
            {
                // dataArray and data must always point to the same array. Every place that
                // replaces data also assigns dataArray.
                dataArray = data = (BrivaVik.Ranges.RangeD[])s.data.Clone();
                max = s.max;
                min = s.min;
            }
            else Invalidate();
        }
        /// <summary>
        /// Creates a new instance of the SignalRD class with a specified number of points.
        /// </summary>
        /// <param name="numPoints">The number of points to allocate for the new instance of the SignalRD class.</param>
        public SignalRD(int numPoints) : base(numPoints) { this.data = dataArray; }
        /// <summary>
        /// Creates a new instance of the SignalRD class with a specified number of points and scale.
        /// </summary>
        /// <param name="numPoints">The number of points to allocate for the new instance of the SignalRD class.</param>
        /// <param name="scaleX">The X scale in the new instance of the SignalRD class.</param>
        public SignalRD(int numPoints, double scaleX) : this(numPoints) { x.Scale = scaleX; }
        /// <summary>
        /// Creates a new instance of the SignalRD class with a specified number of points and X range.
        /// </summary>
        /// <param name="numPoints">The number of points to allocate for the new instance of the SignalRD class.</param>
		/// <param name="RangeX">The X range in the new instance of the SignalRD class.</param>
        public SignalRD(int numPoints, BrivaVik.Ranges.RangeD RangeX) : this(numPoints) { x.Offset = RangeX.Low; x.Scale = RangeX.Length / numPoints; }
        /// <summary>
		/// Creates a new instance of the SignalRD class from a given number of points.
		/// </summary>
		/// <param name="numPoints">The number of points to allocate for the new instance of the SignalRD class.</param>
		/// <param name="scaleX">The scale in the new instance of the SignalRD class.</param>
		/// <param name="data">An array containing the data for the new instance of the SignalRD class.</param>
		public SignalRD(int numPoints, double scaleX, BrivaVik.Ranges.RangeD[] data) : this(numPoints)
        {
            x.Scale = scaleX;
            // Seeds min and max from data[0] and widens them over the copy. Only the first numPoints
            // entries are copied, so data must hold at least numPoints entries, and at least one.
            min = data[0].Low;
            max = data[0].High;
            for (int i = 0; i < numPoints; i++)
            {
                this.data[i] = data[i];
                min = Math.Min(min, data[i].Low);
                max = Math.Max(max, data[i].High);
            }
        }
        /// <summary>
        /// Creates a new instance of the SignalRD class from a BinaryReader.
        /// </summary>
        /// <param name="br">The BinaryReader containing the information to fill the new instance of the SignalRD class.</param>
        public SignalRD(BinaryReader br) : this() { Load(br); }
        /// <summary>
        /// Creates a new instance of the SignalRD class from another signal.
        /// </summary>
        /// <param name="s">An instance of SignalRD containing the information to fill the new instance of the SignalRD class.</param>
        /// <param name="start">The starting point in the given signal.</param>
        /// <param name="end">The ending point in the given signal.</param>
        public SignalRD(SignalRD s, int start, int end) : this()
        {
            if (s == null)
                throw new ArgumentNullException("s");
            if (start < 0)
                throw new ArgumentOutOfRangeException("start", "start < 0");
            // end is exclusive, so end may equal s.data.Length. start is not checked against end,
            // and start greater than end gives a negative length.
            if (end > s.data.Length)
                throw new ArgumentOutOfRangeException("end", "end >= s.length");

            x.Offset = s.x.Offset + start * s.x.Scale;
            x.Scale = s.x.Scale;
            y.Offset = s.y.Offset;
            y.Scale = s.y.Scale;

            // For example, start 2 and end 5 copy the three samples at 2, 3 and 4. Note that min
            // and max are not set here.
            int length = end - start;
            dataArray = data = new BrivaVik.Ranges.RangeD[length];
            Array.Copy(s.data, start, data, 0, length);
        }
        /// <summary>
        /// Creates a new instance of the SignalRD class from another signal.
        /// </summary>
        /// <param name="s">An instance of SignalRD containing the information to fill the new instance of the SignalRD class.</param>
        /// <param name="start">The starting point in the given signal.</param>
        /// <param name="end">The ending point in the given signal.</param>
        public SignalRD(SignalRD s, double start, double end)
            : this(s, false)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            x.Offset = start;

            // Indexes are worked out with this signal's x.Scale, which the copy constructor has
            // just taken from s. x.Offset has already been replaced by start, so the source offset
            // s.x.Offset is used here instead.
            int istart = (int)((start - s.x.Offset) / x.Scale);
            int iend = (int)((end - s.x.Offset) / x.Scale);
            if (istart < 0)
                throw new ArgumentOutOfRangeException("start");
            // An end exactly one sample past the data is pulled back so that the end of the signal
            // is accepted. Only ends beyond that throw.
            if (iend == s.data.Length)
                iend -= 1;
            if (iend >= s.data.Length)
                throw new ArgumentOutOfRangeException("end");

            int length = iend - istart;
            dataArray = data = new BrivaVik.Ranges.RangeD[length];

            // Min and max start from the first copied sample. They are then widened over every
            // copied range, so they enclose all Lows and Highs.
            max = s.data[istart].High;
            min = s.data[istart].Low;
            int j = 0;
            try
            {
                for (int i = istart; i < iend; i++)
                {
                    data[j] = s.data[i];
                    max = Math.Max(max, data[j].High);
                    min = Math.Min(min, data[j].Low);
                    j++;
                }
                // Marked as updated only when the copy loop finishes. If the loop leaves through
                // the catch, updated stays as set by Invalidate and the cache is recomputed later.
                updated = true;
            }catch(IndexOutOfRangeException) { }
        }

        protected SignalRD(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            dataArray = data = (BrivaVik.Ranges.RangeD[])info.GetValue("data", typeof(BrivaVik.Ranges.RangeD[]));
            max = info.GetDouble("max");
            min = info.GetDouble("min");
        }
        #endregion

        #region Properties
        /// <summary>
        /// The maximum value in this signal.
        /// </summary>
        protected new double max { get { return base.max == null ? 0 : base.max.High; } set { base.max = new BrivaVik.Ranges.RangeD(value,value); } }
        /// <summary>
        /// The minimum value in this signal.
        /// </summary>
        protected new double min { get { return base.min == null ? 0 : base.min.High; } set { base.min = new BrivaVik.Ranges.RangeD(value, value); } }

        /// <summary>
        /// The offset in Y axis.
        /// </summary>
        public override double OffsetY
        {
            // The Y offset and scale are kept internally in y. The public properties report
            // identity and refuse to be set.
            get { return 0; }
            set { throw new NotSupportedException(); }
        }
        /// <summary>
        /// The scale in the Y axis.
        /// </summary>
        public override double ScaleY
        {
            get { return 1; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The range in Y.
        /// </summary>
        public override BrivaVik.Ranges.RangeD RangeY
        {
            get
            {
                if (!updated)
                    Update();
                // With a negative Y scale, min maps above max, so the two bounds are swapped to
                // keep Low at or below High.
                if (y.Scale > 0)
                    return new BrivaVik.Ranges.RangeD(ConvertY(min), ConvertY(max));
                else
                    return new BrivaVik.Ranges.RangeD(ConvertY(max), ConvertY(min));
            }
        }

        /// <summary>
        /// The data containes in this instance of the SignalRD class.
        /// </summary>
        public BrivaVik.Ranges.RangeD[] Data
        {
            get { return data; }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException();
                // The array is taken by reference, not copied. Invalidate makes the cached min and
                // max be recomputed.
                dataArray = data = value;
                Invalidate();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public new SignalRD Clone() { return (SignalRD)clone(); }

        /// <summary>
        /// Creates a new object that is a copy of the current instance without copying data.
        /// </summary>
        public new SignalRD CloneEmpty() { return (SignalRD)cloneEmpty(); }

        /// <summary>
        /// Recalculates the maximum and minimum values of the signal.
        /// </summary>
        public override void Update()
        {
            if (data != null && data.Length > 0)
            {
                // The RangeX bounds are turned back into indexes, so the cached min and max cover
                // the whole X extent of the signal.
                BrivaVik.Ranges.RangeD r = GetRangeY(ConvertX(RangeX.Low), ConvertX(RangeX.High));
                min = r.Low;
                max = r.High;
            }
            updated = true;
        }

        /// <summary>
        /// Resizes the arrays used to contain the data in this instance of the SignalRD class.
        /// </summary>
        /// <param name="newSize">The new size of the arrays.</param>
        public override void Resize(int newSize)
        {
            // Unwraps the circular buffer first, so resizing keeps the samples in order from index
            // 0.
            UnwrapC();
            Array.Resize<BrivaVik.Ranges.RangeD>(ref data, newSize);
            dataArray = data;
        }


        #region Conversion Methods
        /// <summary>
        /// Converts an integral signal value into a real signal value.
        /// </summary>
        public double ConvertY(double r)
        {
            return y.Offset + r * y.Scale;
        }

        /// <summary>
        /// Converts an integral signal value into a real signal value.
        /// </summary>
        public BrivaVik.Ranges.RangeD ConvertY(BrivaVik.Ranges.RangeD r)
        {
            return y.Offset + r * y.Scale;
        }
        #endregion

        /// <summary>
        /// Gets the highest and lowest values between two positions of this signal.
        /// </summary>
        /// <param name="start">The starting position.</param>
        /// <param name="end">The ending position.</param>
        /// <returns>The highest and lowest value.</returns>
        public override BrivaVik.Ranges.RangeD GetRangeY(double start, double end)
        {
            // Converts both X positions to indexes, takes the raw range over them and then applies
            // the Y offset and scale. A negative y.Scale flips the range through the RangeD
            // multiplication.
            return y.Offset + GetRangeY(ConvertX(start), ConvertX(end)) * y.Scale;
        }

        private BrivaVik.Ranges.RangeD GetRangeY(int startIndex, int endIndex)
        {
            if (startIndex > endIndex)
            {
                return ArrayTools.Range(data, startIndex, data.Length - 1).Union(ArrayTools.Range(data, 0, endIndex));
            }
            else
            {
                return ArrayTools.Range(data, startIndex, endIndex);
            }
        }

        /// <summary>
        /// Gest the value in a given sample.
        /// </summary>
        public override double GetValue(int x)
        {
            try
            {
                return ConvertY((data[x].Low + data[x].High) / 2);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Draws the signal in a graphic device context.
        /// </summary>
        /// <param name="g">The graphic device context.</param>
        /// <param name="canvas">The region where the info is going to be drawn.</param>
        /// <param name="rangeX">The range in the X coordinate of the signal to be drawn.</param>
        /// <param name="rangeY">The range on the Y coordinate of the signal to be drawn.</param>
        /// <param name="clip">The region to be clipped.</param>
        /// <param name="pen">The pen to be used when drawing.</param>
        /// <param name="drawingMethod">The drawing method.</param>
        public override void Draw(Graphics g, Rectangle canvas, BrivaVik.Ranges.RangeD rangeX, BrivaVik.Ranges.RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawingMethod)
        {
            try
            {
                // dataLength is the number of samples holding data. When it is zero nothing is drawn, even
                // though the backing array may have capacity.
                if (dataLength > 0)
                {
                    if (data == null || data.Length == 0)
                        throw new BrivaVikException("(data==null)||(data.Length==0) when dataLength>0");

                    if (!updated)
                        Update();

                    if (!rangeX.Intersects(RangeX))
                        return;

                    // range inside boundaries (valid indexes)
                    BrivaVik.Ranges.RangeD rangeX_ = rangeX.Intersection(RangeX);

                    // rangeIX: indexes of the samples inside the interval to be displayed
                    BrivaVik.Ranges.RangeI rangeIX = BrivaVik.Ranges.RangeI.Round((rangeX_ - x.Offset) / x.Scale);

                    // rangeIC: sample indexes (pixels in canvas) corresponding to each sample index. These pixels contain one or more samples.
                    BrivaVik.Ranges.RangeI rangeIC = BrivaVik.Ranges.RangeI.Round((double)canvas.Left + (rangeX_ - rangeX.Low) / rangeX.Length * (double)(canvas.Right - canvas.Left));

                    // rangeIClip: ignore indexes in canvas that are not in the clipped region
                    BrivaVik.Ranges.RangeI rangeClip = new BrivaVik.Ranges.RangeI(clip.Left, clip.Right);
                    if (!rangeIC.Intersects(rangeClip))
                        return;
                    rangeClip = rangeIC.Intersection(rangeClip);

                    // range inside boundaries (valid values)
                    if (!rangeY.Intersects(RangeY))
                        return;
                    BrivaVik.Ranges.RangeD rangeY_ = rangeY.Intersection(RangeY);

                    // Constants used for reducing operations in the next loop.
                    double a = (canvas.Top - canvas.Bottom) / rangeY.Length;
                    double b = canvas.Bottom - rangeY.Low * a;
                    double s = y.Scale * a;
                    double o = b + y.Offset * a;
                    // A zero-length rangeY makes a infinite or NaN. Throwing here stops the loop
                    // below from drawing with meaningless coordinates.
                    if (double.IsNaN(s) || double.IsInfinity(s)) throw new BrivaVikException("Could not calculate scale.");
                    if (double.IsNaN(o) || double.IsInfinity(o)) throw new BrivaVikException("Could not calculate offset.");

                    // Takes this branch when there are at least as many samples as pixel columns.
                    // Each column then shows the min/max envelope of its samples. Otherwise a
                    // polyline is drawn through the sample midpoints.
                    if (rangeIX.Length >= rangeIC.Length)
                    {
                        if (drawingMethod == DrawingMethods.MinMax)
                        {
                            // draws the vertical range of every sample.
                            int dataLow, dataHigh, low, high;
                            // Number of samples that fall into each pixel column. For example,
                            // 1000 samples over a canvas span 199 pixels wide give 1000 / 200 =
                            // 5 samples per column.
                            float dataIFactor = (float)((double)rangeIX.Length / (double)(rangeIC.Length + 1));
                            // dataILow is chosen so that dataILow + c * dataIFactor is the first
                            // sample drawn in column c. It starts from dataStart, so the indexes
                            // are positions in the backing buffer and may run past its end.
                            int dataILow = dataStart + rangeIX.Low - (int)Math.Round((double)(rangeIC.Low * dataIFactor));
                            // The first column's lower bound is computed before the loop. After
                            // that, each column's low index is the previous column's high index,
                            // so neighbouring columns share one boundary sample and leave no gaps.
                            dataHigh = dataILow + (int)Math.Round(rangeClip.Low * dataIFactor);
                            // Wraps the index back into the buffer. It is subtracted only once, so
                            // this assumes the overshoot is less than one buffer length.
                            if (dataHigh >= data.Length)
                                dataHigh -= data.Length;

                            BrivaVik.Ranges.RangeI r;
                            for (int c = rangeClip.Low; c <= rangeClip.High; c++)
                            {
                                try
                                {
                                    dataLow = dataHigh;
                                    dataHigh = dataILow + (int)Math.Round((double)(c + 1) * dataIFactor);
                                    if (dataHigh >= data.Length)
                                        dataHigh -= data.Length;

                                    BrivaVik.Ranges.RangeD sr;
                                    // When the high index has wrapped below the low index, the
                                    // span crosses the end of the buffer. It is then split into a
                                    // tail part and a head part, which are joined.
                                    if (dataHigh < dataLow)
                                    {
                                        sr = ArrayTools.Range(data, dataLow, data.Length - 1).Union(ArrayTools.Range(data, 0, dataHigh));
                                    }
                                    else
                                    {
                                        sr = ArrayTools.Range(data, dataLow, dataHigh);
                                    }
                                    // Maps the sample range to pixel rows with o + value * s.
                                    // Because a is negative, larger values land on smaller pixel
                                    // Y.
                                    r = BrivaVik.Ranges.RangeI.Round(o + sr * s);

                                    low = r.Low;
                                    high = r.High;
                                    // A span of zero or one pixel would draw as a dot or hardly
                                    // show, so a one-pixel horizontal stroke is drawn instead. A
                                    // negative difference, which happens when the Y scale is
                                    // inverted, takes the vertical branch.
                                    if ((high - low) < 2 && (high - low) > -1)
                                    {
                                        g.DrawLine(pen, c, low, c + 1, low);
                                    }
                                    else
                                    {
                                        g.DrawLine(pen, c, low, c, high);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                        }
                        else
                        {
                            throw new BrivaVikException("Unknown drawing method.");
                        }
                    }
                    else
                    {
                        // ==========
                        // if there is less samples than pixels, it is better to calculate the average value for each pixel (looping through each pixel) 
                        //  instead of calculating the max and min for each sample (looping through samples).
                        {
                            // The polyline branch reads data[rangeIX.Low + i] directly, without
                            // wrapping. The buffer must therefore be unwrapped first.
                            UnwrapC();
                            // one sample in every rangeX.Length/canvas.Width pixels

                            double dataFactor = canvas.Width / rangeX.Length;

                            // every pixel represents dataFactor samples.
                            float linePointsFactor = (float)(dataFactor * x.Scale);

                            int canvasPixelRef = canvas.Left + (int)Math.Round((ConvertX(rangeIX.Low) - rangeX.Low) * dataFactor);

                            // Adds one extra sample before the visible window when there is room,
                            // so the line enters from the left edge instead of starting inside the
                            // canvas.
                            if (canvasPixelRef > canvas.Left && rangeIX.Low > 0)
                            {
                                // previous sample
                                rangeIX.Low -= 1;
                                canvasPixelRef = canvas.Left + (int)Math.Round((ConvertX(rangeIX.Low) - rangeX.Low) * dataFactor);
                            }
                            // Also adds one sample after the window, capped at dataLength - 1 so the index
                            // stays within the samples that hold data.
                            rangeIX.High = Math.Min(dataLength - 1, rangeIX.High + 1);
                            // Halving s turns (Low + High) * s into the midpoint of each range,
                            // which saves a division per sample.
                            s /= 2;
                            int canvasPixel = canvasPixelRef;
                            int canvasPixelValue = (int)(o + (data[rangeIX.Low].Low + data[rangeIX.Low].High) * s);
                            System.Drawing.Point[] points = new System.Drawing.Point[rangeIX.Length + 1];
                            points[0] = new System.Drawing.Point(canvasPixel, (int)canvasPixelValue);
                            for (int i = 1; i < rangeIX.Length + 1; i++)
                            {
                                try
                                {
                                    // Each point's X is the pixel of the first sample plus i times
                                    // the pixels per sample. For example, an x.Scale of 0.01 with
                                    // 5000 pixels per X unit gives a step of 50 pixels.
                                    canvasPixel = canvasPixelRef + (int)(i * linePointsFactor);

                                    canvasPixelValue = (int)(o + (data[rangeIX.Low + i].Low + data[rangeIX.Low + i].High) * s);

                                    points[i] = new System.Drawing.Point(canvasPixel, (int)canvasPixelValue);
                                }catch(Exception ex) { throw ex; }
                            }
                            g.DrawLines(pen, points);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #region Statistical methods
        /// <summary>
        /// Calculates the average value of the entire signal.
        /// </summary>
        /// <returns>The average value of the signal.</returns>
        public override double Average() { throw new NotImplementedException(); }

        /// <summary>
        /// Calculates the average value of the signal inside a given range in x.
        /// </summary>
        /// <param name="rangeX">The range in x.</param>
        /// <returns>The average value of the signal.</returns>
        public override double Average(BrivaVik.Ranges.RangeD rangeX)
        {
            BrivaVik.Ranges.RangeI[] inds = GetIndexC(rangeX);
            // GetIndexC gives one index range, or two when the requested window wraps around the
            // buffer. The two averages are then weighted by their sample counts.
            if (inds.Length == 1)
                return y.Offset + ArrayTools.Average(data, inds[0].Low, inds[0].High) * y.Scale;
            else
            {
                double avg1 = ArrayTools.Average(data, inds[0].Low, inds[0].High);
                double avg2 = ArrayTools.Average(data, inds[1].Low, inds[1].High);
                // For example, averages of 2 over 3 samples and 4 over 1 sample combine to (6 + 4)
                // / 4 = 2.5 before the Y scale and offset are applied.
                return y.Offset + (avg1 * (inds[0].Length + 1) + avg2 * (inds[1].Length + 1)) / (inds[0].Length + inds[1].Length + 2) * y.Scale;
            }
        }
        #endregion
        #region Processing methods
        /// <summary>
        /// Inverts the signal in Y coordinate.
        /// </summary>
        public override void Invert()
        {
            // Inversion only negates the Y transform and leaves the stored ranges unchanged.
            y.Offset = -y.Offset;
            y.Scale = -y.Scale;
        }

        /// <summary>
        /// Appends one Signal to the end of this signal.
        /// </summary>
        /// <param name="s">The Signal to concatenate to this Signal.</param>
        public override void Concatenate(Signal s)
        {
            if (s is SignalRD) Concatenate((SignalRD)s);
            else throw new NotImplementedException();
        }
        /// <summary>
        /// Appends one Signal to the end of this signal.
        /// </summary>
        /// <param name="s">The Signal to concatenate to this Signal.</param>
        public void Concatenate(SignalRD s)
        {
            // The signals must share an X step; only the data is joined, and this signal's X
            // offset is kept.
            if (s.x.Scale != x.Scale)
                throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");

            if (s.data == null || s.data.Length == 0)
                return;

            // An empty target takes a copy of the other signal's buffer together with its start
            // and count.
            if (data == null)
            {
                dataArray = data = new BrivaVik.Ranges.RangeD[s.data.Length];
                System.Array.Copy(s.data, data, s.data.Length);
                dataStart = s.dataStart;
                dataLength = s.dataLength;
            }
            else
            {
                BrivaVik.Ranges.RangeD[] tmpData = new BrivaVik.Ranges.RangeD[dataLength + s.dataLength];
                int dataOff = 0;
                // In a wrapped buffer the samples run from dataStart to the end of the array and
                // then continue from index 0.
                if (IsWrapped)
                {
                    dataOff = data.Length - dataStart;
                    Array.Copy(data, dataStart, tmpData, 0, dataOff);
                    Array.Copy(data, 0, tmpData, dataOff, dataLength - dataOff);
                }
                else
                {
                    Array.Copy(data, dataStart, tmpData, 0, dataLength);
                }

                dataOff = dataLength;
                if (s.IsWrapped)
                {
                    int aux = s.data.Length - s.dataStart;
                    Array.Copy(s.data, s.dataStart, tmpData, dataOff, aux);
                    Array.Copy(s.data, 0, tmpData, dataOff + aux, s.dataLength - aux);
                }
                else
                {
                    Array.Copy(s.data, s.dataStart, tmpData, dataOff, s.dataLength);
                }

                // Both signals' samples, oldest first, become the new unwrapped buffer.
                dataArray = data = tmpData;

                updated = false;
            }

            Invalidate();
        }
        /// <summary>
        /// Adds the values in a given signal to the values of this signal.
        /// </summary>
        /// <param name="s">The signal to add.</param>
        public void Add(SignalRD s) { throw new NotImplementedException(); }

        /// <summary>
        /// Subtracts the values in a given signal to the values of this signal.
        /// </summary>
        /// <param name="s">The signal to subtract.</param>
        public void Subtract(SignalRD s) { throw new NotImplementedException(); }

        /// <summary>
        /// Scales the signal by a given factor.
        /// </summary>
        /// <param name="scale">The factor to scale.</param>
        public override void Scale(double scale)
        {
            y.Scale *= scale;
        }

        /// <summary>
        /// Changes the scale in X coordinate while mantaining an static point.
        /// </summary>
        /// <param name="scale"></param>
        /// <param name="center"></param>
        public override void Stretch(double scale, double center)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Appends one data point with a specified value to the beginning of the signal.
        /// </summary>
        /// <param name="value">The data value to be appended.</param>
        public override void ExtendLeft(int numPoints, double value)
        {
            ExtendLeft(numPoints, new BrivaVik.Ranges.RangeD(value, value));
        }
        /// <summary>
        /// Appends numPoints with value to the beginning of the signal.
        /// </summary>
        /// <param name="value">The data value to be appended.</param>
        public void ExtendLeft(int numPoints, BrivaVik.Ranges.RangeD value)
        {
            if (data == null)
            {
                data = new BrivaVik.Ranges.RangeD[numPoints];
                ArrayTools.SetValue(data, value);
            }
            else
                ArrayTools.ExtendLeft(ref data, numPoints, value);
            dataArray = data;
            // Prepending moves the X origin left by the length of the new samples, so existing
            // samples keep their X positions.
            x.Offset -= numPoints * x.Scale;
            Invalidate();
        }
        /// <summary>
        /// Appends one data point with a specified value at the end of the signal.
        /// </summary>
        /// <param name="value">The data point to be appended.</param>
        public override void ExtendRight(int numPoints, double value)
        {
            ExtendRight(numPoints, new BrivaVik.Ranges.RangeD(value, value));
        }
        /// <summary>
        /// Appends numPoints with value to the end of the signal.
        /// </summary>
        /// <param name="value">The data point to be appended.</param>
        public void ExtendRight(int numPoints, BrivaVik.Ranges.RangeD value)
        {
            if (data == null)
            {
                data = new BrivaVik.Ranges.RangeD[numPoints];
                ArrayTools.SetValue(data, value);
            }
            else
                ArrayTools.ExtendRight(ref data, numPoints, value);
            dataArray = data;
            Invalidate();
        }
        /// <summary>
        /// Truncates the beginning of the signal.
        /// </summary>
        public override void TruncateLeft(int numPoints)
        {
            ArrayTools.TruncateLeft(ref data, numPoints);
            dataArray = data;
            // Dropping leading samples moves the X origin right, so the remaining samples keep
            // their X positions.
            x.Offset += numPoints * x.Scale;
            Invalidate();
        }

        /// <summary>
        /// Truncates the end of the signal.
        /// </summary>
        public override void TruncateRight(int numPoints)
        {
            ArrayTools.TruncateRight(ref data, numPoints);
            dataArray = data;
            Invalidate();
        }
        #endregion
        #region Miscellaneous
        public override String ToString()
        {
            return GetType() + " X[" + x.Unit.ToString(RangeX.Low) + "," + x.Unit.ToString(RangeX.High) +
                "," + dataLength + "samples," + data.Length + "capacity] Y[" + y.Unit.ToString(RangeY.Low) + "," + y.Unit.ToString(RangeY.High) + "]";
        }
        protected override Signal clone() { return new SignalRD(this, true); }
        /// <summary>
        /// Creates a new object that is a copy of the current instance without copying data.
        /// </summary>
        protected override Signal cloneEmpty() { return new SignalRD(this, false); }
		/// <summary>
		/// Creates a new object that is an empty copy of the current instance with a given capicity.
		/// </summary>
		protected override Signal cloneEmpty(int capacity) { SignalRD s = new SignalRD(this, false); s.Data = new BrivaVik.Ranges.RangeD[capacity]; return s; }
        /// <summary>
        /// Creates a new signal with numPoints that is a resample of the current instance.
        /// </summary>
        protected override Signal resample(int numPoints) { throw new NotSupportedException(); }
        #endregion
        #region Input/Output Methods
        public override void Save(BinaryWriter bw) { throw new NotImplementedException(); }
        public void Load(BinaryReader br) { throw new NotImplementedException(); }
        #endregion

        #region IEnumerable
        IEnumerator<BrivaVik.Ranges.RangeD> IEnumerable<BrivaVik.Ranges.RangeD>.GetEnumerator()
        {
            // if the data is wraped then it returns first the values from the start to the end of the data in the buffer
            // and then from the start in the buffer to the end
            if (IsWrapped)
            {
                for (int i = dataStart; i < dataArray.Length; i++)
                {
                    yield return data[i];
                }
                // The modulo gives the index one past the last valid sample after wrapping.
                int dataEnd = (dataStart + dataLength) % dataArray.Length;
                for (int i = 0; i < dataEnd; i++)
                {
                    yield return data[i];
                }
            }
            else
            {
                // Unwrapped, the valid samples are contiguous from dataStart for dataLength entries.
                int dataEnd = dataStart + dataLength;
                for (int i = dataStart; i < dataEnd; i++)
                {
                    yield return data[i];
                }
            }
        }
        /// <summary>
        /// Yields the samples inside rangeX. When the window wraps, the tail part comes first and
        /// then the head part, with inclusive bounds in both.
        /// </summary>
        public IEnumerator<BrivaVik.Ranges.RangeD> DataInRange(BrivaVik.Ranges.RangeD rangeX)
        {
            BrivaVik.Ranges.RangeI[] index = GetIndexC(rangeX);
            if (index.Length == 1)
            {
                for (int i = index[0].Low; i <= index[0].High; i++)
                {
                    yield return data[i];
                }
            }
            else
            {
                for (int i = index[0].Low; i <= index[0].High; i++)
                {
                    yield return data[i];
                }
                for (int i = index[1].Low; i <= index[1].High; i++)
                {
                    yield return data[i];
                }
            }
        }
        #endregion
        #region ISerializable Members

        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The base class writes its own fields first. The key names used here must match those
            // read in the serialization constructor.
            GetObjectData(info, context);
            info.AddValue("data", data);
            info.AddValue("max", max);
            info.AddValue("min", min);
        }
        #endregion
        #endregion
    }
}
