/*
 * Holds a signal whose samples are RangeF low/high pairs in a buffer that can wrap (dataStart,
 * dataLength). Raw values become y units through y.Offset and y.Scale, and sample indices become x
 * positions through x.Offset and x.Scale. Cached raw min and max back RangeY and are recomputed by
 * Update when updated is false, and methods that replace or reshape the array call Invalidate
 * afterwards. Drawing, averaging and enumeration split a wrapped span into a piece running to the
 * array end and a piece starting at index 0, while Resize and the polyline drawing path call
 * UnwrapC first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using System.Drawing;
using BrivaVik.Ranges;

namespace BrivaVik.Signals {
	[Serializable()]
	public class SignalRF : Signal1<RangeF>, ISerializable, IEnumerable<RangeF> {
		public static explicit operator SignalRF(SignalSB s) { return Convert(s); }
		public static explicit operator SignalRF(SignalB  s) { return Convert(s); }
		public static explicit operator SignalRF(SignalS  s) { return Convert(s); }
		public static explicit operator SignalRF(SignalUS s) { return Convert(s); }
		public static explicit operator SignalRF(SignalI  s) { return Convert(s); }
		public static explicit operator SignalRF(SignalUI s) { return Convert(s); }
		public static explicit operator SignalRF(SignalL  s) { return Convert(s); }
		public static explicit operator SignalRF(SignalUL s) { return Convert(s); }
		public static explicit operator SignalRF(SignalF  s) { return Convert(s); }
		public static explicit operator SignalRF(SignalD  s) { return Convert(s); }
		/// <summary>
		/// Converts nothing: a SignalRF instance comes back as the same reference, and any other
		/// signal type raises an exception naming both types.
		/// </summary>
		public static SignalRF Convert(Signal s) {
			if (ReferenceEquals(s, null)) throw new ArgumentNullException("s");
			if (s is SignalRF) return (SignalRF)s;
			throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalRF).Name);
		}

		/// <summary>
		/// Each replacement of this array in the class also assigns the base dataArray, so both
		/// fields keep pointing at the same buffer.
		/// </summary>
		protected RangeF[] data;
		/// <summary>
		/// Raw (unscaled) extremes over the samples; RangeY scales them with ConvertY after
		/// refreshing them through Update when needed.
		/// </summary>
		protected float max, min;

		#region Constructors
		public SignalRF() { }
		public SignalRF(int numPoints) : base(numPoints) { this.data = dataArray; }
		public SignalRF(RangeF[] data) : base(data) { this.data = dataArray; }
		protected SignalRF(Signal1 s, RangeF[] data, int offset, int count) : base(s, data, offset, count) { this.data = dataArray; }
		public SignalRF(RangeF[] data, double scaleX, double scaleY) : this(data) {
			x.Scale = scaleX;
			y.Scale = scaleY;
		}

		/// <summary>
		/// The array is cloned, so element writes to one signal's array don't reach the other's.
		/// </summary>
		public SignalRF(SignalRF s)
			: this(s, true) {
		}
		protected SignalRF(SignalRF s, bool copyData)
			: base(s) {
			if (copyData) {
				data = dataArray = (RangeF[])s.data.Clone();
				max = s.max;
				min = s.min;
			} else {
				// Without copied data, only the settings taken over by base(s) remain, and the
				// cached range is marked stale.
				Invalidate();
			}
		}

		public SignalRF(int numPoints, double scaleX) : this(numPoints) { x.Scale = scaleX; }
		public SignalRF(int numPoints, RangeD RangeX)
			: this(numPoints) {
			x.Offset = RangeX.Low;
			// Spreads numPoints samples evenly over RangeX: Low 0 and Length 10 with 100 points
			// give offset 0 and scale 0.1.
			x.Scale = RangeX.Length / numPoints;
		}
		public SignalRF(int numPoints, double scaleX, RangeF[] data) : this(numPoints) {
			x.Scale = scaleX;
			// Reads data[0] and the first numPoints entries, so data must hold at least numPoints
			// elements and at least one.
			this.min = data[0].Low;
			this.max = data[0].High;
			for (int i = 0; i < numPoints; i++) {
				this.data[i] = data[i];
				this.min = Math.Min(this.min, data[i].Low);
				this.max = Math.Max(this.max, data[i].High);
			}
		}

		public SignalRF(BinaryReader br) : this() { Load(br); }
		public SignalRF(SignalRF s, int start, int end)
			: this() {
			if (s == null) throw new ArgumentNullException("s");
			if (start < 0) throw new ArgumentOutOfRangeException("start", "start < 0");
			if (end > s.data.Length) throw new ArgumentOutOfRangeException("end", "end >= s.length");
			// end is exclusive and indices are physical array positions. Example: offset 10, scale
			// 0.5 and start 4 give a new offset of 12.
			x.Offset = s.x.Offset + start * s.x.Scale;
			x.Scale = s.x.Scale;
			y.Offset = s.y.Offset;
			y.Scale = s.y.Scale;
			int length = end - start;
			data = dataArray = new RangeF[length];
			Array.Copy(s.data, start, data, 0, length);
		}
		public SignalRF(SignalRF s, double start, double end)
			: this(s, false) {
			if (s == null) throw new ArgumentNullException("s");
			x.Offset = start;
			// Positions are truncated to indices. Example: s offset 0, scale 0.5, start 1 and end
			// 3 give indices 2 and 6, so s.data[2] to s.data[5] are copied.
			int startIndex = (int)((start - s.x.Offset) / x.Scale);
			int endIndex = (int)((end - s.x.Offset) / x.Scale);
			if (startIndex < 0) throw new ArgumentOutOfRangeException("start");
			// An end index exactly at the array length is pulled back by one before the bounds
			// check.
			if (endIndex == s.data.Length) { endIndex--; }
			if (endIndex >= s.data.Length) throw new ArgumentOutOfRangeException("end");

			int length = endIndex - startIndex;//indexes are from s and have to be relative to s. 
			data = dataArray = new RangeF[length];

			max = s.data[startIndex].High;
			min = s.data[startIndex].Low;

			int j = 0;
			try {
				for (int i = startIndex; i < endIndex; i++) {
					data[j] = s.data[i];
					max = Math.Max(max, data[j].High);
					min = Math.Min(min, data[j].Low);
					j++;
				}
				updated = true;
			} catch (IndexOutOfRangeException) { }
		}
		#endregion

		#region ISerializable members
		protected SignalRF(SerializationInfo info, StreamingContext context)
			: base(info, context) {
			data = dataArray = (RangeF[])info.GetValue("data", typeof(RangeF[]));
			max = info.GetSingle("max");
			min = info.GetSingle("min");
		}
		#endregion

		public override double OffsetY {
			get { return 0; }
			set { throw new NotSupportedException(); }
		}
		public override double ScaleY {
			get { return 1; }
			set { throw new NotSupportedException(); }
		}
		/// <summary>
		/// A negative y scale flips the order; the RangeD that ConvertY gives keeps it ascending.
		/// </summary>
		public override RangeD RangeY {
			get {
				if (!updated) Update();
				return ConvertY(new RangeF(min, max));
			}
		}

		public RangeF[] Data {
			get { return data; }
			set {
				if (value == null) throw new ArgumentNullException();
				data = dataArray = value;
				Invalidate();
			}
		}

		#region Signal members implementation
		public new SignalRF Clone() { return (SignalRF)clone(); }
		public new SignalRF CloneEmpty() { return (SignalRF)cloneEmpty(); }
		/// <summary>
		/// Converts the covered x range to indices and takes the low/high union over them; an empty
		/// array leaves min and max as they were but still marks them current.
		/// </summary>
		public override void Update() {
			if (data != null && data.Length > 0) {
				RangeF r = GetRangeY(ConvertX(RangeX.Low), ConvertX(RangeX.High));
				min = r.Low;
				max = r.High;
			}
			updated = true;
		}
		public override void Resize(int newSize) {
			UnwrapC();
			// Array.Resize allocates a new array that keeps elements from index 0 and drops or
			// zero-fills the rest, so dataArray must be pointed at it again.
			Array.Resize(ref data, newSize);
			dataArray = data;
		}
		public double ConvertY(short s) { return y.Offset + s * y.Scale; }
		public RangeD ConvertY(RangeF r) { return y.Offset + r * y.Scale; }
		/// <summary>
		/// Rounds to the nearest raw step. Example: offset 1, scale 0.5 and d 2 give (2 - 1) / 0.5
		/// = 2.
		/// </summary>
		public short ConvertY(double d) { return (short)Math.Round((d - y.Offset) / y.Scale); }
		public RangeF ConvertY(RangeD r) { return new RangeF((IRange)((r - y.Offset) / y.Scale)); }
		public override RangeD GetRangeY(double start, double end) {
			return y.Offset + GetRangeY(ConvertX(start), ConvertX(end)) * y.Scale;
		}
		private RangeF GetRangeY(int startIndex, int endIndex) {
			// A start after the end means the span wraps past the array end, so the tail piece and
			// the piece from index 0 are merged.
			if (startIndex > endIndex) {
				return ArrayTools.Range(data, startIndex, data.Length - 1)
					.Union(ArrayTools.Range(data, 0, endIndex), false);
			} else {
				return ArrayTools.Range(data, startIndex, endIndex);
			}
		}
		public override double GetValue(int x) {
			// The midpoint of low and high is cast to short, which truncates: low 3 and high 8
			// give 5.5, then 5, before scaling.
			try { return ConvertY((short)((data[x].Low + data[x].High) / 2)); } catch (Exception ex) { throw ex; }
		}
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawingMethod) {
			try {
				if (dataLength > 0) {
					if (data == null) throw new BrivaVikException("(data==null)||(data.Length==0) when dataLength>0");
					if (data.Length == 0) throw new BrivaVikException("(data==null)||(data.Length==0) when dataLength>0");
					if (!updated) Update();
					if (!rangeX.Intersects(RangeX)) return;
					RangeD intersection = rangeX.Intersection(RangeX);
					RangeI si = (RangeI.Round((intersection - x.Offset) / x.Scale));
					// ci is the pixel column span covered by the visible sample range, and cr
					// narrows it to the clip columns actually painted.
					RangeI ci = (RangeI.Round(canvas.Left + (intersection - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)));
					RangeI cr = (new RangeI(clip.Left, clip.Right));
					if (!ci.Intersects(cr)) return;
					cr = ci.Intersection(cr);

					if (!rangeY.Intersects(RangeY)) return;
					RangeD intersectionY = rangeY.Intersection(RangeY);
					//multiry and addy constants
					double m = (canvas.Top - canvas.Bottom) / rangeY.Length;
					double a = canvas.Bottom - rangeY.Low * m;

					// Folds the signal's own y scaling into the pixel mapping so pixel = ay + raw
					// * my. Example: canvas top 0, bottom 100 and rangeY 0..10 give m = -10 and a
					// = 100, and raw 5 with scale 1 and offset 0 lands on pixel 50.
					double my = y.Scale * m;
					double ay = a + y.Offset * m;
					if (Double.IsNaN(my) || Double.IsInfinity(my)) throw new BrivaVikException("Could not calculate scale.");
					if (Double.IsNaN(ay) || Double.IsInfinity(ay)) throw new BrivaVikException("Could not calculate offset.");
					// At least as many samples as pixel columns: each column draws the low/high
					// span of its samples. Otherwise a polyline through the sample midpoints is
					// drawn.
					if (si.Length >= ci.Length) {
						if (drawingMethod == Signals.DrawingMethods.MinMax) {
							// Samples per pixel column. Example: 1000 samples over a canvas span
							// giving ci.Length 99 yields 10 samples per column.
							float xMultiplier = (float)si.Length / (ci.Length + 1);
							// baseX turns a column number into a physical buffer index including
							// dataStart. One subtraction of data.Length brings an index past the
							// end back to the start.
							int nextX, baseX = dataStart + si.Low - (int)Math.Round(ci.Low * xMultiplier);
							int nx = baseX + (int)Math.Round(cr.Low * xMultiplier);
							if (nx >= data.Length) nx -= data.Length;
							for (int i = cr.Low; i <= cr.High; i++) {
								try {
									nextX = nx;
									nx = baseX + (int)Math.Round((i + 1) * xMultiplier);
									if (nx >= data.Length) nx -= data.Length;
									RangeF r;
									// When the column's end index is below its start, its samples
									// cross the buffer end and the two pieces are merged.
									if (nx < nextX)
										r = ArrayTools.Range(data, nextX, data.Length - 1).Union(ArrayTools.Range(data, 0, nx), false);
									else
										r = ArrayTools.Range(data, nextX, nx);
									RangeI yCoordinate = RangeI.Round(ay + r * my);
									int y1 = yCoordinate.Low;
									int y2 = yCoordinate.High;
									// A span of zero or one pixel is drawn as a short horizontal
									// stroke so the column still shows.
									if ((y2 - y1 < 2) && (y2 - y1 > -1)) {
										g.DrawLine(pen, i, y1, i + 1, y1);
									} else {
										g.DrawLine(pen, i, y1, i, y2);
									}
								} catch (Exception ex) { throw ex; }
							}
						} else
							throw new BrivaVikException("Unknown drawing method.");
					} else {
						// The samples are then indexed straight from si.Low, as data[si.Low + i],
						// without wrapping.
						UnwrapC();
						double xMultiplier = (double)canvas.Width / rangeX.Length;
						float pr = (float)(xMultiplier * x.Scale);
						int cx = canvas.Left + (int)Math.Round((ConvertX(si.Low) - rangeX.Low) * xMultiplier);
						// If the first sample lands inside the canvas, one earlier sample is added
						// so the line starts from the left of it. One later sample is also added,
						// up to the last valid index.
						if (cx > canvas.Left && si.Low > 0) {
							si.Low--;
							cx = canvas.Left + (int)Math.Round((ConvertX(si.Low) - rangeX.Low) * xMultiplier);
						}
						si.High = Math.Min(dataLength - 1, si.High + 1);
						// Halving my lets (Low + High) * my give the midpoint directly.
						my /= 2.0;
						int px = cx;
						int py = (int)(ay + (data[si.Low].Low + data[si.Low].High) * my);
						// The ranges are inclusive, so si.Length + 1 points cover si.Low to
						// si.High.
						Point[] p = new Point[si.Length + 1];
						p[0] = new Point(px, py);

						for (int i = 1; i < si.Length + 1; i++) {
							try {
								px = cx + (int)(i * pr);
								py = (int)(ay + (data[si.Low + i].Low + data[si.Low + i].High) * my);
								p[i] = new Point(px, py);
							} catch (Exception ex) { throw ex; }
						}
						g.DrawLines(pen, p);
					}
				}
			} catch (Exception ex) { throw ex; }
		}
		public override double Average() {
			throw new NotImplementedException();
		}
		public override double Average(RangeD rangeX) {
			// GetIndexC gives one index range, or two when the span wraps, and the two averages
			// are weighted by their sample counts. Example: averages 2 over 30 samples and 5 over 10
			// samples give (60 + 50) / 40 = 2.75 before scaling.
			RangeI[] indexes = GetIndexC(rangeX);
			if (indexes.Length == 1) {
				return y.Offset + ArrayTools.Average(data, indexes[0].Low, indexes[0].High) * y.Scale;
			} else {
				double d1 = ArrayTools.Average(data, indexes[0].Low, indexes[0].High);
				double d2 = ArrayTools.Average(data, indexes[1].Low, indexes[1].High);
				return y.Offset + (d1 * (indexes[0].Length + 1) + d2 * (indexes[1].Length + 1)) / (indexes[0].Length + indexes[1].Length + 2) * y.Scale;
			}
		}

		public override void Invert() {
			// Negating both turns every converted value v into -v while raw data stay the same.
			// Example: offset 1, scale 2 and raw 3 give 7, and afterwards -1 + 3 * -2 = -7.
			y.Offset = -y.Offset;
			y.Scale = -y.Scale;
		}

		/// <summary>
		/// Concatenates the signal with s. It is assumed that their datapoints are evenly spaced, 
		/// and the last datapoint of this signal is followed by the first datapoint of signal s.
		/// </summary>
		/// <param name="s">Signal to concatenate with.</param>
		public override void Concatenate(Signal s) {
			if (s is SignalRF) Concatenate((SignalRF)s);
			else throw new NotImplementedException();
		}
		public void Concatenate(SignalRF s) {
			if (s.x.Scale != x.Scale) { throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX"); }
			if (s.data == null || s.data.Length == 0) { return; }
			// With no buffer of its own, this signal takes a copy of s's array together with s's
			// start and length unchanged.
			if (data == null) {
				data = dataArray = new RangeF[s.data.Length];
				Array.Copy(s.data, data, s.data.Length);
				dataStart = s.dataStart;
				dataLength = s.dataLength;
			} else {
				RangeF[] dataTemp = new RangeF[dataLength + s.dataLength];
				int i = 0;
				// Copies this signal's samples oldest first. Example: array length 8, start 6 and
				// length 5 copy indices 6 and 7, then 0 to 2.
				if (IsWrapped) {
					i = data.Length - dataStart;
					Array.Copy(data, dataStart, dataTemp, 0, i);
					Array.Copy(data, 0, dataTemp, i, dataLength - i);
				} else {
					Array.Copy(data, dataStart, dataTemp, 0, dataLength);
				}

				i = dataLength;
				if (s.IsWrapped) {
					int j = s.data.Length - s.dataStart;
					Array.Copy(s.data, s.dataStart, dataTemp, i, j);
					Array.Copy(s.data, 0, dataTemp, i + j, s.dataLength - j);
				} else {
					Array.Copy(s.data, s.dataStart, dataTemp, i, s.dataLength);
				}

				// Both signals' samples, oldest first, become the new unwrapped buffer.
				data = dataArray = dataTemp;
				updated = false;
			}
			Invalidate();
		}
		public void Add(SignalRF s) { throw new NotImplementedException(); }
		public void Subtract(SignalRF s) { throw new NotImplementedException(); }
		/// <summary>
		/// Only the y scale changes; raw samples are untouched.
		/// </summary>
		public override void Scale(double scale) { y.Scale *= scale; }
		public override void Stretch(double scale, double center) { throw new NotImplementedException(); }
		/// <summary>
		/// A single value becomes a zero-width range and is converted to raw units before filling.
		/// </summary>
		public override void ExtendLeft(int numPoints, double value) { ExtendLeft(numPoints, new RangeD(value, value)); }
		public void ExtendLeft(int numPoints, RangeD value) { ExtendLeft(numPoints, ConvertY(value)); }
		public void ExtendLeft(int numPoints, RangeF value) {
			if (data == null) {
				data = new RangeF[numPoints];
				ArrayTools.SetValue(data, value);
			} else {
				ArrayTools.ExtendLeft(ref data, numPoints, value);
			}
			dataArray = data;
			// The offset moves left so existing samples keep their x positions. Example: offset 5,
			// scale 0.1 and 10 points give 4.
			x.Offset -= numPoints * x.Scale;
			Invalidate();
		}
		public override void ExtendRight(int numPoints, double value) { ExtendRight(numPoints, new RangeD(value, value)); }
		public void ExtendRight(int numPoints, RangeD value) { ExtendRight(numPoints, ConvertY(value)); }
		public void ExtendRight(int numPoints, RangeF value) {
			if (data == null) {
				data = new RangeF[numPoints];
				ArrayTools.SetValue(data, value);
			} else {
				ArrayTools.ExtendRight(ref data, numPoints, value);
			}
			dataArray = data;
			Invalidate();
		}
		public override void TruncateLeft(int numPoints) {
			ArrayTools.TruncateLeft(ref data, numPoints);
			dataArray = data;
			// Dropping leading samples moves the offset right by their span, so the remaining
			// samples keep their x positions.
			x.Offset += numPoints * x.Scale;
			Invalidate();
		}
		public override void TruncateRight(int numPoints) {
			ArrayTools.TruncateRight(ref data, numPoints);
			dataArray = data;
			Invalidate();
		}
		public override string ToString() {
			return this.GetType().ToString() + " X[" +
				x.Unit.ToString(RangeX.Low) + "," + x.Unit.ToString(RangeX.High) + "," + dataLength +
				"samples," + data.Length + "capacity] Y[" +
				y.Unit.ToString(RangeY.Low) + "," + y.Unit.ToString(RangeY.High) + "]";
		}

		protected override Signal clone() {
			return new SignalRF(this);
		}
		protected override Signal cloneEmpty() {
			// Keeps the settings taken over from this signal through base(s), without copying its
			// samples.
			return new SignalRF(this, false);
		}
		protected override Signal cloneEmpty(int capacity) {
			SignalRF s = new SignalRF(this, false);
			// A fresh zeroed array of the given capacity goes in through the Data setter, which
			// also invalidates the cached range.
			s.Data = new RangeF[capacity];
			return s;
		}
		protected override Signal resample(int numPoints) {
			// No resampling is written for this type; Resample here would call back into this method.
			throw new NotSupportedException();
		}
		#endregion

		public override void Save(BinaryWriter bw) {
			throw new NotImplementedException();
		}
		public void Load(BinaryReader br) {
			throw new NotImplementedException();
		}
		IEnumerator<RangeF> IEnumerable<RangeF>.GetEnumerator() {
			// A wrapped buffer is read from dataStart to the array end, then from index 0.
			// Example: length 8, start 6 and 5 samples yield indices 6, 7, 0, 1 and 2.
			if (IsWrapped) {
				for (int i = dataStart; i < data.Length; i++) { yield return data[i]; }
				for (int i = 0, n = (dataStart + dataLength) % data.Length; i < n; i++) { yield return data[i]; }
			} else {
				for (int i = dataStart, n = (dataStart + dataLength); i < n; i++) { yield return data[i]; }
			}
		}
		/// <summary>
		/// GetIndexC gives one inclusive index range, or two when the span wraps, and the elements
		/// are yielded in that order.
		/// </summary>
		public IEnumerator<RangeF> DataInRange(RangeD rangeX) {
			RangeI[] index = GetIndexC(rangeX);
			if (index.Length == 1)
				for (int i = index[0].Low; i <= index[0].High; i++) {
					yield return data[i];
				}
			else {
				for (int i = index[0].Low; i <= index[0].High; i++) {
					yield return data[i];
				}
				for (int i = index[1].Low; i <= index[1].High; i++) {
					yield return data[i];
				}
			}
		}
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			// Base fields are written first; the keys data, max and min match those read by the
			// serialization constructor.
			GetObjectData(info, context);
			info.AddValue("data", data);
			info.AddValue("max", max);
			info.AddValue("min", min);
		}
	}
}
