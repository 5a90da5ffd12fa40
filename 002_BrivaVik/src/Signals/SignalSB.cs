/*
 * Stores a signal as signed 8-bit samples read through the linear mapping value = OffsetY + sample
 * * ScaleY, and builds arithmetic, conversion, range queries, drawing, resampling and storage on
 * that mapping. Operators clone the operand and then call the in-place methods, while the static
 * Add, Subtract, Multiply and Divide start from CloneEmpty and fill the data through ArrayTools.
 * Conversions from other sample types re-encode the samples and adjust OffsetY or ScaleY so that
 * values are kept as closely as 8 bits allow. The cached min and max samples are valid only while
 * updated is true: changes clear it or call Invalidate, and RangeY, Draw and Resample call Update
 * when needed. Save and Load share a versioned binary layout, and the serialization constructor
 * reads back the keys that GetObjectData writes.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Drawing;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using BrivaVik.Ranges;

namespace BrivaVik.Signals
{
	/// <summary>
	/// A 1 byte signed integer signal class.
	/// </summary>
	[Serializable]
	public class SignalSB : Signal1<sbyte>, ISerializable
	{
		#region Operators: +, -, &, *, /
		/// <summary>
		/// Return the negated value of the argument.
		/// </summary>
		/// <param name="s">Parameter.</param>
		public static SignalSB operator -(SignalSB s)
		{
			// The clone leaves the operand unchanged, and Invert only negates OffsetY and ScaleY,
			// so the result keeps the same samples with every value negated.
			SignalSB result = s.Clone();
			result.Invert();
			return result;
		}
		
		/// <summary>
		/// Return the negated value of the argument.
		/// </summary>
		/// <param name="s">Parameter.</param>
		public static SignalSB operator ~(SignalSB s)
		{
			// Gives the same result as unary minus, a negated copy, not a bitwise complement of
			// the samples.
			SignalSB result = s.Clone();
			result.Invert();
			return result;
		}
		
		/// <summary>
		/// Return the sum of two arguments.
		/// </summary>
		/// <param name="s0">Left side parameter.</param>
		/// <param name="s1">Right side parameter.</param>
		public static SignalSB operator +(SignalSB s0, SignalSB s1)
		{
			// Add(SignalSB) sums the raw samples and OffsetY, so the physical sum is exact only
			// when both operands share ScaleY.
			SignalSB result = s0.Clone();
			result.Add(s1);
			return result;
		}
		
		/// <summary>
		/// Return the sum of signal and a scalar.
		/// </summary>
		/// <param name="s">Signal.</param>
		/// <param name="offset">Scalar.</param>
		public static SignalSB operator +(SignalSB s, double offset)
		{
			// The scalar is turned into whole sample steps: with ScaleY 0.5, an offset of 1.3
			// rounds to 3 steps and adds 1.5.
			SignalSB result = s.Clone();
			result.Add(offset);
			return result;
		}
		
		/// <summary>
		/// Return the difference of two arguments.
		/// </summary>
		/// <param name="s0">Left side of the difference.</param>
		/// <param name="s1">Right side of the difference.</param>
		public static SignalSB operator -(SignalSB s0, SignalSB s1)
		{
			SignalSB result = s0.Clone();
			result.Subtract(s1);
			return result;
		}
		
		/// <summary>
		/// Concatenate two Signals sequentially.
		/// </summary>
		/// <param name="s0">Left side Signal.</param>
		/// <param name="s1">Right side Signal.</param>
		public static SignalSB operator &(SignalSB s0, SignalSB s1)
		{
			// Concatenate throws ArgumentException unless both signals have equal ScaleX, ScaleY
			// and OffsetY; the static Concatenate handles mixed scales.
			SignalSB result = s0.Clone();
			result.Concatenate(s1);
			return result;
		}
		
		/// <summary>
		/// Return the product of a signal and a scalar.
		/// </summary>
		/// <param name="s">Signal to be multipled.</param>
		/// <param name="scale">Scalar factor to be multipled.</param>
		public static SignalSB operator *(SignalSB s, double scale)
		{
			// Only ScaleY and OffsetY change, so scaling never saturates the 8-bit samples.
			SignalSB result = s.Clone();
			result.Scale(scale);
			return result;
		}
		
		/// <summary>
		/// Scale <em>s</em> by the reciprocal value of <em>scale</em>.
		/// </summary>
		/// <param name="s">Signal to be divided.</param>
		/// <param name="scale">Scalar divisor.</param>
		public static SignalSB operator /(SignalSB s, double scale)
		{
			SignalSB result = s.Clone();
			// Division is done as scaling by the reciprocal, so dividing by 4 multiplies ScaleY
			// and OffsetY by 0.25.
			result.Scale(1d/scale);
			return result;
		}
		#endregion Operators: +, -, &, *, /
		#region Operators: >>, <<
		/// <summary>
		/// Shift the signal values. Positive shift the values left, negative shift the values right.
		/// </summary>
		/// <param name="s">Signal to be shifted.</param>
		/// <param name="i">Positions to shift.</param>
		public static SignalSB operator >>(SignalSB s, int i)
		{
			SignalSB result = s.Clone();
			result.Shift(i);
			return result;
		}
		
		/// <summary>
		/// Shift the signal values. Positive shift the values right, negative shift the values left.
		/// </summary>
		/// <param name="s">Signal to be shifted.</param>
		/// <param name="i">Positions to shift.</param>
		public static SignalSB operator <<(SignalSB s, int i)
		{
			SignalSB result = s.Clone();
			// The count is negated before Shift, so << and >> move samples in opposite directions.
			result.Shift(-i);
			return result;
		}
		#endregion Operators: >>, <<
		#region Operators: Explicit casts
		/// <summary>
		/// Each explicit cast goes through Convert, which picks the conversion path for the source
		/// type.
		/// </summary>
		public static explicit operator SignalSB(SignalB s)
		{
			return SignalSB.Convert(s);
		}
		
		public static explicit operator SignalSB(SignalS s)
		{
			return SignalSB.Convert(s);
		}
		
		public static explicit operator SignalSB(SignalUS s)
		{
			return SignalSB.Convert(s);
		}
		
		public static explicit operator SignalSB(SignalI s)
		{
			return SignalSB.Convert(s);
		}
		
		public static explicit operator SignalSB(SignalUI s)
		{
			return SignalSB.Convert(s);
		}
		
		public static explicit operator SignalSB(SignalL s)
		{
			return SignalSB.Convert(s);
		}
		
		public static explicit operator SignalSB(SignalUL s)
		{
			return SignalSB.Convert(s);
		}
		
		public static explicit operator SignalSB(SignalF s)
		{
			return SignalSB.Convert(s);
		}
		
		public static explicit operator SignalSB(SignalD s)
		{
			return SignalSB.Convert(s);
		}
		#endregion Operators: Explicit casts
		#region Static methods
		/// <summary>
		/// A SignalSB argument is returned itself, so callers such as Add(Signal) may work on the
		/// same instance. Unsigned 16- and 32-bit signals go through their signed counterparts, and
		/// 64-bit ones through SignalD, before reaching an 8-bit constructor. Any other Signal type
		/// throws.
		/// </summary>
		public static SignalSB Convert(Signal s)
		{
			if (object.ReferenceEquals(s, null))
				throw new System.ArgumentNullException("s");
			if (s is SignalSB)
				return s as SignalSB;
			if (s is SignalB)
				return new SignalSB((SignalB)s);
			if (s is SignalS)
				return new SignalSB((SignalS)s);
			if (s is SignalUS)
				return new SignalSB(SignalS.Convert(s));
			if (s is SignalI)
				return new SignalSB((SignalI)s);
			if (s is SignalUI)
				return new SignalSB(SignalI.Convert(s));
			if (s is SignalL)
				return new SignalSB(SignalD.Convert(s));
			if (s is SignalUL)
				return new SignalSB(SignalD.Convert(s));
			if (s is SignalF)
				return new SignalSB((SignalF)s);
			if (s is SignalD)
				return new SignalSB((SignalD)s);
			throw new System.Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalSB).Name);
		}
		
		/// <summary>
		/// Only a SignalD accepts an explicit OffsetY and ScaleY; every other type throws, SignalSB
		/// included.
		/// </summary>
		public static SignalSB Convert(Signal s, double offsetY, double scaleY)
		{
			if (object.ReferenceEquals(s, null))
				throw new System.ArgumentNullException("s");
			if (s is SignalD)
				return new SignalSB((SignalD)s, offsetY, scaleY);
			throw new System.Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalSB).Name);
		}
		
		public static SignalSB Add(SignalSB s, sbyte n)
		{
			// CloneEmpty copies the settings of s but not its samples. The ArrayTools result
			// becomes the data and Invalidate marks the cached range stale; the mapping of s is
			// kept, so n is in raw sample units.
			SignalSB result = s.CloneEmpty();
			result.Data = ArrayTools.Add(s.Data, n);
			result.Invalidate();
			return result;
		}
		public static SignalSB Add(SignalSB s0, SignalSB s1)
		{
			SignalSB result = s0.CloneEmpty();
			// The samples are combined raw and the mapping of s1 is ignored, so the result reads
			// them through the OffsetY and ScaleY of s0.
			result.Data = ArrayTools.Add(s0.Data, s1.Data);
			result.Invalidate();
			return result;
		}
		
		public static SignalSB Subtract(sbyte n, SignalSB s)
		{
			SignalSB result = s.CloneEmpty();
			result.Data = ArrayTools.Subtract(n, s.Data);
			result.Invalidate();
			return result;
		}
		public static SignalSB Subtract(SignalSB s, sbyte n)
		{
			SignalSB result = s.CloneEmpty();
			// Subtracting n is done as adding -n.
			result.Data = ArrayTools.Add(s.Data, (sbyte)(-n));
			result.Invalidate();
			return result;
		}
		public static SignalSB Subtract(SignalSB s0, SignalSB s1)
		{
			SignalSB result = s0.CloneEmpty();
			result.Data = ArrayTools.Subtract(s0.Data, s1.Data);
			result.Invalidate();
			return result;
		}
		
		public static SignalSB Multiply(SignalSB s, sbyte n)
		{
			SignalSB result = s.CloneEmpty();
			result.Data = ArrayTools.Multiply(s.Data, n);
			result.Invalidate();
			return result;
		}
		public static SignalSB Multiply(SignalSB s0, SignalSB s1)
		{
			SignalSB result = s0.CloneEmpty();
			result.Data = ArrayTools.Multiply(s0.Data, s1.Data);
			result.Invalidate();
			return result;
		}
		
		public static SignalSB Divide(SignalSB s, sbyte n)
		{
			SignalSB result = s.CloneEmpty();
			result.Data = ArrayTools.Divide(s.Data, n);
			result.Invalidate();
			return result;
		}
		public static SignalSB Divide(SignalSB s0, SignalSB s1)
		{
			SignalSB result = s0.CloneEmpty();
			result.Data = ArrayTools.Divide(s0.data, s1.data);
			// The raw quotients get a new unit, found by dividing one-unit quantities of both
			// units and taking the base unit of the result.
			result.UnitY = (s0.UnitY.Create(1) / s1.UnitY.Create(1)).Base;
			result.Invalidate();
			return result;
		}
		
		public static double Average(SignalSB s)
		{
			// The raw average is mapped to a value: an average sample of 10 with ScaleY 0.5 and
			// OffsetY 1 gives 6.
			return ArrayTools.Average(s.Data, 0, s.Data.Length-1) * s.y.Scale + s.y.Offset;
		}
		public static double Average(SignalSB s, RangeD range)
		{
			// The range bounds are converted to sample indices with ConvertX before averaging.
			return ArrayTools.Average(s.Data, s.ConvertX(range.Low), s.ConvertX(range.High)) * s.y.Scale + s.y.Offset;
		}
		public static double Average(SignalSB s, double start, double end)
		{
			return ArrayTools.Average(s.Data, s.ConvertX(start), s.ConvertX(end)) * s.y.Scale + s.y.Offset;
		}
		
		public static SignalSB Concatenate(params SignalSB[] l)
		{
			if (l == null)
				throw new System.ArgumentNullException("l");
			if (l.Length < 1)
				throw new System.ArgumentException("l.Length=0", "l");
			// A single signal is returned as is, not copied, while the multi-signal paths build
			// new signals.
			if (l.Length == 1)
				return l[0];
			// The fast path is used only when every neighbouring pair has equal ScaleX, ScaleY and
			// OffsetY, as Concatenate(SignalSB) requires. Otherwise all signals are joined as
			// SignalD and converted back, which rescales to the combined range.
			bool scalesMatch = true;
			for (int i=1; i<l.Length; i++) {
				if (l[i-1].x.Scale != l[i].x.Scale) {
					scalesMatch = false;
					break;
				}
				if (l[i-1].y.Scale != l[i].y.Scale || l[i-1].y.Offset != l[i].y.Offset) {
					scalesMatch = false;
					break;
				}
			}
			if (scalesMatch) {
				SignalSB result = l[0].Clone();
				for (int i=1; i<l.Length; i++)
					result.Concatenate(l[i]);
				return result;
			} else {
				// The fallback ends in SignalSB(SignalD), so the result has OffsetY 0 and a ScaleY
				// equal to the largest absolute value divided by 127.
				SignalD result = SignalD.Convert(l[0]);
				for (int i=1; i<l.Length; i++)
					result.Concatenate(SignalD.Convert(l[i]));
				return SignalSB.Convert(result);
			}
		}
		#endregion Static methods
		#region Constructors
		public SignalSB() : base()
		{
		}
		public SignalSB(int numPoints) : base(numPoints)
		{
		}
		public SignalSB(sbyte[] data) : base(data)
		{
		}
		protected SignalSB(Signal1 s, sbyte[] data, int offset, int count) : base(s, data, offset, count)
		{
		}
		public SignalSB(SignalSB s) : this(s, true)
		{
		}
		/// <summary>
		/// With copyData, the sample array is cloned and min and max are carried over, so the copy
		/// is current at once. Without it, no samples are copied here and the range is marked
		/// stale, which cloneEmpty relies on.
		/// </summary>
		protected SignalSB(SignalSB s, bool copyData) : base(s)
		{
			if (copyData) {
				this.dataArray = this.data = (sbyte[])s.data.Clone();
				this.max = s.max;
				this.min = s.min;
			} else {
				this.updated = false;
			}
		}
		public SignalSB(SignalB s) : base(s)
		{
			// Bytes 0..255 become -128..127, and raising OffsetY by 128 steps keeps every value:
			// byte 200 becomes 72, and OffsetY + 128*ScaleY + 72*ScaleY equals the old OffsetY +
			// 200*ScaleY.
			y.Offset -= (-128)*y.Scale;
			this.dataArray = this.data = new sbyte[s.Data.Length];
			for (int i=0; i<s.Data.Length; i++)
				this.data[i] = (sbyte)(s.Data[i] + SByte.MinValue);
			this.updated = false;
		}
		public SignalSB(SignalS s) : base(s)
		{
			// Only the upper byte of each 16-bit sample is kept, so one step spans 256 old steps.
			// 1000 >> 8 gives 3, which reads back as 768, and the arithmetic shift floors
			// negatives, so -1000 gives -4.
			y.Scale = s.ScaleY * System.Math.Pow(2, 8);
			this.dataArray = this.data = new sbyte[s.Data.Length];
			for (int i=0; i<s.Data.Length; i++)
				this.data[i] = (sbyte)(s.Data[i] >> 8);
			this.updated = false;
		}
		public SignalSB(SignalI s) : base(s)
		{
			// Each sample is shifted right by 24 bits to keep its upper 8, so ScaleY grows by 2^24
			// to match the shift.
			y.Scale = s.ScaleY * System.Math.Pow(2, 24);
			this.dataArray = this.data = new sbyte[s.Data.Length];
			for (int i=0; i<s.Data.Length; i++)
				this.data[i] = (sbyte)(s.Data[i] >> 24);
			this.updated = false;
		}
		public SignalSB(SignalF s) : base(s)
		{
			// ScaleY maps the largest absolute value to 127. Samples are divided and then
			// truncated toward zero by the cast, whereas the SignalD path rounds and limits. For
			// the range -2.54..1.0, ScaleY is 0.02 and 1.0 becomes 50.
			double m = System.Math.Max(System.Math.Abs(s.RangeY.High), System.Math.Abs(s.RangeY.Low));
			y.Scale = m / SByte.MaxValue;
			this.dataArray = this.data = new sbyte[s.Data.Length];
			for (int i=0; i<s.Data.Length; i++)
				this.data[i] = (sbyte)(s.Data[i] / ScaleY);
			this.updated = false;
		}
		/// <summary>
		/// Chooses OffsetY 0 and a ScaleY that puts the largest absolute value at 127.
		/// </summary>
		public SignalSB(SignalD s) : this(s, 0, System.Math.Max(System.Math.Abs(s.RangeY.High), System.Math.Abs(s.RangeY.Low)) / SByte.MaxValue)
		{
		}
		public SignalSB(SignalD s, double offsetY, double scaleY) : base(s)
		{
			RangeD range = new RangeD(System.SByte.MinValue, System.SByte.MaxValue);
			y.Offset = offsetY;
			y.Scale = scaleY;
			if (s.Data != null) {
				this.dataArray = this.data = new sbyte[s.Data.Length];
				for (int i=0; i<s.Data.Length; i++)
					this.data[i] = (sbyte)range.Limit(System.Math.Round((s.Data[i] - offsetY) / scaleY));
			}
			this.updated = false;
		}
		public SignalSB(int numPoints, double scaleX, double scaleY) : this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
		}
		public SignalSB(int numPoints, RangeD RangeX, double scaleY) : this(numPoints)
		{
			x.Offset = RangeX.Low;
			// The sample spacing is the range length divided by numPoints, so a range of 0..10
			// with 100 points gives 0.1.
			x.Scale = RangeX.Length / numPoints;
			y.Scale = scaleY;
		}
		public SignalSB(int numPoints, double scaleX, double scaleY, sbyte[] data) : this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
			// data must hold at least numPoints elements and at least one element, because data[0]
			// seeds min and max before the loop.
			min = max = data[0];
			for (int i=0; i<numPoints; i++) {
				this.data[i] = data[i];
				max = System.Math.Max(max, data[i]);
				min = System.Math.Min(min, data[i]);
			}
		}
		public SignalSB(double offsetX, double scaleX, double offsetY, double scaleY, sbyte[] data)
		{
			x.Offset = offsetX;
			x.Scale = scaleX;
			y.Offset = offsetY;
			y.Scale = scaleY;
			// The samples and the mapping come straight from the arguments; min and max are not
			// computed here.
			dataArray = this.data = data;
		}
		public SignalSB(System.IO.BinaryReader br) : this()
		{
			this.Load(br);
		}
		/// <summary>
		/// end is exclusive: start 10 with end 20 copies 10 samples. x.Offset moves by start steps,
		/// for example 10 * 0.01 = 0.1 for a source at offset 0.
		/// </summary>
		public SignalSB(SignalSB s, int start, int end) : this()
		{
			if (s == null)
				throw new System.ArgumentNullException("s");
			if (start < 0)
				throw new System.ArgumentOutOfRangeException("start", "start < 0");
			if (end > s.data.Length)
				throw new System.ArgumentOutOfRangeException("end", "end >= s.length");
			this.x.Offset = s.x.Offset + start * s.x.Scale;
			this.x.Scale = s.x.Scale;
			this.y.Offset = s.y.Offset;
			this.y.Scale = s.y.Scale;
			int l = end - start;
			dataArray = this.data = new sbyte[l];
			Array.Copy(s.data, start, this.data, 0, l);
		}
		public SignalSB(SignalSB s, double start, double end) : this(s, false)
		{
			if (s == null)
				throw new System.ArgumentNullException("s");
			this.x.Offset = start;
			// Positions become indices by truncation, relative to the x offset of s. With x.Offset
			// 0 and x.Scale 0.5, start 1.0 and end 3.2 give indices 2 and 6, so samples 2..5 are
			// copied. x.Offset is set to start itself, not to the position of sample iStart.
			int iStart = (int)((start - s.x.Offset) / this.x.Scale);
			int iEnd = (int)((end - s.x.Offset) / this.x.Scale);
			if (iStart < 0)
				throw new System.ArgumentOutOfRangeException("start");
			// An end one past the last sample is moved onto the last index; because iEnd is
			// exclusive, that last sample is then not copied.
			if (iEnd == s.data.Length)
				iEnd--;
			if (iEnd >= s.data.Length)
				throw new System.ArgumentOutOfRangeException("end");
			int l = iEnd - iStart;
			dataArray = data = new sbyte[l];
			// min and max are tracked while copying, which lets updated be set to true without
			// calling Update.
			this.max = this.min = s.data[iStart];
			int j = 0;
			try {
				for (int i=iStart; i<iEnd; i++) {
					this.data[j] = s.data[i];
					max = System.Math.Max(max, data[j]);
					min = System.Math.Min(min, data[j]);
					j++;
				}
			updated = true;
			}
			catch (IndexOutOfRangeException) {}
		}
		protected SignalSB(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			// The keys "data", "max" and "min" must match the ones written by GetObjectData.
			this.dataArray = this.data = (sbyte[])info.GetValue("data", typeof(sbyte[]));
			this.max = info.GetSByte("max");
			this.min = info.GetSByte("min");
		}
		#endregion Constructors
		#region Properties and Indexers
		/// <summary>
		/// This member hides the base data and forwards to Data, so every data access in this class
		/// goes through the Data getter and setter.
		/// </summary>
		new sbyte[] data
		{
			get { return this.Data; }
			set { this.Data = value; }
		}
		public override RangeD RangeY
		{
			get {
				if (updated == false)
					Update();
				// After Invert, ScaleY is negative and the largest sample maps to the lowest
				// value, so the ends swap. With ScaleY -0.5 and samples -10..20, the range is
				// OffsetY-10..OffsetY+5.
				if (y.Scale > 0)
					return new RangeD(ConvertY(min), ConvertY(max));
				else
					return new RangeD(ConvertY(max), ConvertY(min));
			}
		}
		#endregion Properties and Indexers
		#region Methods
		/// <summary>
		/// Typed wrappers over the protected clone and cloneEmpty overrides further down.
		/// </summary>
		public new SignalSB Clone()
		{
			return (SignalSB)clone();
		}
		public new SignalSB CloneEmpty()
		{
			return (SignalSB) cloneEmpty();
		}
		public override void Update()
		{
			// A missing or empty array leaves min and max as they were, but the range is still
			// marked current.
			if (data != null && data.Length > 0) {
				// Only the samples inside RangeX, converted to indices, feed the cached range.
				RangeSB rRangeY = GetRangeY(ConvertX(RangeX.Low), ConvertX(RangeX.High));
				min = rRangeY.Low;
				max = rRangeY.High;
			}
			updated = true;
		}
		public override double ConvertY(sbyte s)
		{
			// Every member that deals in values relies on this mapping.
			return y.Offset + s * y.Scale;
		}
		public override sbyte ConvertY(double d)
		{
			// Inverse of the mapping, rounded to the nearest sample step.
			return (sbyte)System.Math.Round((d - y.Offset) / y.Scale);
		}
		public RangeD ConvertY(RangeSB s)
		{
			return y.Offset + s * y.Scale;
		}
		public RangeSB ConvertY(RangeD d)
		{
			return RangeSB.Round((d - y.Offset) / y.Scale);
		}
		public override RangeD GetRangeY(double start, double end)
		{
			return y.Offset + GetRangeY(ConvertX(start), ConvertX(end)) * y.Scale;
		}
		RangeSB GetRangeY(int startIndex, int endIndex)
		{
			// A start index past the end index is read as a wrap-around: with 100 samples, 90 and
			// 5 combine the ranges of samples 90..99 and 0..5.
			if (startIndex > endIndex) {
				return ArrayTools.Range(data, startIndex, data.Length - 1).Union(ArrayTools.Range(data, 0, endIndex), false);
			} else {
				return ArrayTools.Range(data, startIndex, endIndex);
			}
		}
		public override double GetValue(int x)
		{
			return ConvertY(data[x]);
		}
		/// <summary>
		/// Maps the part of the signal inside the view and clip onto pixels, returning early when
		/// nothing would be visible. With more visible samples than pixel columns it draws, per
		/// column, either a vertical min-to-max bar or a line between column averages; otherwise it
		/// joins consecutive samples with straight lines.
		/// </summary>
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawType)
		{
			if (data == null || data.Length == 0)
				return;
			if (updated == false)
				Update();
			if (rangeX.Intersects(RangeX) == false)
				// It is safe to exit the method, if this signal will not be drawn.
				return;
			RangeD rXi = rangeX.Intersection(this.RangeX);	// Intersection of this signal and the x-axis.
			RangeI signalData = new RangeI(
				ConvertX(rXi.Low),		// Signal indices,
				ConvertX(rXi.High));	// that will be drawn.
			// Pixel columns scale linearly across the canvas: a canvas of 0..500 for rangeX 0..10
			// with a visible part of 2..10 gives columns 100..500.
			RangeI pixelInd = new RangeI(
				// Canvas pixels
				(int)(canvas.Left + (rXi.Low - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)),		// that correspond to signalData.
				(int)(canvas.Left + (rXi.High - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)));	// end of pixelInd.
			RangeI ri1 = new RangeI(clip.Left, clip.Right);
			if (pixelInd.Intersects(ri1) == false)
				// It is safe to exit the method, if this signal will not be drawn.
				return;
			ri1 = pixelInd.Intersection(ri1);
			if (rangeY.Intersects(RangeY) == false)
				// It is safe to exit the method, if this signal will not be drawn.
				return;
			rangeY.Intersection(RangeY);	// y-Range that will be drawn.
			// Screen y grows downward, so scaleY is negative. With canvas top 0, bottom 100 and
			// rangeY 0..10, scaleY is -10 and translateY is 100, which puts the value 10 on the
			// top row.
			double scaleY = (canvas.Top-canvas.Bottom) / rangeY.Length;
			double translateY = canvas.Bottom - rangeY.Low * scaleY;
			// Folding the signal mapping into the screen mapping sends each raw sample straight to
			// a pixel row: row = hOffset + sample * hScale.
			double hScale = this.y.Scale * scaleY;
			double hOffset = translateY + this.y.Offset * scaleY;
			if (double.IsNaN(hScale) || double.IsInfinity(hScale))
				throw new BrivaVikException("Could not calculate scale.");
			if (double.IsNaN(hOffset) || double.IsInfinity(hOffset))
				throw new BrivaVikException("Could not calculate offset.");
			if (signalData.Length > pixelInd.Length) {	// More visible data samples than pixels
				// Samples per pixel column: 1000 visible samples over 100 columns give 10.
				float mastersPerPixel = (float)signalData.Length / (float)pixelInd.Length;
				int i0, i, p0, p1;
				if (drawType == DrawingMethods.MinMax) {
					// i starts at the first sample of the first clipped column. In that example,
					// each column then ends at sample Low + (p+1)*10, clamped to the last index.
					i = signalData.Low + (int)((ri1.Low - pixelInd.Low) * mastersPerPixel);
					for (int p=ri1.Low - pixelInd.Low; p<=ri1.High - pixelInd.Low; p++) {
						// The last sample of the previous column starts the next one, so
						// neighbouring bars share a sample and meet without gaps.
						i0 = i;
						i = (int)(System.Math.Min(
							signalData.Low + (int)((p + 1) * mastersPerPixel),
							this.data.Length - 1));
						// The min and max samples of the column are mapped to rows, giving the
						// ends p0 and p1.
						RangeD hr = hOffset + ArrayTools.Range(this.data, i0, i) * hScale;
						p0 = (int)hr.Low;
						p1 = (int)hr.High;
						if (p1 - p0 < 2 && p1-p0 > -1) {
							// A line segment with length=2 should be drawn as one with length=1.
							// Otherwise it would show a gap in the plot.
							g.DrawLine(pen, pixelInd.Low+p, p0, pixelInd.Low+p+1, p0);
						} else {
							g.DrawLine(pen, pixelInd.Low+p, p0, pixelInd.Low+p, p1);
						}
					}
				} else if (drawType == DrawingMethods.Average) {
					// The first point averages samples from the start up to half a column. Later
					// points average from the previous midpoint to the next one, so each average
					// is centred on its column.
					i = signalData.Low + (int)(mastersPerPixel / 2);
					p1 = (int)(hOffset + ArrayTools.Average(this.data, signalData.Low, i) * hScale);
					for (int p=1; p<=pixelInd.Length; p++) {
						i0 = System.Math.Min(i, this.data.Length - 1);
						i = (int)(System.Math.Min(
							signalData.Low + (int)((p + 0.5f) * mastersPerPixel),
							this.data.Length - 1));
						p0 = p1;
						p1 = (int)(hOffset + ArrayTools.Average(this.data, i0, i) * hScale);
						g.DrawLine(pen, pixelInd.Low+p-1, p0, pixelInd.Low+p, p1);
					}
				}
			} else {	// More pixels than data samples
				// pixelsPerMaster is pixels per x unit and mw is pixels per sample: a width of 500
				// over an x length of 10, with x.Scale 0.1, gives 50 and 5.
				double pixelsPerMaster = canvas.Width / rangeX.Length;
				float mw = (float)(pixelsPerMaster * this.x.Scale);
				int px = canvas.Left + (int)System.Math.Round((ConvertX(signalData.Low) - rangeX.Low) * pixelsPerMaster);
				if (px > canvas.Left && signalData.Low > 0) {
					// Start more to the left, so the line will be drawn to the pixel to the left of the visible range.
					signalData.Low-=1;
					px = canvas.Left + (int)System.Math.Round((ConvertX(signalData.Low) - rangeX.Low) * pixelsPerMaster);
				}
				// One extra sample past the right edge, when there is one, lets the last segment
				// run out of view instead of stopping short.
				signalData.High = System.Math.Min(this.data.Length - 1, signalData.High + 1);
				int x0, x1, y0, y1;
				x1 = px;
				y1 = (int)(hOffset + this.data[signalData.Low] * hScale);
				for (int i=1; i<=signalData.Length; i++) {
					x0 = x1;
					// Each x is computed from px rather than from the previous x, so rounding does
					// not build up across samples.
					x1 = px + (int)(i*mw);
					y0 = y1;
					y1 = (int)(hOffset + this.data[signalData.Low + i] * hScale);
					g.DrawLine(pen, x0, y0, x1, y1);
				}
			}
		}
		/// <summary>
		/// Invert the signal values. Useful for showing the signal in reserve correlation.
		/// </summary>
		public override void Invert()
		{
			// Samples stay as they are; negating both terms of the mapping negates each value.
			// OffsetY 1, ScaleY 0.5 and sample 4 give 3 before the change and -3 after it.
			y.Offset = -y.Offset;
			y.Scale = -y.Scale;
		}
		public override void Add(Signal s)
		{
			// Convert returns s itself when it is a SignalSB; other types are first converted to 8
			// bits.
			Add(SignalSB.Convert(s));
		}
		public void Add(SignalSB s)
		{
			// Raw samples and offsets are summed, giving (o1+o2) + (a+b)*ScaleY, which equals the
			// sum of the values only when s has the same ScaleY.
			ArrayTools.AddI(data, s.data);
			y.Offset += s.y.Offset;
			Invalidate();
		}
		public override void Add(double offset)
		{
			// The offset is applied to the samples in whole steps and OffsetY stays; the scalar +
			// operator traces an example.
			ArrayTools.AddI(this.data, (sbyte)System.Math.Round(offset / y.Scale));
			Invalidate();
		}
		public override void Subtract(Signal s)
		{
			Subtract(SignalSB.Convert(s));
		}
		public void Subtract(SignalSB s)
		{
			ArrayTools.SubtractI(data, s.data);
			// Mirrors Add: raw samples and OffsetY are subtracted, which matches the difference of
			// the values only for an equal ScaleY.
			y.Offset -= s.y.Offset;
			Invalidate();
		}
		public override void Subtract(double term)
		{
			ArrayTools.SubtractI(this.data, (sbyte)System.Math.Round(term / y.Scale));
			Invalidate();
		}
		public override void Multiply(Signal s)
		{
			Multiply(SignalSB.Convert(s));
		}
		public void Multiply(SignalSB s)
		{
			// Raw samples are multiplied and OffsetY and ScaleY stay unchanged.
			ArrayTools.MultiplyI(data, s.data);
			Invalidate();
		}
		public override void Multiply(double factor)
		{
			// The factor multiplies the samples and the offset, so every value is multiplied.
			sbyte f = (sbyte)System.Math.Round(factor);
			ArrayTools.MultiplyI(this.data, f);
			y.Offset *= f;
			Invalidate();
		}
		public override void Divide(Signal s)
		{
			Divide(SignalSB.Convert(s));
		}
		public void Divide(SignalSB s)
		{
			ArrayTools.DivideI(data, s.data);
			Invalidate();
		}
		public override void Divide(double divisor)
		{
			// The divisor is rounded to sbyte as in Multiply, and OffsetY is divided by the same
			// rounded value, so 3.6 divides by 4.
			sbyte d = (sbyte)System.Math.Round(divisor);
			ArrayTools.DivideI(this.data, d);
			y.Offset /= d;
			Invalidate();
		}
		public override void Concatenate(Signal s)
		{
			// Only another SignalSB can be appended in place; any other type throws
			// NotImplementedException.
			if (s is SignalSB)
				Concatenate((SignalSB)s);
			else
				throw new System.NotImplementedException();
		}
		public void Concatenate(SignalSB s)
		{
			if (s.x.Scale != x.Scale)
				throw new System.ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");
			if (s.y.Offset != y.Offset)
				throw new System.ArgumentException("Signals must have the same OffsetY.", "s.OffsetY");
			if (s.y.Scale != y.Scale)
				throw new System.ArgumentException("Signals must have the same ScaleY.", "s.ScaleY");
			// Appending an empty signal changes nothing, not even the updated flag.
			if (s.Data == null || s.Data.Length == 0)
				return;
			int oldLength = data.Length;
			Resize(data.Length + s.data.Length);
			short cOffset = (short)(s.y.Offset/s.y.Scale - y.Offset/y.Scale);
			for (int i=0; i<s.data.Length; i++)
				this.data[oldLength+i] = (sbyte)(s.data[i] + cOffset);
			// The appended samples may change min and max, so the cached range is marked stale.
			updated = false;
		}
		/// <summary>
		/// ScaleY and OffsetY change. The samples are kept.
		/// </summary>
		public override void Scale(double scale)
		{
			// For example, a scale of 2 turns OffsetY 1 and ScaleY 0.5 into 2 and 1, so the value
			// 3 of sample 4 becomes 6.
			y.Scale *= scale;
			y.Offset *= scale;
		}
		public override void Stretch(double scale, double center)
		{
			throw new System.NotImplementedException();
		}
		/// <summary>
		/// Creates a new 'SignalSB' by resampling this one.
		/// </summary>
		/// <param name="numPoints">Number of data points of the new signal.</param>
		public SignalSB Resample(int numPoints)
		{
			if (numPoints<1)
				throw new System.ArgumentOutOfRangeException();
			// The new signal starts with the mapping of this one; x.Scale is changed below when
			// the sample count differs.
			SignalSB s = new SignalSB(numPoints, this.x.Scale, this.y.Scale);
			s.x.Offset = this.x.Offset;
			s.y.Offset = this.y.Offset;
			if (numPoints == this.data.Length) {
				Array.Copy(data, s.data, numPoints);
				s.updated = false;
			} else if (numPoints < data.Length) {
				// Shrinking averages windows of about mastersPerPixel samples centred on each
				// output index. 1000 samples to 100 gives 10, so output 0 averages 0..5, output 3
				// averages 25..35, and x.Scale grows tenfold.
				float mastersPerPixel = (float)data.Length / (float)numPoints;
				s.data[0] = (sbyte)ArrayTools.Average(data, 0, (int)(mastersPerPixel/2));
				s.min = s.max = s.data[0];
				s.x.Scale = this.x.Scale * mastersPerPixel;
				for (int i=1; i<numPoints; i++) {
					s.data[i] = (sbyte)ArrayTools.Average(data, (int)((i-0.5f)*mastersPerPixel), (int)((i+0.5f)*mastersPerPixel));
					s.max = System.Math.Max(s.max, s.data[i]);
					s.min = System.Math.Min(s.min, s.data[i]);
				}
			} else {
				if (!updated)
					Update();
				// Linear interpolation stays between neighbouring samples, so the source min and
				// max carry over.
				s.min = this.min;
				s.max = this.max;
				// Growing interpolates linearly, and mastersPerPixel is the number of outputs per
				// source gap. For 3 samples to 5 points it is 2.5: gap 0 fills outputs 0..2 and
				// gap 1 fills 2..4, so the shared output 2 is rewritten from the second gap.
				float mastersPerPixel = (float)numPoints / (float)(data.Length-1);
				s.x.Scale = this.x.Scale / mastersPerPixel;
				int i1 = 0;
				for (int i0=0; i0<data.Length-1; i0++) {
					int iStart = i1;
					i1 = (int)(mastersPerPixel * (i0+1));
					for (int i=iStart; i<=i1 && i<numPoints; i++) {
						// The integer difference times the step offset is divided by the float
						// step, and the sbyte cast truncates the result.
						s.data[i] = (sbyte)(data[i0] + (data[i0+1]-data[i0])*(i-iStart)/mastersPerPixel);
					}
				}
			}
			return s;
		}
		public override string ToString()
		{
			// Reading RangeY here may run Update and refresh the cached range.
			return this.GetType()+ " X["+x.Unit.ToString(this.ConvertX(0)) + ","+ x.Unit.ToString(this.ConvertX(Data.Length-1)) + "," + Data.Length +"samples] Y["+ 
			y.Unit.ToString(this.RangeY.Low) + ","+ y.Unit.ToString(this.RangeY.High) + "]";
		}
		#region Implements Signal
		#region Receivers for member methods of abstract class Signal
		protected override Signal clone()
		{
			return (SignalSB)new SignalSB(this, true);
		}
		protected override Signal cloneEmpty()
		{
			return (SignalSB)new SignalSB(this, false);
		}
		protected override Signal cloneEmpty(int capacity)
		{
			// The new array is zero-filled, and the constructor has already marked the range
			// stale.
			SignalSB s = new SignalSB(this, false);
			s.Data = new sbyte[capacity];
			return s;
		}
		protected override Signal resample(int numPoints)
		{
			return (SignalSB) this.Resample(numPoints);
		}
		#endregion Receivers for member methods of abstract class Signal
		#region Methgods for file IO
		public override void Save(System.IO.BinaryWriter bw)
		{
			bool useCompression = true;
			// Save always writes compressed data; uncompressed output can only be produced by
			// calling save_1_4 directly.
			save_1_4(bw, useCompression);
		}
		protected void save_1_4(System.IO.BinaryWriter bw, bool useCompression)
		{
			// The layout is: class name, major 1, minor 4, base fields from SaveData, sample
			// count, compression flag, then either an Int32 byte count followed by GZip bytes or
			// the raw samples.
			bw.Write("SignalSB");
			bw.Write((byte)1);
			bw.Write((byte)4);
			this.SaveData(bw);
			// A null array is saved as count 0 with the flag false, so Load later gives an empty
			// array instead of null.
			bw.Write(data==null ? 0 : this.data.Length);
			bw.Write(useCompression && data != null);
			if (this.data != null) {
				if (useCompression) {
					using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
						GZipOutputStream zos = new GZipOutputStream(ms);
						// This keeps ms open when disposing bwZip closes zos. That close finishes
						// the GZip stream, so ms.Length below is the full compressed size.
						zos.IsStreamOwner = false;
						using (BinaryWriter bwZip = new BinaryWriter(zos)) {
							for (int s=0; s < this.data.Length; s++) {
								bwZip.Write(this.data[s]);
							}
						}
						bw.Write((int)ms.Length);
						ms.WriteTo(bw.BaseStream);
					}
				} else {
					for (int s=0; s < this.data.Length; s++) {
						bw.Write(this.data[s]);
					}
				}
			}
		}
		public void Load(System.IO.BinaryReader br)
		{
			string clsName = br.ReadString();
			if (clsName != "SignalSB")
				throw new System.Exception("Could not load " + this.GetType().Name + " from stream");
			byte majorVer = br.ReadByte();
			byte minorVer = br.ReadByte();
			switch (majorVer) {
			case 1:
			// Only major version 1 is read. The minor number is passed on, but load_1 reads every
			// 1.x version the same way.
			load_1(br, minorVer);
			break;
			default:
			throw new BrivaVikFileVersionException("Could not load " + this.GetType().Name + " version: " + majorVer + "." + minorVer + " from stream.");
			}
		}
		protected void load_1(System.IO.BinaryReader br, byte minorVer)
		{
			// Every failure in this block, including the length checks, is replaced by
			// BrivaVikFileVersionException.
			try {
				this.LoadData(br);
				int dataLength = br.ReadInt32();
				bool useCompression = br.ReadBoolean();
				if (dataLength < 0)
					throw new EndOfStreamException();
				if (useCompression) {
					int zippedLength = br.ReadInt32();
					// Lengths are checked against the bytes left in the stream before any buffer
					// is allocated.
					if (zippedLength < 0 || zippedLength > remainingLength(br.BaseStream))
						throw new EndOfStreamException();
					byte[] zippedData = new byte[zippedLength];
					br.BaseStream.Read(zippedData, 0, zippedData.Length);
					using (BinaryReader br2 = new BinaryReader(new GZipInputStream(new MemoryStream(zippedData)))) {
						using (MemoryStream unzipped = new MemoryStream()) {
							// Decompressed bytes are read in chunks of at most 81920 until
							// dataLength is reached; a stream that ends early throws.
							while (unzipped.Length < dataLength) {
								byte[] chunk = br2.ReadBytes((int)System.Math.Min(81920L, dataLength - unzipped.Length));
								if (chunk.Length == 0)
									throw new EndOfStreamException();
								unzipped.Write(chunk, 0, chunk.Length);
							}
							this.dataArray = data = new sbyte[dataLength];
							// GetBuffer can be longer than the bytes written, so only dataLength
							// bytes are copied, moved bit for bit into sbytes.
							Buffer.BlockCopy(unzipped.GetBuffer(), 0, data, 0, dataLength);
						}
					}
					zippedData = null;
				} else {
					if (dataLength > remainingLength(br.BaseStream))
						throw new EndOfStreamException();
					this.dataArray = data = new sbyte[dataLength];
					for (int s=0; s < dataLength; s++) {
						data[s] = br.ReadSByte();
					}
				}
			}
			catch (Exception) {
				throw new BrivaVikFileVersionException("Could not load " + this.GetType().Name + " version: 1." + minorVer + " from stream.");
			}
		}
		private static long remainingLength(System.IO.Stream stream)
		{
			// A non-seekable stream reports no limit, so the size checks always pass for it.
			if (!stream.CanSeek)
				return long.MaxValue;
			return stream.Length - stream.Position;
		}
		#endregion Methgods for file IO
		#region Implements ISerializable
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base fields go first, followed by the three keys that the serialization
			// constructor reads back.
			this.GetObjectData(info, context);
			info.AddValue("data", this.data);
			info.AddValue("max", this.max);
			info.AddValue("min", this.min);
		}
		#endregion Implements ISerializable
		#endregion Methods
		#endregion Implements Signal
	}
}
