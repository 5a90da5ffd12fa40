/*
 * Holds a signal as raw Int32 samples whose value is y.Offset + sample·y.Scale, as ConvertY
 * computes. The arithmetic and shift operators clone the left operand and apply an in-place method
 * (Invert, Add, Subtract, Scale, Shift, Concatenate) to the copy, so the operands stay as they
 * were. Other signal types come in through Convert and per-type constructors. The SignalF and
 * SignalD constructors rescale samples to fill the Int32 range. The raw min and max are cached and
 * trusted while updated is true; RangeY, Draw and Resample call Update first when it is false.
 * Save and Load write and read a tagged, versioned, optionally gzip-compressed binary record.
 */
#region Using Directives
using System;
using System.Collections.Generic;

using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

using BrivaVik.Ranges;
using ICSharpCode.SharpZipLib.GZip;

#endregion

namespace BrivaVik.Signals {
	[Serializable]
	public class SignalI: Signal1<Int32>, ISerializable {
		#region Class Operators
		/// <summary>
		/// Both unary - and ~ return an inverted copy; Invert shows how the cached extremes and
		/// y.Offset follow the samples.
		/// </summary>
		public static SignalI operator -(SignalI s) {
			SignalI r = s.Clone();
			r.Invert();
			return r;
		}
		public static SignalI operator ~(SignalI s) {
			SignalI r = s.Clone();
			r.Invert();
			return r;
		}
		public static SignalI operator +(SignalI s0, SignalI s1) {
			SignalI r = s0.Clone();
			r.Add(s1);
			return r;
		}
		public static SignalI operator +(SignalI s, double offset) {
			SignalI signalsI = s.Clone();
			signalsI.Add(offset);
			return signalsI;
		}
		public static SignalI operator -(SignalI s0, SignalI s1) {
			SignalI s = s0.Clone();
			s.Subtract(s1);
			return s;
		}
		public static SignalI operator&(SignalI s0, SignalI s1) {
			SignalI s = s0.Clone();
			s.Concatenate(s1);
			return s;
		}
		public static SignalI operator*(SignalI s, double scale) {
			SignalI r = s.Clone();
			r.Scale(scale);
			return r;
		}
		public static SignalI operator/(SignalI s, double scale) {
			SignalI r = s.Clone();
			r.Scale(1/scale);
			return r;
		}
		/// <summary>
		/// &gt;&gt; passes i to Shift on the copy, and &lt;&lt; passes -i.
		/// </summary>
		public static SignalI operator>>(SignalI s, int i) {
			SignalI r = s.Clone();
			r.Shift(i);
			return r;
		}
		public static SignalI operator<<(SignalI s, int i) {
			SignalI r = s.Clone();
			r.Shift(-i);
			return r;
		}
		public static explicit operator SignalI(SignalSB s) {
			return Convert(s);
		}
		public static explicit operator SignalI(SignalB s) {
			return Convert(s);
		}
		public static explicit operator SignalI(SignalS s) {
			return Convert(s);
		}
		public static explicit operator SignalI(SignalUS s) {
			return Convert(s);
		}
		public static explicit operator SignalI(SignalF s) {
			return Convert(s);
		}
		public static explicit operator SignalI(SignalD s) {
			return Convert(s);
		}
		#endregion

