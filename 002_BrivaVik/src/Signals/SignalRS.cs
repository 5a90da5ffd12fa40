using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

using BrivaVik.Ranges;

namespace BrivaVik.Signals
{

	/// <summary>
	/// BrivaVik Reduced-Sigma 16-bit signal [-32768,+32767]
	/// </summary>
	[Serializable]
	public class SignalRS
		: Signal1<RangeS>, ISerializable, IEnumerable<RangeS>
	{
		public static explicit operator SignalRS(SignalSB s) { return Convert(s); }
		public static explicit operator SignalRS(SignalB s) { return Convert(s); }
		public static explicit operator SignalRS(SignalS s) { return Convert(s); }
		public static explicit operator SignalRS(SignalUS s) { return Convert(s); }
		public static explicit operator SignalRS(SignalI s) { return Convert(s); }
		public static explicit operator SignalRS(SignalF s) { return Convert(s); }
		public static explicit operator SignalRS(SignalD s) { return Convert(s); }

		/// <summary>
		/// Succeeds only when s already is a SignalRS, and returns that same instance uncopied.
		/// Every explicit operator above goes through here.
		/// </summary>
		public static SignalRS Convert(Signal s)
		{
			if (ReferenceEquals(s, null))
				throw new ArgumentNullException("s");

			if (s is SignalRS)
				return (SignalRS)s;

			throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalRS).Name);
		}

		protected RangeS[] data;
		protected short max;
		protected short min;

		public SignalRS()
			: base()
		{
		}

		public SignalRS(int numPoints)
			: base(numPoints)
		{
			this.data = dataArray;
		}

		public SignalRS(RangeS[] data)
			: base(data)
		{
			this.data = dataArray;
		}

		protected SignalRS(Signal1 s, RangeS[] data, int offset, int count)
			: base(s, data, offset, count)
		{
			this.data = dataArray;
		}

		public SignalRS(RangeS[] data, double scaleX, double scaleY)
			: this(data)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
		}

		public SignalRS(SignalRS s)
			: this(s, true)
		{
		}

		/// <summary>
		/// Without copying, min/max are not carried over, so Invalidate forces a recompute on next
		/// use.
		/// </summary>
		protected SignalRS(SignalRS s, bool copyData)
			: base(s)
		{
			if (copyData)
			{
				dataArray = data = (RangeS[])s.data.Clone();
				max = s.max;
				min = s.min;
			}
			else
			{
				Invalidate();
			}
		}

		public SignalRS(int numPoints, double scaleX, double scaleY)
			: this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
		}

		public SignalRS(int numPoints, RangeD RangeX, double scaleY)
			: this(numPoints)
		{
			x.Offset = RangeX.Low;
			// The scale spreads RangeX over numPoints steps. Example: length 10 over 100 points
			// gives 0.1.
			x.Scale = RangeX.Length / (numPoints);
			y.Scale = scaleY;
		}

		public SignalRS(int numPoints, double scaleX, double scaleY, RangeS[] data)
			: this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
			// min/max are seeded from data[0] rather than 0, so the loop compares real values.
			// data must hold at least numPoints entries.
			min = data[0].Low;
			max = data[0].High;

			for (int i = 0; i < numPoints; i++)
			{
				this.data[i] = data[i];
				max = Math.Max(max, data[i].High);
				min = Math.Min(min, data[i].Low);
			}
		}

		public SignalRS(BinaryReader br)
			: this()
		{
			Load(br);
		}

		public SignalRS(SignalRS s, int start, int end)
			: this()
		{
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

			// end is exclusive. Example: start 2, end 5 copies samples 2, 3 and 4.
			int length = end - start;
			dataArray = data = new RangeS[length];

			Array.Copy(s.data, start, data, 0, length);
		}

		/// <summary>
		/// x.Scale is copied from s by this(s, false), so the index math matches s. The sample at
		/// endIndex is excluded. Example: s offset 0, scale 0.5, start 2 gives startIndex 4.
		/// </summary>
		public SignalRS(SignalRS s, double start, double end) :
			this(s, false)
		{
			if (s == null)
				throw new ArgumentNullException("s");

			x.Offset = start;
			int startIndex = (int)((start - s.x.Offset) / x.Scale);
			int endIndex = (int)((end - s.x.Offset) / x.Scale);

			if (startIndex < 0)
				throw new ArgumentOutOfRangeException("start");
			// An end landing exactly one past the last sample is pulled back to the last index
			// instead of being rejected.
			if (endIndex == s.data.Length) endIndex--;
			if (endIndex >= s.data.Length)
				throw new ArgumentOutOfRangeException("end");

			int length = endIndex - startIndex;
			dataArray = data = new RangeS[length];

			max = s.data[startIndex].High;
			min = s.data[startIndex].Low;

			int n = 0;
			try
			{
				for (int i = startIndex; i < endIndex; i++)
				{
					data[n] = s.data[i];
					max = Math.Max(max, data[n].High);
					min = Math.Min(min, data[n].Low);
					n++;
				}

				updated = true;
			}
			catch (IndexOutOfRangeException) { }
		}

		/// <summary>
		/// The keys "data", "max" and "min" must match those written in GetObjectData.
		/// </summary>
		protected SignalRS(
		  SerializationInfo info,
		  StreamingContext context)
			: base(info, context)
		{
			dataArray = data = (RangeS[])info.GetValue("data", typeof(RangeS[]));
			max = info.GetInt16("max");
			min = info.GetInt16("min");
		}

		/// <summary>
		/// A negative y.Scale reverses the order of converted values, so min and max are swapped to
		/// keep Low &lt;= High. Example: offset 0, scale -2, min 1, max 3 gives (-6, -2).
		/// </summary>
		public override RangeD RangeY
		{
			get
			{
				// min/max are computed lazily and are stale until Update runs after Invalidate.
				if (!updated) Update();
				if (y.Scale > 0)
					return new RangeD(ConvertY(min), ConvertY(max));
				else
					return new RangeD(ConvertY(max), ConvertY(min));
			}
		}

		public RangeS[] Data
		{
			get
			{
				return data;
			}
			set
			{
				if (value == null) throw new ArgumentNullException();
				// dataArray must always refer to the same array as data. Invalidate forces min/max
				// to be recomputed.
				dataArray = data = value;
				Invalidate();
			}
		}

		public new SignalRS Clone()
		{
			return (SignalRS)clone();
		}


		public new SignalRS CloneEmpty()
		{
			return (SignalRS)cloneEmpty();
		}

		public override void Update()
		{
			if (data != null && data.Length > 0)
			{
				RangeS r = GetRangeY(ConvertX(RangeX.Low), ConvertX(RangeX.High));
				min = r.Low;
				max = r.High;
			}
			updated = true;
		}

		public override void Resize(int newSize)
		{
			// Unwrapping first means Array.Resize keeps the logical leading samples and cuts or
			// pads at the logical end.
			UnwrapC();
			Array.Resize(ref data, newSize);
			dataArray = data;
		}

		public double ConvertY(short s)
		{
			return y.Offset + s * y.Scale;
		}

		public RangeD ConvertY(RangeS r)
		{
			return y.Offset + r * y.Scale;
		}

		public short ConvertY(double d)
		{
			// Rounds to the nearest raw step. Example: offset 10, scale 0.5, d 11.3 gives 2.6,
			// which rounds to 3.
			return (short)Math.Round((d - y.Offset) / y.Scale);
		}

		public RangeS ConvertY(RangeD r)
		{
			return RangeS.Round((r - y.Offset) / y.Scale);
		}

		public override RangeD GetRangeY(double start, double end)
		{
			return y.Offset + GetRangeY(ConvertX(start), ConvertX(end)) * y.Scale;
		}

		private RangeS GetRangeY(int startIndex, int endIndex)
		{
			// startIndex > endIndex means the span crosses the end of the circular buffer, so the
			// tail and head ranges are merged.
			if (startIndex > endIndex)
				return ArrayTools.Range(data, startIndex, data.Length - 1).Union(ArrayTools.Range(data, 0, endIndex), false);
			else
				return ArrayTools.Range(data, startIndex, endIndex);
		}

		public override double GetValue(int x)
		{
			try
			{
				// The int sum of two shorts cannot overflow, and the division truncates toward
				// zero. Example: Low 3, High 6 gives 4.
				return ConvertY((short)((data[x].Low + data[x].High) / 2));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawingMethod)
		{
			try
			{
				if (dataLength > 0)
				{
					if (data == null || data.Length == 0)
						throw new BrivaVikException("(data==null)||(data.Length==0) when dataLength>0");

					if (!updated) Update();
					if (!rangeX.Intersects(RangeX)) return;  // Range is invalid, no intersection and nothing would be drawn

					// Get the ranges
					RangeD visibleRangeX = rangeX.Intersection(RangeX);											// The visible range based on the requested rangeX
					RangeI drawIndex = RangeI.Round((visibleRangeX - x.Offset) / x.Scale);						// Intersection in the signal
					RangeI locationX = RangeI.Round(canvas.Left +													// Intersection of signal in the canvas
						(visibleRangeX - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left));
					RangeI visibleLocationX = new RangeI(clip.Left, clip.Right);									// The visible area

					if (!locationX.Intersects(visibleLocationX)) return;

					visibleLocationX = locationX.Intersection(visibleLocationX);								// The visible area based on the requested rangeX

					if (!rangeY.Intersects(RangeY)) return;
					RangeD visibleRangeY = rangeY.Intersection(RangeY);

					// Calculate scale and offset for scaling the signal from Data to canvas
					double yScaleFactor = (canvas.Top - canvas.Bottom) / rangeY.Length;
					double yBase = canvas.Bottom - rangeY.Low * yScaleFactor;
					double yScale = y.Scale * yScaleFactor;
					double yOffset = yBase + y.Offset * yScaleFactor;

					if (double.IsNaN(yScale) || double.IsInfinity(yScale))
						throw new BrivaVikException("Could not calculate scale.");
					if (double.IsNaN(yOffset) || double.IsInfinity(yOffset))
						throw new BrivaVikException("Could not calculate offset.");

					// With at least one sample per pixel, each column is reduced to the min/max of
					// its samples.
					if (drawIndex.Length >= locationX.Length)
					{
						// We are drawing less points than we have, so we need to truncate some of them
						// Pretend strategy.. ;)
						if (drawingMethod == DrawingMethods.MinMax)
						{
							// Calculate min and max values in the middle of the signal, and draw vertical lines in between.

							float deltaI = (float)drawIndex.Length / ((float)locationX.Length + 1);
							// deltaI is samples per pixel column. dataStart is added because
							// indices here are positions in the circular buffer, not logical
							// sample numbers.
							int firstPointI = dataStart + drawIndex.Low - (int)Math.Round(locationX.Low * deltaI);
							int lastPointI = firstPointI + (int)Math.Round(visibleLocationX.Low * deltaI);
							if (lastPointI >= data.Length) lastPointI -= data.Length;
							for (int locationI = visibleLocationX.Low; locationI <= visibleLocationX.High; locationI++)
							{
								try
								{
									int nextPointI = lastPointI;
									lastPointI = firstPointI + (int)Math.Round((locationI + 1) * deltaI);
									// A single subtraction wraps the index back into the buffer.
									// This holds only while the index overshoots by less than one
									// array length.
									if (lastPointI >= data.Length) lastPointI -= data.Length;

									RangeS r;
									// A bucket that crosses the end of the buffer is the union of
									// the tail segment and the head segment.
									if (lastPointI < nextPointI)
										r = ArrayTools.Range(data, nextPointI, data.Length - 1).Union(ArrayTools.Range(data, 0, lastPointI), false);
									else
										r = ArrayTools.Range(data, nextPointI, lastPointI);
									RangeD valueAtY = yOffset + r * yScale;
									RangeI pointI = RangeI.Round(valueAtY);

									int minY = pointI.Low;
									int maxY = pointI.High;

									// A column spanning 0 or 1 pixel is drawn as a 1-pixel
									// horizontal stroke so it stays visible.
									if (maxY - minY < 2 && maxY - minY > -1)
									{  // if we are drawing a point or near it we add 1 pixel so it is visible
										g.DrawLine(pen, locationI, minY, locationI + 1, minY);
									}
									else
									{
										g.DrawLine(pen, locationI, minY, locationI, maxY);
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
					{   // Fewer points than pixels
						// Linearizes the buffer so data[drawIndex.Low + pointI] below can index
						// directly without wrapping.
						UnwrapC();

						// This is pixels per x unit, not per sample. deltaX is the per-sample
						// step. Example: width 800, rangeX length 100, x.Scale 0.5 gives 8 px per
						// unit and 4 px per sample.
						double pixelsPerPoint = canvas.Width / rangeX.Length;
						float deltaX = (float)(pixelsPerPoint * x.Scale); // float pixel difference between samples
						int firstPointX = canvas.Left + (int)Math.Round((ConvertX(drawIndex.Low) - rangeX.Low) * pixelsPerPoint);

						// Since we are having less points than pixels, then first pixel will be left over and out of bounds,
						// so decrement drawIndex.Low, which means that we need the sample before the current sample
						// calculate new firstPointX
						if (firstPointX > canvas.Left && drawIndex.Low > 0)
						{
							drawIndex.Low -= 1;
							firstPointX = canvas.Left + (int)Math.Round((ConvertX(drawIndex.Low) - rangeX.Low) * pixelsPerPoint);
						}

						// Same for Right, we don't need the last sample since it is located right of the canvas, but increment
						// drawIndex.High, which means that we need the sample after the current sample
						// We don't need to calculate a new firstPointX, though, because it is not used after this
						drawIndex.High = Math.Min(dataLength - 1, drawIndex.High + 1);

						// Draw
						try
						{
							// Halving the scale lets (Low + High) * yScale give the midpoint
							// without a separate division. The sum is taken in int, so two shorts
							// cannot overflow.
							yScale /= 2.0d;  // drawing around center, so range instead of just max value
							int pointX = firstPointX;
							int pointY = (int)(yOffset + ((data[drawIndex.Low].Low + data[drawIndex.Low].High) * yScale));

							// drawIndex is inclusive at both ends, so it needs Length + 1 points.
							Point[] points = new Point[drawIndex.Length + 1];
							points[0] = new Point(pointX, pointY);

							for (int pointI = 1; pointI < drawIndex.Length + 1; pointI++)
							{
								try
								{
									pointX = (int)(firstPointX + (pointI * deltaX));
									pointY = (int)(yOffset + ((data[drawIndex.Low + pointI].Low + data[drawIndex.Low + pointI].High) * yScale));
									points[pointI] = new Point(pointX, pointY);

								}
								catch (Exception ex)
								{
									throw ex;
								}
							}
							g.DrawLines(pen, points);
						}
						catch (Exception ex)
						{
							throw ex;
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public override double Average()
		{
			throw new NotImplementedException();
		}

		public override double Average(RangeD rangeX)
		{
			// Returns one index span, or two when the range wraps. In the two-span case the
			// averages are weighted by their sample counts. Example: 10 over 3 samples and 20 over 1
			// sample gives 12.5.
			RangeI[] index = GetIndexC(rangeX);

			if (index.Length == 1)
			{
				return y.Offset + ArrayTools.Average(data, index[0].Low, index[0].High) * y.Scale;
			}
			else
			{
				double avg1 = ArrayTools.Average(data, index[0].Low, index[0].High);
				double avg2 = ArrayTools.Average(data, index[1].Low, index[1].High);

				return y.Offset + ((avg1 * (index[0].Length + 1) + avg2 * (index[1].Length + 1)) / (index[0].Length + index[1].Length + 2)) * y.Scale;
			}
		}

		public override void Invert()
		{
			// Negating both offset and scale negates every converted value while the raw samples
			// stay untouched.
			y.Offset = -y.Offset;
			y.Scale = -y.Scale;
		}

		public override void Concatenate(Signal s)
		{
			if (s is SignalRS)
				Concatenate((SignalRS)s);
			else
				throw new NotImplementedException();
		}

		public void Concatenate(SignalRS s)
		{
			// Doubles are compared for exact equality. x.Offset is not checked.
			if (s.x.Scale != x.Scale)
				throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");
			if (s.y.Offset != y.Offset)
				throw new ArgumentException("Signals must have the same OffsetY.", "s.OffsetY");
			if (s.y.Scale != y.Scale)
				throw new ArgumentException("Signals must have the same ScaleY.", "s.ScaleY");
			// An empty s leaves this signal unchanged and skips Invalidate.
			if (s.data == null || s.data.Length == 0) return;

			if (data == null)
			{
				// With no data of our own, this copies s's whole array and adopts its dataStart
				// and dataLength.
				dataArray = data = new RangeS[s.data.Length];
				Array.Copy(s.data, data, s.data.Length);
				dataStart = s.dataStart;
				dataLength = s.dataLength;
			}
			else
			{
				RangeS[] temp = new RangeS[dataLength + s.dataLength];

				int end;

				// copy this signal
				end = 0;
				if (IsWrapped)
				{
					end = data.Length - dataStart;
					Array.Copy(data, dataStart, temp, 0, end);
					Array.Copy(data, 0, temp, end, dataLength - end);
				}
				else
				{
					Array.Copy(data, dataStart, temp, 0, dataLength);
				}
				end = dataLength;

				// copy s
				if (s.IsWrapped)
				{
					int s_end = s.data.Length - s.dataStart;
					Array.Copy(s.data, s.dataStart, temp, end, s_end);
					Array.Copy(s.data, 0, temp, end + s_end, s.dataLength - s_end);
				}
				else
				{
					Array.Copy(s.data, s.dataStart, temp, end, s.dataLength);
				}

				dataArray = data = temp;


			}
			Invalidate();
		}

		public void Add(SignalRS s)
		{
			throw new NotImplementedException();
		}

		public void Subtract(SignalRS s)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The scale and y.Offset are multiplied; the samples stay as they are.
		/// </summary>
		public override void Scale(double scale)
		{
			y.Scale *= scale;
			y.Offset *= scale;
		}

		public override void Stretch(double scale, double center)
		{
			throw new NotImplementedException();
		}

		public override void ExtendLeft(int numPoints, double value)
		{
			ExtendLeft(numPoints, new RangeD(value, value));
		}

		public void ExtendLeft(int numPoints, RangeD value)
		{
			// The double range is rounded into raw 16-bit steps through ConvertY.
			ExtendLeft(numPoints, ConvertY(value));
		}

		public void ExtendLeft(int numPoints, RangeS value)
		{

			if (data == null)
			{
				data = new RangeS[numPoints];
				ArrayTools.SetValue(data, value);
			}
			else
			{
				ArrayTools.ExtendLeft(ref data, numPoints, value);
			}

			dataArray = data;

			// offset x so no other data points will be affected
			x.Offset -= numPoints * x.Scale;
			Invalidate();
		}

		public override void ExtendRight(int numPoints, double value)
		{
			ExtendRight(numPoints, new RangeD(value, value));
		}

		public void ExtendRight(int numPoints, RangeD value)
		{
			ExtendRight(numPoints, ConvertY(value));
		}

		public void ExtendRight(int numPoints, RangeS value)
		{
			if (data == null)
			{
				data = new RangeS[numPoints];
				ArrayTools.SetValue(data, value);
			}
			else
			{
				ArrayTools.ExtendRight<RangeS>(ref data, numPoints, value);
			}

			dataArray = data;

			// no need to offset x since data point will remain in the same place
			Invalidate();
		}

		public override void TruncateLeft(int numPoints)
		{
			ArrayTools.TruncateLeft<RangeS>(ref data, numPoints);
			dataArray = data;

			// offset x so other data points won't be affected
			x.Offset += numPoints * x.Scale;
			Invalidate();
		}

		public override void TruncateRight(int numPoints)
		{
			ArrayTools.TruncateRight(ref data, numPoints);
			dataArray = data;

			// no need to offset x since data point will remain in the same place
			Invalidate();
		}

		public override string ToString()
		{
			return this.GetType().ToString() +
				" X[" + x.Unit.ToString(RangeX.Low) + "," + x.Unit.ToString(RangeX.High) + "," + dataLength + "samples," + data.Length + "capacity] Y[" +
				y.Unit.ToString(RangeY.Low) + "," + y.Unit.ToString(RangeY.High) + "]";
		}


		protected override Signal clone()
		{
			return new SignalRS(this, true);
		}

		protected override Signal cloneEmpty()
		{
			return new SignalRS(this, false);
		}

		protected override Signal cloneEmpty(int capacity)
		{
			SignalRS s = new SignalRS(this, false);
			// The Data setter invalidates, so min/max are recomputed for the new array.
			s.Data = new RangeS[capacity];
			return s;
		}

		protected override Signal resample(int numPoints)
		{
			// No resampling is written for this type; Resample here would call back into this method.
			throw new NotSupportedException();
		}

		public override void Save(BinaryWriter bw)
		{
			throw new NotImplementedException();
		}

		public void Load(BinaryReader br)
		{
			throw new NotImplementedException();
		}

		#region IEnumerable<RangeS> Members

		/// <summary>
		/// Yields exactly dataLength samples in logical order starting at dataStart. When wrapped, it runs
		/// to the end of the array and then restarts at 0. Example: array length 8, dataStart 6, dataLength
		/// 5 gives indices 6, 7, 0, 1, 2.
		/// </summary>
		IEnumerator<RangeS> IEnumerable<RangeS>.GetEnumerator()
		{
			if (IsWrapped)
			{
				for (int i = dataStart; i < dataArray.Length; i++)
					yield return data[i];

				int end = (dataStart + dataLength) % dataArray.Length;
				for (int i = 0; i < end; i++)
					yield return data[i];
			}
			else
			{
				int end = dataStart + dataLength;
				for (int i = dataStart; i < end; i++)
					yield return data[i];
			}
		}

		public IEnumerator<RangeS> DataInRange(RangeD rangeX)
		{
			RangeI[] index = GetIndexC(rangeX);

			if (index.Length == 1)
			{
				for (int i = index[0].Low; i <= index[0].High; i++)
					yield return data[i];
			}
			else
			{
				for (int i = index[0].Low; i <= index[0].High; i++)
					yield return data[i];

				for (int i = index[1].Low; i <= index[1].High; i++)
					yield return data[i];
			}
		}

		#endregion

		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
			// These keys must match the ones read by the serialization constructor.
			info.AddValue("data", data);
			info.AddValue("max", max);
			info.AddValue("min", min);
		}
		#endregion
	}
}
