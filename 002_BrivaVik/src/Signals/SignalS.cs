/*
 * Stores a sampled signal as raw 16-bit samples plus linear axis mappings (x.Offset/x.Scale for
 * position, y.Offset/y.Scale for amplitude), so a sample's physical value is y.Offset + raw *
 * ScaleY. Arithmetic operators clone the left operand and call the matching in-place method, and
 * several in-place operations change only the y mapping while leaving raw samples as they are.
 * Conversions from the other sample types rescale the y mapping so the source values fit into a
 * short. A cached raw min/max, guarded by the updated flag, feeds RangeY and Draw and is refreshed
 * lazily by Update. Save and Load use a versioned binary layout with optionally gzip-compressed
 * samples, and ISerializable stores the keys "data", "max" and "min".
 */
using System;
using System.Drawing;
using System.IO;

using System.Runtime.Serialization;


using BrivaVik.Ranges;

namespace BrivaVik.Signals
{
    /// <summary>
    /// One dimensional array of signed shorts.
    /// </summary>
    [Serializable]
    public class SignalS : Signal1<short>, ISerializable
    {
        /// <summary>
        /// Private alias of the inherited Data property so the code can use the lower-case name;
        /// assigning it sets Data.
        /// </summary>
        private short[] data
        {
            get { return Data; }
            set { Data = value; }
        }

        #region Operators
        /// <summary>
        /// The clone's y mapping is inverted while raw samples keep their values, e.g. offset 1,
        /// scale 0.5 and raw 4 read as 3 before and -3 after.
        /// </summary>
        public static SignalS operator -(SignalS s)
        {
            SignalS clone = s.Clone();           
            clone.Invert();
            return clone;
        }

        /// <summary>
        /// Performs the same steps as unary minus: clone, then invert the y mapping.
        /// </summary>
        public static SignalS operator ~(SignalS s)
        {
            SignalS clone = s.Clone();
            clone.Invert();
            return clone;
        }

        /// <summary>
        /// Returns a clone of s0 with s1 added in amplitude; see Add(SignalS) for how raw samples
        /// and offsets combine.
        /// </summary>
        public static SignalS operator +(SignalS s0, SignalS s1)
        {
            SignalS clone = s0.Clone();
            clone.Add(s1);
            return clone;
        }

        /// <summary>
        /// The constant is added by moving the clone's OffsetY; raw samples are not touched.
        /// </summary>
        public static SignalS operator +(SignalS s, double offset)
        {
            SignalS clone = s.Clone();
            clone.Add(offset);
            return clone;
        }

        public static SignalS operator -(SignalS s0, SignalS s1)
        {
            SignalS clone = s0.Clone();
            clone.Subtract(s1);
            return clone;
        }

        /// <summary>
        /// Here &amp; means concatenation: the clone gets s1's samples appended, so both must share
        /// ScaleX, ScaleY and OffsetY.
        /// </summary>
        public static SignalS operator &(SignalS s0, SignalS s1)
        {
            SignalS clone = s0.Clone();
            clone.Concatenate(s1);
            return clone;
        }

        /// <summary>
        /// Scaling changes only ScaleY and OffsetY of the clone.
        /// </summary>
        public static SignalS operator *(SignalS s, double scale)
        {
            SignalS clone = s.Clone();
            clone.Scale(scale);
            return clone;
        }

        /// <summary>
        /// Division is done as multiplication by 1 / scale, e.g. 4 multiplies ScaleY and OffsetY by
        /// 0.25; because this is double arithmetic, 0 yields an infinite factor rather than an
        /// exception.
        /// </summary>
        public static SignalS operator /(SignalS s, double scale)
        {
            SignalS clone = s.Clone();
            clone.Scale(1 / scale);
            return clone;
        }

        /// <summary>
        /// Right shift passes i to Shift; the left shift operator below passes -i, so the two
        /// mirror each other.
        /// </summary>
        public static SignalS operator >>(SignalS s, int i)
        {
            SignalS clone = s.Clone();
            clone.Shift(i);
            return clone;
        }

        public static SignalS operator <<(SignalS s, int i)
        {
            SignalS clone = s.Clone();
            clone.Shift(-i);
            return clone;
        }


        //Conversion
        public static explicit operator SignalS(SignalSB s)
        {
            // Each explicit conversion delegates to Convert, which picks the constructor for the
            // argument's runtime type.
            return Convert(s);
        }

        public static explicit operator SignalS(SignalB s)
        {
            return Convert(s);
        }

        public static explicit operator SignalS(SignalUS s)
        {
            return Convert(s);
        }

        public static explicit operator SignalS(SignalI s)
        {
            return Convert(s);
        }

        public static explicit operator SignalS(SignalUI s)
        {
            return Convert(s);
        }

        public static explicit operator SignalS(SignalL s)
        {
            return Convert(s);
        }

        public static explicit operator SignalS(SignalUL s)
        {
            return Convert(s);
        }

        public static explicit operator SignalS(SignalF s)
        {
            return Convert(s);
        }
        public static explicit operator SignalS(SignalD s)
        {
            return Convert(s);
        }

