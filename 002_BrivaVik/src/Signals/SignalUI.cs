using System;
using System.Collections.Generic;
using System.IO;
using BrivaVik.Ranges;
using ICSharpCode.SharpZipLib.GZip;
using System.Drawing;
using System.Runtime.Serialization;

namespace BrivaVik.Signals
{
	/// <summary>
	/// Represents a UInt32 based signal.
	/// </summary>
	[Serializable]
	public class SignalUI : Signal1<UInt32>, ISerializable
	{
		#region Static Operators

		#region Arithmetic
		/// <summary>
		/// Inverts a signal and returns the result.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static SignalUI operator -(SignalUI s)
		{
			// Every operator works on a clone, so its operands are never modified.
			SignalUI res = s.Clone();
			res.Invert();
			return res;
		}
		/// <summary>
		/// Inverts a signal and returns the result.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static SignalUI operator ~(SignalUI s)
		{
			SignalUI res = s.Clone();
			res.Invert();
			return res;
		}
		/// <summary>
		/// Adds two signals of <see cref="SignalUI"/> type and returns the result. The signals must have the same ScaleX.
		/// </summary>
		/// <param name="s0"></param>
		/// <param name="s1"></param>
		/// <returns></returns>
		public static SignalUI operator +(SignalUI s0, SignalUI s1)
		{
			SignalUI res = s0.Clone();
			res.Add(s1);
			return res;
		}
		/// <summary>
		/// Adds an offset to a signal and returns the result.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public static SignalUI operator +(SignalUI s, double offset)
		{
			SignalUI res = s.Clone();
			res.Add(offset);
			return res;
		}
		/// <summary>
		/// Subtracts one signal from another and returns the result.
		/// </summary>
		/// <param name="s0"></param>
		/// <param name="s1"></param>
		/// <returns></returns>
		public static SignalUI operator -(SignalUI s0, SignalUI s1)
		{
			SignalUI res = s0.Clone();
			res.Subtract(s1);
			return res;
		}
		/// <summary>
		/// Concatenates two signals and returns the result. Signals must have the same ScaleX.
		/// </summary>
		/// <param name="s0">Signal 0</param>
		/// <param name="s1">Signal 1</param>
		/// <returns></returns>
		public static SignalUI operator &(SignalUI s0, SignalUI s1)
		{
			SignalUI res = s0.Clone();
			res.Concatenate(s1);
			return res;
		}
		/// <summary>
		/// Scales (multiplies) a signal by a number and returns the result. Signals must have the same ScaleX.
		/// </summary>
		/// <param name="s">Signal 0.</param>
		/// <param name="scale">Scale</param>
		/// <returns></returns>
		public static SignalUI operator *(SignalUI s, double scale)
		{
			SignalUI res = s.Clone();
			res.Scale(scale);
			return res;
		}
		/// <summary>
		/// Scales (divides) a signal by a number and returns the result.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="scale"></param>
		/// <returns></returns>
		public static SignalUI operator /(SignalUI s, double scale)
		{
			SignalUI res = s.Clone();
			res.Scale(1/scale);
			return res;
		}
		/// <summary>
		/// Shifts a signal by i samples and returns the result. Negative values shift it towards the end and positive values
		/// shift towards zero (beginning)
		/// </summary>
		/// <param name="s"></param>
		/// <param name="i"></param>
		/// <returns></returns>
		public static SignalUI operator >>(SignalUI s, int i)
		{
			SignalUI res = s.Clone();
			res.Shift(i);
			return res;
		}
		/// <summary>
		/// Shifts a signal by i samples and returns the result. Positive values shift it towards the end and negative values
		/// shift towards zero (beginning)
		/// </summary>
		/// <param name="s"></param>
		/// <param name="i"></param>	
		/// <returns></returns>
		public static SignalUI operator <<(SignalUI s, int i)
		{
			SignalUI res = s.Clone();
			// Both shift operators call Shift, with the sign of i reversed for <<.
			res.Shift(-i);
			return res;
		}

		#endregion

		#region Convert