		#region Static methods
		/// <summary>
		/// Returns null for null and the very same instance for a SignalI, with no copy. Each other
		/// listed type gets a newly converted signal. Any other Signal type, SignalUI included,
		/// reaches the throw.
		/// </summary>
		public static SignalI Convert(Signal s) {
			if(object.ReferenceEquals(s, null))
				return null;
			if(s is SignalSB)
				return new SignalI((SignalSB) s);
			if(s is SignalB)
				return new SignalI((SignalB) s);
			if(s is SignalS)
				return new SignalI((SignalS) s);
			if(s is SignalUS)
				return new SignalI((SignalUS) s);
			if(s is SignalI)
				return (SignalI) s;
			if(s is SignalF)
				return new SignalI((SignalF) s);
			if(s is SignalD)
				return new SignalI((SignalD) s);

			throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalI).Name);
		}
		/// <summary>
		/// Averages the raw samples and then maps the mean through y.Scale and y.Offset. Because
		/// the mapping is linear, this equals the mean of the mapped values.
		/// </summary>
		public static double Average(SignalI s) {
			return ArrayTools.Average(s.Data, 0, s.Data.Length-1)*s.y.Scale + s.y.Offset;
		}
		/// <summary>
		/// The range bounds become sample indices through ConvertX before averaging.
		/// </summary>
		public static double Average(SignalI s, RangeD range) {
			return ArrayTools.Average(s.Data, s.ConvertX(range.Low), s.ConvertX(range.High)) * s.y.Scale + s.y.Offset;
		}
		public static double Average(SignalI s, double start, double end) {
			return ArrayTools.Average(s.Data, s.ConvertX(start), s.ConvertX(end)) * s.y.Scale + s.y.Offset;
		}
		public static SignalI Concatenate(SignalI a, SignalI b) {
			return Concatenate(new SignalI[] {a, b});
		}
		/// <summary>
		/// A one-element array returns that element itself, not a copy. Longer arrays clone the
		/// first signal and append the rest in order, so the inputs are left unchanged. The parts
		/// must match as the instance Concatenate requires.
		/// </summary>
		public static SignalI Concatenate(SignalI[] l) {
			if(l == null)
				throw new ArgumentNullException("l");
			if(l.Length<1)
				throw new ArgumentException("l.Length=0", "l");
			if(l.Length == 1)
				return l[0];
			SignalI joined = l[0].Clone();
			for(int index = 1; index<l.Length; index++)
				joined.Concatenate(l[index]);
			return joined;
		}
		#endregion

		#region Constructors/Destructor

		public SignalI() { }
		public SignalI(int numPoints):base(numPoints) {}
		public SignalI(int[] data):base(data) { }
		protected SignalI(Signal1 s, int[] data, int offset, int count):base(s,data, offset, count) { }

		public SignalI(SignalI s):this(s, true) {}
		/// <summary>
		/// copyData true duplicates the sample array and the cached min and max. False marks the
		/// cache stale instead; the cloneEmpty methods use this path.
		/// </summary>
		protected SignalI(SignalI s, bool copyData):base(s) {
			if(copyData) {
				this.dataArray = this.data = (Int32[]) s.data.Clone();
				this.max = s.max;
				this.min = s.min;
			} else
				this.updated = false;
		}
		/// <summary>
		/// Each element is widened to Int32 unchanged, and min and max are left to Update because
		/// updated is false.
		/// </summary>
		public SignalI(SignalSB s):base(s) {
			this.dataArray = this.data = new int[s.Data.Length];
			for(int index = 0; index<s.Data.Length; index++)
				this.data[index] = s.Data[index];
			this.updated = false;
		}
		public SignalI(SignalB s):base(s) {
			this.dataArray = this.data = new int[s.Data.Length];
			for(int index = 0; index<s.Data.Length; index++)
				this.data[index] = s.Data[index];
			this.updated = false;
		}
		public SignalI(SignalS s):base(s) {
			this.dataArray = this.data = new int[s.Data.Length];
			for(int index = 0; index<s.Data.Length; index++)
				this.data[index] = s.Data[index];
			this.updated = false;
		}
		public SignalI(SignalUS s):base(s) {
			this.dataArray = this.data = new int[s.Data.Length];
			for(int index = 0; index<s.Data.Length; index++)
				this.data[index] = s.Data[index];
			this.updated = false;
		}
		/// <summary>
		/// Adding (ulong) int.MinValue and casting to int wraps each value down by 2^31; for
		/// example 0 becomes int.MinValue and 2147483648 becomes 0. Raising y.Offset by
		/// 2^31·y.Scale keeps every converted value equal to the source value.
		/// </summary>
		public SignalI(SignalUI s):base(s) {
			y.Offset -= int.MinValue * y.Scale;
			dataArray = data = new int[s.Data.Length];
			for(int index = 0; index < s.Data.Length; index++)
				data[index] = unchecked((int) (s.Data[index] + unchecked((ulong) int.MinValue)));
			updated = false;
		}
		/// <summary>
		/// The largest absolute bound of the source RangeY maps to int.MaxValue. For example, a
		/// range [-3, 5] gives y.Scale = 5/2147483647, so 5 becomes 2147483647 and -3 becomes
		/// -1288490188 after truncation toward zero.
		/// </summary>
		public SignalI(SignalF s):base(s) {
			double max = Math.Max(Math.Abs(s.RangeY.High), Math.Abs(s.RangeY.Low));
			y.Scale = max/(int.MaxValue); ;
			this.dataArray = this.data = new int[s.Data.Length];
			for(int index = 0; index<s.Data.Length; index++)
				this.data[index] = (int) (s.Data[index] / ScaleY);
			this.updated = false;
		}
		/// <summary>
		/// Uses the same mapping as the SignalF constructor: the largest absolute bound maps to
		/// int.MaxValue.
		/// </summary>
		public SignalI(SignalD s):base(s) {
			double max = Math.Max(Math.Abs(s.RangeY.High), Math.Abs(s.RangeY.Low));
			y.Scale = max / (int.MaxValue);
			this.dataArray = this.data = new int[s.Data.Length];
			for(int index = 0; index < s.Data.Length; index++)
				this.data[index] = (int) (s.Data[index] / ScaleY);
			this.updated = false;
		}
		public SignalI(int numPoints, double scaleX, double scaleY):this(numPoints) {
			this.x.Scale = scaleX;
			this.y.Scale = scaleY;
		}
		/// <summary>
		/// Sample spacing is RangeX.Length/numPoints; for example, length 10 over 100 points gives
		/// x.Scale 0.1 starting at RangeX.Low.
		/// </summary>
		public SignalI(int numPoints, RangeD RangeX, double scaleY):this(numPoints) {
			this.x.Offset = RangeX.Low;
			this.x.Scale = RangeX.Length/numPoints;
			this.y.Scale = scaleY;
		}
		/// <summary>
		/// data must be non-empty, since data[0] seeds min and max. It must also fit into the
		/// buffer made by the numPoints constructor.
		/// </summary>
		public SignalI(int numPoints, double scaleX, double scaleY, int[] data):this(numPoints) {
			this.x.Scale = scaleX;
			this.y.Scale = scaleY;
			this.min = this.max = data[0];
			data.CopyTo(this.data, 0);
		}
		public SignalI(BinaryReader br):this() { Load(br); }
		/// <summary>
		/// start is inclusive and end exclusive. x.Offset moves by start·x.Scale so copied samples
		/// keep their x positions; for example, start 10 with x.Scale 0.5 and x.Offset 0 gives
		/// x.Offset 5. An end below start makes len negative, and the array allocation then throws.
		/// </summary>
		public SignalI(SignalI s, int start, int end):this() {
			if(s==null) throw new ArgumentNullException("s");
			if(start<0) throw new ArgumentOutOfRangeException("start", "start < 0");
			if(end > s.data.Length) throw new ArgumentOutOfRangeException("end", "end > s.length");
			x.Offset = s.x.Offset + start * s.x.Scale;
			x.Scale = s.x.Scale;
			y.Offset = s.y.Offset;
			y.Scale = s.y.Scale;
			int len = end-start;
			this.dataArray = this.data = new int[len];
			Array.Copy(s.data, start, this.data, 0, len);
		}
		/// <summary>
		/// start and end are x values, not indices, and the casts truncate toward zero. For
		/// example, with s.x.Offset 0 and x.Scale 0.5, start 1.2 and end 3 give istart 2 and iend
		/// 6, so indices 2 to 5 are copied while x.Offset is set to exactly 1.2. An iend equal to
		/// the length is pulled back by one.
		/// </summary>
		public SignalI(SignalI s, double start, double end):this() {
			if(s==null) throw new ArgumentNullException("s");

			x.Offset = start;
			x.Scale = s.x.Scale;
			y.Offset = s.y.Offset;
			y.Scale = s.y.Scale;

			int istart = (int) ((start-s.x.Offset)/x.Scale);
			int iend = (int) ((end-s.x.Offset)/x.Scale);
			if(istart<0)
				throw new ArgumentOutOfRangeException("start");
			if(iend==s.data.Length)
				iend--;
			if(iend>=s.data.Length)
				throw new ArgumentOutOfRangeException("end");
			int length = iend-istart;
			this.dataArray = this.data = new int[length];
			// min and max are seeded from the first copied sample and widened during the copy, so
			// they cover exactly the new samples.
			max = min = s.data[istart];

			int j = 0;
			try {
				for(int i = istart; i<iend; i++) {
					data[j] = s.data[i];
					max = Math.Max(max, data[j]);
					min = Math.Min(min, data[j]);
					j++;
				}
			} catch(IndexOutOfRangeException) {
			}
		}

		#region ISerializable Members

		/// <summary>
		/// Reads the names "data", "max" and "min", which ISerializable.GetObjectData writes after
		/// the base state.
		/// </summary>
		protected SignalI(SerializationInfo info, StreamingContext context):base(info, context) {
			this.dataArray = this.data = (Int32[]) info.GetValue("data", typeof(Int32[]));
			this.max = info.GetInt32("max");
			this.min = info.GetInt32("min");
		}		
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// Routes this lowercase name to the Data property, so assigning data replaces that array.
		/// </summary>
		protected Int32[] data {
			get { return Data; }
			set { Data = value; }
		}	
		/// <summary>
		/// The raw extremes are mapped through ConvertY, and a non-positive y.Scale swaps them. For
		/// example, min -10, max 20, y.Scale -0.5 and y.Offset 0 give [-10, 5].
		/// </summary>
		public override RangeD RangeY {
			get {
				if(!updated)
					Update();
				if(y.Scale>0)
					return new RangeD(ConvertY(min), ConvertY(max));
				else
					return new RangeD(ConvertY(max), ConvertY(min));
			}
		}
		#endregion

		#region Cloning
		public SignalI Clone() {
			return (SignalI) clone();
		}
		public SignalI CloneEmpty() {
			return (SignalI) cloneEmpty();
		}
		#endregion

		#region Methods
		public double ConvertY(Int32 s) { return y.Offset + s * y.Scale; }
		/// <summary>
		/// The reverse of the line above rounds to the nearest raw count, with Math.Round sending
		/// midpoints to even. For example, with y.Offset 1 and y.Scale 0.5, the value 2.3 gives
		/// round(2.6) = 3.
		/// </summary>
		public Int32 ConvertY(double d) { return (Int32) Math.Round((d - y.Offset) / y.Scale); }
		public RangeD ConvertY(RangeI r) { return new RangeD(y.Offset + r.Low * y.Scale, y.Offset + r.High * y.Scale); }
		public RangeI ConvertY(RangeD r) { return new RangeI((Int32) Math.Round((r.Low - y.Offset) / y.Scale), (Int32) Math.Round((r.High - y.Offset) / y.Scale)); }

		/// <summary>
		/// The x bounds become indices, the raw extremes over them are found, and the RangeI is
		/// then mapped back with y.Scale and y.Offset through the range operators.
		/// </summary>
		public override Ranges.RangeD GetRangeY(double start, double end) {
			return y.Offset + (GetRangeY(ConvertX(start), ConvertX(end)))* y.Scale;
		}

		/// <summary>
		/// When startIndex is greater than endIndex the span wraps: it takes startIndex to the last
		/// sample and 0 to endIndex, and unites both ranges.
		/// </summary>
		RangeI GetRangeY(int startIndex, int endIndex) {
			if(startIndex>endIndex)
				return ArrayTools.Range(data, startIndex, data.Length-1).Union(ArrayTools.Range(data, 0, endIndex), false);
			return ArrayTools.Range(data, startIndex, endIndex);
		}
		public override double GetValue(int x) {
			return ConvertY(data[x]);
		}
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, System.Drawing.Rectangle clip, Pen pen, DrawingMethods method) {
			if(data!=null&&data.Length>0) {
				if(!updated)
					Update();

				// Nothing is drawn unless the requested x range, the clip columns and the y range
				// all overlap the signal.
				if(!(rangeX.Intersects(RangeX)))
					return;
				RangeD intersectRangeX = rangeX.Intersection(RangeX);
				RangeI intersectIndexesX = new RangeI(ConvertX(intersectRangeX.Low), ConvertX(intersectRangeX.High));

				// Pixel columns come from interpolating along the canvas width. For example,
				// rangeX [0,10] with overlap [2,5] on a canvas from Left 100 to Right 300 gives
				// columns 140 to 200.
				RangeI intersectDrawnIndexesX = new RangeI((int) (canvas.Left+(intersectRangeX.Low - rangeX.Low)/rangeX.Length * (canvas.Right - canvas.Left)), (int) (canvas.Left+(intersectRangeX.High - rangeX.Low)/rangeX.Length * (canvas.Right - canvas.Left)));
				RangeI rangeClip = new RangeI(clip.Left, clip.Right);
				if(!intersectDrawnIndexesX.Intersects(rangeClip))
					return;
				rangeClip = intersectDrawnIndexesX.Intersection(rangeClip);

				if(!(rangeY.Intersects(RangeY)))
					return;
				RangeD intersectRangeY = rangeY.Intersection(RangeY);

				// Canvas rows grow downward, so scaleToCanvas is negative, rangeY.Low lands on
				// canvas.Bottom and rangeY.High on canvas.Top. Folding y.Scale and y.Offset into
				// scale and offset maps raw samples straight to rows as offset + raw·scale.
				double scaleToCanvas = (canvas.Top-canvas.Bottom) / rangeY.Length;
				double offsetToCanvas = canvas.Bottom - (rangeY.Low * scaleToCanvas);
				double scale = y.Scale*scaleToCanvas;
				double offset = offsetToCanvas+y.Offset*scaleToCanvas;
				// A zero-length rangeY, or non-finite y settings, make these values non-finite,
				// and the method then throws rather than drawing.
				if(double.IsNaN(scale)||double.IsInfinity(scale))
					throw new BrivaVikException("Could not calculate scale.");
				if(double.IsNaN(offset)||double.IsInfinity(offset))
					throw new BrivaVikException("Could not calculate offset.");

				// When there are more samples than columns, each column covers pixel samples; for
				// example, 1000 samples over 200 columns gives 5.
				if(intersectIndexesX.Length>intersectDrawnIndexesX.Length) {
					float pixel = (float) intersectIndexesX.Length/intersectDrawnIndexesX.Length;
					if((int) method==(int) DrawingMethods.MinMax) {
						// MinMax walks only the clipped columns and draws each one from the lowest
						// to the highest mapped row of its samples. When those rows differ by 0 or
						// 1, a one-pixel horizontal step is drawn so the column still shows.
						int next = intersectIndexesX.Low+(int) ((rangeClip.Low-intersectDrawnIndexesX.Low)*pixel);
						for(int x = rangeClip.Low-intersectDrawnIndexesX.Low; x<=rangeClip.High-intersectDrawnIndexesX.Low; x++) {
							int current = next;
							next = intersectIndexesX.Low+(int) ((x+1)*pixel);
							// Clamping keeps the last column's window inside the array.
							next = Math.Min(next, data.Length-1);
							RangeD r = offset+ArrayTools.Range(data, current, next)*scale;
							int low = (int) r.Low;
							int high = (int) r.High;
							if(high-low<2&&high-low>-1)
								g.DrawLine(pen, intersectDrawnIndexesX.Low+x, low, intersectDrawnIndexesX.Low+x+1, low);
							else
								g.DrawLine(pen, intersectDrawnIndexesX.Low+x, low, intersectDrawnIndexesX.Low+x, high);
						}
						return;
					} else if(method==DrawingMethods.Average) {
						// Average walks every overlapping column. Each value averages a window
						// from half a column before to half a column after the column centre, and
						// consecutive values are joined by lines.
						int next = intersectIndexesX.Low+(int) (pixel/2f);
						int val = (int) (offset+ArrayTools.Average(data, intersectIndexesX.Low, next)*scale);
						for(int x = 1; x<=intersectDrawnIndexesX.Length; x++) {
							int current = Math.Min(next, data.Length-1);
							next = intersectIndexesX.Low+(int) ((x+0.5f)*pixel);
							next = Math.Min(next, data.Length-1);
							int lastVal = val;
							val = (int) (offset+ArrayTools.Average(data, current, next)*scale);
							g.DrawLine(pen, intersectDrawnIndexesX.Low+x-1, lastVal, intersectDrawnIndexesX.Low+x, val);
						}
						return;
					} else
						throw new BrivaVikException("Unknown drawing method.");
				} else {
					// When samples are fewer than columns, each sample becomes a point drawPixel
					// columns from the previous one, and the points are joined by lines. One
					// sample before and one after the overlap are added when available, so the
					// lines reach the edges of the view.
					double pixelConversion = (canvas.Width)/rangeX.Length;
					float drawPixel = (float) (pixelConversion*x.Scale);
					int p1 = canvas.Left+(int) Math.Round((ConvertX(intersectIndexesX.Low)-rangeX.Low)*pixelConversion);
					if(p1>canvas.Left&&intersectIndexesX.Low>0) {
						intersectIndexesX.Low -= 1;
						p1 = canvas.Left+(int) Math.Round((ConvertX(intersectIndexesX.Low)-rangeX.Low)*pixelConversion);
					}

					intersectIndexesX.High = Math.Min(data.Length-1, intersectIndexesX.High+1);
					int val2, x2;
					int x1 = p1;
					int val1 = (int) (offset+data[intersectIndexesX.Low]*scale);
					for(int i = 1; i<intersectIndexesX.Length+1; i++) {
						x2 = x1;
						x1 = p1+(int) (i*drawPixel);
						val2 = val1;
						val1 = (int) (offset+data[intersectIndexesX.Low+i]*scale);
						g.DrawLine(pen, x2, val2, x1, val1);
					}
				}
			}
		}
		/// <summary>
		/// Sign-flips y.Offset and the cached extremes along with the samples, swapping min and
		/// max. For example, min -3 and max 7 become min -7 and max 3, so no Update is needed.
		/// </summary>
		public override void Invert() {
			int maxTemp = max;
			max = -min;
			min = -maxTemp;
			y.Offset = -y.Offset;
			ArrayTools.InvertI(data);
		}

		/// <summary>
		/// The appended raw samples are copied as they are, so ScaleX, OffsetY and ScaleY must be
		/// exactly equal; s's x.Offset is not compared. A null or empty s leaves this signal
		/// unchanged. Otherwise Resize grows the array, s follows at the old end, and the cache is
		/// marked stale.
		/// </summary>
		public void Concatenate(SignalI s) {
			if(s.x.Scale!=x.Scale)
				throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");
			if(s.y.Offset!=y.Offset)
				throw new ArgumentException("Signals must have the same OffsetY.", "s.OffsetY");
			if(s.y.Scale!=y.Scale)
				throw new ArgumentException("Signals must have the same ScaleY.", "s.ScaleY");
			if(s.Data==null||s.Data.Length==0)
				return;
			int thisOldLength = data.Length;
			Resize(data.Length+s.data.Length);
			Array.Copy(s.data, 0, data, thisOldLength, s.data.Length);
			updated = false;
		}
		/// <summary>
		/// Adds raw samples and offsets. The result is the sum of the two signals' values only when
		/// both share y.Scale.
		/// </summary>
		public void Add(SignalI s) {
			ArrayTools.AddI(data, s.data);
			y.Offset += s.y.Offset;
			Invalidate();
		}
		public void Subtract(SignalI s) {
			ArrayTools.SubtractI(data, s.data);
			y.Offset -= s.y.Offset;
			Invalidate();
		}
		/// <summary>
		/// The value is turned into raw counts by dividing by ScaleY and truncating. For example,
		/// 1.2 with ScaleY 0.5 adds 2 counts, which is worth 1.0.
		/// </summary>
		public override void Add(double s) {
			ArrayTools.AddI(data, (int) (s / ScaleY));
			Invalidate();
		}
		/// <summary>
		/// Multiplying both y.Scale and y.Offset multiplies every value y.Offset + raw·y.Scale by
		/// scale. Raw min and max stay valid, so no invalidation is needed.
		/// </summary>
		public override void Scale(double scale) {
			// Only the factor and the offset change; raw samples stay as they are.
			y.Scale *= scale;
			y.Offset *= scale;
		}
		public override void Stretch(double scale, double center) {
			throw new NotSupportedException();
		}
		/// <summary>
		/// Offsets and y.Scale are copied, and x.Scale is adjusted by the length ratio so the
		/// resampled signal spans about the same x range.
		/// </summary>
		public SignalI Resample(int newNs) {
			if(newNs<1)
				throw new ArgumentOutOfRangeException();
			SignalI newSignalI = new SignalI(newNs, x.Scale, y.Scale);
			newSignalI.x.Offset = x.Offset;
			newSignalI.y.Offset = y.Offset;
			// The copy and the interpolation stay within the source's extremes.
			if(!updated)
				Update();
			newSignalI.min = min;
			newSignalI.max = max;
			if(newNs==data.Length) {
				data.CopyTo(newSignalI.data, 0);
				return newSignalI;
			}
			// Each new sample is the rounded average of a window of sourcePerNew source samples
			// centred on index·sourcePerNew; the first one uses only the right half. For example,
			// 100 → 25 gives sourcePerNew 4, x.Scale ×4, and new index 3 averages source indices
			// 10 to 14.
			if(newNs<data.Length) {
				float sourcePerNew = (float) data.Length/newNs;
				newSignalI.data[0] = (Int32) Math.Round(ArrayTools.Average(data, 0, (int) (sourcePerNew/2f)));
				newSignalI.min = newSignalI.max = newSignalI.data[0];
				newSignalI.x.Scale = x.Scale*sourcePerNew;
				for(int index = 1; index<newNs; index++) {
					newSignalI.data[index] = (Int32) Math.Round(ArrayTools.Average(data, (int) ((index-0.5f)*sourcePerNew), (int) ((index+0.5f)*sourcePerNew)));
					newSignalI.max = Math.Max(newSignalI.max, newSignalI.data[index]);
					newSignalI.min = Math.Min(newSignalI.min, newSignalI.data[index]);
				}
			} else {
				// Each source interval is filled by linear interpolation, and a boundary index
				// shared by two intervals ends with the later interval's starting value. For
				// example, 3 samples → 8 gives newPerSource 4 and x.Scale ÷4; interval 0 writes
				// indices 0 to 4.
				float newPerSource = (float) newNs/(data.Length-1);
				newSignalI.x.Scale = x.Scale/newPerSource;
				int newLast = 0;
				for(int source = 0; source<data.Length-1; source++) {
					int oldLast = newLast;
					newLast = (int) (newPerSource*(source+1));
					for(int newIndex = oldLast; newIndex<=newLast&&newIndex<newNs; newIndex++)
						newSignalI.data[newIndex] = (Int32) (data[source]+(data[source+1]-data[source])*(newIndex-oldLast)/newPerSource);
				}
			}
			return newSignalI;
		}
		#endregion

		#region Abstract Methods Implementation / Overrides

		/// <summary>
		/// clone copies the samples. The cloneEmpty variants skip that copy, and
		/// cloneEmpty(capacity) then assigns a zeroed array of capacity elements.
		/// </summary>
		protected override Signal clone() {
			return new SignalI(this, true);
		}
		protected override Signal cloneEmpty() {
			return new SignalI(this, false);
		}
		protected override Signal cloneEmpty(int capacity) {
			SignalI s = new SignalI(this, false);
			s.Data = new int[capacity];
			return s;
		}
		protected override Signal resample(int numPoints) {
			return Resample(numPoints);
		}

		#region XML/Binary IO
		public override void Save(BinaryWriter bw) {
			bool useCompression = true;
			save_1_4(bw, useCompression);
		}
		/// <summary>
		/// The record holds the tag, major 1, minor 4, the SaveData fields, the sample count and a
		/// compression flag. Then comes either an Int32 byte count followed by the gzip bytes, or
		/// the raw Int32 samples. A null array is written as count 0 with the flag false.
		/// </summary>
		protected void save_1_4(BinaryWriter bw, bool useCompression) {
			bw.Write("SignalI");
			bw.Write((byte) 1); // Major
			bw.Write((byte) 4); // Minor
			SaveData(bw);
			bw.Write(data==null?0:data.Length);
			bw.Write(useCompression && data != null);
			if(data!=null) {
				if(useCompression) {
					using(MemoryStream ms = new MemoryStream()) {
						GZipOutputStream gzs = new GZipOutputStream(ms);
						// Disposing bwz closes gzs and writes the gzip trailer, while
						// IsStreamOwner false keeps ms open. ms.Length and WriteTo therefore see
						// the complete compressed data.
						gzs.IsStreamOwner = false;
						using(BinaryWriter bwz = new BinaryWriter(gzs)) {
							for(int i = 0; i<data.Length; i++)
								bwz.Write(data[i]);
						}
						bw.Write((int) ms.Length);
						ms.WriteTo(bw.BaseStream);
					}
				} else
					for(int i = 0; i<data.Length; i++)
						bw.Write(data[i]);
			}
		}
		/// <summary>
		/// The tag is checked first. Any major-1 record goes to load_1, which does not use the
		/// minor number; other majors throw.
		/// </summary>
		public void Load(BinaryReader br) {
			if(!(br.ReadString()=="SignalI")) {
				throw new Exception("Could not load "+this.GetType()+" from stream");
			}
			byte major = br.ReadByte();
			byte minor = br.ReadByte();
			switch(major) {
				case 1:
					load_1(br, minor);
					break;
				default:
					throw new Exception("Could not load "+GetType().Name+" from stream");
			}
		}
		protected void load_1(BinaryReader br, byte minorVer) {
			// Any failure inside the load, such as bad lengths or truncated data, is rethrown as a
			// plain Exception with a fixed message and no inner exception.
			try {
				LoadData(br);
				int length = br.ReadInt32();
				bool useCompression = br.ReadBoolean();
				if(length<0)
					throw new InvalidDataException();
				if(useCompression) {
					int compressedLength = br.ReadInt32();
					// The byte count is checked against the remaining stream before the buffer is
					// allocated.
					checkAvailable(br, compressedLength);
					byte[] tempData = new byte[compressedLength];
					br.BaseStream.Read(tempData, 0, tempData.Length);
					using(BinaryReader temp = new BinaryReader(
						new GZipInputStream(
						new MemoryStream(tempData)))) {
						this.dataArray = this.data = readInt32s(temp, length);
					}
					tempData = null;
				} else {
					// The length·4 byte count is computed in long so that large counts cannot
					// overflow int.
					checkAvailable(br, (long) length*sizeof(int));
					this.dataArray = this.data = readInt32s(br, length);
				}
			} catch(Exception) {
				throw new Exception("Could not load "+this.GetType()+" from stream");
			}
		}
		/// <summary>
		/// Negative counts are rejected. Only seekable streams can be compared with their remaining
		/// bytes, so other streams are read without that check.
		/// </summary>
		private static void checkAvailable(BinaryReader br, long count) {
			if(count<0)
				throw new InvalidDataException();
			Stream s = br.BaseStream;
			if(s.CanSeek&&count>s.Length-s.Position)
				throw new EndOfStreamException();
		}
		/// <summary>
		/// Values are read one at a time into a growing list. A count larger than the real data
		/// ends with ReadInt32's EndOfStreamException instead of an up-front allocation of that
		/// size.
		/// </summary>
		private static int[] readInt32s(BinaryReader br, int length) {
			List<int> values = new List<int>();
			for(int i = 0;i<length;i++)
				values.Add(br.ReadInt32());
			return values.ToArray();
		}
		#endregion
		#region ISerializable Members

		/// <summary>
		/// After GetObjectData runs, the samples and the raw min and max are added under the names
		/// the serialization constructor reads.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			GetObjectData(info, context);
			info.AddValue("data", data);
			info.AddValue("max", max);
			info.AddValue("min", min);
		}

		#endregion
		#endregion
	}
}
