using System;
using System.IO;
using System.Drawing;
using BrivaVik.Ranges;
using System.Runtime.Serialization;
using ICSharpCode.SharpZipLib.GZip;

namespace BrivaVik.Signals
{
	/// <summary>
	/// <para>Provides support for operations on time domain signals of type byte.</para>
	/// <para>All operators operate on deep copies and do not have any side effects.</para>
	/// <para>Equals Length in samples (eg. for 1 kHz and 2 seconds Length=2000).</para>
	/// </summary>
	[Serializable]
	public class SignalB : Signal1<byte>, ISerializable
	{
		#region Operators
		/// <summary>
		/// Returns the inversion of a given signal.
		/// All Y-Axis points are negated, OffsetY=-OffsetY, ScaleY=-ScaleY.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static SignalB operator -(SignalB s)
		{
			// Each operator works on a clone, so its operands are never modified.
			SignalB copy = s.Clone();
			copy.Invert();
			return copy;
		}
		/// <summary>
		/// Same as unary minus.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static SignalB operator ~(SignalB s)
		{
			SignalB copy = s.Clone();
			copy.Invert();
			return copy;
		}
		/// <summary>
		/// Adds two signals by adding any corresponding Y-Axis values.
		/// </summary>
		/// <param name="s0"></param>
		/// <param name="s1"></param>
		/// <returns></returns>
		public static SignalB operator +(SignalB s0, SignalB s1)
		{
			SignalB copy = s0.Clone();
			copy.Add(s1);
			return copy;
		}
		/// <summary>
		/// Offsets the signal's OffsetY.
		/// To avoid clipping your offset should be in the signal's coordinate space.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public static SignalB operator +(SignalB s, double offset)
		{
			SignalB copy = s.Clone();
			copy.Add(offset);
			return copy;
		}
		/// <summary>
		/// Subtracts two signals.
		/// </summary>
		/// <param name="s0"></param>
		/// <param name="s1"></param>
		/// <returns></returns>
		public static SignalB operator -(SignalB s0, SignalB s1)
		{
			SignalB copy = s0.Clone();
			copy.Subtract(s1);
			return copy;
		}
		/// <summary>
		/// Concatenates s0 and s1.
		/// s1 is appended to s0. ScaleX and ScaleY of s0 and s1 must be equal.
		/// </summary>
		/// <param name="s0"></param>
		/// <param name="s1"></param>
		/// <returns></returns>
		public static SignalB operator &(SignalB s0, SignalB s1)
		{
			SignalB copy = s0.Clone();
			copy.Concatenate(s1);
			return copy;
		}
		
		/// <summary>
		/// Scales the signal by a given factor.
		/// Identical operation as Scale.
		/// To avoid clipping should be positive.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="scale"></param>
		/// <returns></returns>
		public static SignalB operator *(SignalB s, double scale)
		{
			SignalB copy = s.Clone();
			copy.Scale(scale);
			return copy;
		}
		/// <summary>
		/// Scales the signal by the inverse of a given factor.
		/// Identical operation as Scale(1/scale).
		/// To avoid clipping should be positive.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="scale"></param>
		/// <returns></returns>
		public static SignalB operator /(SignalB s, double scale)
		{
			SignalB copy = s.Clone();
			copy.Scale(1d / scale);
			return copy;
		}

		/// <summary>
		/// Moves the signal horizontally by a given amount. A positive i shifts the signal to the right.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="i"></param>
		/// <returns></returns>
		public static SignalB operator >>(SignalB s, int i)
		{
			SignalB copy = s.Clone();
			copy.Shift(i);
			return copy;
		}
		/// <summary>
		/// Moves the signal horizontally by a given amount. A positive i shifts the signal to the right.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="i"></param>
		/// <returns></returns>
		public static SignalB operator <<(SignalB s, int i)
		{
			SignalB copy = s.Clone();
			// A left shift is a right shift by the negated amount.
			copy.Shift(-i);
			return copy;
		}
		#endregion

		// Default cast operators.
		public static explicit operator SignalB(SignalSB s) { return Convert(s); }
		/// <summary>
		/// Each cast is handled by Convert, so what a cast returns follows the rules of Convert.
		/// </summary>
		public static explicit operator SignalB(SignalS s) { return Convert(s); }
		public static explicit operator SignalB(SignalUS s) { return Convert(s); }
		public static explicit operator SignalB(SignalI s) { return Convert(s); }
		public static explicit operator SignalB(SignalUI s) { return Convert(s); }
		public static explicit operator SignalB(SignalL s) { return Convert(s); }
		public static explicit operator SignalB(SignalUL s) { return Convert(s); }
		public static explicit operator SignalB(SignalF s) { return Convert(s); }
		public static explicit operator SignalB(SignalD s) { return Convert(s); }