		/// <summary>
		/// Converts a <see cref="SignalSB"/> object to <see cref="SignalUI"/>.
		/// Can cause data to be lost, when ScaleY becomes too large.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static explicit operator SignalUI(SignalSB s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Converts a <see cref="SignalB"/> object to <see cref="SignalUI"/>.
		/// Can cause data to be lost, when ScaleY becomes too large.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static explicit operator SignalUI(SignalB s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Converts a <see cref="SignalS"/> object to <see cref="SignalUI"/>.
		/// Can cause data to be lost, when ScaleY becomes too large.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static explicit operator SignalUI(SignalS s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Converts a <see cref="SignalI"/> object to <see cref="SignalUI"/>.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static explicit operator SignalUI(SignalI s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Converts a <see cref="SignalF"/> object to <see cref="SignalUI"/>.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static explicit operator SignalUI(SignalF s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Converts a <see cref="SignalD"/> object to <see cref="SignalUI"/>.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static explicit operator SignalUI(SignalD s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Converts a <paramref name="s">SignalXX</paramref> object to <see cref="SignalUI"/>.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static SignalUI Convert(Signal s)
		{
			if (ReferenceEquals(s, null))
				throw new ArgumentNullException("s");

			if (s is SignalSB)
				return new SignalUI((SignalSB)s);
			else if (s is SignalB)
				return new SignalUI((SignalB)s);
			else if (s is SignalS)
				return new SignalUI((SignalS)s);
			else if (s is SignalUS)
				return new SignalUI((SignalUS)s);
			else if (s is SignalI)
				return new SignalUI((SignalI)s);
			else if (s is SignalUI)
				return (SignalUI)s;
			else if (s is SignalL)
				return new SignalUI((SignalL)s);
			else if (s is SignalUL)
				return new SignalUI((SignalUL)s);
			else if (s is SignalF)
				return new SignalUI((SignalF)s);
			else if (s is SignalD)
				return new SignalUI((SignalD)s);
			else
				throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalB).Name);
		}
		#endregion

		#region Analysis
		/// <summary>
		/// Returns the average value of the signal.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static double Average(SignalUI s)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Returns the average value of the signal in range
		/// </summary>
		/// <param name="s"></param>
		/// <param name="range"></param>
		/// <returns></returns>
		public static double Average(SignalUI s, RangeD range)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Returns the average value of the signal within [start,end] (inclusive).
		/// </summary>
		/// <param name="s"></param>
		/// <param name="range"></param>
		/// <returns></returns>
		public static double Average(SignalUI s, double start, double end)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region Misc operations

		/// <summary>
		/// Concatenates an array of SignalXX into one. If the signals don't have the same Scale, then data type will be SignalD.
		/// </summary>
		/// <param name="l">List of signals to be concatenated.</param>
		/// <returns></returns>
		public static SignalUI Concatenate(params SignalUI[] l)
		{
			if (l == null)
				throw new ArgumentNullException("l");
			if (l.Length < 1)
				throw new ArgumentException("l.Length=0", "l");
			// With a single signal, the same instance is returned rather than a copy.
			if (l.Length == 1)
				return l[0];
			// Check if all signals have the same scale:
			bool allSame = true;
			for (int i = 1; i < l.Length; i++) {
				// Concatenating directly requires equal X and Y scales and Y offsets; otherwise the
				// work is done in SignalD and converted back, which rescales Y from the combined range.
				if (l[i - 1].x.Scale != l[i].x.Scale) {
					allSame = false;
					break;
				}
				if (l[i - 1].y.Scale != l[i].y.Scale || l[i - 1].y.Offset != l[i].y.Offset) {
					allSame = false;
					break;
				}
			}
			if (allSame) {
				SignalUI res = l[0].Clone();
				for (int i = 1; i < l.Length; i++) {
					res.Concatenate(l[i]);
				}
				return res;
			}
			// Concatenating in double seems more reasonable
			SignalD r = SignalD.Convert(l[0]);
			for (int i = 1; i < l.Length; i++) {
				r.Concatenate(SignalD.Convert(l[i]));
			}
			// The cast to Signal sends the call to the general Convert overload.
			return Convert((Signal)r);

		}

		#endregion

		#endregion

		#region Constructors
		/// <summary>
		/// Creates an empty <see cref="SignalUI"/> object.
		/// </summary>
		public SignalUI()
			: base()
		{
		}
		/// <summary>
		/// Create a new instance with capacity for numPoints.
		/// </summary>
		/// <param name="numPoints"></param>
		public SignalUI(int numPoints)
			: base(numPoints)
		{
		}
		/// <summary>
		/// Creates a signal from preinitialized array, but doesn't copy the data.
		/// </summary>
		/// <param name="data"></param>
		public SignalUI(UInt32[] data)
			: base(data)
		{
		}
		/// <summary>
		/// Constructs a new instance of with o sharing XScale and NAV data, but no data.
		/// </summary>
		/// <param name="o"></param>
		protected SignalUI(Signal1 s, UInt32[] data, int offset, int count)
			: base(s, data, offset, count)
		{
		}
		/// <summary>
		/// Clones <paramref name="s"/> into a new SignalUI
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalUI s)
			: this(s, true)
		{
		}
		protected SignalUI(SignalUI s, bool copyData)
			: base((Signal1)s)
		{
			if (copyData) {
				// dataArray and data are kept as the same array reference. The cached min and max
				// are copied along with the data, so the clone does not need recomputing.
				dataArray = data = (UInt32[])s.data.Clone();
				max = s.max;
				min = s.min;
			} else
				updated = false;
		}
		/// <summary>
		/// Converts SignalSB into SignalI and then into SignalUI. Can cause overflow in Y direction.
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalSB s)
			: base((Signal1)s)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Converts SignalB into SignalI and then into SignalUI. Can cause overflow in Y direction.
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalB s)
			: base((Signal1)s)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Converts SignalS into SignalUI. Can cause overflow in Y direction.
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalS s)
			: base((Signal1)s)
		{
			// The 32768 added to each raw value is balanced by lowering OffsetY by 32768*ScaleY,
			// so physical values stay the same.
			y.Offset = s.OffsetY - 32768 * s.ScaleY;
			dataArray = data = new UInt32[s.Data.Length];
			for (int i = 0; i < s.Data.Length; i++) {
				data[i] = (UInt32)(s.Data[i] + 32768);
			}
			updated = false;
		}
		/// <summary>
		/// Converts SignalUS into SignalUI. Can cause overflow in Y direction.
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalUS s)
			: base((Signal1)s)
		{
			y.Offset = s.OffsetY - 32767 * s.ScaleY;
			dataArray = data = new UInt32[s.Data.Length];
			for (int i = 0; i < s.Data.Length; i++) {
				data[i] = s.Data[i] + 32767u;
			}
			updated = false;
		}
		/// <summary>
		/// Converts SignalI into SignalUI. Can cause overflow in Y direction.
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalI s)
			: base((Signal1)s)
		{
			// Dropping the low 16 bits of each sample multiplies the scale by 65536. The rest is
			// raised by 32768 to stay non-negative, and OffsetY is lowered by as much.
			y.Scale = s.ScaleY * Math.Pow(2, 16);
			y.Offset = s.OffsetY - 32768 * y.Scale;
			dataArray = data = new UInt32[s.Data.Length];
			for (int i = 0; i < s.Data.Length; i++) {
				data[i] = (UInt32)((s.Data[i] >> 16) + 32768);
			}
			updated = false;
		}
		/// <summary>
		/// Converts SignalL into SignalUI. Can cause overflow in Y direction.
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalL s)
			: base((Signal1)s)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Converts SignalUL into SignalUI. Can cause overflow in Y direction.
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalUL s)
			: base((Signal1)s)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Converts SignalF to SignalUI. Some data may be lost.
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalF s)
			: base((Signal1)s)
		{
			// The scale is chosen so that the largest absolute value maps to 32767 steps. The
			// samples are raised by 32768 steps and OffsetY is lowered by as much, so negative
			// values fit the unsigned samples.
			double r = Math.Max(Math.Abs(s.RangeY.High), Math.Abs(s.RangeY.Low));
			y.Scale = r / 32767.0; // Max float/SignalS = 32767
			y.Offset = -32768 * y.Scale;
			dataArray = data = new UInt32[s.Data.Length];
			for (int i = 0; i < s.Data.Length; i++) {
				data[i] = (UInt32)(s.Data[i] / ScaleY + 32768);
			}
			updated = false;
		}
		/// <summary>
		/// Converts SignalD to SignalUI. Some data may be lost.
		/// </summary>
		/// <param name="s"></param>
		public SignalUI(SignalD s)
			: base((Signal1)s)
		{
			double r = Math.Max(Math.Abs(s.RangeY.High), Math.Abs(s.RangeY.Low));
			y.Scale = r / 32767.0; // Max Int32/SignalS
			y.Offset = -32768 * y.Scale;
			// A SignalD with no data gives a SignalUI with no data array assigned.
			if (s.Data != null) {
				dataArray = data = new UInt32[s.Data.Length];
				for (int i = 0; i < s.Data.Length; i++) {
					data[i] = (UInt32)(s.Data[i] / ScaleY + 32768);
				}
			}
			updated = false;
		}
				
		/// <summary>
		/// Creates the object with initialized ScaleX and ScaleY.
		/// </summary>
		/// <param name="numPoints"></param>
		/// <param name="scaleX"></param>
		/// <param name="scaleY"></param>
		public SignalUI(int numPoints, double scaleX, double scaleY)
			: this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
		}
		/// <summary>
		/// Creates the object with initialized ScaleX and ScaleY.
		/// </summary>
		/// <param name="numPoints"></param>
		/// <param name="rangeX"></param>
		/// <param name="scaleY"></param>
		public SignalUI(int numPoints, RangeD RangeX, double scaleY)
			: this(numPoints)
		{
			x.Offset = RangeX.Low;
			// ScaleX is the range length divided by the point count; for example, a range of 0 to
			// 10 with 100 points gives a spacing of 0.1.
			x.Scale = RangeX.Length / numPoints;
			y.Scale = scaleY;
		}
		/// <summary>
		/// Creates the object with initialized ScaleX and ScaleY and copies provided data.
		/// </summary>
		/// <param name="numPoints"></param>
		/// <param name="scaleX"></param>
		/// <param name="scaleY"></param>
		/// <param name="data"></param>
		public SignalUI(int numPoints, double scaleX, double scaleY, UInt32[] data)
			: this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
			// data must hold at least numPoints elements, and numPoints must be at least 1,
			// because data[0] seeds min and max.
			min = max = data[0];
			for (int i = 0; i < numPoints; i++) {
				this.data[i] = data[i];
				max = Math.Max(max, data[i]);
				min = Math.Min(min, data[i]);
			}
		}
		/// <summary>
		/// Creates a SignalUI object from other parameters. The new object holds reference to (doesn't copy) given data array.
		/// </summary>
		/// <param name="offsetX"></param>
		/// <param name="scaleX"></param>
		/// <param name="offsetY"></param>
		/// <param name="scaleY"></param>
		/// <param name="data"></param>
		public SignalUI(double offsetX, double scaleX, double offsetY, double scaleY, UInt32[] data)
		{
			x.Offset = offsetX;
			x.Scale = scaleX;
			y.Offset = offsetY;
			y.Scale = scaleY;
			this.dataArray = this.data = data;
		}
		/// <summary>
		/// Loads signal from BinaryReader
		/// </summary>
		/// <param name="br"></param>
		public SignalUI(BinaryReader br)
			: this()
		{
			Load(br);
		}
		/// <summary>
		/// Copies values from Signal s (can throw exceptions if start and end are not within range of s.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		public SignalUI(SignalUI s, int start, int end)
			: this()
		{
			if (s == null)
				throw new ArgumentNullException("s");
			if (start < 0)
				throw new ArgumentOutOfRangeException("start", "start < 0");
			// end is exclusive and may equal the length; start greater than end is not checked
			// here, and it fails when the negative length reaches the array.
			if (end > s.data.Length)
				throw new ArgumentOutOfRangeException("end", "end >= s.length");

			x.Offset = s.x.Offset + start * s.x.Scale;
			x.Scale = s.x.Scale;
			y.Offset = s.y.Offset;
			y.Scale = s.y.Scale;

			int length = end - start;

			dataArray = data = new UInt32[length];
			Array.Copy(s.data, start, data, 0, length);

		}

		/// <summary>
		/// Copies values from Signal s ranging from start to end(exclusive)
		/// </summary>
		/// <param name="s"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		public SignalUI(SignalUI s, double start, double end)
			: this(s, false)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			x.Offset = start;

			// The indexes use x.Scale, which was copied from s by the constructor chain, so they
			// match s's own spacing.
			int startIndex = (int)((start - s.x.Offset) / x.Scale);
			int endIndex = (int)((end - s.x.Offset) / x.Scale);
			if (startIndex < 0)
				throw new ArgumentOutOfRangeException("start");
			// An end exactly at the last position is pulled back one, so end past the array is
			// accepted as the final sample, and the slice excludes it.
			if (endIndex == s.data.Length)
				endIndex--;
			if (endIndex >= s.data.Length)
				throw new ArgumentOutOfRangeException("end");
			int length = endIndex - startIndex;
			dataArray = data = new UInt32[length];

			// min and max are seeded from the first sample, so at least one sample must exist at
			// startIndex.
			max = min = s.data[startIndex];
			int i = 0;
			try {
				for (int j = startIndex; j < endIndex; j++) {
					data[i] = s.data[j];
					max = Math.Max(max, data[i]);
					min = Math.Min(min, data[i]);
					i++;
				}
				updated = true;
			} catch (IndexOutOfRangeException) {}
		}
		#region Serialization
		protected SignalUI(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			dataArray = data = (UInt32[])info.GetValue("data", typeof(UInt32[]));
			max = info.GetUInt32("max");
			min = info.GetUInt32("min");
		}
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// Array of samples
		/// </summary>
		public UInt32[] data { get { return Data; } set { Data = value; } }

		public override RangeD RangeY
		{
			get {
				if (!updated)
					Update();
				// min and max are raw values; ConvertY maps them through the current offset and
				// scale. When the scale is negative, Low and High come out in the reversed
				// direction.
				return ConvertY(new RangeUI(min, max));
			}
		}

		public RangeD TotalRangeY
		{
			get { return ConvertY(new RangeUI(UInt32.MinValue, UInt32.MaxValue)); }
		}
		#endregion

		#region Virtual functions implementation
		/// <summary>
		/// Clones this object
		/// </summary>
		/// <returns></returns>
		public new SignalUI Clone()
		{
			return (SignalUI)clone();
		}
		/// <summary>
		/// Returns an empty, favorably zero sample-sized, signal with all the same parameters as this object
		/// </summary>
		/// <returns></returns>
		public new SignalUI CloneEmpty()
		{
			return (SignalUI)cloneEmpty();
		}

		/// <summary>
		/// Updates minimum and maximum data values in the data array
		/// </summary>
		public override void Update()
		{
			if (data != null && data.Length > 0) {
				// The min/max cache covers only the samples that RangeX maps to. On an empty or
				// null array the old min and max are left as they are, but the cache is still
				// marked updated.
				RangeUI range = GetRangeY(ConvertX(RangeX.Low), ConvertX(RangeX.High));
				min = range.Low;
				max = range.High;
			}			
			updated = true;
		}

		/// <summary>
		/// Converts UInt32 value to physical value
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public override double ConvertY(UInt32 s)
		{
			return y.Offset + s * y.Scale;
		}
		/// <summary>
		/// Converts physical value to UInt32 value
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		public override UInt32 ConvertY(double d)
		{
			// The difference is rounded before the cast, so a physical value maps to the nearest
			// raw step. The cast from double to UInt32 does no range checking.
			return (UInt32)Math.Round((d - y.Offset) / y.Scale);
		}
		/// <summary>
		/// Converts UInt32 range to physical values. Direction of y is maintained.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public RangeD ConvertY(RangeUI s)
		{
			return y.Offset + s * y.Scale;
		}
		/// <summary>
		/// Converts physical value to raw UInt32 value.
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		public RangeUI ConvertY(RangeD d)
		{
			return RangeUI.Round((d - y.Offset) / y.Scale);
		}
		/// <summary>
		/// Returns the value range between start and end.
		/// </summary>
		/// <param name="start">Position of first sample</param>
		/// <param name="end">Position of last sample</param>
		/// <returns></returns>
		public override RangeD GetRangeY(double start, double end)
		{
			return y.Offset + GetRangeY(ConvertX(start), ConvertX(end)) * y.Scale;
		}
		/// <summary>
		/// Returns UInt32 range of values. start and end are raw samples index.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns></returns>
		private RangeUI GetRangeY(int startIndex, int endIndex)
		{
			if (startIndex > endIndex)
				return ArrayTools.Range(data, startIndex, data.Length - 1).Union(ArrayTools.Range(data, 0, endIndex), false);
			return ArrayTools.Range(data, startIndex, endIndex);
		}
		/// <summary>
		/// Gets value at x (calculates for given x point).
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public override double GetValue(int x)
		{
			return ConvertY(data[x]);
		}

		#region Drawing
		/// <summary>
		/// Draws the signal (with drawType method) by a given pen in given graphics object in a given areas.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="canvas"></param>
		/// <param name="rangeX"></param>
		/// <param name="rangeY"></param>
		/// <param name="clip"></param>
		/// <param name="pen"></param>
		/// <param name="drawType"></param>
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawType)
		{
			if (data != null && data.Length > 0) {
				if (!updated)
					Update();
				// Check if the signal is within the x range to be drawn:
				if (!rangeX.Intersects(RangeX)) return;
				RangeD realRangeX = rangeX.Intersection(RangeX);		// Calculate actual x range
				RangeI idx = new RangeI(ConvertX(realRangeX.Low), ConvertX(realRangeX.High));	// Actual range of indexes
				RangeI cX = new RangeI((int)(canvas.Left + (realRangeX.Low - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)), (int)(canvas.Left + (realRangeX.High - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)));	// Actual range of canvas points for canvas
				RangeI gDraw = new RangeI(clip.Left, clip.Right);						// Actual range of canvas points for drawing
				if (!cX.Intersects(gDraw)) return;
				gDraw = cX.Intersection(gDraw);											// Calculate actual range of canvas points for drawing

				// Check if the signal is within the y range to be drawn:
				if (!rangeY.Intersects(RangeY)) return;
				RangeD realRangeY = rangeY.Intersection(RangeY);

				// Screen Y grows downward, so the scale is Top minus Bottom (a negative value) and
				// rangeY.Low maps to canvas.Bottom.
				double scaleY = (canvas.Top - canvas.Bottom) / rangeY.Length;	// Scaling
				double offsetY = canvas.Bottom - rangeY.Low * scaleY;			// Offset
				// mY and nY fold the raw-to-physical and physical-to-pixel mappings into one step:
				// pixel = nY + raw * mY.
				double mY = y.Scale * scaleY;									// Calculate Y scale / offset
				double nY = offsetY + y.Offset * scaleY;
				if (double.IsNaN(mY) || double.IsInfinity(mY))
					throw new BrivaVikException("Could not calculate scale.");
				if (double.IsNaN(nY) || double.IsInfinity(nY))
					throw new BrivaVikException("Could not calculate offset.");

				// When there are more visible samples than canvas pixels, each pixel column covers
				// stride samples; for example, 10000 samples on 500 pixels gives stride 20.
				if (idx.Length > cX.Length) {

					float stride = (float)idx.Length / (float)cX.Length;

					if (drawType == DrawingMethods.MinMax) {
						int startIndex, endIndex, l, ll;
						// endIndex starts at the first sample under the clip's left edge, and each
						// column then carries its end forward as the next column's start, so
						// neighbouring columns share a boundary sample.
						endIndex = idx.Low + (int)((gDraw.Low - cX.Low) * stride);
						for (int i = gDraw.Low - cX.Low; i <= gDraw.High - cX.Low; i++) {
							startIndex = endIndex;
							endIndex = Math.Min(idx.Low + (int)((i + 1) * stride), data.Length - 1);
							RangeD r2 = nY + ArrayTools.Range(data, startIndex, endIndex) * mY;
							l = (int)(r2.Low); ll = (int) (r2.High);
							// If the column's min and max map to at most one pixel apart, a short
							// horizontal step is drawn; otherwise a vertical bar spans the
							// column's value range.
							if (ll - l < 2 && ll - l > -1)
                                g.DrawLine(pen, cX.Low + i, l, cX.Low + (i + 1), l);
							else
								g.DrawLine(pen, cX.Low + i, l, cX.Low + i, ll);
						}
					} else if (drawType == DrawingMethods.Average) {

						int i0, i1, dx;

						// Average mode centres each pixel on its own sample window: the first
						// point averages the first visible sample to stride/2 past it, and each later
						// one averages the window up to (i+0.5)*stride past it.
						i1 = idx.Low + (int)(stride / 2);
						dx = (int)(nY + ArrayTools.Average(data, idx.Low, i1) * mY);

						for (int i = 1; i <= cX.Length; i++) {
							i0 = Math.Min(i1, data.Length - 1);
							i1 = Math.Min(idx.Low + (int)((i + 0.5f) * stride), data.Length - 1);
							int tmpdY = dx;
							dx = (int)(nY + ArrayTools.Average(data, i0, i1) * mY);
							g.DrawLine(pen, cX.Low + i - 1, tmpdY, cX.Low + i, dx);
						}
					}
				} else {
					// Limit drawing with the clipping area
					double sc = canvas.Width / (rangeX.Length);	// sc is number of pixels per value
					// dv is pixels per sample; with 100 pixels for 10 units of X and ScaleX 0.5,
					// dv is 5.
					float dv = (float)(sc * x.Scale);	// dv is number of pixels per datapoint
					int sx; // screen coordinates
					sx = canvas.Left + (int)Math.Round((ConvertX(idx.Low) - rangeX.Low) * sc);
					// One extra sample before and after the visible range is included so the line
					// continues off the clip edges instead of stopping at the first and last
					// visible sample.
					if (sx > canvas.Left && idx.Low > 0) {
						idx.Low -= 1;
						sx = canvas.Left + (int)Math.Round((ConvertX(idx.Low) - rangeX.Low) * sc);
					}
					idx.High = Math.Min(data.Length - 1, idx.High + 1);
					int x0, sx2 = sx;
					int y0, y2 = (int)(nY + data[idx.Low] * mY);
					for (int i = 1; i < idx.Length + 1; i++) {
						x0 = sx2;
						sx2 = sx + (int)(i * dv);
						y0 = y2;
						y2 = (int)(nY + (data[idx.Low + i]) * mY);
						g.DrawLine(pen, x0, y0, sx2, y2);
					}
				}
			}
		}

		#endregion
		/// <summary>
		/// Inverts all data. Operates only on YDir value.
		/// </summary>
		public override void Invert()
		{
			// Only the Y mapping is negated; the raw samples are untouched, which keeps every
			// value inside UInt32.
			y.Offset = -y.Offset;
			y.Scale = -y.Scale;
		}
		/// <summary>
		/// Concatenates two signals together.
		/// </summary>
		/// <param name="s"></param>
		public override void Concatenate(Signal s)
		{
			if (s is SignalUI)
				Concatenate((SignalUI)s);
			else
				throw new NotImplementedException();
		}

		public void Concatenate(SignalUI s)
		{
			// Both signals must share ScaleX, OffsetY and ScaleY, so raw samples can be appended
			// without rescaling. An empty argument leaves this signal unchanged and raises no
			// change event.
			if (s.x.Scale != x.Scale) throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");
			if (s.y.Offset != y.Offset) throw new ArgumentException("Signals must have the same OffsetY.", "s.OffsetY");
			if (s.y.Scale != y.Scale) throw new ArgumentException("Signals must have the same ScaleY.", "s.ScaleY");
			if (s.Data == null || s.Data.Length == 0) return;

			// We're not handling NAV data here, because we don't want it...
			int len0 = data.Length;
			Resize(data.Length + s.data.Length);
			Array.Copy(s.data, 0, data, len0, s.data.Length);
			// The min/max cache is merged only if both caches are current; otherwise it is marked
			// stale and recomputed on next use.
			if (updated && s.updated) {
				if (s.min < min) min = s.min;
				if (s.max > max) max = s.max;
			} else
				updated = false;
			OnChanged(this, null);
		}

		/// <summary>
		/// Adds two signals together
		/// </summary>
		/// <param name="s">Signal to be added</param>
		public void Add(SignalUI s)
		{
			throw new NotImplementedException(); // Data overflow
		}
		/// <summary>
		/// Adds an offset to a signal.
		/// </summary>
		/// <param name="offset">Offset to be added.</param>
		public override void Add(double offset)
		{
			// An offset is added to the Y mapping rather than to the samples, so no raw value can
			// overflow.
			y.Offset += offset;
		}

		/// <summary>
		/// Subtracts two signals
		/// </summary>
		/// <param name="s"></param>
		public void Subtract(SignalUI s)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Scales the signal by the ratio.
		/// </summary>
		/// <param name="scale"></param>
		public override void Scale(double scale)
		{
			// Scaling only changes ScaleY and OffsetY, so no raw sample can overflow. Dividing by
			// zero in operator / makes the scale infinite.
			y.Scale *= scale;
			y.Offset *= scale;
		}
		/// <summary>
		/// Stretches the signal around a center point. The signal's length, ScaleX and OffsetX remain constant.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="Center"></param>
		public override void Stretch(double scale, double center)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Resamples the signal into an new length, resulting in possible data distortion.
		/// </summary>
		/// <param name="numPoints"></param>
		public SignalUI Resample(int numPoints)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region Misc

		public override string ToString()
		{
			string res = GetType().ToString();
			if (data == null) {
				res += " Data=<null>";
				return res;
			} else if (data.Length == 0) {
				res += " Data.Length=0";
				return res;
			}
			res += " X[" + x.Unit.ToString(ConvertX(0)) + "," + x.Unit.ToString(ConvertX(Data.Length - 1)) + "," + Data.Length + "samples]";
			res += " Y[" + y.Unit.ToString(RangeY.Low) + "," + y.Unit.ToString(RangeY.High) + "]";
			return res;
		}

		protected override Signal clone()
		{
			return new SignalUI(this, true);
		}
		protected override Signal cloneEmpty()
		{
			return new SignalUI(this, false);
		}
		protected override Signal cloneEmpty(int capacity)
		{
			SignalUI res = new SignalUI(this, false);
			// The new array holds capacity zero samples, and the min/max cache remains marked
			// stale.
			res.Data = new uint[capacity];
			return res;
		}
		protected override Signal resample(int numPoints)
		{
            return Resample(numPoints);
		}
        #endregion

		#region Serialization

		public override void Save(BinaryWriter bw)
		{
			bool useCompression = true;
			save_1_4(bw, useCompression);
		}

		protected void save_1_4(BinaryWriter bw, bool useCompression)
		{
			// The layout is: class name, major 1, minor 4, base data, sample count, compression
			// flag, then either a length-prefixed gzip block or raw UInt32 samples. Load depends
			// on this exact order.
			bw.Write((string)"SignalUI"); // Class name;
			bw.Write((byte)1); // major type
			bw.Write((byte)4); // minor type
			SaveData(bw);
			// The sample count is always written, as 0 when there is no data, and the compression
			// flag follows it, so the loader always reads both fields.
			bw.Write(data == null ? 0 : data.Length);
			bw.Write((Boolean) (useCompression && data != null));
			if (data != null) {
				if (useCompression) {
					using (MemoryStream ms = new MemoryStream()) {
						GZipOutputStream gzs = new GZipOutputStream(ms) { IsStreamOwner = false };
						// Disposing this writer closes the GZip stream, which flushes the gzip
						// trailer into ms; because IsStreamOwner is false, ms itself stays open
						// and can still be measured and copied.
						using (BinaryWriter ebw = new BinaryWriter(gzs)) {
							for (int i = 0; i < data.Length; i++) {
								ebw.Write(data[i]);
							}
						}
						// The compressed byte count is written before the compressed bytes so the
						// loader knows how much to read; for example 400 samples compress into N
						// bytes, and N is written first.
						bw.Write((Int32)ms.Length);
						ms.WriteTo(bw.BaseStream);
					}
				} else {
					for (int i = 0; i < data.Length; i++) {
						bw.Write(data[i]);
					}
				}
			}
		}

		public void Load(BinaryReader br)
		{
			// The start position is recorded but not used afterwards.
			long startPos = br.BaseStream.Position;
			br.PeekChar();
			string className = br.ReadString();
			if (className != "SignalUI")
				throw new Exception("Could not load " + GetType().Name + " from stream");
			byte majorType = br.ReadByte();
			byte minorType = br.ReadByte();
			// Only major version 1 can be loaded; the minor version is passed through to load_1.
			switch (majorType) {
			case 1:
				load_1(br, minorType);
				break;
			default:
				throw new BrivaVikFileVersionException("Could not load " + GetType().Name + " version: " + majorType.ToString() + "." + minorType.ToString() + " from stream.");
			}
		}

		protected void load_1(BinaryReader br, byte minorVer)
		{
			try {
				LoadData(br);
				int len = br.ReadInt32();
				bool isCompressed = br.ReadBoolean();
				Stream bs = br.BaseStream;
				if (len < 0)
					throw new InvalidDataException("Invalid sample count.");
				int sampleStart;
				if (isCompressed) {
					sampleStart = br.ReadInt32();
					// The compressed block's byte length is checked against the bytes left in the
					// stream before allocating, so a corrupt length cannot request a huge buffer
					// when the stream can seek.
					if (sampleStart < 0 || (bs.CanSeek && sampleStart > bs.Length - bs.Position))
						throw new InvalidDataException("Invalid compressed data length.");
					byte[] cData = new byte[sampleStart];
					br.BaseStream.Read(cData, 0, cData.Length);
					// Initial capacity is capped by the compressed byte count so that a large
					// stored sample count alone does not allocate a large list up front.
					List<UInt32> samples = new List<UInt32>(Math.Min(len, cData.Length));
					BinaryReader ebr = new BinaryReader(new GZipInputStream(new MemoryStream(cData)));
					using (ebr) {
						// Exactly len samples are read from the decompressed stream; if it holds
						// fewer, the read throws, and the catch below rethrows that as a file
						// version error.
						for (int i = 0; i < len; i++) {
							samples.Add(ebr.ReadUInt32());
						}
					}
					dataArray = data = samples.ToArray();
                    cData = null;
				} else {
					// The byte count is computed in long so that len * 4 cannot overflow Int32
					// before it is compared with the bytes remaining.
					if (bs.CanSeek && (long)len * sizeof(UInt32) > bs.Length - bs.Position)
						throw new InvalidDataException("Invalid sample count.");
					dataArray = data = new UInt32[len];
					for (int i = 0; i < len; i++) {
						data[i] = br.ReadUInt32();
					}
				}
			} catch (Exception) {
				throw new BrivaVikFileVersionException("Could not load " + GetType().Name + " version: 1." + minorVer + " from stream.");
			}
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
			// The keys "data", "max" and "min" must match those read in the serialization
			// constructor.
			info.AddValue("data", data);
			info.AddValue("max", max);
			info.AddValue("min", min);
		}
        #endregion

	}
}
