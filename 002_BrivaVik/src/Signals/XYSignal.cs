/*
 * Keeps a signal whose samples carry their own X coordinates, stored as X/Y points in ascending X
 * order, and looks them up, draws them and resamples them. XYSignal holds the count of samples in
 * use and derives the X extent from the first and last of them. XYSignalD stores the points in an
 * array that grows on demand, so its capacity is usually larger than that count. Lookups from an X
 * value to an index go through a recursive binary search over the used part. Only InsertSample
 * places a sample by its X; the append methods rely on the caller to add samples in ascending X.
 * The Y minimum and maximum are cached: writers mark the cache stale and Update rebuilds it later,
 * while appends widen a valid cache in place.
 */
using System;
using System.Drawing;
using System.IO;
using BrivaVik.Ranges;

namespace BrivaVik.Signals {
	public abstract class XYSignal : Signal {
		/// <summary>
		/// Number of leading slots in the sample array that hold real samples; the slots past it
		/// are spare capacity.
		/// </summary>
		protected int dataLength;

		public abstract RangeD GetRangeY(double start, double end);

		/// <summary>
		/// Read-only at this level because the setter refuses; XYSignalD overrides it so the used
		/// count can change.
		/// </summary>
		public virtual int DataLength {
			get { return dataLength; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// The number of samples in use, as DataLength.
		/// </summary>
		public override int Length {
			get { return dataLength; }
		}

		/// <summary>
		/// Samples have no fixed X step, so the scale is reported as NaN and cannot be set.
		/// </summary>
		public override double ScaleX { 
			get { return Double.NaN; }
			set { throw new System.NotSupportedException(); }
		}

		/// <summary>
		/// Runs from the X of the first used sample to the X of the last; with no samples, both
		/// ends come from index 0.
		/// </summary>
		public override RangeD RangeX {
			get {
				if (dataLength > 0) {
					return new RangeD(this.ConvertX(0), ConvertX(dataLength - 1));
				} 
				return new RangeD(this.ConvertX(0), ConvertX(0));
			}
		}
		
		public XYSignal() : base() { }

		/// <summary>
		/// Copies the used count on top of whatever the base copy constructor carries over.
		/// </summary>
		protected XYSignal(XYSignal s) : base( s) { 
			this.dataLength = s.dataLength;
		}

		/// <summary>
		/// Splits the range into its two ends for the overload that subclasses implement.
		/// </summary>
		public virtual RangeD GetRangeY(RangeD rangeX) {
			return this.GetRangeY(rangeX.Low, rangeX.High);
		}
	}

	/// <summary>
	/// Signal of double X/Y points kept in data[0..dataLength); min and max cache the Y extent
	/// while updated holds true.
	/// </summary>
	public class XYSignalD : XYSignal {
		/// <summary>
		/// Capacity may exceed dataLength, and dataArray is pointed at this same array whenever the
		/// array is replaced.
		/// </summary>
		protected PointD[] data;
		protected double min;
		protected double max;

		public override int DataLength {
			get {
				return base.DataLength;
			}
			set {
				if (value < 0) throw new ArgumentOutOfRangeException("DataLength");
					if (dataLength != value) { 
					dataLength = value;
					// Growing past capacity reallocates with 100 spare slots, e.g. capacity 50 and
					// value 60 give an array of 160; the gained slots hold default points.
					if (dataLength > data.Length)
						Array.Resize(ref data, dataLength + 100);
					// Any real change marks the Y cache stale and raises Changed, while setting
					// the current value does nothing.
					updated = false;
					this.OnChanged(this, new EventArgs());
				}
			}
		}

		public override RangeD RangeX {
			get {
				// Reads X straight from the array instead of through ConvertX, and returns 0..0
				// when there is nothing to span.
				if (data == null || dataLength == 0) return new RangeD(0, 0);
				return new RangeD(data[0].X, data[dataLength - 1].X);
			}
		}

		public override RangeD RangeY {
			get {
				// The Y extent is recomputed only when a writer has marked it stale.
				if (!updated) this.Update();
				return new RangeD(min, max);
			}
		}

		public PointD[] Data {
			get { return data; }
			// Replaces the storage without touching dataLength, so the caller must make the used
			// count fit the new array.
			set { 
				this.dataArray = this.data = (PointD[])value; 
				this.updated = false;
			}
		}
		
		public XYSignalD() : base() { }

		public XYSignalD(XYSignalD s) : this(s, true) { }

		/// <summary>
		/// With copyData, the points are cloned into a new array together with the cached extent;
		/// otherwise no samples are taken over and the cache is marked stale, so RangeY rebuilds
		/// it.
		/// </summary>
		protected XYSignalD(XYSignalD s, bool copyData) : base(s) {
			if (copyData) {
				// copy everything
				this.dataArray = this.data = (PointD[])s.data.Clone();
				this.max = s.max;
				this.min = s.min;
			} else {
				this.updated = false;
			}
		}

		/// <summary>
		/// Reserves capacity only; dataLength stays zero until samples are added.
		/// </summary>
		public XYSignalD(int initialCapacity) : this() {
			if (initialCapacity < 1) 
				throw new ArgumentOutOfRangeException("initialCapacity", 
					"initialCapacity must be a positive number");
			this.dataArray = this.data = new PointD[initialCapacity];
		}

		public XYSignal Clone() {
			return (XYSignal)this.clone();
		}

		public XYSignal CloneEmpty() {
			return (XYSignal)this.cloneEmpty();
		}

		/// <summary>
		/// Linear scan of the used samples, seeded from the first one. Because min and max start
		/// equal, a value can exceed only one bound at a time, so the else-if misses nothing.
		/// </summary>
		public override void Update() {
			if (data == null) return;
			min = max = data[0].Y;
			for (int i = 1; i < dataLength; i++) {
				if (data[i].Y < min) {
					min = data[i].Y;
				} else if (data[i].Y > max) {
					max = data[i].Y;
				}
			}
			updated = true;
		}

		/// <summary>
		/// dataArray must keep pointing at the same array as data, and samples cut off are no
		/// longer in use.
		/// </summary>
		public override void Resize(int newSize) {
			// Capacity becomes exactly newSize and the used count is clamped to it, e.g. 10 used
			// samples and newSize 4 leave 4.
			Array.Resize<PointD>(ref data, newSize);
			dataArray = (Array)data;
			dataLength = Math.Min(dataLength, newSize);
		}

		public override RangeD GetRangeY(double start, double end) {
			// ConvertX gives the left sample of a pair, so a sample that lies exactly at end is
			// taken in as well.
			int endIndex = this.ConvertX(end);
			// E.g. with X at 0,1,2,3 and end 3, the search returns 2, and data[3].X <= 3 moves the
			// index to 3.
			if (endIndex + 1 < dataLength && data[endIndex + 1].X <= end) endIndex++;
			// The raw Y extent of the index range is multiplied by a scale and shifted by an
			// offset before it is returned.
			return this.y.Offset + this.GetRangeY(this.ConvertX(start), endIndex) * this.y.Scale;
		}

		/// <summary>
		/// A start index after the end index is read as a span that runs to the last slot of the
		/// array and wraps back to index 0; the two pieces are unioned.
		/// </summary>
		private RangeD GetRangeY(int startIndex, int endIndex) {
			if (startIndex > endIndex) { // overlapping
				return ArrayTools.Range(data, startIndex, data.Length - 1).Union(ArrayTools.Range(data, 0, endIndex), false);
			}
			return ArrayTools.Range(data, startIndex, endIndex);
		}

		/// <summary>
		/// Draws one connected trace column by column. For each pixel x in the visible part of the
		/// clip, it finds the samples whose X falls in that column and joins them to the previous
		/// column. Sparse data is drawn as straight lines from sample to sample that skip empty
		/// columns. Dense data is drawn per column as either the min-max spread or the average,
		/// depending on method.
		/// </summary>
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods method) {
			bool debugPrint = false;

			System.Text.StringBuilder err = new System.Text.StringBuilder(2048);
			try {
				if (data != null && dataLength > 0) {
					if (!updated) this.Update();
					if (!rangeX.Intersects(RangeX))
						return;

					// Overlap of the requested X window with the data's extent, converted to pixel
					// columns and then clipped to the horizontal span of the clip rectangle.
					RangeD rt2 = rangeX.Intersection(RangeX);
					RangeI rp = new RangeI(
						(int)(canvas.Left + (rt2.Low - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)),
						(int)(canvas.Left + (rt2.High - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left)));
					RangeI nrp = new RangeI(clip.Left, clip.Right);
					if (!rp.Intersects(nrp))
						return;
					nrp = rp.Intersection(nrp);
					// Pixels per Y unit is negative because screen Y grows downward. E.g. canvas
					// Top 0, Bottom 100 and rangeY 0..10 give -10 and an offset of 100, so Y = 5
					// lands on pixel 50.
					double pixelsPerY = (canvas.Top - canvas.Bottom) / rangeY.Length;
					double yCanvasOffset = canvas.Bottom - rangeY.Low * pixelsPerY;
					// A zero-length rangeY gives an infinite or NaN scale, so drawing stops with
					// an exception instead of passing bad coordinates to Graphics.
					if (double.IsNaN(pixelsPerY) || double.IsInfinity(pixelsPerY)) throw new BrivaVikException("Could not calculate scale.");
					if (double.IsNaN(yCanvasOffset) || double.IsInfinity(yCanvasOffset)) throw new BrivaVikException("Could not calculate offset.");
					double secondsPerPixel = rangeX.Length / canvas.Width;

					RangeD rangeTime = new RangeD();
					RangeI rangeData;
					RangeI prevData = new RangeI();

					// Seeds the previous column's pixel span with the first visible sample, so the
					// first column has something to join to. That sample is at the window's left
					// edge, or at the data start when the data begins inside the window.
					if (RangeX.Low < rangeX.Low) {
						int p = (int)(yCanvasOffset + (data[this.ConvertX(rangeX.Low)].Y) * pixelsPerY);
						prevData = new RangeI(p, p);
					} else {
						int p = (int)(yCanvasOffset + (data[this.ConvertX(RangeX.Low)].Y) * pixelsPerY);
						prevData = new RangeI(p, p);
					}

					// rangeTime covers the X interval of one pixel column, from half a pixel left
					// of its centre to half a pixel right. Each pass reuses the last High as the
					// new Low, so the columns tile without gaps.
					rangeTime.High = rangeX.Low + ((nrp.Low - 0.5 - canvas.Left) * secondsPerPixel);
					for (int i = nrp.Low; i <= nrp.High; i++) {
						if (debugPrint) {
							err.Append("\n-----------------\ni: ");
							err.Append(i);
						}
						rangeTime.Low = rangeTime.High;
						rangeTime.High = rangeX.Low + ((i + 0.5 - canvas.Left) * secondsPerPixel);
						if (debugPrint) {
							err.Append("\nrangeTime: ");
							err.Append(rangeTime);
						}
						if (RangeX.Intersects(rangeTime)) {
							// Sample indices for the column: the left sample bracketing its start
							// up to the left sample bracketing its end.
							rangeData = this.ConvertX(RangeX.Intersection(rangeTime));
							if (debugPrint) {
								err.Append("\nrangeData: ");
								err.Append(rangeData);
							}
							if (debugPrint) {
								err.Append("\nDRAWING...");
							}
							// A short index range means one of two things: a single step that
							// starts inside this column, which is drawn across one pixel, or no
							// sample inside the column at all.
							if (rangeData.Length < 2) {
								if (rangeData.Length == 1 && rangeTime.Includes(this.data[rangeData.Low].X)) {
									if (debugPrint) { err.Append("Only one sample"); }
									int sampleValPixel = (int)(yCanvasOffset + data[rangeData.Low].Y * pixelsPerY);
									int nextSampleValPixel = (int)(yCanvasOffset + data[rangeData.High].Y * pixelsPerY);
									prevData.Low = prevData.High = nextSampleValPixel;
									if (debugPrint) {
										err.Append("\nDrawLine("); err.Append(i); err.Append(",");
										err.Append(sampleValPixel); err.Append(",");
										err.Append(i + 1); err.Append(",");
										err.Append(nextSampleValPixel); err.Append(")");
									}
									g.DrawLine(pen, i, sampleValPixel, i + 1, nextSampleValPixel);
								} else {
									if (debugPrint) { err.Append("No samples"); }
									// No sample lies in this column, so the trace runs straight to
									// the next sample's pixel. E.g. if that sample sits at column
									// i + 10, one line spans the gap and the loop resumes at its
									// column.
									rangeData.High += 1;
									rangeTime.High = data[rangeData.High].X;
									if (debugPrint) {
										err.Append("\nExtended rangeData to ");
										err.Append(rangeData);
										err.Append("\nThis equals rangeTime ");
										err.Append(rangeTime);
										err.Append("\nDRAWING...");
										err.Append(rangeData.Length); err.Append(" samples");
									}
									int xx = (int)(canvas.Left + (data[rangeData.High].X - rangeX.Low) / secondsPerPixel);
									int yy = (int)(yCanvasOffset + data[rangeData.High].Y * pixelsPerY);
									// The start point comes from Limit on the previous column's
									// pixel span, so the line begins where the trace left off.
									int prevValPixel = prevData.Limit(yy);
									prevData.Low = prevData.High = yy;
									if (xx > i) {
										if (debugPrint) {
											err.Append("\nDrawLine("); err.Append(i); err.Append(",");
											err.Append(prevValPixel); err.Append(",");
											err.Append(xx); err.Append(",");
											err.Append(yy); err.Append(") i to x");
										}
										g.DrawLine(pen, i, prevValPixel, xx, yy);
									} else {
										if (debugPrint) {
											err.Append("\nDrawLine("); err.Append(i); err.Append(",");
											err.Append(prevValPixel); err.Append(",");
											err.Append(i + 1); err.Append(",");
											err.Append(yy); err.Append(") i to i+1");
										}
										g.DrawLine(pen, i, prevValPixel, i + 1, yy);
									}
									// Skips the columns the line just covered; the loop increment
									// then brings i to xx.
									if (xx > i) i = xx - 1;
								}
							} else {
								if (debugPrint) {
									err.Append(rangeData.Length); err.Append(" samples");
								}
								// MinMax draws the column's whole Y spread as a vertical stroke,
								// so spikes stay visible when many samples share one pixel.
								if (method == DrawingMethods.MinMax) {
									RangeI sampleRangePixel = (RangeI)(yCanvasOffset + ArrayTools.Range(this.data, rangeData.Low, rangeData.High) * pixelsPerY);
									// A spread of zero pixels is drawn as a short line from the
									// previous span instead of a vertical stroke.
									if (sampleRangePixel.Length == 0) {
										int curr = sampleRangePixel.Low;
										int prev = prevData.Limit(curr);
										if (debugPrint) {
											err.Append("\nDrawLine("); err.Append(i); err.Append(",");
											err.Append(prev); err.Append(",");
											err.Append(i + 1); err.Append(",");
											err.Append(curr); err.Append(") horz");
										}
										g.DrawLine(pen, i, prev, i + 1, curr);
									} else {
										// When the spans of the two columns do not overlap, a
										// connector closes the gap so the trace stays continuous.
										if (!sampleRangePixel.Intersects(prevData)) {
											int low = prevData.Limit(sampleRangePixel.Low);
											int high = sampleRangePixel.Limit(low);
											if (debugPrint) {
												err.Append("\nDrawLine("); err.Append(i); err.Append(",");
												err.Append(low); err.Append(",");
												err.Append(i + 1); err.Append(",");
												err.Append(high); err.Append(") conn");
											}
											g.DrawLine(pen, i, low, i + 1, high);
										}
										int temp = sampleRangePixel.Low;
										int temp2 = sampleRangePixel.High;
										if (debugPrint) {
											err.Append("\nDrawLine("); err.Append(i + 1); err.Append(",");
											err.Append(temp); err.Append(",");
											err.Append(i + 1); err.Append(",");
											err.Append(temp2); err.Append(") vert");
										}
										g.DrawLine(pen, i + 1, temp, i + 1, temp2);
									}
									// The whole span, not a single value, becomes the reference
									// for the next column.
									prevData = sampleRangePixel;
								} else if (method == DrawingMethods.Average) {
									int temp = (int)(yCanvasOffset + ArrayTools.Average(data, rangeData.Low, rangeData.High) * pixelsPerY);
									int prevValPixel = prevData.Limit(temp);
									prevData.Low = prevData.High = temp;
									if (debugPrint) {
										err.Append("\nDrawLine("); err.Append(i); err.Append(",");
										err.Append(prevValPixel); err.Append(",");
										err.Append(i + 1); err.Append(",");
										err.Append(temp); err.Append(") avg");
									}
									g.DrawLine(pen, i, prevValPixel, i + 1, temp);
								} else throw new BrivaVikException("Unknown drawing method: " + method);
							}
						}
					}
				}
			} catch (Exception) {
				throw;
			}
		}

		public override void Invert() {
			throw new Exception("The method or operation is not implemented.");
		}

		public override void Stretch(double scale, double center) {
			throw new Exception("The method or operation is not implemented.");
		}

		public override void ExtendLeft(int numSamples, double value) {
			throw new Exception("The method or operation is not implemented.");
		}

		public override void ExtendRight(int numSamples, double value) {
			throw new Exception("The method or operation is not implemented.");
		}

		public override void TruncateLeft(int numSamples) {
			throw new Exception("The method or operation is not implemented.");
		}

		public override void TruncateRight(int numSamples) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Keeps X ascending by shifting every sample with X at or above x up one slot, so a new
		/// sample lands before any sample with the same X. E.g. X 1,3,5 with x = 4 gives 1,3,4,5.
		/// The array grows by 100 once fewer than two free slots remain.
		/// </summary>
		public void InsertSample(double x, double y) {
			if (data == null || dataLength > data.Length - 2) {
				ResizeData();
			}

			int i;
			for (i = dataLength - 1; i >= 0; i--) {
				if (x > data[i].X) { break; }
				data[i + 1] = data[i];
			}
			data[i + 1].X = x;
			data[i + 1].Y = y;
			dataLength++;
			// A valid cache is widened in place; a stale one is left for Update to rebuild from
			// all samples.
			if (updated) {
				if (y < min) {
					min = y;
				} else if (y > max) {
					max = y;
				}
			}
			OnChanged(this, new EventArgs());
		}

		/// <summary>
		/// Appends without checking order, so x must not be below the last sample's X for the
		/// binary search to stay correct. The array grows by 100 slots when full.
		/// </summary>
		public void AddSample(double x, double y) {
			if (data == null || dataLength == data.Length) {
				ResizeData();
			}
			data[dataLength].X = x;
			data[dataLength].Y = y;
			dataLength++;
			if (updated) {
				if (y < min) {
					min = y;
				} else if (y > max) {
					max = y;
				}
			}
			OnChanged(this, new EventArgs());
		}

		public void AddSample(PointD sample) {
			this.AddSample(sample.X, sample.Y);
		}

		/// <summary>
		/// Appends in the given order. Capacity grows by the input count plus 100 once the used
		/// count plus the input count would reach it. Empty arrays still raise Changed.
		/// </summary>
		public void AddSamples(double[] xs, double[] ys) {
			if (xs.Length != ys.Length)
				throw new ArgumentException("The times and values arrays must be the same length.");
			// resize net data if needed
			if (data == null || dataLength + xs.Length >= data.Length) {
				ResizeData(xs.Length + 100);
			}
			// add the data
			for (int i = 0; i < xs.Length; i++) {
				data[i + dataLength].X = xs[i];
				data[i + dataLength].Y = ys[i];
			}
			dataLength += xs.Length;
			if (updated) {
				// The cache is widened with the Y extent of all added values taken together.
				RangeD r = ArrayTools.Range(ys);
				if (r.Low < min) {
					min = r.Low;
				}
				if (r.High > max) {
					max = r.High;
				}
			}
			OnChanged(this, new EventArgs());
		}

		/// <summary>
		/// Works like the array-pair overload but copies whole points, and each new Y widens a
		/// valid cache.
		/// </summary>
		public void AddSamples(PointD[] samples) {
			// resize net data if needed
			if (data == null || dataLength + samples.Length >= data.Length) {
				ResizeData(samples.Length + 100);
			}
			// add the data
			for (int i = 0; i < samples.Length; i++) {
				data[i + dataLength] = samples[i];
			}
			dataLength += samples.Length;
			if (updated) {
				for (int i = 0; i < samples.Length; i++) {
					if (samples[i].Y < min) {
						min = samples[i].Y;
					} else if (samples[i].Y > max) {
						max = samples[i].Y;
					}
				}
			}
			OnChanged(this, new EventArgs());
		}

		/// <summary>
		/// Linear interpolation between the two samples bracketing x, e.g. (0,0) and (2,10) give
		/// 2.5 at x = 0.5.
		/// </summary>
		public double GetY(double x) {
			if (this.RangeX.Excludes(x))
				throw new ArgumentOutOfRangeException("x");
			int i = this.ConvertX(x);
			if (i == this.data.Length - 1) return this.data[i].Y;
			return (this.data[i].Y + 
				(x - this.data[i].X) * (this.data[i + 1].Y - this.data[i].Y) 
				/ (this.data[i + 1].X - this.data[i].X));
		}

		/// <summary>
		/// Resamples onto an even grid that starts at the first sample's X with step 1 /
		/// samplingRate. The point count is the X span times the rate, truncated, e.g. span 2 at
		/// rate 10 gives 20 points.
		/// </summary>
		public SignalD ConvertToSignalD(double samplingRate) {
			SignalD s = new SignalD();
			s.ScaleX = 1.0 / samplingRate;
			s.OffsetX = this.data[0].X;
			s.UnitX = this.UnitX;
			s.UnitY = this.UnitY;
			int numSamples = (int)(this.RangeX.Length * samplingRate);
			if (numSamples > 0) {
				s.Data = new double[numSamples];
				int i = 0;
				// Grid times only grow, so the bracketing index i only moves forward and the
				// conversion is a single pass over the data.
				for (int ind = 0; ind < numSamples; ind++) {
					double currTime = s.ConvertX(ind);
					while (this.data[i + 1].X < currTime) i++;
					s.Data[ind] = this.data[i].Y + 
						(currTime - this.data[i].X) * (this.data[i + 1].Y - this.data[i].Y) / (this.data[i + 1].X - this.data[i].X);
				}
			}
			return s;
		}

		protected override Signal clone() {
			throw new Exception("The method or operation is not implemented.");
		}

		protected override Signal cloneEmpty() {
			throw new Exception("The method or operation is not implemented.");
		}

		protected override Signal cloneEmpty(int capacity) {
			throw new Exception("The method or operation is not implemented.");
		}

		protected override Signal resample(int numSamples) {
			throw new Exception("The method or operation is not implemented.");
		}

		protected void ResizeData() {
			this.ResizeData(100);
		}

		/// <summary>
		/// Adds numToAdd slots, or allocates that many when there is no array yet, and points
		/// dataArray at the result.
		/// </summary>
		protected void ResizeData(int numToAdd) {
			if (data == null) data = new PointD[numToAdd];
			else Array.Resize<PointD>(ref data, data.Length + numToAdd);
			this.dataArray = data;
		}

		/// <summary>
		/// Index of the last used sample whose X is at or below x, i.e. the left end of the pair
		/// bracketing x; an x outside RangeX throws.
		/// </summary>
		public override int ConvertX(double x) {
			if (RangeX.Excludes(x))
				throw new ArgumentOutOfRangeException("x");
			int xOut;
			this.ConvertX(x, out xOut, 0, this.dataLength - 1);
			return xOut;
		}

		/// <summary>
		/// Recursive binary search over data[start..end], which must be sorted by X. The interval
		/// always keeps x between its end points and halves until two adjacent indices remain; the
		/// left one is the answer. An x equal to a middle sample's X goes right, so an exact match
		/// inside the range returns its own index, but a match with data[end] returns the index
		/// before it.
		/// </summary>
		public void ConvertX(double x, out int xOut, int start, int end) {
			if (start < 0 || start >= dataLength) throw new ArgumentOutOfRangeException("start");
			if (end < 0 || end >= dataLength) throw new ArgumentOutOfRangeException("end");
			if (end < start) throw new ArgumentException("start (" + start + 
				") must be less or equal to end (" + end + ").");
			
			if (this.data[start].X > x) 
				throw new ArgumentOutOfRangeException("x");

			if (this.data[end].X < x) 
				throw new ArgumentOutOfRangeException("x");

            if (end - start <= 1) {
				xOut = start;
				return;
			}
			int mid = (start + end) / 2;
			if (this.data[mid].X > x) {
				this.ConvertX(x, out xOut, start, mid);
				return;
			}
			this.ConvertX(x, out xOut, mid, end);
		}

		/// <summary>
		/// Maps an X interval to sample indices. An end outside the data is clamped to the first or
		/// last used index, and the high end is searched only from the low index onward.
		/// </summary>
		protected RangeI ConvertX(RangeD x) {
			if (!RangeX.Intersects(x)) 
				throw new ArgumentOutOfRangeException("x");
			RangeI xOut = new RangeI();
			int index;
			if (RangeX.Includes(x.Low)) {
				this.ConvertX(x.Low, out index, 0, this.dataLength - 1);
				xOut.Low = index;
			} else {
				xOut.Low = 0;
			}
			if (RangeX.Includes(x.High)) {
				this.ConvertX(x.High, out index, xOut.Low, this.dataLength - 1);
				xOut.High = index;
			} else {
				xOut.High = dataLength - 1;
			}
			return xOut;
		}

		/// <summary>
		/// Same mapping, but both searches are limited to the hint's index range; its X span must
		/// cover both ends of x, or the search throws.
		/// </summary>
		private RangeI ConvertX(RangeD x, RangeI hint) {
			if (!RangeX.Intersects(x)) 
				throw new ArgumentOutOfRangeException("x");
			RangeI xOut = new RangeI();
			int index;
			this.ConvertX(x.Low, out index, hint.Low, hint.High);
			xOut.Low = index;

			this.ConvertX(x.High, out index, xOut.Low, hint.High);
			xOut.High = index;

			return xOut;
		}

		/// <summary>
		/// X of sample index x, with no range check beyond the array's own.
		/// </summary>
		public override double ConvertX(int x) {
			return this.data[x].X;
		}

		/// <summary>
		/// X span covered by an index range.
		/// </summary>
		protected RangeD ConvertX(RangeI x) {
			return new RangeD(this.data[x.Low].X, this.data[x.High].X);
		}

		public override void Save(BinaryWriter bw) {
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