		/// <summary>
		/// If s's type is ascendent to SignalB a reference to s is returned, otherwise a SignalB is created from s.
		/// </summary>
		/// <param name="s">Must be one of the following: SignalB, SignalSB, SignalS, SignalUS, SignalI, SignalUI, SignalL, SignalUL, SignalF, SignalD.</param>
		/// <returns></returns>
		public static SignalB Convert(Signal s)
		{
			if (object.ReferenceEquals(s, null)) throw new ArgumentNullException("s");

			if (s is SignalSB) return new SignalB((SignalSB)s);
			// A SignalB is returned as the argument itself, not as a copy.
			if (s is SignalB) return (SignalB)s;
			if (s is SignalS) return new SignalB((SignalS)s);
			if (s is SignalUS) return new SignalB((SignalUS)s);
			if (s is SignalI) return new SignalB((SignalI)s);
			// SignalUI, SignalL and SignalUL have no direct constructor here and go through a
			// SignalD first.
			if (s is SignalUI) return new SignalB(SignalD.Convert(s));
			if (s is SignalL) return new SignalB(SignalD.Convert(s));
			if (s is SignalUL) return new SignalB(SignalD.Convert(s));
			if (s is SignalF) return new SignalB((SignalF)s);
			if (s is SignalD) return new SignalB((SignalD)s);
			throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalB).Name);
		}

		public static double Average(SignalB s)
		{
			// The mapping is linear, so averaging the raw bytes and converting once gives the
			// physical mean. A raw mean of 100 with ScaleY 0.5 and OffsetY -10 gives 40.
			return ArrayTools.Average(s.Data, 0, s.Data.Length - 1) * s.y.Scale + s.y.Offset;
		}
		public static double Average(SignalB s, RangeD range)
		{
			return ArrayTools.Average(s.Data, s.ConvertX(range.Low), s.ConvertX(range.High)) * s.y.Scale + s.y.Offset;
		}
		public static double Average(SignalB s, double start, double end)
		{
			return ArrayTools.Average(s.Data, s.ConvertX(start), s.ConvertX(end)) * s.y.Scale + s.y.Offset;
		}


		/// <summary>
		/// Concatenates an array of SignalB's. 
		/// The length is the coumulative length divided by ScaleX of all SignalB's.
		/// <para>Use this static method instead of repeatedly invoking Concatenate in order to avoid the need to repeatedly reallocate memory.</para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// Use this static method instead of repeatedly invoking Concatenate in order to avoid 
		/// constant repeated reallocation of memory.
		/// </para>
		/// <para>
		/// ScaleX must be the same for all SignalB's.
		/// ScaleY must be exact 1, 1/32767, 1/32768, 1/2147483647 or 1/2147483648.
		/// All ScaleY must be the same.
		/// </para>
		/// </remarks>
		/// <param name="l"></param>
		/// <returns></returns>
		public static SignalB Concatenate(params SignalB[] l)
		{
			if (l == null) throw new ArgumentNullException("l");
			if (l.Length < 1) throw new ArgumentException("l.Length=0", "l");
			// A single signal is returned as the same instance rather than a clone, so changes to
			// the result also change l[0].
			if (l.Length == 1) return l[0];

			// Equality of neighbours is transitive, so T stays true only when every ScaleX, ScaleY
			// and OffsetY equals those of l[0].
			bool T = true;
			for (int i = 1; i < l.Length; i++)
			{
				if (l[i - 1].x.Scale != l[i].x.Scale) { T = false; break; }
				if (l[i - 1].y.Scale != l[i].y.Scale || l[i - 1].y.Offset != l[i].y.Offset) { T = false; break; }
			}

			if (T)
			{
				SignalB copy = l[0].Clone();
				for (int i = 1; i < l.Length; i++)
				{
					copy.Concatenate(l[i]);
				}
				return copy;
			}
			else
			{
				// Mixed scales or offsets are joined as SignalD and then converted back, which
				// recomputes ScaleY from the joined range.
				SignalD sd = SignalD.Convert(l[0]);
				for (int i = 1; i < l.Length; i++)
				{
					sd.Concatenate(SignalD.Convert(l[i]));
				}
				return SignalB.Convert(sd);
			}
		}

		#region Constructors
		/// <summary>
		/// <para>Create a new SignalB with no set dataarray or Y and X scale values.</para>
		/// <para>Useful for inheritance.</para>
		/// </summary>
		public SignalB() : base() { }
		/// <summary>
		/// Creates a new SignalB with the given number of points.
		/// </summary>
		public SignalB(int numPoints)
			: base(numPoints)
		{ }
		/// <summary>
		/// Initializes a new SignalB from a given byte array.
		/// </summary>
		public SignalB(byte[] data)
			: base(data)
		{ }
		protected SignalB(Signal1 s, byte[] data, int offset, int count)
			: base(s, data, offset, count)
		{ }
		/// <summary>
		/// Clones s and all variables.
		/// </summary>
		public SignalB(SignalB s)
			: this(s, true)
		{ }
		protected SignalB(SignalB s, bool copyData)
			: base(s)
		{
			if (copyData)
			{
				// The array is cloned, so the copy and the source never share samples. min and max
				// are copied along with it, so the range does not have to be recomputed.
				dataArray = data = (byte[])s.data.Clone();
				this.max = s.max;
				this.min = s.min;
			}
			else
				updated = false;
		}

		/// <summary>
		/// Clones s and all variables. Cast is slow as SignalSB internaly stores data as short and no cast operator is defined.
		/// </summary>
		/// <param name="s"></param>
		public SignalB(SignalSB s)
			: base(s)
		{
			// The +128 added to each sample is cancelled by lowering OffsetY by 128 steps, so
			// every physical value stays the same: -128 becomes 0 and 127 becomes 255.
			y.Offset = s.OffsetY - 128 * s.ScaleY;
			this.dataArray = this.data = new byte[s.Data.Length];
			for (int i = 0; i < s.Data.Length; i++)
			{
				this.data[i] = (byte)(s.Data[i] + 128);
			}
			updated = false;
		}
		/// <summary>
		/// Clones s and all variables. Cast is slow as SignalS internaly stores data as short and no cast operator is defined.
		/// </summary>
		/// <param name="s"></param>
		public SignalB(SignalS s)
			: base(s)
		{
			// The samples are raised by 32768 into 0..65535 and keep their upper 8 bits, so
			// OffsetY is lowered by the 32768 steps and ScaleY grows by 2^8.
			y.Offset = s.OffsetY - 32768 * s.ScaleY;
			y.Scale = s.ScaleY * 256;
			this.dataArray = this.data = new byte[s.Data.Length];
			for (int i = 0; i < s.Data.Length; i++)
			{
				this.data[i] = (byte)((s.Data[i] + 32768) >> 8);
			}
			updated = false;
		}
		/// <summary>
		/// Conversion from SignalUS is not supported.
		/// </summary>
		/// <param name="s"></param>
		public SignalB(SignalUS s)
			: base(s)
		{
			throw new NotSupportedException("Conversion from SignalUS is not supported.");
		}
		/// <summary>
		/// Clones s and all variables.
		/// </summary>
		/// <param name="s"></param>
		public SignalB(SignalI s)
			: base(s)
		{
			// Only the upper 8 bits of each int are kept, so ScaleY grows by 2^24. They are raised
			// by 128 into the byte range, and OffsetY is lowered by the 128 steps.
			y.Scale = s.ScaleY * Math.Pow(2, 24);
			y.Offset = s.OffsetY - 128 * y.Scale;
			this.dataArray = this.data = new byte[s.Data.Length];
			for (int i = 0; i < s.Data.Length; i++)
			{
				this.data[i] = (byte)(((s.Data[i]) >> 24) + 128);
			}
			updated = false;
		}
		/// <summary>
		/// Creates a new SignalB with ScaleY = Max(abs(RangeY.High),abs(RangeY.Low)) / 255. Negative
		/// values move OffsetY down to RangeY.Low and widen ScaleY by -RangeY.Low / 255, so they fit.
		/// </summary>
		/// <param name="s"></param>
		public SignalB(SignalF s)
			: base(s)
		{
			double range = Math.Max(Math.Abs(s.RangeY.High), Math.Abs(s.RangeY.Low));
			y.Offset = Math.Min(0, s.RangeY.Low);
			y.Scale = (range - y.Offset) / byte.MaxValue;
			this.dataArray = this.data = new byte[s.Data.Length];
			for (int i = 0; i < s.Data.Length; i++)
			{
				this.data[i] = (byte)((s.Data[i] - y.Offset) / this.ScaleY);
			}
			updated = false;
		}
		/// <summary>
		/// Creates a new SignalB with ScaleY = Max(abs(RangeY.High),abs(RangeY.Low)) / 255. Negative
		/// values move OffsetY down to RangeY.Low and widen ScaleY by -RangeY.Low / 255, so they fit.
		/// </summary>
		/// <param name="s"></param>
		public SignalB(SignalD s)
			: base(s)
		{
			double range = Math.Max(Math.Abs(s.RangeY.High), Math.Abs(s.RangeY.Low));
			y.Offset = Math.Min(0, s.RangeY.Low);
			y.Scale = (range - y.Offset) / byte.MaxValue;
			if (s.Data != null)
			{
				this.dataArray = this.data = new byte[s.Data.Length];
				for (int i = 0; i < s.Data.Length; i++)
				{
					this.data[i] = (byte)((s.Data[i] - y.Offset) / this.ScaleY);
				}
			}
			updated = false;
		}

		/// <summary>
		/// <para>Creates a new SignalB with the given Length, ScaleX and ScaleY.</para>
		/// <para>All values in the data array are initialized to zero.</para>
		/// <para>OffsetX and OffsetY are also initialized to zero.</para>
		/// </summary>
		/// <param name="numPoints">The length property is set to the value of this parameter.</param>
		/// <param name="scaleY">The ScaleY property is set to the value of this parameter.</param>
		/// <param name="scaleX">The ScaleX property is set to the value of this parameter.</param>
		public SignalB(int numPoints, double scaleX, double scaleY)
			: this(numPoints)
		{
			this.x.Scale = scaleX;
			this.y.Scale = scaleY;
		}

		/// <summary>
		/// <para>Creates a new SignalB from the given range.</para>
		/// <para>All values in the data array are initialized to zero.</para>
		/// <para>OffsetY is initialized to zero.</para>
		/// </summary>
		/// <param name="numPoints">The length property is set to the value of this parameter.</param>
		/// <param name="RangeX">X-range, OffsetX is set to range.Low and ScaleX = range.Length / Length.</param>
		/// <param name="scaleY">The ScaleY property is set to the value of this parameter.</param>
		public SignalB(int numPoints, RangeD RangeX, double scaleY) : this(numPoints)
		{
			x.Offset = RangeX.Low;
			// For RangeX 0..2 and 2000 points, ScaleX is 0.001 and OffsetX is 0.
			x.Scale = RangeX.Length / numPoints;
			y.Scale = scaleY;
		}
		public SignalB(int numPoints, double scaleX, double scaleY, byte[] data)
			: this(numPoints)
		{
			this.x.Scale = scaleX;
			this.y.Scale = scaleY;
			// Copies numPoints samples into the zero-initialised array created by this(numPoints).
			ArrayTools.Copy(data, this.data, numPoints);
			updated = false;
		}

		public SignalB(double offsetX, double scaleX, double offsetY, double scaleY, byte[] data)
		{
			x.Offset = offsetX;
			x.Scale = scaleX;
			y.Offset = offsetY;
			y.Scale = scaleY;
			// The caller's array is stored as it is, so later changes the caller makes to it show
			// up in this signal.
			dataArray = this.data = data;
		}

		/// <summary>
		/// <para>Initializes a SignalB by loading it from a binary stream.</para>
		/// <para>If this constructor fails the underlying stream is left at its current position.</para>
		/// </summary>
		/// <param name="br"></param>
		public SignalB(BinaryReader br)
			: this()
		{
			Load(br);
		}

		public SignalB(SignalB s, int start, int end)
			: this()
		{
			if (s == null) throw new ArgumentNullException("s");
			if (start < 0) throw new ArgumentOutOfRangeException("start", "start < 0");
			if (end > s.data.Length) throw new ArgumentOutOfRangeException("end", "end >= s.length");
			this.x.Offset = s.x.Offset + start * s.x.Scale;
			this.x.Scale = s.x.Scale;
			this.y.Offset = s.y.Offset;
			this.y.Scale = s.y.Scale;
			// end is exclusive. For start 10 and end 30, the 20 samples at indices 10..29 are
			// copied.
			int length = (int)(end - start);
			this.dataArray = this.data = new byte[length];
			Array.Copy(s.data, start, data, 0, length);
		}
		
		public SignalB(SignalB s, double start, double end)
			: this(s, false)
		{
			if (s == null) throw new ArgumentNullException("s");
			x.Offset = start;
			// x.Scale was already copied from s by this(s, false). With OffsetX 0 and ScaleX
			// 0.001, start 0.5 and end 1.0 give indices 500 and 1000.
			int startIndex = (int)((start - s.x.Offset) / x.Scale);
			int endIndex = (int)((end - s.x.Offset) / x.Scale);
			if (startIndex < 0) throw new ArgumentOutOfRangeException("start");
			// An end lying exactly one sample past the data is pulled back to the last index
			// instead of being rejected.
			if (endIndex == s.data.Length) endIndex--;
			if (endIndex >= s.data.Length) throw new ArgumentOutOfRangeException("end");

			int length = endIndex - startIndex;
			this.dataArray = this.data = new byte[length];
			// min and max are seeded from the first copied sample, so the loop ends with the range
			// of exactly the copied samples and updated can be set to true.
			max = min = s.data[startIndex];
			int j = 0;

			try
			{
				for (int i = startIndex; i < endIndex; i++)
				{
					this.data[j] = s.data[i];
					max = Math.Max(max, this.data[j]);
					min = Math.Min(min, this.data[j]);
					j++;
				}
				this.updated = true;
			}
			catch (IndexOutOfRangeException) { }
		}
		protected SignalB(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			dataArray = data = (byte[])info.GetValue("data", typeof(byte[]));
			max = info.GetByte("max");
			min = info.GetByte("min");
		}
		#endregion

		/// <summary>
		/// Every read and write of data goes through the Data property.
		/// </summary>
		private byte[] data
		{
			get { return Data; }
			set { Data = value; }
		}

		#region Properties
		public override RangeD RangeY
		{
			get
			{
				if (!updated) Update();

				// A negative ScaleY reverses the order, so the raw maximum maps to the physical
				// low. With ScaleY -1, OffsetY 0 and raw min/max 10 and 50, the range is -50..-10.
				if (y.Scale > 0)
					return new RangeD(ConvertY(min), ConvertY(max));
				else
					return new RangeD(ConvertY(max), ConvertY(min));
			}
		}
		#endregion

		/// <summary>
		/// Returns a deep copy of the Signal.
		/// </summary>
		/// <returns></returns>
		public SignalB Clone()
		{
			return (SignalB)clone();
		}

		/// <summary>
		/// Returns a new SignalB object with all values except the data array cloned from this.
		/// Useful for inheritance.
		/// </summary>
		/// <returns></returns>
		public SignalB CloneEmpty()
		{
			return (SignalB)cloneEmpty();
		}

		/// <summary>
		/// <para>Recalculates RangeY.</para>
		/// <para>Update is done automatically when properties RangeY, RangeY, ConvertX, GetValue and GetRangeY* are invoked if not already up-to-date.</para>
		/// </summary>
		public override void Update()
		{
			if (data != null && data.Length > 0)
			{
				// The full X range is converted to sample indices, so min and max cover the whole
				// array.
				RangeB range = GetRangeY(ConvertX(RangeX.Low), ConvertX(RangeX.High));
				min = range.Low;
				max = range.High;
			}
			updated = true;
		}

		/// <summary>
		/// Converts a sample value to its corresponding physical Y-Axis value by calculating OffsetY + sample * ScaleY.
		/// </summary>
		/// <param name="s">The sample to convert</param>
		/// <returns>The converted value.</returns>
		public override double ConvertY(byte s) { return y.Offset + s * y.Scale; }
		/// <summary>
		/// <para>Converts a physical Y-Axis value to its corresponding sample value by calculating Round((physicalValue - OffsetY) / ScaleY).</para>
		/// <para>The result is clipped at the corresponding range.</para>
		/// </summary>
		/// <param name="d">The physical value to convert.</param>
		/// <returns></returns>
		public override byte ConvertY(double d) { return (byte)Math.Round((d - y.Offset) / y.Scale); }

		/// <summary>
		/// Converts a sample value to a physical value by calculating RangeY.OffsetY + s * RangeY.ScaleY.
		/// </summary>
		public RangeD ConvertY(RangeB s) { return (RangeD)(y.Offset + s * y.Scale); }
		/// <summary>
		/// <para>Converts a physical Y-Axis value to a corresponding sample value by calculating Round((physicalValue - OffsetY) / ScaleY).</para>
		/// <para>The result is clipped at the corresponding range.</para>
		/// </summary>
		/// <param name="d">The physical value to convert.</param>
		/// <returns></returns>
		public RangeB ConvertY(RangeD d) { return RangeB.Round((d - y.Offset) / y.Scale); }

		/// <summary>
		/// Calculates and returns a physical RangeY of all data values between the given physical start and end X coordinates.
		/// </summary>
		/// <param name="startIndex"></param>
		/// <param name="endIndex"></param>
		/// <returns></returns>
		public override RangeD GetRangeY(double start, double end)
		{
			return y.Offset + GetRangeY(ConvertX(start), ConvertX(end)) * y.Scale;
		}
		/// <summary>
		/// Calculates and returns the maximum and minimum data values between samples startIndex and endIndex.
		/// </summary>
		/// <param name="startIndex"></param>
		/// <param name="endIndex"></param>
		/// <returns></returns>
		private RangeB GetRangeY(int startIndex, int endIndex)
		{
			// A start index after the end index is treated as a wrap-around. For Length 10, start
			// 8 and end 2, the range covers indices 8..9 together with 0..2.
			if (startIndex > endIndex) return ArrayTools.Range(data, startIndex, data.Length - 1).Union(ArrayTools.Range(data, 0, endIndex), false);
			else return ArrayTools.Range(data, startIndex, endIndex);
		}

		/// <summary>
		/// Calculates a physical Y-Axis value from the signal's datapoint at position x.
		/// </summary>
		/// <param name="x">The X-position to return the corresponding Y-Axis value from.</param>
		/// <remarks>
		/// <para>
		/// Warning: x is not converted and you should therefore validate your point and
		/// if neccessary convert it yourself prior to invoking this method.
		/// </para>
		/// <para>
		/// Y-Axis value = (value at X-position) * ScaleY + OffsetY.
		/// </para>
		/// </remarks>
		public override double GetValue(int x)
		{
			return ConvertY(data[x]);
		}

		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawType)
		{
			if (data != null && data.Length > 0)
			{
				if (!this.updated) this.Update();

				// Verify drawing is to be done.
				if (!rangeX.Intersects(this.RangeX)) return;

				// Convert units to pixels.
				RangeD visible = rangeX.Intersection(this.RangeX);
				RangeI visibleIndex = new RangeI(ConvertX(visible.Low), ConvertX(visible.High));
				RangeI pixel = new RangeI((int)(canvas.Left + (visible.Low - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)), (int)(canvas.Left + (visible.High - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)));
				RangeI clipX = new RangeI(clip.Left, clip.Right);

				// Verify drawing is to be done.
				if (!pixel.Intersects(clipX)) return;
				clipX = pixel.Intersection(clipX);
				if (!rangeY.Intersects(this.RangeY)) return;
				rangeY.Intersection(this.RangeY);

				// Calculate scales and offsets for drawing.
				double physicalToPixelY = (canvas.Top - canvas.Bottom) / rangeY.Length;

				double physicalOffsetY = canvas.Bottom - rangeY.Low * physicalToPixelY;
				// Sample scaling and pixel mapping are folded into one linear map, so pixel row =
				// offsetY + raw * scaleY.
				double scaleY = y.Scale * physicalToPixelY;
				double offsetY = physicalOffsetY + y.Offset * physicalToPixelY;
				// A zero-length rangeY or a zero-height canvas makes these values NaN or infinite,
				// and drawing stops with an exception.
				if (double.IsNaN(scaleY) || double.IsInfinity(scaleY)) throw new BrivaVikException("Could not calculate scale.");
				if (double.IsNaN(offsetY) || double.IsInfinity(offsetY)) throw new BrivaVikException("Could not calculate offset.");

				// With more samples than columns, each pixel column draws a summary of its
				// samples. Otherwise a line is drawn through every visible sample.
				if (visibleIndex.Length > pixel.Length)
				{
					float pointsPerPixel = (float)visibleIndex.Length / (float)pixel.Length;

					int indexStart, indexEnd;
					if (drawType == DrawingMethods.MinMax)
					{
						indexEnd = visibleIndex.Low + (int)((clipX.Low - pixel.Low) * pointsPerPixel);
						for (int pixelX = clipX.Low - pixel.Low; pixelX <= clipX.High - pixel.Low; pixelX++)
						{
							indexStart = indexEnd;
							indexEnd = Math.Min(visibleIndex.Low + (int)((pixelX + 1) * pointsPerPixel), data.Length - 1);
							RangeD pixelY = offsetY + ArrayTools.Range(data, indexStart, indexEnd) * scaleY;
							int low = (int)pixelY.Low;
							int high = (int)pixelY.High;

							// When a column's minimum and maximum fall within one pixel, a
							// one-pixel horizontal stub is drawn so the column is not left empty.
							// Otherwise a vertical bar spans them.
							if (high - low < 2 && high - low > -1)
								g.DrawLine(pen, pixel.Low + pixelX, low, pixel.Low + pixelX + 1, low);
							else
								g.DrawLine(pen, pixel.Low + pixelX, low, pixel.Low + pixelX, high);
						}
					}
					else if (drawType == DrawingMethods.Average)
					{
						// Each column averages a window centred on it. With 4 samples per pixel,
						// column 1 averages visible indices 2..6 and the first point uses 0..2.
						indexEnd = visibleIndex.Low + (int)(pointsPerPixel / 2f);
						int px = (int)(offsetY + ArrayTools.Average(data, visibleIndex.Low, indexEnd) * scaleY);
						for (int pixelX = 1; pixelX <= pixel.Length; pixelX++)
						{
							indexStart = Math.Min(indexEnd, data.Length - 1);
							indexEnd = Math.Min(visibleIndex.Low + (int)((pixelX + 0.5f) * pointsPerPixel), data.Length - 1);
							int py = px;
							px = (int)(offsetY + ArrayTools.Average(data, indexStart, indexEnd) * scaleY);
							g.DrawLine(pen, pixel.Low + pixelX - 1, py, pixel.Low + pixelX, px);
						}
					}
				}
				else
				{
					double deltaX = canvas.Width / rangeX.Length;
					float scaleX2 = (float)(deltaX * x.Scale);
					int prevX, nextX;
					int start = canvas.Left + (int)Math.Round((ConvertX(visibleIndex.Low) - rangeX.Low) * deltaX);
					// One extra sample is taken on the left, and on the right below, so the
					// polyline reaches the edges of the visible area instead of starting at the
					// first sample inside it.
					if (start > canvas.Left && visibleIndex.Low > 0)
					{
						visibleIndex.Low--;
						start = canvas.Left + (int)Math.Round((ConvertX(visibleIndex.Low) - rangeX.Low) * deltaX);
					}
					visibleIndex.High = Math.Min(data.Length - 1, visibleIndex.High + 1);
					
					nextX = start;
					int prevY, nextY = (int)(offsetY + data[visibleIndex.Low] * scaleY);
					for (int i = 1; i < visibleIndex.Length + 1; i++)
					{
						prevX = nextX;
						// Positions are measured from start rather than accumulated, so rounding
						// does not build up. With 2.5 pixels per sample, sample 3 lands at start +
						// 7.
						nextX = start + (int)(i * scaleX2);

						prevY = nextY;
						nextY = (int)(offsetY + data[visibleIndex.Low + i] * scaleY);
						g.DrawLine(pen, prevX, prevY, nextX, nextY);
					}
				}
			}
		}

		/// <summary>
		/// <para>Negates all values in the Y-Axis coordinate system. ScaleY and OffsetY are negated.</para>
		/// <para>Identical transformation as this = -this.</para>
		/// </summary>
		public override void Invert()
		{
			// Only the Y mapping is negated and the samples stay untouched. A raw 20 with OffsetY
			// 1 and ScaleY 0.5 reads 11 before and -11 after.
			y.Offset = -y.Offset;
			y.Scale = -y.Scale;
		}
		
		/// <summary>
		/// <para>Concatenates this signal with a given signal.</para>
		/// <para>ScaleX and OffsetY of both signals must match and ScaleY must be one of 1, 1/32767, 1/32768, 1/2147483647 or 1/2147483648. Both ScaleY values must be equal.</para>
		/// <para>Warning: When using this method repeatedly for the concatenation of large amounts of signals it may prove inefficient due constantly reallocation of memory. To create a concatenate of more than say 50 signals use the static Concatenate method instead.</para> 
		/// </summary>
		/// <param name="s"></param>
		public override void Concatenate(Signal s)
		{
			if (s is SignalB)
				this.Concatenate((SignalB)s);
			else
				throw new NotSupportedException("Only a SignalB can be concatenated to a SignalB.");
		}
		/// <summary>
		/// <para>Same as other Concatenate function but with s cast to SignalB.</para>
		/// <para>To concatenate signals of different types cast one of them to the type of the other. The cast will deep copy the content of the signal.</para>
		/// </summary>
		/// <param name="s"></param>
		public void Concatenate(SignalB s)
		{
			if (s.x.Scale != x.Scale) throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");
			if (s.y.Offset != y.Offset) throw new ArgumentException("Signals must have the same OffsetY.", "s.OffsetY");
			if (s.y.Scale != y.Scale) throw new ArgumentException("Signals must have the same ScaleY.", "s.ScaleY");

			// An empty or null appended signal returns before the lengths, the data and the
			// updated flag are touched.
			if (s.Data == null || s.Data.Length == 0) return;

			int oldLen = data.Length;
			Resize(data.Length + s.data.Length);
			// Because the checks above require equal OffsetY and ScaleY, this difference in raw
			// counts is zero for any nonzero ScaleY.
			short deltaOffset = (short)(s.y.Offset / s.y.Scale - this.y.Offset / this.y.Scale);
			for (int i = 0; i < s.data.Length; i++)
			{
				data[oldLen + i] = (byte)(s.data[i] + deltaOffset);
			}
			updated = false;
		}
		
		/// <summary>
		/// Adding signals is not supported for SignalB.
		/// </summary>
		/// <param name="s"></param>
		public void Add(SignalB s)
		{
			throw new NotSupportedException("Adding signals is not supported for SignalB.");
		}
		
		/// <summary>
		/// Subtracting signals is not supported for SignalB.
		/// </summary>
		/// <param name="s"></param>
		public void Subtract(SignalB s)
		{
			throw new NotSupportedException("Subtracting signals is not supported for SignalB.");
		}

		/// <summary>
		/// Multiplies scale by a given factor. A factor of 1 has no effect.
		/// </summary>
		public override void Scale(double scale)
		{
			// Only ScaleY and OffsetY change. The stored bytes stay as they are, so scaling never
			// clips samples.
			y.Scale *= scale;
			y.Offset *= scale;
		}
		/// <summary>
		/// Stretching is not supported for SignalB.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="center"></param>
		public override void Stretch(double scale, double center)
		{
			throw new NotSupportedException("Stretching is not supported for SignalB.");
		}
		/// <summary>
		/// Linear interpolation to the desired number of points.
		/// </summary>
		public SignalB Resample(int numPoints)
		{
			if (numPoints < 1) throw new ArgumentOutOfRangeException();
			SignalB result = new SignalB(numPoints, x.Scale, y.Scale);
			result.x.Offset = x.Offset;
			result.y.Offset = y.Offset;
			if (numPoints != data.Length)
			{
				if (numPoints < data.Length)
				{
					float pointsPerPixel = (float)data.Length / (float)numPoints;
					// Each output point averages a window centred on i * pointsPerPixel. For 1000
					// samples reduced to 100 points, point 3 averages indices 25..35.
					result.data[0] = (byte)ArrayTools.Average(data, 0, (int)(pointsPerPixel / 2f));
					result.min = result.max = result.data[0];
					result.x.Scale = x.Scale * pointsPerPixel;
					for (int i = 1; i < numPoints; i++)
					{
						result.data[i] = (byte)ArrayTools.Average(data, (int)((i - 0.5f)*pointsPerPixel), (int)((i + 0.5f) * pointsPerPixel));
						result.max = Math.Max(result.max, result.data[i]);
						result.min = Math.Min(result.min, result.data[i]);
					}
				}
				else
				{
					// Linear interpolation never leaves the span between neighbouring samples, so
					// the source min and max also bound the result.
					if (!updated)
						Update();
					result.min = this.min;
					result.max = this.max;
					// For 3 samples stretched to 5 points, step is 2.5, and each source interval
					// fills the output indices from start up to (int)(step * (j + 1)).
					float step = (float)numPoints / (float)(data.Length - 1);
					result.x.Scale = x.Scale / step;
					int end = 0, start;
					for (int j = 0; j < data.Length - 1; j++)
					{
						start = end;
						end = (int)(step * (j + 1));
						for (int i = start; i <= end && i < numPoints; i++)
						{
							result.data[i] = (byte)(this.data[j] + (data[j + 1] - data[j]) * (i - start) / step);
						}
					}
				}
			}
			else
			{
				Array.Copy(data, result.data, numPoints);
				result.updated = false;
			}
			return result;
		}

		public override string ToString()
		{
			return GetType() + " X[" + x.Unit.ToString(ConvertX(0)) + 
				"," + x.Unit.ToString(ConvertX(Data.Length - 1)) + 
				"," + Data.Length + 
				"samples] Y[" + y.Unit.ToString(RangeY.Low) + 
				"," + y.Unit.ToString(RangeY.High) + "]";
		}
		protected override Signal clone()
		{
			return new SignalB(this, true);
		}
		protected override Signal cloneEmpty()
		{
			return new SignalB(this, false);
		}
		protected override Signal cloneEmpty(int capacity)
		{
			SignalB copy = new SignalB(this, false);
			copy.Data = new byte[capacity];
			return copy;
		}
		protected override Signal resample(int numPoints)
		{
			return Resample(numPoints);
		}

		#region File Handling
		public override void Save(BinaryWriter bw)
		{
			// Save always writes the compressed form.
			bool useCompression = true;
			save_1_4(bw, useCompression);
		}

		/// <summary>
		/// Layout: the type string, major 1, minor 4, the base data, the sample count, the
		/// compression flag, then either an Int32 compressed size followed by gzip bytes, or the
		/// raw bytes. load_1 reads the fields back in exactly this order.
		/// </summary>
		protected void save_1_4(BinaryWriter bw, bool useCompression)
		{
			bw.Write("SignalB");
			bw.Write((byte)1);
			bw.Write((byte)4);
			base.SaveData(bw);
			bw.Write(data == null ? 0 : data.Length);
			bw.Write(useCompression && data != null);
			if (data != null)
			{
				if (useCompression)
				{
					using (MemoryStream ms = new MemoryStream())
					{
						GZipOutputStream gz = new GZipOutputStream(ms);
						// IsStreamOwner is false so that disposing bw2, which closes the gzip
						// stream and writes its trailer, leaves the MemoryStream open and its
						// Length still readable.
						gz.IsStreamOwner = false;
						using (BinaryWriter bw2 = new BinaryWriter(gz))
						{
							for (int i = 0; i < data.Length; i++)
							{
								bw2.Write(data[i]);
							}
						}
						// The compressed size is only final after the using block has closed the
						// gzip stream, so it must be read here and written before the bytes
						// themselves.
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

		public void Load(BinaryReader br)
		{
			long startPosition = br.BaseStream.Position;
			br.PeekChar();
			string type = br.ReadString();
			// The tag must match the string written by save_1_4 exactly, including case.
			if (type != "SignalB") throw new Exception("Could not load " + GetType().Name + " from stream");
			byte major = br.ReadByte();
			byte minor = br.ReadByte();

			switch (major)
			{
				case 1:
					load_1(br, minor);
					break;
				default:
					throw new BrivaVikFileVersionException("Could not load " + GetType().Name + " version: " + major + "." + minor + " from stream.");
			}
		}
		protected void load_1(BinaryReader br, byte minorVer)
		{
			try
			{
				LoadData(br);
				int len = br.ReadInt32();
				bool useCompression = br.ReadBoolean();
				// A negative count is rejected before it can reach an array allocation.
				if (len < 0) throw new InvalidDataException("Negative sample count.");
				if (useCompression)
				{
					int compressedSize = br.ReadInt32();
					ensureAvailable(br, compressedSize);
					// Deflate cannot expand data by more than about 1032:1.
					if (len > compressedSize * 1032L) throw new InvalidDataException("Sample count exceeds compressed size.");
					// The sample array is allocated only after the count and compressed size have
					// passed the checks above, so a corrupt header on a seekable stream cannot
					// force an allocation larger than the bytes really present allow.
					this.dataArray = this.data = new byte[len];
					byte[] compressedData = new byte[compressedSize];
					br.BaseStream.Read(compressedData, 0, compressedData.Length);
					using (BinaryReader br2 = new BinaryReader(new GZipInputStream(new MemoryStream(compressedData))))
						for (int i = 0; i < len; i++)
						{
							// If the gzip data decompresses to fewer than len bytes, ReadByte
							// throws EndOfStreamException, which the catch below converts.
							data[i] = br2.ReadByte();
						}
					compressedData = null;
				}
				else
				{
					ensureAvailable(br, len);
					this.dataArray = this.data = new byte[len];
					for (int i = 0; i < len; i++)
					{
						data[i] = br.ReadByte();
					}
				}
			}
			catch (Exception)
			{
				throw new BrivaVikFileVersionException("Could not load " + GetType().Name + " version: 1." + minorVer + " from stream.");
			}
		}

		private static void ensureAvailable(BinaryReader br, long count)
		{
			if (count < 0) throw new InvalidDataException("Negative size.");
			Stream stream = br.BaseStream;
			// On a non-seekable stream the remaining length is unknown, so no check is made and a
			// short stream is caught later by a failing read.
			if (stream.CanSeek && count > stream.Length - stream.Position) throw new EndOfStreamException();
		}
		#endregion

		#region Member Serialization
		/// <summary>
		/// The keys "data", "max" and "min" must match those read by the serialization constructor.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("data", data);
			info.AddValue("max", max);
			info.AddValue("min", min);
		}
		#endregion
	}
}
