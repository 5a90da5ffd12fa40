/*
 * Holds a signal as float samples in physical units and provides arithmetic, conversion, drawing,
 * resampling and persistence over them. Arithmetic either builds a new signal from a clone or
 * empty clone of the left operand, or changes the samples in place. Conversion constructors fold a
 * source signal's OffsetY and ScaleY into the samples. The private data property and the base's
 * dataArray name one buffer, and min, max and updated cache the Y range that RangeY and Draw
 * recompute through Update once it goes stale. Save writes a tagged binary layout that Load must
 * read back field by field in the same order.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.Serialization;

using BrivaVik.Ranges;
using BrivaVik.Units;

namespace BrivaVik.Signals
{
	[Serializable]
	public class SignalF : Signal1<float>, System.Runtime.Serialization.ISerializable
	{
		#region operators
		/// <summary>
		/// Both unary operators clone and invert, so the operand keeps its samples and the two give
		/// the same result.
		/// </summary>
		public static SignalF operator -(SignalF s){ SignalF n = s.Clone(); n.Invert(); return n; }
		public static SignalF operator ~(SignalF s){ SignalF n = s.Clone(); n.Invert(); return n; }
		/// <summary>
		/// Binary signal operators return a new signal that carries the left operand's axes; &amp;
		/// clones s0 and appends s1's samples to it.
		/// </summary>
		public static SignalF operator +(SignalF s0, SignalF s1){ return SignalF.Add(s0, s1); }
		public static SignalF operator -(SignalF s0, SignalF s1){ return SignalF.Subtract(s0, s1); }
		public static SignalF operator &(SignalF s0, SignalF s1){ SignalF clone = s0.Clone(); clone.Concatenate(s1); return clone; }
		public static SignalF operator *(SignalF s0, SignalF s1){ return SignalF.Multiply(s0, s1); }
		public static SignalF operator /(SignalF s0, SignalF s1){ return SignalF.Divide(s0, s1); }
		/// <summary>
		/// &lt;&lt; hands Shift the negated count, so s &lt;&lt; 3 is the same as s &gt;&gt; -3.
		/// </summary>
		public static SignalF operator >> (SignalF s, int i){ SignalF n = s.Clone(); n.Shift(i); return n; }
		public static SignalF operator << (SignalF s, int i){ SignalF n = s.Clone(); n.Shift(-i); return n; }
		/// <summary>
		/// Double operands are narrowed to float before use; a double minus a signal computes d
		/// minus each sample.
		/// </summary>
		public static SignalF operator+(SignalF s, double d){ return SignalF.Add(s, (float)d); }
		public static SignalF operator+(double d, SignalF s){ return SignalF.Add(s, (float)d); }
		public static SignalF operator-(SignalF s, double d){ return SignalF.Subtract(s, (float)d); }
		public static SignalF operator-(double d, SignalF s){ return SignalF.Subtract((float)d, s); }
		public static SignalF operator*(SignalF s, double d){ return SignalF.Multiply(s, (float)d); }
		public static SignalF operator/(SignalF s, double d){ return SignalF.Divide(s, (float)d); }
		public static SignalF operator+(SignalF s, float f){ return SignalF.Add(s, f); }
		public static SignalF operator+(float f, SignalF s){ return SignalF.Add(s, f); }
		public static SignalF operator-(SignalF s, float f){ return SignalF.Subtract(s, f); }
		public static SignalF operator-(float f, SignalF s){ return SignalF.Subtract(f, s); }
		/// <summary>
		/// Float multiply and divide go through Scale, which corrects the cached min and max
		/// instead of marking them stale; division scales by the reciprocal, so dividing by 4
		/// scales by 0.25.
		/// </summary>
		public static SignalF operator*(SignalF s, float f){ SignalF clone = s.Clone(); clone.Scale(f); return clone; }
		public static SignalF operator/(SignalF s, float f){ SignalF clone = s.Clone(); clone.Scale(1f/f); return clone; }
		/// <summary>
		/// Each explicit cast calls Convert, which picks the matching conversion constructor.
		/// </summary>
		public static explicit operator SignalF(SignalSB s){ return SignalF.Convert(s); }
		public static explicit operator SignalF(SignalB s){ return SignalF.Convert(s); }
		public static explicit operator SignalF(SignalS s) { return SignalF.Convert(s); }
		public static explicit operator SignalF(SignalUS s) { return SignalF.Convert(s); }
		public static explicit operator SignalF(SignalI s) { return SignalF.Convert(s); }
		public static explicit operator SignalF(SignalUI s) { return SignalF.Convert(s); }
		public static explicit operator SignalF(SignalL s) { return SignalF.Convert(s); }
		public static explicit operator SignalF(SignalUL s) { return SignalF.Convert(s); }
		public static explicit operator SignalF(SignalD s) { return SignalF.Convert(s); }
		#endregion
		#region static generation routines
		/// <summary>
		/// Builds exactly one period across numPoints samples: with amplitude 2, frequency 50 and
		/// 100 points, ScaleX is 0.0002 s, the span is 0.02 s and sample 25 is 2·sin(π/2) = 2. Only
		/// SineWave is handled and other types throw ArgumentException. Samples are written
		/// straight into the array returned by Data, and Invalidate is called once it is filled.
		/// </summary>
		public static SignalF Generate(StandardSignalTypes type, double amplitude, double frequency, int numPoints)
		{
			SignalF sig = new SignalF(numPoints);
			sig.UnitX = StaticUnits.Time;
			sig.UnitY = StaticUnits.Voltage;
			sig.ScaleX = 1.0/frequency/numPoints;
			float[] f = sig.Data;
			switch (type)
			{
				case StandardSignalTypes.SineWave:
					for (int i=0; i<numPoints; i++)
					{
						f[i] = (float)(amplitude * Math.Sin(i*Math.PI*2/numPoints));
				                              }
					break;
				default:
					throw new ArgumentException(String.Format("Signal type {0} is not supported.", type), "type");
			}
			sig.Invalidate();
			return sig;
		}
		#endregion
		#region static conversion routines
		/// <summary>
		/// Tests the runtime type in a fixed order and calls the matching constructor. A SignalF
		/// argument is returned itself, not copied, so changing the result changes the argument.
		/// Null throws ArgumentNullException, and any unlisted type throws a plain Exception.
		/// </summary>
		public static SignalF Convert(Signal s)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			else if (s is SignalSB)
				return new SignalF((SignalSB)s);
			else if (s is SignalB)
				return new SignalF((SignalB)s);
			else if (s is SignalS)
				return new SignalF((SignalS)s);
			else if (s is SignalUS)
				return new SignalF((SignalUS)s);
			else if (s is SignalI)
				return new SignalF((SignalI)s);
			else if (s is SignalUI)
				return new SignalF((SignalUI)s);
			else if (s is SignalL)
				return new SignalF((SignalL)s);
			else if (s is SignalUL)
				return new SignalF((SignalUL)s);
			else if (s is SignalF)
				return (SignalF)s;
			else if (s is SignalD)
				return new SignalF((SignalD)s);
			else
				throw new Exception("Can not convert \""+s.GetType().Name+"\" to "+typeof(SignalF).Name);
		}
		#endregion
		#region static mathmatical routines
		/// <summary>
		/// Each static operation takes axes and units from an empty clone of the first operand and
		/// takes its samples from a new ArrayTools array. The Data setter then marks the cached
		/// range stale.
		/// </summary>
		public static SignalF Add(SignalF s, float n)
		{
			SignalF sum = s.CloneEmpty();
			sum.Data = ArrayTools.Add(s.Data, n);
			sum.Invalidate();
			return sum;
		}
		public static SignalF Add(SignalF s0, SignalF s1)
		{
			SignalF sum = s0.CloneEmpty();
			sum.Data = ArrayTools.Add(s0.Data, s1.Data);
			sum.Invalidate();
			return sum;
		}
		public static SignalF Subtract(float n, SignalF s)
		{
			SignalF dif = s.CloneEmpty();
			dif.Data = ArrayTools.Subtract(n, s.Data);
			dif.Invalidate();
			return dif;
		}
		/// <summary>
		/// Signal minus scalar reuses Add with the negated value.
		/// </summary>
		public static SignalF Subtract(SignalF s, float n)
		{
			SignalF dif = s.CloneEmpty();
			dif.Data = ArrayTools.Add(s.Data, -n);
			dif.Invalidate();
			return dif;
		}
		public static SignalF Subtract(SignalF s0, SignalF s1)
		{
			SignalF dif = s0.CloneEmpty();
			dif.Data = ArrayTools.Subtract(s0.Data, s1.Data);
			dif.Invalidate();
			return dif;
		}
		public static SignalF Multiply(SignalF s, float n)
		{
			SignalF mlt = s.CloneEmpty();
			mlt.Data = ArrayTools.Multiply(s.Data, n);
			mlt.Invalidate();
			return mlt;
		}
		public static SignalF Multiply(SignalF s0, SignalF s1)
		{
			SignalF mlt = s0.CloneEmpty();
			mlt.Data = ArrayTools.Multiply(s0.Data, s1.Data);
			mlt.Invalidate();
			return mlt;
		}
		public static SignalF Divide(SignalF s, float n)
		{ 
			SignalF quo = s.CloneEmpty();
			quo.Data = ArrayTools.Divide(s.Data, n);
			quo.Invalidate();
			return quo;
		}
		/// <summary>
		/// Besides dividing samples, derives the result's Y unit by dividing 1-valued quantities of
		/// the two units and keeping the Base of the quotient. The other static operations keep the
		/// first operand's unit.
		/// </summary>
		public static SignalF Divide(SignalF s0, SignalF s1)
		{
			SignalF quo = s0.CloneEmpty();
			quo.Data = ArrayTools.Divide(s0.data, s1.data);
			quo.UnitY = (s0.UnitY.Create(1.0)/s1.UnitY.Create(1.0)).Base;
			quo.Invalidate();
			return quo;
		}
		/// <summary>
		/// The whole-signal average covers indices 0 through Length-1; the other overloads turn X
		/// coordinates into indices with ConvertX before averaging or taking the range.
		/// </summary>
		public static double Average(SignalF s) { return ArrayTools.Average(s.Data, 0, s.Data.Length-1); }
		public static double Average(SignalF s, RangeD range) { return ArrayTools.Average(s.Data, s.ConvertX(range.Low), s.ConvertX(range.High)); }
		public static double Average(SignalF s, double start, double end) { return ArrayTools.Average(s.Data, s.ConvertX(start), s.ConvertX(end)); }
		public static RangeD Range(SignalF s, RangeD rangeX) { return (RangeD)ArrayTools.Range(s.Data, s.ConvertX(rangeX.Low), s.ConvertX(rangeX.High)); }
		public static RangeD Range(SignalF s, double start, double end) { return (RangeD)ArrayTools.Range(s.Data, s.ConvertX(start), s.ConvertX(end)); }
		/// <summary>
		/// A single signal is returned as given, not copied. Otherwise the first is cloned and the
		/// rest are appended in order, and each must share its ScaleX.
		/// </summary>
		public static SignalF Concatenate(params SignalF[] l)
		{
			if (l == null)
				throw new ArgumentNullException("l");
			else if (l.Length < 1)
				throw new ArgumentException("l.Length=0", "l");
			else if (l.Length == 1)
				return l[0];
			else
			{
				SignalF s = l[0].Clone();
				for (int i=1; i<l.Length; i++)
					s.Concatenate(l[i]);
				return s;
			}
		}
		#endregion
		#region ctors
		public SignalF() : base() {}
		public SignalF(int numPoints) : base(numPoints) {}
		public SignalF(float[] data) : base(data) {}
		protected SignalF(Signal1 s, float[] data, int offset, int count) : base(s, data, offset, count) {}
		public SignalF(SignalF s) : this(s, true) {}
		/// <summary>
		/// Clone passes true and CloneEmpty passes false.
		/// </summary>
		protected SignalF(SignalF s, bool copyData) : base(s)
		{
			// A full copy takes over the cached extremes, as current as the source's; an empty clone is
			// marked stale so its range is recomputed.
			if (copyData)
			{
				Data = (float[])s.Data.Clone();
				max = s.max;
				min = s.min;
				updated = s.updated;
			}
			else
				updated = false;
		}
		public SignalF(SignalSB s) : base(s)
		{
			// The samples are converted to physical values, so the axis copied from s is reset to
			// OffsetY 0 and ScaleY 1, which ConvertY and the conversions back read.
			y.Offset = 0; y.Scale = 1;
			// A source with no samples leaves the buffer unallocated and the cached range
			// untouched. Example: offset 1.5, scale 0.5 and raw -4 give -0.5.
			if (s.Data != null)
			{
				Allocate(s.Data.Length);
				float[] data = this.Data;
				float offset = (float)s.OffsetY;
				float scale = (float)s.ScaleY;
				for (int i=0; i<s.Data.Length; i++)
					data[i] = offset + s.Data[i] * scale;
				// The range comes from the source's RangeY in physical units rather than from a
				// rescan of the converted samples.
				min = (float)s.RangeY.Low;
				max = (float)s.RangeY.High;
				updated = true;
			}
		}
		/// <summary>
		/// Same conversion as for SignalSB.
		/// </summary>
		public SignalF(SignalB s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if (s.Data != null)
			{
				Allocate(s.Data.Length);
				float[] data = this.Data;
				float offset = (float)s.OffsetY;
				float scale = (float)s.ScaleY;
				for (int i=0; i<s.Data.Length; i++)
					data[i] = offset + s.Data[i] * scale;
				min = (float)s.RangeY.Low;
				max = (float)s.RangeY.High;
				updated = true;
			}
		}
		public SignalF(SignalS s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if (s.Data != null)
			{
				Allocate(s.Data.Length);
				float[] data = this.Data;
				float offset = (float)s.OffsetY;
				float scale = (float)s.ScaleY;
				for (int i=0; i<s.Data.Length; i++)
					data[i] = offset + s.Data[i] * scale;
				min = (float)s.RangeY.Low;
				max = (float)s.RangeY.High;
				updated = true;
			}
		}
		public SignalF(SignalUS s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if (s.Data != null)
			{
				Allocate(s.Data.Length);
				float[] data = this.Data;
				float offset = (float)s.OffsetY;
				float scale = (float)s.ScaleY;
				// Above 131071 samples, that is when half the length exceeds 65535, a table of all
				// 65536 possible raw values is built once, so each sample costs one array read.
				// 200000 samples use the table; 100000 are computed directly.
				if (s.Data.Length>>1 > ushort.MaxValue)
				{
					float[] reference = new float[ushort.MaxValue+1];
					for (int i=0; i<=ushort.MaxValue; i++)
						reference[i] = offset + i * scale;
					
					for (int i=0; i<s.Data.Length; i++)
						data[i] = reference[(int)(s.Data[i])];
				}
				else
					for (int i=0; i<s.Data.Length; i++)
						data[i] = offset + s.Data[i] * scale;
				min = (float)s.RangeY.Low;
				max = (float)s.RangeY.High;
				updated = true;
			}
		}
		/// <summary>
		/// Offset and scale stay in double and each sample is narrowed only at the end, so wide raw
		/// values are scaled before rounding to float. Here RangeY is read even when the source has
		/// no samples.
		/// </summary>
		public SignalF(SignalI s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if (s.Data != null)
			{
				Allocate(s.Data.Length);
				float[] data = this.Data;
				double offset = s.OffsetY;
				double scale = s.ScaleY;
				for (int i=0; i<s.Data.Length; i++)
					data[i] = (float)(offset + s.Data[i] * scale);
			}
			RangeD r = s.RangeY;
			min = (float)r.Low;
			max = (float)r.High;
			updated = true;
		}
		public SignalF(SignalUI s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if (s.Data != null)
			{
				Allocate(s.Data.Length);
				float[] data = this.Data;
				double offset = s.OffsetY;
				double scale = s.ScaleY;
				for (int i=0; i<s.Data.Length; i++)
					data[i] = (float)(offset + s.Data[i] * scale);
			}
			RangeD r = s.RangeY;
			min = (float)r.Low;
			max = (float)r.High;
			updated = true;
		}
		public SignalF(SignalL s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if (s.Data != null)
			{
				Allocate(s.Data.Length);
				float[] data = this.Data;
				double offset = s.OffsetY;
				double scale = s.ScaleY;
				for (int i=0; i<s.Data.Length; i++)
					data[i] = (float)(offset + s.Data[i] * scale);
			}
			RangeD r = s.RangeY;
			min = (float)r.Low;
			max = (float)r.High;
			updated = true;
		}
		public SignalF(SignalUL s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if (s.Data != null)
			{
				Allocate(s.Data.Length);
				float[] data = this.Data;
				double offset = s.OffsetY;
				double scale = s.ScaleY;
				for (int i=0; i<s.Data.Length; i++)
					data[i] = (float)(offset + s.Data[i] * scale);
			}
			RangeD r = s.RangeY;
			min = (float)r.Low;
			max = (float)r.High;
			updated = true;
		}
		/// <summary>
		/// Samples are only narrowed to float; unlike the integer conversions, y.Offset and y.Scale
		/// are not reset.
		/// </summary>
		public SignalF(SignalD s) : base(s)
		{
			if (s.Data != null)
			{
				Allocate(s.Data.Length);
				float[] data = this.Data;
				for (int i=0; i<s.Data.Length; i++)
					data[i] = (float)s.Data[i];
			}
			RangeD r = s.RangeY;
			min = (float)r.Low;
			max = (float)r.High;
			updated = true;
		}
		/// <summary>
		/// scaleX is the X distance between neighbouring samples.
		/// </summary>
		public SignalF(int numPoints, double scaleX) : this(numPoints)
		{
			this.x.Scale = scaleX;
		}
		/// <summary>
		/// Spreads RangeX over the points: a range from 0 to 10 with 100 points gives offset 0 and
		/// scale 0.1.
		/// </summary>
		public SignalF(int numPoints, RangeD RangeX) : this(numPoints)
		{
			this.x.Offset = RangeX.Low;
			this.x.Scale = RangeX.Length/numPoints;
		}
		/// <summary>
		/// Copies into the buffer sized by numPoints, so data.Length must not exceed numPoints; min
		/// and max are found during the copy, so the cache starts current.
		/// </summary>
		public SignalF(int numPoints, double scaleX, float[] data) : this(numPoints, scaleX)
		{
			max = min = data[0];
			for (int i=0; i<data.Length; i++)
			{
				this.data[i] = data[i];
				max = Math.Max(max, data[i]);
				min = Math.Min(min, data[i]);
			}
			updated = true;
		}
		public SignalF(BinaryReader br) { this.Load(br); }
		/// <summary>
		/// Copies samples [start, end), with end exclusive, and moves the X offset forward by start
		/// samples: source offset 2, scale 0.5 and start 4 give offset 4.
		/// </summary>
		public SignalF(SignalF s, int start, int end) : base(s)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			if (start < 0)
				throw new ArgumentOutOfRangeException("start", "start < 0");
			if (end > s.data.Length)
				throw new ArgumentOutOfRangeException("end", "end > s.length");

			this.x.Offset = s.x.Offset + start * s.x.Scale;
			this.x.Scale = s.x.Scale;
			this.y.Offset = s.y.Offset;
			this.y.Scale = s.y.Scale;

			int len = end-start;
			this.dataArray = this.data = new float[len];
			Array.Copy((Array)s.data, start, (Array)this.data, 0, len);
		}
		/// <summary>
		/// Rounds start and end to the nearest source indices but keeps start exactly as the new X
		/// offset. With offset 0 and scale 0.1, start 0.24 gives index 2. End is exclusive and must
		/// round below the source length. min and max are found during the copy.
		/// </summary>
		public SignalF(SignalF s, double start, double end) : base(s)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			
			this.x.Offset = start;
			this.x.Scale = s.x.Scale;

			// x.Scale was set from the source on the line above, so this index calculation uses
			// the source's sample spacing.
			int starti = (int)Math.Round(((start - s.x.Offset)/x.Scale));
			int endi = (int)Math.Round(((end - s.x.Offset)/x.Scale));

			if (starti < 0)
				throw new ArgumentOutOfRangeException("start");
			if (endi >= s.data.Length)
				throw new ArgumentOutOfRangeException("end");

			this.dataArray = this.data = new float[endi-starti];

			this.max = this.min = s.data[starti];
			int j = 0;
			try
			{
				for (int i = starti; i<endi; i++)
				{
					this.data[j] = s.data[i];
					this.max = Math.Max(this.max, data[j]);
					this.min = Math.Min(this.min, data[j]);
					j++;
				}
			}
			catch(IndexOutOfRangeException){}
		}
		/// <summary>
		/// Reads the keys that GetObjectData writes.
		/// </summary>
		protected SignalF(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.dataArray = this.data = (float[])info.GetValue("data", typeof(float[]));
			this.max = info.GetSingle("max");
			this.min = info.GetSingle("min");
		}
		#endregion
		#region virtual members, overrides
		#region data arrays
		/// <summary>
		/// Private alias over the base's dataArray; the assignments here set both names to the same
		/// array.
		/// </summary>
		private float[] data { get { return this.dataArray; } set { this.dataArray = value; } }
		#endregion
		#region y-axis
		/// <summary>
		/// Samples are stored in physical units, so the Y transform is fixed at offset 0 and scale
		/// 1, and setting it throws.
		/// </summary>
		public override double OffsetY { get { return 0; } set { throw new NotSupportedException(); } }
		public override double ScaleY { get { return 1; } set { throw new NotSupportedException(); } }
		/// <summary>
		/// Recomputes the cached extremes only when they are marked stale.
		/// </summary>
		public override RangeD RangeY
		{
			get
			{
				if (!updated)
					this.Update();
				return new RangeD(this.min, this.max);
			}
		}
		#endregion
		#region data
		/// <summary>
		/// The setter rejects null and marks the range stale. The getter returns the live array, so
		/// writing its elements does not mark anything stale.
		/// </summary>
		public float[] Data
		{
			get { return this.data; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				this.dataArray = this.data = value;
				updated = false;
			}
		}
		/// <summary>
		/// Hide the base methods with typed results; both go through the clone overrides near the
		/// end.
		/// </summary>
		public new SignalF Clone() { return (SignalF)clone(); }
		public new SignalF CloneEmpty() { return (SignalF)cloneEmpty(); }
		#endregion
		#region methods
		/// <summary>
		/// Scans the full X range converted to indices. With no samples, min and max keep their old
		/// values but the cache still counts as current.
		/// </summary>
		public override void Update()
		{
			if (this.data != null && this.data.Length > 0)
			{
				RangeF r = GetRangeY(this.ConvertX(this.RangeX.Low), this.ConvertX(this.RangeX.High));
				this.min = r.Low;
				this.max = r.High;
			}
			updated = true;
		}
		public override RangeD GetRangeY(double start, double end) { return (RangeD)GetRangeY(ConvertX(start), ConvertX(end)); }
		/// <summary>
		/// A start index past the end index is read as a range that wraps around the buffer. For
		/// length 10, start 8 and end 2, it joins indices 8 to 9 with 0 to 2.
		/// </summary>
		private RangeF GetRangeY(int startIndex, int endIndex)
		{
			if (startIndex > endIndex)
				return ArrayTools.Range(data, startIndex, this.data.Length-1).Union(ArrayTools.Range(data, 0, endIndex), false);
			else
				return ArrayTools.Range(data, startIndex, endIndex);
		}
		public override double GetValue(int x) { return data[x]; }
		/// <summary>
		/// Maps the visible part of the X range onto canvas pixels limited to the clip rectangle.
		/// It then draws one of two ways: several samples per pixel column, or line segments
		/// between single samples.
		/// </summary>
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods method)
		{
			if (this.data != null && this.data.Length > 0)
			{
				if (!updated) this.Update();
				if (!rangeX.Intersects(this.RangeX)) return;
				RangeD X = rangeX.Intersection(this.RangeX);
				RangeI indeces = new RangeI(this.ConvertX(X.Low), this.ConvertX(X.High));
				// With canvas left 0 and right 1000, rangeX from 0 to 10 and visible X from 2 to
				// 5, pixels span 200 to 500.
				RangeI pixels = new RangeI((int)Math.Round(canvas.Left + ((X.Low-rangeX.Low)/rangeX.Length)*(canvas.Right - canvas.Left)),
						(int)Math.Round(canvas.Left + ((X.High-rangeX.Low)/rangeX.Length)*(canvas.Right - canvas.Left)));
				RangeI clipX = new RangeI(clip.Left, clip.Right);
				if (!pixels.Intersects(clipX)) return;
				clipX = pixels.Intersection(clipX);
				if (!rangeY.Intersects(this.RangeY)) return;
				rangeY.Intersection(this.RangeY);
				// The scale is negative because screen Y grows downward: rangeY from 0 to 10 on a
				// canvas with top 0 and bottom 100 gives scaleY -10 and offsetY 100, so the value
				// 10 lands on row 0.
				float scaleY = (float)((canvas.Top-canvas.Bottom)/(rangeY.Length));
				float offsetY = (float)(canvas.Bottom - rangeY.Low*scaleY);
				// A zero-length rangeY gives an infinite or NaN scale, which throws instead of
				// drawing.
				if (float.IsNaN(scaleY) || float.IsInfinity(scaleY))
					throw new BrivaVikException("Could not calculate scale.");
				if (float.IsNaN(offsetY) || float.IsInfinity(offsetY))
					throw new BrivaVikException("Could not calculate offset.");
				if (indeces.Length > pixels.Length) // ArrayLength > WidthOfPanel, Multiple samples per pixels
				{
					// For example, 1000 samples over 200 pixels give 5 samples per pixel.
					float spp = ((float)indeces.Length)/((float)pixels.Length); // float samples per pixel
					RangeI pixelsY = new RangeI(canvas.Top, canvas.Bottom);
					// Each column draws a vertical line from the minimum to the maximum of its
					// slice, and each slice's end index starts the next slice. A span under 2
					// pixels is drawn as a one-pixel horizontal stub so flat stretches stay
					// visible. Rows are limited to the canvas.
					if (method == DrawingMethods.MinMax)
					{
						// The first slice starts at the sample under the first clipped column, not
						// under the first pixel.
						int i0, i1 = indeces.Low + (int)((clipX.Low - pixels.Low)*spp);
						for (int x=clipX.Low; x<=clipX.High; x++)
						{
							i0 = i1;
							i1 = (int)Math.Min(indeces.Low + (int)((x+1-pixels.Low)*spp), data.Length-1);
							RangeF r = offsetY+ArrayTools.Range(data, i0, i1)*scaleY;
							int y0 = pixelsY.Limit((int)r.Low);
							int y1 = pixelsY.Limit((int)r.High);
							if (y1-y0 < 2 && y1-y0 > -1)
								g.DrawLine(pen, x, y0, x+1, y0);
							else
							g.DrawLine(pen, x, y0, x, y1);
						}
						return;
					}
					else if (method == DrawingMethods.Average)
					{
						int i1 = indeces.Low + (int)(spp/2);
						int y1 = (int)(offsetY + ArrayTools.Average(data, indeces.Low, i1)*scaleY);
						for (int x=1; x<=pixels.Length; x++)
						{
							int i0 = (int)Math.Min(i1, data.Length-1);
							i1 = (int)Math.Min(indeces.Low + (int)((x+0.5f)*spp), data.Length-1);
							int y0 = y1;
							y1 = (int)(offsetY + ArrayTools.Average(data, i0, i1)*scaleY);
							g.DrawLine(pen, pixels.Low+x-1, y0, pixels.Low+x, y1);
						}
						return;
					}
					else
						throw new BrivaVikException("Unknown drawing method.");
				}
				else // Multiple pixels per sample
				{
					// Here each sample covers at least one pixel. One sample before the visible
					// start is added when there is room on the left, and one after the end, so the
					// lines reach the edges.
					double ppu = canvas.Width/rangeX.Length; // pixels per unit
					// For example, a scale of 0.01 s at 100 pixels per unit gives 1 pixel per
					// sample.
					float ppsf = (float)(((double)x.Scale)*ppu); // float pixels per sample
					int x0 = canvas.Left + (int)Math.Round(((ConvertX(indeces.Low)-rangeX.Low)*ppu));
					if (x0 > canvas.Left && indeces.Low > 0)
					{
						indeces.Low--;
						x0 = canvas.Left + (int)Math.Round(((ConvertX(indeces.Low)-rangeX.Low)*ppu));
					}
					int left = x0;
					indeces.High = Math.Min((int)(this.data.Length-1), (int)(indeces.High+1));
					int y0 = (int)(offsetY + data[indeces.Low]*scaleY);
					int x1;
					int y1;
					for (int i=1; i < indeces.Length + 1; i++)
					{
						x1 = x0;
						// Each X is computed from left rather than by adding ppsf step by step, so
						// rounding does not build up.
						x0 = left + (int)(i * ppsf);
						y1 = y0;
						y0 = (int)(offsetY + data[indeces.Low+i]*scaleY);
						g.DrawLine(pen, x1, y1, x0, y0);
					}
				}
			}
		}
		/// <summary>
		/// ScaleX is compared before conversion, and an empty source is ignored.
		/// </summary>
		public override void Concatenate(Signal s)
		{
			if (s.ScaleX != this.ScaleX) throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");
			if (s.Data == null || s.Data.Length == 0) return;
			this.Concatenate(SignalF.Convert(s));
		}
		/// <summary>
		/// Joins the two sample sequences, each read from dataStart for dataLength samples and
		/// unwrapped where it wraps past the end of its buffer.
		/// </summary>
		public void Concatenate(SignalF s)
		{
			if (s.x.Scale != this.x.Scale) throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");
			if (s.data == null || s.data.Length == 0) return;

			// The first append copies the whole raw array and takes over the source's dataStart
			// and dataLength.
			if (this.data == null) // we need to create the buffer for the first time
			{
				this.dataArray = this.data = new float[s.data.Length];
				Array.Copy((Array)s.data, (Array)this.data, s.data.Length);
				this.dataStart = s.dataStart;
				this.dataLength = s.dataLength;
			}
			else // copy both signals' samples, oldest first, into a new buffer
			{
				float[] newData = new float[this.dataLength+s.dataLength];
				int j = 0;
				// A wrapped buffer is copied from dataStart to its end, then from its beginning.
				// For length 8, start 6 and count 5, that is indices 6 to 7, then 0 to 2.
				if (this.IsWrapped)
				{
					j = this.data.Length-this.dataStart;
					Array.Copy(this.data, this.dataStart, newData, 0, j);
					Array.Copy(this.data, 0, newData, j, this.dataLength-j);
				}
				else
					Array.Copy(this.data, this.dataStart, newData, 0, this.dataLength);
				j = this.dataLength;
				if (s.IsWrapped)
				{
					int len = s.data.Length-s.dataStart;
					Array.Copy(s.data, s.dataStart, newData, j, len);
					Array.Copy(s.data, 0, newData, j+len, s.dataLength-len);
				}
				else
					Array.Copy(s.data, s.dataStart, newData, j, s.dataLength);
				this.dataArray = this.data = newData;
				this.updated = false;
			}
			Invalidate();
		}
		/// <summary>
		/// Negates and swaps the cached extremes so they stay current without a rescan: a range
		/// from -1 to 3 becomes -3 to 1.
		/// </summary>
		public override void Invert()
		{
			float f = this.max;
			this.max = -this.min;
			this.min = -f;
			ArrayTools.InvertI(this.data);
		}
		/// <summary>
		/// Base-typed operands are converted with Convert first; each in-place operation then calls
		/// Invalidate.
		/// </summary>
		public override void Add(Signal s) { Add(SignalF.Convert(s)); }
		public void Add(SignalF s)
		{
			ArrayTools.AddI(this.data, s.data);
			this.Invalidate();
		}
		public override void Add(double offset)
		{
			ArrayTools.AddI(this.data, (float)offset);
			this.Invalidate();
		}
		public override void Subtract(Signal s) { Subtract(SignalF.Convert(s)); }
		public void Subtract(SignalF s)
		{
			// s must have the same spacing and cover this signal's X range. Subtraction starts at
			// the index in s that lines up with this signal's first sample: if this starts at X =
			// 2 and s starts at 0 with scale 0.5, it starts at index 4.
			if (this.x.Scale != s.x.Scale) throw new ArgumentException("s.ScaleX does not match this.ScaleX", "s");
			RangeI r = s.ConvertX(this.RangeX);
			if (r.Low < s.dataStart || r.High > s.dataStart+s.dataLength) throw new ArgumentException("s.RangeX does not include this.RangeX", "s");
			ArrayTools.SubtractI(this.data, 0, s.data, r.Low, this.data.Length);
			this.Invalidate();
		}
		public override void Subtract(double term)
		{
			ArrayTools.SubtractI(this.data, (float)term);
			this.Invalidate();
		}
		public override void Multiply(Signal s) { Multiply(SignalF.Convert(s)); }
		public void Multiply(SignalF s)
		{
			ArrayTools.MultiplyI(this.data, s.data);
			this.Invalidate();
		}
		public override void Multiply(double factor)
		{
			ArrayTools.MultiplyI(this.data, (float)factor);
			this.Invalidate();
		}
		public override void Divide(Signal s) { Divide(SignalF.Convert(s)); }
		public void Divide(SignalF s)
		{
			ArrayTools.DivideI(this.data, s.data);
			this.Invalidate();
		}
		public override void Divide(double divisor)
		{
			ArrayTools.DivideI(this.data, (float)divisor);
			this.Invalidate();
		}
		/// <summary>
		/// Rescales the cached extremes instead of marking them stale.
		/// </summary>
		public override void Scale(double scale)
		{
			float f = (float)scale;
			ArrayTools.MultiplyI(this.data, f);
			this.max *= f;
			this.min *= f;
			// A negative factor turns the largest sample into the smallest.
			if (f < 0) { float t = this.max; this.max = this.min; this.min = t; }
		}
		public override void Stretch(double scale, double center)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Fewer points average windows of the old samples; more points interpolate linearly
		/// between neighbours; an equal count copies the samples. The new X scale is adjusted to
		/// keep the span.
		/// </summary>
		public SignalF Resample(int numPoints)
		{
			if (numPoints < 1)
				throw new ArgumentOutOfRangeException();
			SignalF s = new SignalF(numPoints);
			s.x.Scale = this.x.Scale;
			s.x.Offset = this.x.Offset;
			s.Data = new float[numPoints];
			if (numPoints != this.data.Length)
			{
				if (numPoints < this.data.Length)
				{
					// Going from 1000 to 100 points gives delta 10. New sample j averages old
					// indices (j-0.5)·10 to (j+0.5)·10, the first averages indices 0 to 5, and the
					// X scale grows tenfold.
					double delta = ((double)this.data.Length)/((double)numPoints);
					s.data[0] = (float)ArrayTools.Average(this.data, 0, (int)(delta/2));
					s.min = s.max = s.data[0];
					s.x.Scale = this.x.Scale * delta;
					for (int j = 1; j < numPoints; j++)
						s.data[j] = (float)ArrayTools.Average(this.data, (int)((j-0.5)*delta), (int)((j+0.5)*delta));
				}
				else // numPoints > data.Length
				{
					// Going from 11 to 100 points gives delta 10. Between old samples i and i+1,
					// new indices 10i to 10(i+1) get evenly spaced values. The shared boundary
					// index is written again by the next segment with that segment's starting
					// sample.
					double delta = ((double)numPoints)/((double)(this.data.Length-1));
					s.x.Scale = this.x.Scale / delta;
					int jend = 0, jn; // <last old delta, j = be next new delta
					for (int i = 0; i < this.data.Length-1; i++)
					{
						jn = jend; // just starting new delta, <last old delta
						jend = (int)(delta*(i+1));
						for (int j = jn; j <= jend && j < s.data.Length; j++)
							s.data[j] = (float)(this.data[i]+(this.data[i+1]-this.data[i])*(j-jn)/(delta));
					}
				}
			}
			else
				Array.Copy(this.data, s.data, numPoints);
			return s;
		}
		#endregion
		#region protected overrides
		/// <summary>
		/// clone copies samples and cache; cloneEmpty copies neither; the capacity version adds a
		/// new zero-filled buffer of that size.
		/// </summary>
		protected override Signal clone() { return new SignalF(this, true); }
		protected override Signal cloneEmpty() { return new SignalF(this, false); }
		protected override Signal cloneEmpty(int capacity)
		{
			SignalF c = new SignalF(this, false);
			c.Data = new float[capacity];
			return c;
		}
		protected override Signal resample(int numPoints) { return Resample(numPoints); }
		#endregion
		#region save/load
		public override void Save(BinaryWriter bw)
		{
			// Saving always compresses.
			const bool useCompression = true;
			this.save_1_4(bw, useCompression);
		}
		/// <summary>
		/// Layout: the name SignalF, the bytes 1 and 4, the base's SaveData, the sample count and a
		/// compression flag. Then come either the compressed byte length followed by gzip data of
		/// the floats, or the raw floats.
		/// </summary>
		protected void save_1_4(BinaryWriter bw, bool useCompression)
		{
			bw.Write("SignalF");
			bw.Write((byte)1);
			bw.Write((byte)4);
			this.SaveData(bw);
			bw.Write((data == null) ? 0 : data.Length);
			bw.Write(useCompression && data != null);
			if (data != null)
			{
				if (useCompression)
				{
					// need to break out into octets, buffer whole thing, and save size
					// this is not a great design becasue we need to buffer the entire
					// stream into memory to figure out it's size
					using (MemoryStream ms = new MemoryStream())
					using (ICSharpCode.SharpZipLib.GZip.GZipOutputStream os =
						   new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms))
					{
						// The gzip data is buffered in memory so its length can be written before
						// it. Disposing the inner writer finishes the gzip stream into ms before
						// ms.Length is read, and IsStreamOwner set to false keeps ms open for that
						// read.
						os.IsStreamOwner = false;
						using (BinaryWriter sw = new BinaryWriter(os))
							for (int i = 0; i < data.Length; i++)
								sw.Write((float)data[i]);
						bw.Write((int)ms.Length);
						ms.WriteTo(bw.BaseStream);
					}
				}
				else
					for (int i = 0; i < data.Length; i++)
						bw.Write((float)data[i]);
			}
		}
		/// <summary>
		/// The stored name must match the runtime type name. Only major 1 is read, and any minor
		/// number is accepted and passed on.
		/// </summary>
		public void Load(BinaryReader br)
		{
			string n = br.ReadString();
			if (n != this.GetType().Name) throw new Exception("Could not load "+this.GetType()+" from stream");
			byte majorVer = br.ReadByte();
			byte minorVer = br.ReadByte();
			switch (majorVer)
			{
				case 1: this.load_1(br, minorVer); break;
						default: throw new BrivaVikFileVersionException("Could not load "+this.GetType().Name+" version: "+majorVer+"."+minorVer+" from stream.");
			}
		}
		protected void load_1(BinaryReader br, byte minorVer)
		{
			try
			{
				this.LoadData(br);
				int count = br.ReadInt32();
				// The count is capped so that count·4 fits in an int.
				if (count < 0 || count > int.MaxValue/4)
					throw new BrivaVikFileErrorException("Invalid sample count: "+count+".");
				int byteCount = count*4;
				if (br.ReadBoolean())
				{
					const int BUFFERSIZE = 4096;
					// The compressed length is used only to seek past the block afterwards, since
					// the gzip reader can read ahead of where the compressed data ends.
					int dataLength = br.ReadInt32();
					byte[] buffer = new byte[BUFFERSIZE];
					long dataStart = br.BaseStream.Position;
					// The array grows by doubling, capped at count. For count 10000 it goes from
					// 4096 to 8192 to 10000 floats as decompressed bytes arrive.
					float[] values = new float[Math.Min(count, BUFFERSIZE)];
					using (ICSharpCode.SharpZipLib.GZip.GZipInputStream zis = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(br.BaseStream))
					{
						zis.IsStreamOwner = false;
						int i = 0, j = 0, ln = 0;
						while (i < byteCount)
						{
							j = zis.Read(buffer, 0, Math.Min(buffer.Length, byteCount-i));
							if (j == 0)
								throw new BrivaVikFileErrorException("Read error, expected "+buffer.Length+" bytes, got "+j+" bytes.");
							ln += j;
							if (i+j > values.Length*4)
								Array.Resize(ref values, (int)Math.Min((long)count, Math.Max((long)values.Length*2, (long)((i+j+3)/4))));
							// BlockCopy's offset is in bytes, so i counts bytes written into the
							// float array.
							Buffer.BlockCopy(buffer, 0, values, i, j);
							i += j;
						}
					}
					this.dataArray = this.data = values;
					br.BaseStream.Position = dataStart+dataLength;
				}
				else
				{
					// load from uncompressed data stream
					const int BUFFERSIZE = 4096;
					byte[] buffer = new byte[BUFFERSIZE];
					Stream input = br.BaseStream;
					// On a seekable stream, too few remaining bytes fail before anything is
					// allocated.
					if (input.CanSeek && byteCount > input.Length - input.Position)
						throw new BrivaVikFileErrorException("Read error, expected "+byteCount+" bytes, got "+(input.Length - input.Position)+" bytes.");
					this.dataArray = this.data = new float[count];
					// Reads whole 4096-byte buffers up to the largest multiple of 4096, then the
					// remainder: 10000 bytes give two full reads and one of 1808.
					int i = 0, j = 0, k = byteCount-byteCount%buffer.Length;
					while (i < k)
					{
						int read = input.Read(buffer, 0, buffer.Length);
						j += read;
						Buffer.BlockCopy(buffer, 0, this.data, i, read);
						if (read < buffer.Length)
							throw new BrivaVikFileErrorException("Read error, expected "+buffer.Length+" bytes, got "+read+" bytes.");
						i += buffer.Length;
					}
					if (j < byteCount)
					{
						int l = byteCount - j;
						int n = input.Read(buffer, 0, l);
						j += n;
						Buffer.BlockCopy(buffer, 0, this.data, i, l);
						if (n < l)
							throw new BrivaVikFileErrorException("Read error, expected "+buffer.Length+" bytes, got "+n+" bytes.");
					}
				}
			}
			catch (Exception)
			{
				// Any failure during loading is reported as this one exception type, naming the
				// version being read.
				throw new BrivaVikFileVersionException("Could not load "+this.GetType().Name+" version: 1."+minorVer+" from stream.");
			}
		}
		/// <summary>
		/// Writes the base's data first, then the keys that the deserialization constructor reads
		/// back.
		/// </summary>
		void System.Runtime.Serialization.ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			this.GetObjectData(info, context);
			info.AddValue("data", this.data);
			info.AddValue("max", this.max);
			info.AddValue("min", this.min);
		}
		#endregion
		#endregion // virtual members, overrides
	}
}