        /// <summary>
        /// Dispatches on the runtime type to the matching converting constructor; a SignalS
        /// argument is returned as the same instance, not a copy, and an unlisted type throws.
        /// </summary>
        public static SignalS Convert(Signal s)
        {
            if (ReferenceEquals(s, null))
                throw new ArgumentNullException("s");

            if (s is SignalSB)
                return new SignalS((SignalSB)s);
            if (s is SignalB)
                return new SignalS((SignalB)s);
            if (s is SignalS)
                return (SignalS)s;
            if (s is SignalUS)
                return new SignalS((SignalUS)s);
            if (s is SignalI)
                return new SignalS((SignalI)s);
            if (s is SignalUI)
                return new SignalS((SignalUI)s);
            if (s is SignalL)
                return new SignalS((SignalL)s);
            if (s is SignalUL)
                return new SignalS((SignalUL)s);
            if (s is SignalF)
                return new SignalS((SignalF)s);
            if (s is SignalD)
                return new SignalS((SignalD)s);

            throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalS).Name);
        }


        /// <summary>
        /// Each static SignalF helper makes an attribute-only copy of the first operand via
        /// CloneEmpty, fills its Data with the element-wise ArrayTools result and calls Invalidate
        /// so cached ranges are rebuilt; the second operand's scale and offset are not read.
        /// </summary>
        public static SignalF Add(SignalF s, float n)
        {
            SignalF clone = s.CloneEmpty();
            clone.Data = ArrayTools.Add(s.Data, n);
            clone.Invalidate();
            return clone;
        }

        public static SignalF Add(SignalF s0, SignalF s1)
        {
            SignalF clone = s0.CloneEmpty();
            clone.Data = ArrayTools.Add(s0.Data, s1.Data);
            clone.Invalidate();
            return clone;
        }

        public static SignalF Subtract(float n, SignalF s)
        {
            SignalF clone = s.CloneEmpty();
            clone.Data = ArrayTools.Subtract(n, s.Data);
            clone.Invalidate();
            return clone;
        }

        /// <summary>
        /// Subtracting a constant reuses ArrayTools.Add with -n.
        /// </summary>
        public static SignalF Subtract(SignalF s, float n)
        {
            SignalF clone = s.CloneEmpty();
            clone.Data = ArrayTools.Add(s.Data, -n);
            clone.Invalidate();
            return clone;
        }

        public static SignalF Subtract(SignalF s0, SignalF s1)
        {
            SignalF clone = s0.CloneEmpty();
            clone.Data = ArrayTools.Subtract(s0.Data, s1.Data);
            clone.Invalidate();
            return clone;
        }

        public static SignalF Multiply(SignalF s, float n)
        {
            SignalF clone = s.CloneEmpty();
            clone.Data = ArrayTools.Multiply(s.Data, n);
            clone.Invalidate();
            return clone;
        }

        public static SignalF Multiply(SignalF s0, SignalF s1)
        {
            SignalF clone = s0.CloneEmpty();
            clone.Data = ArrayTools.Multiply(s0.Data, s1.Data);
            clone.Invalidate();
            return clone;
        }

        /// <summary>
        /// Raw arrays are divided element-wise; the result's UnitY comes from dividing a value of 1
        /// in each operand's UnitY and taking the Base of the quotient.
        /// </summary>
        public static SignalS Divide(SignalS s0, SignalS s1)
        {
            SignalS clone = s0.CloneEmpty();
            clone.Data = ArrayTools.Divide(s0.Data, s1.Data);
            clone.UnitY = (((s0.UnitY.Create(1)) / (s1.UnitY.Create(1))).Base);
            clone.Invalidate();
            return clone;
        }

        /// <summary>
        /// The raw mean is mapped once with scale and offset; this equals the mean of mapped values
        /// because the mapping is linear.
        /// </summary>
        public static double Average(SignalS s)
        {
            return ArrayTools.Average(s.Data, 0, s.Data.Length - 1) * s.y.Scale + s.y.Offset;
        }

        public static double Average(SignalS s, RangeD range)
        {
            // The x bounds are turned into sample indices with ConvertX before averaging.
            return ArrayTools.Average(s.Data, s.ConvertX(range.Low), s.ConvertX(range.High)) * s.y.Scale + s.y.Offset;
        }

        public static double Average(SignalS s, double start, double end)
        {
            // Same as the RangeD overload, with the bounds given as two x values.
            return ArrayTools.Average(s.Data, s.ConvertX(start), s.ConvertX(end)) * s.y.Scale + s.y.Offset;
        }
        #endregion

        /// <summary>
        /// Joins several signals into one; a single element is returned as that instance, and an
        /// empty or null array throws.
        /// </summary>
        public static SignalS Concatenate(params SignalS[] l)
        {
            if (l == null)
                throw new ArgumentNullException("l");

            if (l.Length < 1)
                throw new ArgumentException("l.Length=0", "l");

            if (l.Length == 1)
                return l[0];

            bool sameScale = true;

            // Only neighbouring pairs are compared, which is enough because equality carries along
            // the chain.
            for (int i = 1; i < l.Length; i++)
            {
                if (l[i - 1].x.Scale != l[i].x.Scale)
                {
                    sameScale = false;
                    break;
                }
                if (l[i - 1].y.Scale != l[i].y.Scale || l[i - 1].y.Offset != l[i].y.Offset)
                {
                    sameScale = false;
                    break;
                }
            }

            // With matching mappings, the first signal is cloned and the raw samples of the rest
            // are appended directly.
            if (sameScale)
            {
                SignalS s = l[0].Clone();

                for (int i = 1; i < l.Length; i++)
                {
                    s.Concatenate(l[i]);
                }
                return s;
            }

            // Otherwise every piece goes through SignalD and the joined result is cast back, which
            // picks a new ScaleY from the combined range as the SignalD constructor below does.
            SignalD d = SignalD.Convert(l[0]);

            for (int i = 1; i < l.Length; i++)
            {
                d.Concatenate(SignalD.Convert(l[i]));
            }

            return (SignalS)d;
        }


        #region Constructors
        public SignalS() : base() { }
        public SignalS(int numPoints) : base(numPoints) { }

        public SignalS(short[] data) : base(data) { }
        /// <summary>
        /// Passes a window of data (offset, count) and the attributes of s on to the base
        /// constructor.
        /// </summary>
        protected SignalS(Signal1 s, short[] data, int offset, int count) : base(s, data, offset, count) { }
        
        /// <summary>
        /// Sets both scales directly; offsets stay as the base constructor left them.
        /// </summary>
        public SignalS(short[] data, double scaleX, double scaleY) : this(data)
        {
            x.Scale = scaleX;
            y.Scale = scaleY;
            
        }
        
        /// <summary>
        /// Copy constructor: duplicates the samples and the cached min/max.
        /// </summary>
        public SignalS(SignalS s) : this(s, true) { }

        /// <summary>
        /// The base copy brings the attributes; with copyData false the caller must supply samples,
        /// so the cache is marked stale.
        /// </summary>
        protected SignalS(SignalS s, bool copyData) : base((Signal1)s) //copy attrs            
        {
            if (copyData)
            {
                // The array is cloned so copy and source never share samples; copying min and max
                // keeps the cache valid without a rescan.
                dataArray = data = (short[])s.data.Clone();

                max = s.max;
                min = s.min;
            }
            else
            {
                updated = false;
            }
        }
        

        public SignalS(SignalSB s) : base((Signal1)s)
        {
            // Each signed byte is converted into the new short array; the y mapping copied from s
            // is kept.
            Data = new short[s.Data.Length];

            ArrayTools.Convert(s.Data, Data);

            updated = false;
        }

        /// <summary>
        /// Each byte widens to a short with the same value, so the y mapping copied from s still
        /// applies.
        /// </summary>
        public SignalS(SignalB s) : base((Signal1)s)
        {
            dataArray = data = new short[s.Data.Length];

            for (int i = 0; i < s.Data.Length; i++)
            {
                data[i] = s.Data[i];
            }
            updated = false;
        }

        /// <summary>
        /// Unsigned samples 0..65535 are moved into -32768..32767 by adding short.MinValue, and
        /// OffsetY rises by 32768 * ScaleY so values are unchanged, e.g. scale 1, offset 0, raw
        /// 40000 becomes raw 7232 with offset 32768.
        /// </summary>
        public SignalS(SignalUS s) : base((Signal1)s)
        {
            y.Offset -= short.MinValue * y.Scale;

            dataArray = data = new short[s.Data.Length];

            for (int i = 0; i < s.Data.Length; i++)
            {
                data[i] = (short)(s.Data[i] + short.MinValue);
            }

            updated = false;
        }

        /// <summary>
        /// Only the top 16 bits of each int are kept and ScaleY is multiplied by 65536 to make up
        /// for it, e.g. 196608 becomes 3 and 3 * 65536 gives the same value; the low 16 bits are
        /// dropped.
        /// </summary>
        public SignalS(SignalI s) : base((Signal1)s)
        {
            y.Scale = s.ScaleY * Math.Pow(2, 16);

            dataArray = data = new short[s.Data.Length];

            for (int i = 0; i < s.Data.Length; i++)
            {
                data[i] = (short)(s.Data[i] >>16);
            }

            updated = false;
        }

        public SignalS(SignalUI s) : base((Signal1)s)
        {
            throw new NotImplementedException();
        }

        public SignalS(SignalL s) : base((Signal1)s)
        {
            throw new NotImplementedException();
        }

        public SignalS(SignalUL s) : base((Signal1)s)
        {
            throw new NotImplementedException();

        }

        public SignalS(SignalF s) : base((Signal1)s)
        {


            // ScaleY is chosen so the largest absolute value in the source's RangeY maps to
            // short.MaxValue, e.g. range -2..5 gives ScaleY 5/32767, so 5 becomes 32767 and -2
            // becomes -13106.
            double scaleY = Math.Max(Math.Abs(s.RangeY.High), Math.Abs(s.RangeY.Low));

            y.Scale = scaleY / short.MaxValue;

            dataArray = data = new short[s.Data.Length];

            for (int i = 0; i < s.Data.Length; i++)
            {
                // The cast truncates toward zero rather than rounding.
                data[i] = (short)(s.Data[i] / ScaleY);
            }

            updated = false;
        }

        public SignalS(SignalD s) : base((Signal1)s)
        {
            // Uses the same scaling as the SignalF constructor; when the source has no Data, this
            // signal is left without samples.
            double scaleY = Math.Max(Math.Abs(s.RangeY.High), Math.Abs(s.RangeY.Low));

            y.Scale = scaleY / short.MaxValue;



            if (s.Data != null)
            {
                dataArray = data = new short[s.Data.Length];

                for (int i = 0; i < s.Data.Length; i++)
                {
                    data[i] = (short)(s.Data[i] / ScaleY);
                }
            }

            updated = false;
        }


        public SignalS(int numPoints, double scaleX, double scaleY) : this(numPoints)
        {
            x.Scale = scaleX;
            y.Scale = scaleY;
        }

        /// <summary>
        /// x.Offset starts at RangeX.Low and each sample covers Length / numPoints, e.g. 0..10 with
        /// 1000 points gives 0.01.
        /// </summary>
        public SignalS(int numPoints, RangeD RangeX, double scaleY)
            : this(numPoints)
        {
            x.Offset = RangeX.Low;
            x.Scale = RangeX.Length / numPoints;
            y.Scale = scaleY;
        }

        /// <summary>
        /// Copies the first numPoints samples from data and marks the cache stale.
        /// </summary>
        public SignalS(int numPoints, double scaleX, double scaleY, short[] data)
            : this(numPoints)
        {
            
            x.Scale = scaleX;
            y.Scale = scaleY;
            ArrayTools.Copy(data, this.data, numPoints);
            updated = false;
        }

        /// <summary>
        /// Filled by Load, which rewinds the stream to peek at the header, so the stream must
        /// support seeking.
        /// </summary>
        public SignalS(BinaryReader br) : this()
        {
            Load(br);
        }

        /// <summary>
        /// Create a new instance of SignalS, which is a subset of the original, start is inclusive, end is exclusive.
        /// </summary>
        public SignalS(SignalS s, int start, int end)
            : this()
        {
            // The subset's x.Offset is moved to the first kept sample, e.g. offset 0, scale 0.01
            // and start 100 give 1.0; the y mapping is copied unchanged.
            if (s == null)
                throw new ArgumentNullException("s");

            if (start < 0)
                throw new ArgumentOutOfRangeException("start", "start < 0");

            if (end > s.data.Length)
                throw new ArgumentOutOfRangeException("end", "end >= s.length");

            x.Offset = s.x.Offset + start * s.x.Scale;
            x.Scale = s.x.Scale;

            y.Offset = s.y.Offset;
            y.Scale = s.y.Scale;

            int len = end - start;
            dataArray = data = new short[len];

            Array.Copy(s.data, start, data, 0, len);
        }

        /// <summary>
        /// Subset by x values: starts from an attribute copy of s, turns start and end into indices
        /// by truncation, and copies from startI up to but not including endI; e.g. offset 0, scale
        /// 0.5, start 1, end 3 give indices 2 and 6, samples 2..5 and a new x.Offset of 1.
        /// </summary>
        public SignalS(SignalS s, double start, double end)
            : this(s, false)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            this.x.Offset = start;
            int startI = (int)((start - s.x.Offset) / x.Scale);
            int endI = (int)((end - s.x.Offset) / x.Scale);

            if (startI < 0)
                throw new ArgumentOutOfRangeException("start");

            // An end exactly one past the last sample is pulled back by one.
            if (endI == s.data.Length)
                endI--;

            if (endI >= s.data.Length)
                throw new ArgumentOutOfRangeException("end");

            int len = (endI - startI);

            dataArray = data = new short[len];
            // min and max start at the first kept sample, so the loop only widens them and the
            // cache is valid afterwards.
            this.max = this.min = s.data[(int)startI];

            int k = 0;
            try
            {
                for (int i = startI; i < endI; i++)
                {
                    data[k] = s.data[i];

                    max = Math.Max(max, data[k]);
                    min = Math.Min(min, data[k]);

                    k++;
                }

                updated = true;
            }
            catch (IndexOutOfRangeException)
            { }
            
        }
        #endregion


        #region ISerializable Members

        protected SignalS(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // Reads the same keys that GetObjectData writes.
            dataArray = data = (short[])info.GetValue("data", typeof(short[]));

            max = info.GetInt16("max");
            min = info.GetInt16("min");
        }
        #endregion


        #region Properties

        public override RangeD RangeY
        {
            get
            {
                // The cache is refreshed on demand before the raw min/max are mapped to physical
                // values.
                if (!updated)
                    Update();

                return ConvertY(new RangeS(this.min, this.max));
            }
        }

        public RangeD TotalRangeY
        {
            get
            {
                // Physical span of the whole short range, whatever the samples hold, e.g. ScaleY
                // 0.001 and offset 0 give about -32.768..32.767.
                return ConvertY(new RangeS(short.MinValue, short.MaxValue));
            }
        }

        #endregion

        #region Methods

        public new SignalS Clone()
        {
            // Typed wrappers over the virtual clone and cloneEmpty hooks.
            return (SignalS)clone();
        }

        /// <summary>
        /// Warning: Only copies the Signal1 class, not the actual data.
        /// </summary>
        /// <returns></returns>
        public new SignalS CloneEmpty()
        {
            return (SignalS)cloneEmpty();
        }

        public override void Update()
        {
            // Rescans raw min/max over the indices of RangeX; with null or empty data the old
            // values stay but the cache still counts as updated.
            if (data != null && data.Length > 0)
            {
                RangeS r = GetRangeY(this.ConvertX(this.RangeX.Low), this.ConvertX(this.RangeX.High));
                this.min = r.Low;
                this.max = r.High;
            }
            updated = true;
        }

        //Important conversions functions!!!!!!
        public double ConvertY(short s)
        {
            // Maps a raw sample to its value: y.Offset + raw * ScaleY.
            return y.Offset + s * ScaleY;
        }

        public short ConvertY(double d)
        {
            // Inverse mapping, rounded to the nearest raw step, e.g. offset 1, scale 0.5 and 3.2
            // give 4.4, so 4.
            return (short)System.Math.Round((d - y.Offset) / ScaleY);
        }

        public RangeD ConvertY(RangeS s)
        {
            // Range versions of the same two mappings; the reverse direction rounds through
            // RangeS.Round.
            return y.Offset + s * ScaleY;
        }

        public RangeS ConvertY(RangeD d)
        {
            return RangeS.Round((d - y.Offset) / ScaleY);
        }

        public override RangeD GetRangeY(double start, double end)
        {            
            // Turns the x bounds into indices, takes the raw min/max between them and maps it with
            // y.Scale and y.Offset.
            return y.Offset + GetRangeY(ConvertX(start), ConvertX(end)) * y.Scale;
        }

        RangeS GetRangeY(int startIndex, int endIndex)
        {
            // When startIndex is past endIndex the range wraps: samples from startIndex to the
            // last one are joined with those from the first sample to endIndex.
            if (startIndex > endIndex)
            {
                return ArrayTools.Range(data, startIndex, data.Length - 1).Union(ArrayTools.Range(data, 0, endIndex), false);
            }
            return ArrayTools.Range(data, startIndex, endIndex);
        }

        //return value at this position, not Index
        public override double GetValue(int x)
        {
            // x is used directly as an index into data; the result is that sample's mapped value.
            return ConvertY(data[x]);
        }


        /// <summary>
        /// Draws the part of the signal that falls inside rangeX and rangeY onto canvas, restricted
        /// to clip's columns; it returns early when nothing overlaps, and refreshes the cache first
        /// because RangeY is used in the tests.
        /// </summary>
        public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawType)
        {
            if (data != null && data.Length > 0)
            {
                if (!updated)
                    Update();

                //calculate if its within screen
                if (!rangeX.Intersects(this.RangeX))
                    return;

                // intersected x range
                RangeD rngX = rangeX.Intersection(this.RangeX);

                //indices in the coresponding array for rngX
                RangeI dataRangeX = new RangeI(this.ConvertX(rngX.Low), this.ConvertX(rngX.High));

                //canvas range of intersectional rngX
                RangeI rngXCanvas = new RangeI((int)(canvas.Left + (rngX.Low - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)),
                        (int)(canvas.Left + (rngX.High - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)));
                
                //range of the clip region
                RangeI clippedX = new RangeI(clip.Left, clip.Right);

                //check if this is outside of the clip region
                if (!rngXCanvas.Intersects(clippedX))
                    return;

                //narrow down the region to the intersectional
                clippedX = rngXCanvas.Intersection(clippedX);

                //check if its in the clip's range
                if (!rangeY.Intersects(this.RangeY))
                    return;

                //check if we truly need to draw       
                //narrow down Y
                RangeD rngY = rangeY.Intersection(this.RangeY);


                //now we have to draw from clipped.Left(x) to clipped.Right(x), y[dataRangeX]
                double yScale = (canvas.Top - canvas.Bottom) / rangeY.Length;

                // yScale is negative when Top lies above Bottom, so larger values move up, and
                // yOffset puts rangeY.Low on canvas.Bottom, e.g. Top 0, Bottom 100, rangeY 0..10
                // give yScale -10, yOffset 100, and 3 lands at 70.
                double yOffset = canvas.Bottom - rangeY.Low * yScale;

                // Folds the sample mapping into the screen mapping so one multiply-add turns a raw
                // sample into a pixel row; with ScaleY 0.01 and OffsetY 0 above, cYScale is -0.1,
                // cYOffset 100, and raw 300 lands at 70.
                double cYScale = this.ScaleY * yScale;
                double cYOffset = yOffset + this.OffsetY * yScale;

                // A zero-length rangeY makes these NaN or infinite, and drawing stops with an
                // exception instead of using such coordinates.
                if (double.IsNaN(cYScale) || double.IsInfinity(cYScale))
                    throw new BrivaVikException("Could not calculate scale.");

                if (double.IsNaN(cYOffset) || double.IsInfinity(cYOffset))
                    throw new BrivaVikException("Could not calculate offset.");

                // More samples than pixel columns: step is samples per column, e.g. 1000 samples
                // over 200 columns give 5.
                if (dataRangeX.Length > rngXCanvas.Length)
                {
                    // We have more visible data points than pixels

                    float step = (float)(dataRangeX.Length) / (float)rngXCanvas.Length;

                    //Draw per pixel the min and max values over the same range
                    if (drawType == DrawingMethods.MinMax)
                    {
                        // MinMax windows are chained: each column starts where the previous one
                        // ended, beginning at the first clipped column, and end is capped at the
                        // last sample.
                        int start, end;

                        end = dataRangeX.Low + (int)((clippedX.Low - rngXCanvas.Low) * step);
                        RangeD r;
                        int y1, y2;

                        for (int i = clippedX.Low - rngXCanvas.Low; i <= clippedX.High - rngXCanvas.Low; i++)
                        {
                            start = end;                          

                            end = Math.Min(dataRangeX.Low + (int)((i + 1) * step), data.Length - 1);

                            // The raw range of the column's samples is mapped to pixel rows.
                            r = cYOffset + ArrayTools.Range(data, start, end) * cYScale;

                            y1 = (int)r.Low;
                            y2 = (int)r.High;

                            //if difference is small draw line
                            if (y2 - y1 < 2 && y2 - y1 > -1)
                            {
                                // A span of 0 or 1 pixel is drawn as a one-pixel horizontal stub
                                // so flat stretches stay visible.
                                g.DrawLine(pen, rngXCanvas.Low + i, y1, rngXCanvas.Low + i + 1, y1);                              
                            }
                            else
                            {
                                // Otherwise a vertical line covers the column's extremes.
                                g.DrawLine(pen, rngXCanvas.Low + i, y1, rngXCanvas.Low + i, y2);
                            }
                        }
                    }
                    else if (drawType == DrawingMethods.Average)
                    {
                        int start, end;
                        // Averaging windows are centred on each pixel. The first covers the first
                        // visible sample to half a step; later ones run from (i-0.5)*step to
                        // (i+0.5)*step past it, e.g. step 20 gives 0..10, then 10..30. Lines join
                        // consecutive column averages.
                        end = dataRangeX.Low + (int)(step / 2.0f);

                        // The first window's average seeds y2, so each loop step draws from the
                        // previous column's average to the next.
                        int y2 = (int)(cYOffset + ArrayTools.Average(data, dataRangeX.Low, end) * cYScale);
                        int y1;

                        for (int i = 1; i <= rngXCanvas.Length; i++)
                        {
                            // Both ends are capped at the last sample so the final windows stay
                            // inside the array.
                            start = Math.Min(end, data.Length - 1);
                            end = Math.Min(dataRangeX.Low + (int)((i + 0.5f) * step), data.Length - 1);

                            y1 = y2;
                            y2 = (int)(cYOffset + ArrayTools.Average(data, start, end) * cYScale);

                            g.DrawLine(pen, rngXCanvas.Low + i - 1, y1, rngXCanvas.Low + i, y2);
                        }

                    }
                    else
                    {
                        // Any other DrawingMethods value throws.
                        throw new BrivaVikException("Unknown drawing method.");
                    }
                }
                else
                {
                    //Draw normaly every point,
                    //seconds
                    double pixelsPerS = canvas.Width / rangeX.Length;
                    //in pixels
                    float rc_ScaleX = (float)(pixelsPerS * x.Scale);

                    // Fewer samples than columns: offsetCanvasX is the rounded pixel column of the
                    // first visible sample, and rc_ScaleX is pixels per sample (pixels per x unit
                    // times x.Scale).
                    int offsetCanvasX = canvas.Left + (int)Math.Round((ConvertX(dataRangeX.Low) - rangeX.Low) * pixelsPerS);
                    
                    // If the first visible sample lies right of the canvas edge, drawing starts
                    // one sample earlier so the line comes in from the left.
                    if (offsetCanvasX > canvas.Left && dataRangeX.Low > 0)
                    {
                        dataRangeX.Low--;
                        offsetCanvasX = canvas.Left + (int)Math.Round((ConvertX(dataRangeX.Low) - rangeX.Low) * pixelsPerS);
                    }

                    // One extra sample past the visible end, capped at the last index, lets the
                    // final segment reach the right side.
                    dataRangeX.High = Math.Min(data.Length - 1, dataRangeX.High + 1);


                    int xold;
                    int xPos = offsetCanvasX;
                    int yold;
                    // Each step draws from the previous point to the next; x positions come from
                    // the start offset plus i * rc_ScaleX, so rounding does not build up along the
                    // line.
                    int y = (int)(cYOffset + data[dataRangeX.Low] * cYScale);

                    for (int i = 1; i < dataRangeX.Length + 1; i++)
                    {
                        xold = xPos;
                        xPos = offsetCanvasX + (int)(i * rc_ScaleX);

                        yold = y;
                        y = (int)(cYOffset + data[dataRangeX.Low + i] * cYScale);

                        g.DrawLine(pen, xold, yold, xPos, y);
                    }
                }
            }
        }

        /// <summary>
        /// Negates the whole y mapping; raw samples and the cached raw min/max are unchanged and
        /// stay consistent.
        /// </summary>
        public override void Invert()
        {
            y.Offset = -y.Offset;
            y.Scale = -y.Scale;
        }

        public override void Concatenate(Signal s)
        {
            // Only a SignalS is appended here, through the typed overload.
            if ((object)s is SignalS)
            {
                Concatenate((SignalS)(object)s);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Concatenate(SignalS s)
        {
            // Raw samples are copied without conversion, so ScaleX, OffsetY and ScaleY must match
            // exactly; a null or empty s changes nothing.
            if (s.x.Scale != x.Scale)
                throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");

            if (s.y.Offset != y.Offset)
                throw new ArgumentException("Signals must have the same OffsetY.", "s.OffsetY");

            if (s.y.Scale != y.Scale)
                throw new ArgumentException("Signals must have the same ScaleY.", "s.ScaleY");

            if (s.Data == null || s.Data.Length == 0)
                return;

            int oldlen = data.Length;

            // After Resize to the combined length, s's samples are copied in starting at oldlen.
            Resize(data.Length + s.data.Length);

            Array.Copy(s.data, 0, data, oldlen, s.data.Length);

            // If both caches are valid they are merged by comparison, avoiding a rescan; otherwise
            // this cache is marked stale.
            if (updated && s.updated)
            {
                if (s.min < min)
                    min = s.min;

                if (s.max > max)
                    max = s.max;
            }
            else
            {
                updated = false;

            }

            // Listeners are told of the change once samples and cache are consistent.
            OnChanged(this, null);
        }

        //adds the signal to this one, in amplitude
        public void Add(SignalS s)
        {
            // With equal ScaleY, adding raw samples and offsets gives the sum of values: (o1 +
            // r1·s) + (o2 + r2·s) = (o1 + o2) + (r1 + r2)·s; Invalidate follows because raw
            // samples changed.
            if (y.Scale == s.y.Scale) //if same scale use faster Int32
            {
                ArrayTools.AddI(data, s.data);
                y.Offset += s.y.Offset;
                Invalidate();
                return;
            }

            throw new NotImplementedException();
        }

        public override void Add(double offset)
        {
            // A constant moves only the offset, so samples and the raw cache are untouched.
            y.Offset += offset;
        }

        public void Subtract(SignalS s)
        {
            // Mirrors Add: raw samples and offsets are subtracted, which needs equal ScaleY.
            if (y.Scale != s.y.Scale)
                throw new NotImplementedException();
            ArrayTools.SubtractI(data, s.data);
            y.Offset -= s.y.Offset;
            Invalidate();
        }
        
        /// <summary>
        /// ScaleY and OffsetY change; raw samples are untouched.
        /// </summary>
        public override void Scale(double scale)
        {
            // Multiplying both keeps every value proportional: (o + r·s)·k = o·k + r·(s·k).
            y.Scale *= scale;
            y.Offset *= scale;
        }

        public override void Stretch(double scale, double center)
        {
            throw new NotImplementedException();
            
        }

        /// <summary>
        /// Returns a new signal of numPoints samples with the same x and y mapping, x.Scale
        /// adjusted below to cover the same span; the cache is refreshed first because two branches
        /// copy min and max.
        /// </summary>
        public SignalS Resample(int numPoints)
        {
            if (numPoints < 1)
                throw new ArgumentOutOfRangeException();

            SignalS s = new SignalS(numPoints, x.Scale, y.Scale);
            s.x.Offset = x.Offset;
            s.y.Offset = y.Offset;
            if (!updated)
                Update();
            
            // Equal length: an independent copy of the samples and cache.
            if (numPoints == data.Length)
            {
                Array.Copy(data, s.data, numPoints);
                s.min = this.min;
                s.max = this.max;
                return s; //return a copy
            }

            // Shrinking averages windows centred on each new sample, e.g. 1000 to 100 gives step
            // 10, sample 0 from 0..5, sample 1 from 5..15, and x.Scale times 10; min/max come from
            // the new samples.
            if (numPoints < data.Length)//decreasing in size
            {
                float step = (float)(data.Length) / (float)numPoints;

                s.data[0] = (short)ArrayTools.Average(data, 0, (int)(step / 2.0f));
                s.max =s.min= s.data[0];
                s.x.Scale = x.Scale * step;

                for (int i = 1; i < numPoints; i++)
                {
                    s.data[i] = (short)ArrayTools.Average(data, (int)((i - 0.5f) * step), (int)((i + 0.5f) * step));
                    s.max = Math.Max(s.max, s.data[i]);
                    s.min = Math.Min(s.min, s.data[i]);
                }
                return s;
            }
            else //increasing in size
            {
                // Enlarging interpolates linearly between neighbours, so new samples lie between
                // two old ones and the old min/max still bound them.
                s.min = this.min;
                s.max = this.max;

                // scale is new points per old interval, e.g. 3 samples to 5 points give 2.5;
                // interval 0 fills points 0..2, interval 1 fills 2..4, and point 2 ends up equal
                // to data[1].
                float scale = (float)numPoints / (float)(data.Length -1);
                s.x.Scale = x.Scale / scale;
                int ab, xn = 0;

                for (int x0 = 0; x0 < data.Length -1; x0++)
                {
                    ab = xn;
                    xn = (int)(scale * (x0 + 1));                    

                    for (int x = ab; x <= xn && x < numPoints; x++)
                    {
                        s.data[x] = (short)(data[x0] + (data[x0 + 1] - data[x0]) * (x - ab) / scale);
                    }
                }
            }

            return s;
        }

        public override string ToString()
        {
            // Type name, then either a note for null or empty data or the x of the first and last
            // sample, the count and the y range via the units; RangeY may trigger Update.
            string s = this.GetType().ToString();

            if (this.data == null)
                s += " Data=<null>";
            else
            {
                if (data.Length == 0)
                    s += " Data.Length=0";
                else
                    s += " X[" + x.Unit.ToString(this.ConvertX(0)) + "," + x.Unit.ToString(this.ConvertX(this.Data.Length - 1)) + "," + this.Data.Length + "samples]"
                        + " Y[" + y.Unit.ToString(this.RangeY.Low) + "," + y.Unit.ToString(this.RangeY.High) + "]";
            }

            return s;
        }

        protected override Signal clone()
        {
            // clone copies samples; both cloneEmpty forms copy only attributes, the capacity form
            // adding a zeroed array of that length.
            return new SignalS(this, true);
        }

        protected override Signal cloneEmpty()
        {
            return new SignalS(this, false);
        }

        protected override Signal cloneEmpty(int capacity)
        {
            SignalS s = new SignalS(this, false);
            s.Data = new short[capacity];

            return s;
        }

        protected override Signal resample(int numPoints)
        {
            // Typed Resample behind the virtual hook.
            return Resample(numPoints);
        }

        #endregion

        #region Saving

        public override void Save(BinaryWriter bw)
        {
            // Saving writes the 1.4 layout with compression enabled.
            bool useCompression = true;
            
            save_1_4(bw, useCompression);
        }

        protected void save_1_4(BinaryWriter bw, bool useCompression)
        {
            // Layout: "SignalS", major 1, minor 4, attributes via SaveData, sample count,
            // compression flag, then either an int byte length with a gzip stream or raw Int16
            // values; load_1 reads the same order.
            bw.Write("SignalS");
            bw.Write((byte)1);
            bw.Write((byte)4);

            SaveData(bw);

            //Save Data Array
            bw.Write(data == null ? 0 : data.Length);

            // The flag is false for null data, matching the branch below that writes no samples.
            bw.Write(useCompression && data != null);

            if (data != null)
            {
                if (useCompression)
                {
                    // Compressing into memory first allows the compressed length to be written
                    // ahead of the bytes so a reader can skip exactly past them.
                    using (MemoryStream ms = new MemoryStream())
                    {
                        ICSharpCode.SharpZipLib.GZip.GZipOutputStream gz = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms);
                        // With IsStreamOwner false, disposing bwz closes gz and completes the gzip
                        // data while ms stays open for Length and WriteTo.
                        gz.IsStreamOwner = false;
                        using (BinaryWriter bwz = new BinaryWriter(gz))
                        {
                            for (int i = 0; i < data.Length; i++)
                            {
                                bwz.Write(data[i]);
                            }
                        }

                        bw.Write((int)ms.Length);

                        ms.WriteTo(bw.BaseStream);
                    }
                }
                else
                {

                    for (int i = 0; i < data.Length; i++)
                    {
                        bw.Write(data[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Peeks at the leading string and restores the position, so the stream must be seekable;
        /// "Signal" means the legacy 1.0 layout, otherwise "SignalS" and two version bytes follow,
        /// and only major version 1 is read.
        /// </summary>
        public void Load(BinaryReader br)
        {
            //peek at version number to check compatibility
            long s = br.BaseStream.Position;
            string str = br.ReadString();
            br.BaseStream.Position = s;

            if (str == "Signal")//Version 1.0
            {
                load_1_0(br);
                return;
            }

            if( br.ReadString() != "SignalS")
                throw new Exception("Could not load " + this.GetType() + " from stream");
            
            byte v0 = br.ReadByte();
            byte v1 = br.ReadByte();

            switch (v0)
            {
                case 1:
                    load_1(br, v1);
                    break;
                default:
                    throw new BrivaVikFileVersionException("Could not load SignalS version: " + v0 + "." + v1 + " from stream.");
            }
        }

        protected void load_1(BinaryReader br, byte minorVer)
        {
            try
            {
                // Minor 2 and later read attributes via LoadData; 1.0 and 1.1 store the text and
                // four single-precision mapping values.
                if (minorVer > 1)
                {
                    LoadData(br);
                }
                else
                {
                    this.text  = br.ReadString();
                    
                    x.Offset = br.ReadSingle();
                    y.Offset = br.ReadSingle();
                    x.Scale = br.ReadSingle();
                    y.Scale = br.ReadSingle();
                }

                int count = br.ReadInt32();
                dataArray = data = new short[count];

                // len counts bytes, two per short, e.g. 3000 samples are 6000 bytes.
                int len = count *2;

                byte[] buffer;

                bool useCompression = false;
                // The compression flag exists only from minor 3 on.
                if (minorVer > 2)
                {
                    useCompression = br.ReadBoolean();                    
                }

                if (useCompression)
                {
                    // streamLength is the compressed byte count written by save_1_4.
                    int streamLength = br.ReadInt32();

                    buffer = new byte[4096];

                    long start = br.BaseStream.Position;
                    using (ICSharpCode.SharpZipLib.GZip.GZipInputStream gz = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(br.BaseStream))
                    {
                        gz.IsStreamOwner = false;

                        int bytes = 0;
                        int count0;

                        while (bytes < len)
                        {
                            count0 = gz.Read(buffer, 0, buffer.Length);
                            if (count0 == 0)
                                throw new BrivaVikFileErrorException("Read error, expected " + buffer.Length + " bytes, got " + count0 + " bytes.");

                            // Buffer.BlockCopy offsets are in bytes, so bytes walks through the
                            // short array byte by byte.
                            Buffer.BlockCopy(buffer, 0, data, bytes, count0);

                            bytes += count0;
                        }

                        
                    }

                    // The position is set to the end of the compressed block explicitly instead of
                    // relying on where decompression left the stream.
                    br.BaseStream.Position = start + streamLength;
                }
                else
                {
                    buffer = new byte[4096];

                    Stream stream = br.BaseStream;
                    int ctotal;
                    int bytes = 0;
                    int count0;

                    // Whole 4096-byte blocks are read first, then the rest, e.g. 6000 bytes give
                    // fastLimit 4096, one block, then 1904 remaining.
                    int fastLimit = len - len % buffer.Length;
                    ctotal = 0;

                    //Reads the vast part of data.
                    while (bytes < fastLimit)
                    {
                        count0 = stream.Read(buffer, 0, buffer.Length);
                        ctotal += count0;

                        Buffer.BlockCopy(buffer, 0, data, bytes, count0);
                        if (count0 < buffer.Length)
                            throw new BrivaVikFileErrorException("Read error, expected " + buffer.Length + " bytes, got " + count0 + " bytes.");

                        bytes += buffer.Length;
                    }

                    if (ctotal < len)
                    {
                        //Reads the rest of the data
                        int Remaining = len - ctotal;

                        // The remainder is less than one block, so it fits in the buffer.
                        count0 = stream.Read(buffer, 0, Remaining);

                        ctotal += count0;

                        Buffer.BlockCopy(buffer, 0, data, bytes, Remaining);
                        if (count0 < Remaining)
                            throw new BrivaVikFileErrorException("Read error, expected " + buffer.Length + " bytes, got " + count0 + " bytes.");
                    }
                }
            }
            catch (Exception)
            {
                // Any failure is reported as a version exception naming the minor version.
                throw new BrivaVikFileVersionException("Could not load " + GetType().Name + " version: 1." + minorVer + " from stream.");
            }
        }

        protected void load_1_0(BinaryReader br)
        {
            // Legacy layout: "Signal", stored count, used count, one skipped Int16, x and y scale,
            // text, the used samples, then stored samples that are read and dropped so the stream
            // ends after this record.
            if (br.ReadString() != "Signal")
                throw new Exception("Could not load SignalS from stream");

            try
            {
                int wholeLen = br.ReadInt32();
                int len = br.ReadInt32();

                br.ReadInt16();

                x.Scale = br.ReadSingle();
                y.Scale = br.ReadSingle();
                text = br.ReadString();

                dataArray = data = new short[len];

                // A used count of 0 makes this throw, which surfaces as the generic load exception
                // below.
                data[0] = br.ReadInt16();

                min = max = data[0];

                int k = 1;

                for (; k < len; k++)
                {
                    data[k] = br.ReadInt16();
                }

                //read the rest

                for (; k < wholeLen; k++)
                {
                    br.ReadInt16();
                }


            }
            catch (Exception)
            {
                throw new Exception("Could not load " + this.GetType().Name + " from stream");
            }
        }

        #endregion

        #region ISerializable Members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base attributes are written first, then samples and cached min/max under the keys
            // the serialization constructor reads.
            this.GetObjectData(info, context);

            info.AddValue("data", data);
            info.AddValue("max", max);
            info.AddValue("min", min);
        }

        #endregion
    }   
}
