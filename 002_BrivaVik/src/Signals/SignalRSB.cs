using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.IO;
using System.Drawing;
using BrivaVik;
using BrivaVik.Ranges;

namespace BrivaVik.Signals
{
	/// <summary>
	/// Represents a discretised signal, whose units with Short int data type.
	/// </summary>
	[Serializable]
	public class SignalRSB : Signal1<RangeSB>, ISerializable, IEnumerable<RangeSB>
	{
		#region Conversion

		public static explicit operator SignalRSB(SignalSB s)
		{
			return SignalRSB.Convert(s);
		}
		public static explicit operator SignalRSB(SignalB s)
		{
			return SignalRSB.Convert(s);
		}
		public static explicit operator SignalRSB(SignalS s)
		{
			return SignalRSB.Convert(s);
		}
		public static explicit operator SignalRSB(SignalUS s)
		{
			return SignalRSB.Convert(s);
		}
		public static explicit operator SignalRSB(SignalI s)
		{
			return SignalRSB.Convert(s);
		}
		public static explicit operator SignalRSB(SignalF s)
		{
			return SignalRSB.Convert(s);
		}
		public static explicit operator SignalRSB(SignalD s)
		{
			return SignalRSB.Convert(s);
		}

		/// <summary>
		/// Converts a signal into this type. Only instances that already are
		/// of this type can be converted.
		/// </summary>
		public static new SignalRSB Convert(Signal s)
		{
			if (ReferenceEquals(s, null))
				throw new ArgumentNullException("s");

			if (s is SignalRSB)
			{
				return (SignalRSB)s;
			}
			else
				throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalB).Name);
		}

		#endregion

		#region Data structures

		/// <summary>
		/// Approximation of data as a range value
		/// </summary>
		protected RangeSB[] data;
		
		/// <summary>
		/// Maximum value of the data
		/// </summary>
		protected short max;

		/// <summary>
		/// Minimum value of the data
		/// </summary>
		protected short min;
		
		#endregion

		#region Constructors

		public SignalRSB() : base() { }

		/// <summary>
		/// Initializes new signal with a given length.
		/// </summary>
		/// <param name="numPoints">The length of the sampled signal.</param>
		public SignalRSB(int numPoints) :
			base(numPoints)
		{
			this.data = dataArray;
		}

		/// <summary>
		/// Initializes new signal with a given data.
		/// </summary>
		/// <param name="data">Data to be used.</param>
		public SignalRSB(RangeSB[] data) :
			base(data)
		{
			this.data = dataArray;
		}

		/// <summary>
		/// This constructor is used by Signal[,].Slice().
		/// </summary>
		protected SignalRSB(Signal1 s, RangeSB[] data, int offset, int count)
			: base(s, data, offset, count)
		{
			this.data = dataArray;
		}

		/// <summary>
		/// Initializes new wave with a given length and x and y scalings.
		/// </summary>
		/// <param name="data">The original data to be copied.</param>
		/// <param name="scaleX">The horizontal distance of two points.</param>
		/// <param name="scaleY">The vertical distance of two points.</param>
		public SignalRSB(RangeSB[] data, double scaleX, double scaleY) :
			this(data)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
		}

		/// <summary>
		/// Initializes a copy of an existing wave instance.
		/// </summary>
		/// <param name="s">The original instance.</param>
		public SignalRSB(SignalRSB s) : this(s, true)
		{
		}

		protected SignalRSB(SignalRSB s, bool copyData) :
			base(s)
		{
			if (copyData)
			{
				// note: only alias dataarray
				dataArray = data = (RangeSB[])s.data.Clone();
				max = s.max;
				min = s.min;
			}
			else
				Invalidate();
		}

		/// <summary>
		/// Initializes new wave with a given length and x and y scalings.
		/// </summary>
		/// <param name="numPoints">The length of the initialized data.</param>
		/// <param name="scaleX">The horizontal distance of two points.</param>
		/// <param name="scaleY">The vertical distance of two points.</param>
		public SignalRSB(int numPoints, double scaleX, double scaleY) :
			this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
		}

		/// <summary>
		/// Initializes new wave with a given length, and horizontal range and 
		/// vertical scaling.
		/// </summary>
		/// <param name="numPoints">The length of the initialized data.</param>
		/// <param name="RangeX">The horizontal range of the wave</param>
		/// <param name="scaleY">The vertical distance of two points.</param>
		public SignalRSB(int numPoints, RangeD RangeX, double scaleY) :
			this(numPoints)
		{
			x.Offset = RangeX.Low;
			x.Scale = RangeX.Length / numPoints;
			y.Scale = scaleY;
		}

		/// <summary>
		/// Initializes new wave of a given array of values.
		/// </summary>
		public SignalRSB(int numPoints, double scaleX, double scaleY, RangeSB[] data) :
			this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
			min = data[0].Low;
			max = data[0].High;

			for (int i = 0; i < numPoints; i++)
			{
				this.data[i] = data[i];
				max = Math.Max(max, (short)data[i].High);
				min = Math.Min(min, (short)data[i].Low);
			}
		}
		

		/// <summary>
		/// Construt an new instance from a BinaryReader input stream
		/// </summary>
		/// <param name="br"></param>
		public SignalRSB(BinaryReader br) :
			this()
		{
			Load(br);
		}
		
		/// <summary>
		/// Copy constructor by slicing
		/// </summary>
		/// <param name="s">Object to be copied from</param>
		/// <param name="start">Start sample (inclusive)</param>
		/// <param name="end">End sample (non-inclusive)</param>
		public SignalRSB(SignalRSB s, int start, int end) :
			this()
		{
			if(s == null) throw new ArgumentNullException("s");
			if(start < 0) throw new ArgumentOutOfRangeException("start", "start < 0");
			if(end > s.data.Length) throw new ArgumentOutOfRangeException("end", "end >= s.length");
			
			x.Offset = s.x.Offset + start * s.x.Scale;
			x.Scale = s.x.Scale;
			y.Offset = s.y.Offset;
			y.Scale = s.y.Scale;

			int l = end - start;
			dataArray = data = new RangeSB[l];
			Array.Copy(s.data, start, data, 0, l);
		}

		public SignalRSB(SignalRSB s, double start, double end) :
			this(s, false)
		{
			if(s == null) throw new ArgumentNullException("s");

			x.Offset = start;
			// Indices come from this.x.Scale, which base(s) copied from s, so both signals share
			// the grid. Example: offset 0, scale 0.5, start 1.0 gives index 2.
			int startIndex = (int)((start - s.x.Offset) / x.Scale), endIndex = (int)((end - s.x.Offset) / x.Scale);
			if(startIndex < 0) throw new ArgumentOutOfRangeException("start");
			// An end exactly at the last sample boundary is pulled back one step, so a window
			// ending on the signal's edge is accepted instead of rejected.
			if(endIndex == s.data.Length)
				endIndex--;
			if(endIndex >= s.data.Length) throw new ArgumentOutOfRangeException("end");

			int l = endIndex - startIndex;
			dataArray = data = new RangeSB[l];
			// Seeding the extremes from the first sample keeps them valid when the loop runs zero
			// times.
			max = s.data[startIndex].High; min = s.data[startIndex].Low;
		 
			try
			{
				int j = 0;
				for (int i = startIndex; i < endIndex; i++)
				{
					data[j] = s.data[i];
					max = Math.Max(max, data[j].High);
					min = Math.Min(min, data[j].Low);
					j++;
				}
				// The flag is set only when the copy loop finishes; an index error leaves it
				// unset, so RangeY recomputes the extremes later.
				updated = true;
			}
			catch (IndexOutOfRangeException) { }
		}
		
		#endregion

		#region Serialisation

		/// <summary>
		/// Deataserialisation constructor
		/// </summary>
		protected SignalRSB(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
			dataArray = data = (RangeSB[])info.GetValue("data", typeof(RangeSB[]));
			max = info.GetInt16("max");
			min = info.GetInt16("min");
		}

		#endregion

		public override RangeD RangeY
		{
			get
			{
				if (!updated) Update();

				// A negative Y scale flips the order: the smallest stored value maps to the
				// largest real value, so the ends are swapped to keep Low <= High.
				if (y.Scale > 0.0f)
					return new RangeD(ConvertY(min), ConvertY(max));
				else
					return new RangeD(ConvertY(max), ConvertY(min));
			}
		}
		
		/// <summary>
		/// Direct access to internal data
		/// </summary>
		public RangeSB[] Data
		{
			get
			{
				return data;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				
				dataArray = data = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets a copy of the instance
		/// </summary>
		public new SignalRSB Clone()
		{
			return (SignalRSB)this.clone();
		}

		/// <summary>
		/// Gets a copy of the instance without data
		/// </summary>
		public new SignalRSB CloneEmpty()
		{
			return (SignalRSB)this.cloneEmpty();
		}

		public override void Update()
		{
			if (data != null && data.Length > 0)
			{
				// The extremes are taken over the whole visible X range, converted to sample
				// indices, so min and max stay in stored short units.
				RangeSB r = GetRangeY(ConvertX(RangeX.Low), ConvertX(RangeX.High));
				min = r.Low;
				max = r.High;
			}

			updated = true;
		}
		
		public override void Resize(int newSize)
		{
			UnwrapC();
			Array.Resize(ref data, newSize);
			dataArray = data;
		}

		public double ConvertY(short s)
		{
			return y.Offset + s * y.Scale;
		}

		public RangeD ConvertY(RangeSB r)
		{
			return y.Offset + r * y.Scale;
		}

		public short ConvertY(double d)
		{
			// The result is rounded to the nearest stored step and cast to short; values outside
			// the short range do not saturate.
			return (short)Math.Round((d - y.Offset) / y.Scale);
		}

		public RangeSB ConvertY(RangeD r)
		{
			return RangeSB.Round((r - y.Offset) / y.Scale);
		}

		public override RangeD GetRangeY(double start, double end)
		{
			return y.Offset + GetRangeY(ConvertX(start), ConvertX(end)) * y.Scale;
		}

		private RangeSB GetRangeY(int startIndex, int endIndex)
		{
			// A start index after the end index means the window wraps past the end of the
			// circular buffer; the two pieces are joined into one range.
			if(startIndex > endIndex)
				return ArrayTools.Range(data, startIndex, data.Length - 1).Union(ArrayTools.Range(data, 0, endIndex), false);
			else
				return ArrayTools.Range(data, startIndex, endIndex);
		}

		/// <summary>
		/// Gets the value of the signal at a selected pixel
		/// </summary>
		public override double GetValue(int x)
		{
			try
			{
				// The midpoint is computed in int before narrowing, so Low + High cannot overflow
				// a short; the division truncates toward zero.
				return ConvertY((short)((data[x].Low + data[x].High) / 2));
			}
			catch(Exception ex) {
				throw ex;
			}
		}
		
		/// <summary>
		/// Draws the wave onto a graphics object
		/// </summary>
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawingMethod)
		{
			try
			{
				// With no samples there is nothing to draw; this check comes before the data check
				// so an empty signal returns silently.
				if (dataLength <= 0) return;

				if (data == null || data.Length == 0)
					throw new BrivaVikException("(data==null)||(data.Length==0) when dataLength>0");

				if (!updated) Update();

				// no intersection => skip
				if (!rangeX.Intersects(this.RangeX))
					return;
				// range used
				RangeD xr = rangeX.Intersection(this.RangeX);
				// range in signal points
				RangeI iSrc = RangeI.Round((xr - x.Offset) / x.Scale);
				// range in canvas points
				RangeI iDst = RangeI.Round(canvas.Left + (xr - rangeX.Low) / rangeX.Length * (canvas.Right - canvas.Left));
				// clipped range in canvas points
				RangeI iPainting = new RangeI(clip.Left, clip.Right);
				// nothing to paint inside the clipping
				if (!iDst.Intersects(iPainting))
					return;
				iPainting = iDst.Intersection(iPainting);


				// no intersection => skip
				if (!rangeY.Intersects(this.RangeY))
					return;
				// range used
				RangeD yr = rangeY.Intersection(this.RangeY);
				// factor of scaling
				double yfactor = (canvas.Top - canvas.Bottom) / rangeY.Length;
				// corresponding point for bottom line
				double yb = (canvas.Bottom - rangeY.Low * yfactor);

				// drawing data
				double scale = y.Scale * yfactor;
				// Stored units map straight to pixels: pixel = offset + stored * scale, combining
				// the signal's Y mapping with the canvas mapping.
				double offset = (yb + y.Offset * yfactor);

				if (double.IsNaN(scale) || double.IsInfinity(scale))
					throw new BrivaVikException("Could not calculate scale.");
				if(double.IsNaN(offset) || double.IsInfinity(offset))
					throw new BrivaVikException("Could not calculate offset.");

				// if there are more signal values than canvas pixels
				if (iSrc.Length >= iDst.Length)
				{
					if(drawingMethod == DrawingMethods.MinMax)
					{
						int xStartS, xEndS, yStartS, yEndS, i;
						// Each canvas pixel covers about this many samples. Example: 1000 samples
						// over 99+1 pixels gives 10 per pixel.
						float factor = (float)iSrc.Length / (iDst.Length + 1);

						int startS = dataStart + iSrc.Low - (int)Math.Round(iDst.Low * factor);

						xEndS = startS + (int)Math.Round(iPainting.Low * factor);
						// Sample indices are wrapped by one buffer length, because the data may
						// start at dataStart inside a circular buffer.
						if (xEndS >= data.Length)
							xEndS -= data.Length;


						for (i = iPainting.Low; i <= iPainting.High; i++)
						{
							try
							{
								xStartS = xEndS;
								xEndS = startS + (int)Math.Round((i + 1) * factor);
								if (xEndS >= data.Length)
									xEndS -= data.Length;

								RangeSB r;
								if (xEndS < xStartS)
									r = ArrayTools.Range(data, xStartS, data.Length - 1).Union(ArrayTools.Range(data, 0, xEndS), false);
								else
									r = ArrayTools.Range(data, xStartS, xEndS);

								RangeI ri = RangeI.Round(offset + r * scale);
								yStartS = ri.Low;
								yEndS = ri.High;

								// A span of 0 or 1 pixels is drawn as a short horizontal stroke,
								// so a flat signal stays visible as a line and not just dots.
								if ((yEndS - yStartS < 2) && (yEndS - yStartS > -1))
									g.DrawLine(pen, i, yStartS, i + 1, yStartS);
								else
									g.DrawLine(pen, i, yStartS, i, yEndS);
							}
							catch (Exception ex)
							{
								throw ex;
							}
						}
					}
					else
						throw new BrivaVikException("Unknown drawing method.");
				}
				else
				{
					// Unwrapping first makes the samples contiguous, so the points below can be
					// read with plain ascending indices.
					UnwrapC();

					// signal points are further than 1 pixel apart
					double factor = canvas.Width / rangeX.Length;
					float offsetX = (float)(factor * x.Scale);
					int startX = canvas.Left + (int)Math.Round((ConvertX(iSrc.Low) - rangeX.Low) * factor);
					// make sure that series outside canvast are also plotted
					if (startX > canvas.Left && iSrc.Low > 0)
					{
						iSrc.Low -= 1;
						startX = canvas.Left + (int)Math.Round((ConvertX(iSrc.Low) - rangeX.Low) * factor);
					}
					// One sample past the window is added on the right, capped at the last valid
					// sample.
					iSrc.High = Math.Min(dataLength - 1, iSrc.High + 1);
					// The half scale lets Low + High be used directly as twice the midpoint.
					// Example: range 4..6 gives (10) * scale/2 = 5 * scale.
					scale /= 2;	// divide this pixel location by two because need to add two values 
								// together before calculating the pixel location

					int xd = startX;
					int yd = (int)(offset + (data[iSrc.Low].Low + data[iSrc.Low].High) * scale);
					Point[] points = new Point[iSrc.Length + 1];
					points[0] = new Point(xd, yd);

					// (iSrc.Length + 1) because the last point should be drawed as well

					for (int i = 1; i < iSrc.Length + 1; i++)
					{
						try
						{
							xd = startX + (int)(i * offsetX);
							yd = (int)(offset + (data[iSrc.Low + i].Low + data[iSrc.Low + i].High) * scale);
							points[i] = new Point(xd, yd);
						}
						catch (Exception ex)
						{
							throw ex;
						}
					}

					g.DrawLines(pen, points);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		#region Calculations
		
		public override double Average()
		{
			throw new NotImplementedException();
		}
		public override double Average(RangeD rangeX)
		{
			RangeI[] r = GetIndexC(rangeX);
			if (r.Length == 1)
				return y.Offset + ArrayTools.Average(data, r[0].Low, r[0].High) * y.Scale;
			else
			{
				double a = ArrayTools.Average(data, r[0].Low, r[0].High);
				double b = ArrayTools.Average(data, r[1].Low, r[1].High);
				// Pieces of a wrapped window are weighted by their sample counts, so the mean
				// matches one mean over all samples.
				return y.Offset + (a * (r[0].Length + 1) + b * (r[1].Length + 1)) / (r[0].Length + r[1].Length + 2) * y.Scale;
			}
		}

		public override void Invert()
		{
			// Negating both offset and scale negates every real value while leaving the stored
			// samples unchanged.
			y.Offset = -y.Offset;
			y.Scale = -y.Scale; 
		}
		
		#endregion

		#region Operators & extending & truncating & stretching

		public override void Concatenate(Signal s)
		{
			if (s is SignalRSB)
				Concatenate((SignalRSB)s);
			else
				throw new NotImplementedException();
		}

		public void Concatenate(SignalRSB s)
		{
			// Stored samples are copied without rescaling, so both signals must share the X scale
			// and the Y mapping, or the joined values would mean different things.
			if (s.x.Scale != x.Scale)
				throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");
			if (s.y.Offset != y.Offset)
				throw new ArgumentException("Signals must have the same OffsetY.", "s.OffsetY");
			if (s.y.Scale != y.Scale)
				throw new ArgumentException("Signals must have the same ScaleY.", "s.ScaleY");

			// Nothing to do
			if (s.data == null || s.data.Length == 0) return;

			if (data == null)
			{
				dataArray = data = new RangeSB[s.data.Length];
				Array.Copy(s.data, data, s.data.Length); // can start from s.dataStart

				dataStart = s.dataStart;
				dataLength = s.dataLength;
			}
			else
			{
				RangeSB[] temp = new RangeSB[dataLength + s.dataLength];

				// copy the old data to new array
				int startIndex = 0;
				if (IsWrapped)
				{
					// In a wrapped buffer the tail from dataStart to the end holds the oldest
					// samples and is copied first, then the head.
					startIndex = data.Length - dataStart;
					Array.Copy(data, dataStart, temp, 0, startIndex);
					Array.Copy(data, 0, temp, startIndex, dataLength - startIndex);
				}
				else
				{
					Array.Copy(data, dataStart, temp, 0, dataLength);
				}

				// copy new data at the end of the old data
				startIndex = dataLength;
				if(s.IsWrapped)
				{
					int length = s.data.Length - s.dataStart;
					Array.Copy(s.data, s.dataStart, temp, startIndex, length);
					Array.Copy(s.data, 0, temp, startIndex + length, s.dataLength - length);
				}
				else
				{
					Array.Copy(s.data, s.dataStart, temp, startIndex, s.dataLength);
				}

				dataArray = data = temp;
			}

			Invalidate();
		}

		public void Add(SignalRSB s)
		{
			throw new NotImplementedException();
		}

		public void Subtract(SignalRSB s)
		{
			throw new NotImplementedException();
		}

		public override void Scale(double scale)
		{
			y.Scale *= scale;
			y.Offset *= scale;
		}

		public override void Stretch(double scale, double center)
		{
			throw new NotImplementedException();
		}
		#endregion

		#region Extending & truncating

		public override void ExtendLeft(int numPoints, double value)
		{
			ExtendLeft(numPoints, new RangeD(value, value));
		}

		public void ExtendLeft(int numPoints, RangeD value)
		{
			ExtendLeft(numPoints, ConvertY(value));
		}

		public void ExtendLeft(int numPoints, RangeSB value)
		{
			if (data == null)
			{
				data = new RangeSB[numPoints];
				ArrayTools.SetValue(data, value);
			}
			else
				ArrayTools.ExtendLeft(ref data, numPoints, value);

			dataArray = data;
			// New samples are added before the old first one, so the X origin moves left by their
			// width to keep old samples at the same X.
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

		public void ExtendRight(int numPoints, RangeSB value)
		{
			if (data == null)
			{
				data = new RangeSB[numPoints];
				ArrayTools.SetValue(data, value);
			}
			else
				ArrayTools.ExtendRight(ref data, numPoints, value);

			dataArray = data;
			Invalidate();
		}
		
		public override void TruncateLeft(int numPoints)
		{
			ArrayTools.TruncateLeft(ref data, numPoints);
			dataArray = data;
			// Dropped samples come off the left, so the X origin moves right by their width.
			x.Offset += numPoints * x.Scale;
			Invalidate();
		}

		public override void TruncateRight(int numPoints)
		{
			ArrayTools.TruncateRight(ref data, numPoints);
			dataArray = data;
			Invalidate();
		}

		#endregion

		#region Representation

		public override string ToString()
		{
			return GetType() + " X[" + x.Unit.ToString(RangeX.Low) + "," + x.Unit.ToString(RangeX.High) + ","
				+ dataLength + "samples," + data.Length
				+ "capacity] Y[" + y.Unit.ToString(RangeY.Low) + "," + y.Unit.ToString(RangeY.High) + "]";
		}
		#endregion

		#region Clones

		protected override Signal clone()
		{
			return new SignalRSB(this, true);
		}
		protected override Signal cloneEmpty()
		{
			return new SignalRSB(this, false);
		}
		protected override Signal cloneEmpty(int capacity)
		{
			SignalRSB s = new SignalRSB(this, false);
			// The Data setter invalidates the extremes, so they are recomputed for the new empty
			// buffer.
			s.Data = new RangeSB[capacity];
			return s;
		}
		protected override Signal resample(int numPoints)
		{
			// No resampling is written for this type; Resample here would call back into this method.
			throw new NotSupportedException();
		}
		#endregion

		#region I/O

		public override void Save(BinaryWriter bw)
		{
			throw new NotImplementedException();
		}
		public void Load(BinaryReader br)
		{
			throw new NotImplementedException();
		}
		#endregion

		#region Methods

		public IEnumerator<RangeSB> DataInRange(RangeD rangeX)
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

		#region IEditable members

		/// <summary>
		/// Serialisation support
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);

			info.AddValue("data", data);
			info.AddValue("max", max);
			info.AddValue("min", min);
		}
		#endregion

		#region IEnumerable<RangeSB> Members

		IEnumerator<RangeSB> IEnumerable<RangeSB>.GetEnumerator()
		{
			if (IsWrapped)
			{
				for (int i = dataStart; i < dataArray.Length; i++)
					yield return data[i];
			
				// The end index wraps modulo the buffer length, so exactly dataLength samples are yielded
				// across both pieces.
				int endIndex = (dataStart + dataLength) % dataArray.Length;
				for (int i = 0; i < endIndex; i++)
					yield return data[i];
			}
			else
			{
				int endIndex = dataStart + dataLength;
				for (int i = dataStart; i < endIndex; i++)
					yield return data[i];
			}
		}

		#endregion
	}
}
