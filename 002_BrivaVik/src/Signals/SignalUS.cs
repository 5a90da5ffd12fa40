/*
 * Holds a signal as 16-bit unsigned raw samples with x and y scale and offset, so each physical
 * value is y.Offset + raw * y.Scale. Every operator works on a clone. Unary minus, adding a
 * number, * and / change only the scale and offset, while adding or subtracting signals changes
 * the raw samples too. Conversions from other signal types rescale their values into 0..65535.
 * Cached raw min and max count only while updated is true, and RangeY, Draw and Resample refresh
 * them through Update when it is false. Signals persist either through Save/Load in a versioned,
 * gzip-compressible binary form or through ISerializable.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using ICSharpCode.SharpZipLib.GZip;
using BrivaVik;
using BrivaVik.Ranges;

namespace BrivaVik.Signals
{
	[Serializable]
	public class SignalUS: Signal1<ushort>, ISerializable
	{
		#region Static Functions

		#region Operators

		/// <summary>
		/// Unary minus and ~ both return a copy whose physical values are negated, since Invert
		/// flips the sign of y.Offset and y.Scale while the raw samples stay as they are.
		/// </summary>
		public static SignalUS operator-(SignalUS s)
		{
			SignalUS ret = s.Clone();
			ret.Invert();
			return ret;
		}

		public static SignalUS operator ~(SignalUS s)
		{
			SignalUS ret = s.Clone();
			ret.Invert();
			return ret;
		}

		/// <summary>
		/// Adds s1's raw samples into a copy of s0 and sums the offsets; the raw sums use s0's
		/// y.Scale, so the result is the physical sum only when both signals share the same scale.
		/// </summary>
		public static SignalUS operator +(SignalUS s0, SignalUS s1)
		{
			SignalUS ret = s0.Clone();
			ret.Add(s1);
			return ret;
		}

		/// <summary>
		/// Only y.Offset moves; the raw samples are left as they are.
		/// </summary>
		public static SignalUS operator +(SignalUS s, double offset)
		{
			SignalUS ret = s.Clone();
			ret.Add(offset);
			return ret;
		}

		/// <summary>
		/// Subtracts raw samples and offsets the same way as +, so it holds the same equal-scale
		/// rule.
		/// </summary>
		public static SignalUS operator -(SignalUS s0, SignalUS s1)
		{
			SignalUS ret = (SignalUS)s0.Clone();
			ret.Subtract(s1);
			return ret;
		}

		/// <summary>
		/// &amp; appends s1's samples to a copy of s0; Concatenate throws ArgumentException unless
		/// both share x scale, y scale and y offset.
		/// </summary>
		public static SignalUS operator &(SignalUS s0, SignalUS s1)
		{
			SignalUS ret = s0.Clone();
			ret.Concatenate(s1);
			return ret;
		}

		/// <summary>
		/// Only y.Scale changes. Dividing by zero gives an infinite scale, which Draw rejects with
		/// a BrivaVikException.
		/// </summary>
		public static SignalUS operator *(SignalUS s, double scale)
		{
			SignalUS ret = s.Clone();
			ret.Scale(scale);
			return ret;
		}

		/// <summary>
		/// Dividing multiplies the scale by 1/scale, so scale and offset both shrink.
		/// </summary>
		public static SignalUS operator /(SignalUS s, double scale)
		{
			SignalUS ret = s.Clone();
			ret.Scale(1 / scale);
			return ret;
		}

		/// <summary>
		/// &gt;&gt; and &lt;&lt; call Shift on a copy with i and -i.
		/// </summary>
		public static SignalUS operator >>(SignalUS s, int i)
		{
			SignalUS ret = s.Clone();
			ret.Shift(i);
			return ret;
		}

		public static SignalUS operator <<(SignalUS s, int i)
		{
			SignalUS ret = s.Clone();
			ret.Shift(-i);
			return ret;
		}

		#endregion

		#region Casts

		/// <summary>
		/// Each explicit cast goes through Convert.
		/// </summary>
		public static explicit operator SignalUS(SignalSB s)
		{
			return SignalUS.Convert(s);
		}

		public static explicit operator SignalUS(SignalB s)
		{
			return SignalUS.Convert(s);
		}

		public static explicit operator SignalUS(SignalS s)
		{
			return SignalUS.Convert(s);
		}

		public static explicit operator SignalUS(SignalI s)
		{
			return SignalUS.Convert(s);
		}

		public static explicit operator SignalUS(SignalF s)
		{
			return SignalUS.Convert(s);
		}

		public static explicit operator SignalUS(SignalD s)
		{
			return SignalUS.Convert(s);
		}

		#endregion

		/// <summary>
		/// A SignalUS argument is returned itself, not copied; null throws ArgumentNullException
		/// and an unlisted type throws a plain Exception.
		/// </summary>
		public static SignalUS Convert(Signal s)
		{
			if(object.ReferenceEquals(s, null)) 
				throw new ArgumentNullException("s");

			if(s is SignalS)
				return new SignalUS((SignalS)s);
			if(s is SignalUS)
				return (SignalUS)s;
			if(s is SignalI)
				return new SignalUS((SignalI)s);
			if(s is SignalF)
				return new SignalUS((SignalF)s);
			if(s is SignalD)
				return new SignalUS((SignalD)s);
			// SignalSB and SignalB have no direct constructor here and go through a SignalS first.
			if(s is SignalSB || s is SignalB)
				return new SignalUS(SignalS.Convert(s));

			throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(SignalUS).Name);
		}

		/// <summary>
		/// Averages the raw samples first and scales after, which gives the same mean as scaling
		/// each sample because the mapping is linear.
		/// </summary>
		public static double Average(SignalUS s)
		{
			return ArrayTools.Average(s.Data, 0, s.Data.Length-1)*s.y.Scale + s.y.Offset;
		}

		/// <summary>
		/// The x bounds become sample indices through ConvertX before averaging.
		/// </summary>
		public static double Average(SignalUS s, RangeD range)
		{
			return ArrayTools.Average(s.Data, s.ConvertX(range.Low), s.ConvertX(range.High))*s.y.Scale + s.y.Offset;
		}

		public static double Average(SignalUS s, double start, double end)
		{
			return ArrayTools.Average(s.Data, s.ConvertX(start), s.ConvertX(end))*s.y.Scale + s.y.Offset;
		}

		/// <summary>
		/// A single element is returned as is, not copied. If all neighbours share the same x and y
		/// scale and y offset, the raw data is joined directly. Otherwise every signal goes through
		/// SignalD and the joined result is converted back.
		/// </summary>
		public static SignalUS Concatenate(params SignalUS[] l)
		{
			if(l == null) throw new ArgumentNullException("l");
			if(l.Length < 1) throw new ArgumentException("l.Length=0", "l");
			if(l.Length == 1) return l[0];

			int i;
			bool noFix = true;
			// Only neighbours are compared, so equality across the whole list follows by chaining:
			// if each pair matches, all signals match.
			for(i=1; i<l.Length; i++)
			{
				if(l[i-1].x.Scale != l[i].x.Scale)
				{
					noFix = false;
					break;
				}
				if(l[i-1].y.Scale != l[i].y.Scale || l[i-1].y.Offset != l[i].y.Offset)
				{
					noFix = false;
					break;
				}
			}

			if(noFix)
			{
				SignalUS sU = l[0].Clone();
				for(int j=1; j<l.Length; j++)
					sU.Concatenate(l[j]);

				return sU;
			}

			// Mixed scales are joined in double precision, and SignalUS.Convert then maps the
			// joined min..max back onto 0..65535, so the result's scale and offset follow that
			// joined range.
			SignalD sD = SignalD.Convert(l[0]);
			for(int j=1; j<l.Length; j++)
				sD.Concatenate(SignalD.Convert(l[j]));

			return SignalUS.Convert(sD);
		}

		#endregion

		#region Constructors

		public SignalUS()
		{
		}

		public SignalUS(int numPoints): base(numPoints)
		{
		}

		public SignalUS(ushort[] data): base(data)
		{
		}

		protected SignalUS(Signal1 s, ushort[] data, int offset, int count): base(s, data, offset, count)
		{
		}

		public SignalUS(SignalUS s): this(s, true)
		{
		}

		/// <summary>
		/// With copyData true the samples are cloned and the cached min and max carried over;
		/// otherwise the cache is marked stale.
		/// </summary>
		protected SignalUS(SignalUS s, bool copyData): base(s)
		{
			if(copyData)
			{
				dataArray = data = (ushort[])s.data.Clone();
				max = s.max;
				min = s.min;
			}
			else
			{
				updated = false;
			}
		}

		/// <summary>
		/// Moves the signed samples up by 0x8000 into the unsigned range. y.Offset is lowered by
		/// the same 32768 steps so the physical values stay equal. Example: raw -100 becomes 32668,
		/// and Offset - 32768*Scale + 32668*Scale = Offset - 100*Scale.
		/// </summary>
		public SignalUS(SignalS s): base(s)
		{
			y.Offset = s.OffsetY - 32768 * s.ScaleY;
			dataArray = data = new ushort[s.Data.Length];
			for(int i=0; i<s.Data.Length; i++)
			{
				data[i] = (ushort)(s.Data[i] + 0x8000);
			}
			updated = false;
		}

		/// <summary>
		/// Keeps the upper 16 bits of each int with an arithmetic shift, lifts them by 32768 into
		/// unsigned range and multiplies y.Scale by 65536 to make up for the dropped bits. Example:
		/// raw 0x00030000 gives 3 + 32768 = 32771, and Offset - 32768*Scale' + 32771*Scale' =
		/// Offset + 3*65536*ScaleI, the same physical value; the lower 16 bits are lost.
		/// </summary>
		public SignalUS(SignalI s): base(s)
		{
			y.Scale = s.ScaleY*Math.Pow(2, 16);
			int offset = 32768;
			y.Offset = s.OffsetY - offset*y.Scale;
			dataArray = data = new ushort[s.Data.Length];
			for(int i=0; i<s.Data.Length; i++)
			{
				data[i] = (ushort)((s.Data[i]>>16) + offset);
			}
			updated = false;
		}

		/// <summary>
		/// Maps the source's current min..max onto 0..65535 with Scale = length/65535 and Offset =
		/// low, truncating toward zero. Example: range 0..10 and value 5 give 5/(10/65535) =
		/// 32767.5, stored as 32767.
		/// </summary>
		public SignalUS(SignalF s): base(s)
		{
			double Yrange = s.RangeY.Length;
			double Ystep = y.Scale = Yrange/ushort.MaxValue;
			y.Offset = s.RangeY.Low;
			if(s.Data != null)
			{
				dataArray = data = new ushort[s.Data.Length];
				for(int i=0; i<s.Data.Length; i++)
					data[i] = (ushort)((s.Data[i] - s.RangeY.Low)/Ystep);
			}
			updated = false;
		}

		/// <summary>
		/// Same mapping as the SignalF constructor.
		/// </summary>
		public SignalUS(SignalD s): base(s)
		{
			double Yrange = s.RangeY.Length;
			double Ystep = y.Scale = Yrange/ushort.MaxValue;
			y.Offset = s.RangeY.Low;
			if(s.Data != null)
			{
				dataArray = data = new ushort[s.Data.Length];
				for(int i=0; i<s.Data.Length; i++)
					data[i] = (ushort)((s.Data[i] - s.RangeY.Low)/Ystep);
			}
			updated = false;
		}

		public SignalUS(int numPoints, double scaleX, double scaleY): this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
		}

		/// <summary>
		/// x.Scale divides the range by numPoints, so the last sample falls one step short of High.
		/// Example: 0..10 with 100 points gives a step of 0.1 and a last sample at 9.9.
		/// </summary>
		public SignalUS(int numPoints, RangeD RangeX, double scaleY): this(numPoints)
		{
			x.Offset = RangeX.Low;
			x.Scale = RangeX.Length/numPoints;
			y.Scale = scaleY;
		}

		/// <summary>
		/// Copies only the first numPoints values of data and computes min and max from them; data
		/// must hold at least numPoints values and at least one.
		/// </summary>
		public SignalUS(int numPoints, double scaleX, double scaleY, ushort[] data): this(numPoints)
		{
			x.Scale = scaleX;
			y.Scale = scaleY;
			min = max = data[0];
			for(int i=0; i<numPoints; i++)
			{
				this.data[i] = data[i];
				max = Math.Max(max, data[i]);
				min = Math.Min(min, data[i]);
			}
		}

		/// <summary>
		/// Stores the caller's array itself, so later changes to that array show up in the signal;
		/// min and max are not computed here.
		/// </summary>
		public SignalUS(double offsetX, double scaleX, double offsetY, double scaleY, ushort[] data)
		{
			x.Offset = offsetX;
			x.Scale = scaleX;
			y.Offset = offsetY;
			y.Scale = scaleY;
			dataArray = this.data = data;
		}

		public SignalUS(BinaryReader br): this()
		{
			Load(br);
		}
	
		/// <summary>
		/// start is inclusive and end exclusive, so end-start samples are copied. x.Offset moves by
		/// start steps so each copied sample keeps its x position. Example: Offset 0, Scale 0.5 and
		/// start 4 give Offset 2.
		/// </summary>
		public SignalUS(SignalUS s, int start, int end): this()
		{
			if(s == null)
				throw new ArgumentNullException("s");
			if(start < 0)
				throw new ArgumentOutOfRangeException("start", "start < 0");
			if(end > s.data.Length)
				throw new ArgumentOutOfRangeException("end", "end >= s.length");
		
			x.Offset = s.x.Offset + start * s.x.Scale;
			x.Scale = s.x.Scale;
			y.Offset = s.y.Offset;
			y.Scale = s.y.Scale;
			int length = end - start;
			dataArray = data = new ushort[length];
			Array.Copy(s.data, start, data, 0, length);
		}

		/// <summary>
		/// Turns the x bounds into indices by truncation and copies from the start index up to, but
		/// not including, the end index, computing min and max as it goes. x.Offset is set to start
		/// itself, not snapped to the sample grid. Example: source Offset 0, Scale 0.5, start 1.0
		/// and end 3.0 give indices 2 and 6 and copy samples 2 to 5.
		/// </summary>
		public SignalUS(SignalUS s, double start, double end): this(s, false)
		{
			if(s == null)
				throw new ArgumentNullException("s");

			x.Offset = start;
			// x.Scale already equals the source's here, copied by this(s, false).
			int sIndexStart = (int)((start-s.x.Offset)/x.Scale);
			int sIndexEnd = (int)((end-s.x.Offset)/x.Scale);

			if(sIndexStart < 0) throw new ArgumentOutOfRangeException("start");
			// An end exactly one past the last sample is accepted and pulled back to the last
			// index.
			if(sIndexEnd == s.data.Length) sIndexEnd--;
			if(sIndexEnd >= s.data.Length) throw new ArgumentOutOfRangeException("end");

			int length = sIndexEnd - sIndexStart;
			dataArray = data = new ushort[length];
			max = min = s.data[sIndexStart];
			int dat_i=0;
			try 
			{
				for(int s_i=sIndexStart; s_i<sIndexEnd; s_i++)
				{
					data[dat_i] = s.data[s_i];
					max = Math.Max(max, data[dat_i]);
					min = Math.Min(min, data[dat_i]);
					dat_i++;
				}
				updated = true;
			}
			catch(IndexOutOfRangeException) {}
		}
	
		protected SignalUS(SerializationInfo info, StreamingContext context): base(info, context)
		{
			dataArray = data = (ushort[])info.GetValue("data", typeof(ushort[]));
			max = info.GetUInt16("max");
			min = info.GetUInt16("min");
		}

		#endregion

		#region Data

		/// <summary>
		/// Reads and writes the base class's Data, so assigning here replaces the base array.
		/// </summary>
		private ushort[] data
		{
			get
			{
				return Data;
			}
			set
			{
				Data = value;
			}
		}

		public override RangeD RangeY
		{
			get
			{
				if(!updated)
					Update();
				return ConvertY(new RangeUS(min, max));
			}
		}

		/// <summary>
		/// Physical span of the whole ushort range, whatever the actual samples are.
		/// </summary>
		public RangeD TotalRangeY
		{
			get
			{
				return ConvertY(new RangeUS(ushort.MinValue, ushort.MaxValue));
			}
		}

		#endregion

		#region Publik Functions

		public SignalUS Clone()
		{
			return (SignalUS)clone();
		}

		public SignalUS CloneEmpty()
		{
			return (SignalUS)cloneEmpty();
		}

		/// <summary>
		/// Computes raw min and max over the indices of RangeX; with no samples the old values
		/// stay, yet the cache still counts as fresh.
		/// </summary>
		public override void Update()
		{
			if(data != null && data.Length>0)
			{
				RangeUS r = GetRangeY(ConvertX(RangeX.Low), ConvertX(RangeX.High));
				min = r.Low;
				max = r.High;
			}
			updated = true;
		}

		public override double ConvertY(ushort s)
		{
			return y.Offset + s * y.Scale;
		}

		/// <summary>
		/// Inverse of ConvertY(ushort), rounded to the nearest step. Example: Offset 10, Scale 0.5
		/// and d 12.3 give 4.6, stored as 5.
		/// </summary>
		public override ushort ConvertY(double d)
		{
			return (ushort)Math.Round((d - y.Offset) / y.Scale);

		}

		public RangeD ConvertY(RangeUS s)
		{
			return y.Offset + s * y.Scale;
		}

		public RangeUS ConvertY(RangeD d)
		{
			return RangeUS.Round((d - y.Offset) / y.Scale);
		}

		/// <summary>
		/// Converts the x bounds to indices and maps the raw range into physical units.
		/// </summary>
		public override RangeD GetRangeY(double start, double end)
		{
			return y.Offset + GetRangeY(ConvertX(start), ConvertX(end)) * y.Scale;
		}

		/// <summary>
		/// When startIndex lies past endIndex the range wraps around the array end and joins
		/// startIndex..last with 0..endIndex. Example: length 100 with 90 and 10 uses indices
		/// 90..99 and 0..10.
		/// </summary>
		private RangeUS GetRangeY(int startIndex, int endIndex)
		{
			if(startIndex > endIndex)
				return ArrayTools.Range(data, startIndex, data.Length-1).Union(ArrayTools.Range(data, 0, endIndex), false);
			return ArrayTools.Range(data, startIndex, endIndex);
		}

		/// <summary>
		/// x is a sample index here.
		/// </summary>
		public override double GetValue(int x)
		{
			return ConvertY(data[x]);
		}

		/// <summary>
		/// Draws only the part of the signal inside rangeX and the clip rectangle, mapping each raw
		/// sample straight to a pixel row. With more samples than pixel columns it condenses each
		/// column's samples by min/max or by average; otherwise it joins neighbouring samples with
		/// line segments.
		/// </summary>
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawType)
		{
			if(data != null && data.Length>0)
			{
				if(!updated)
					Update();

				//================ Check Range X
				if(!rangeX.Intersects(RangeX))
					return;

				// sRange holds the visible span as sample indices, canvasRange the same span as
				// pixel columns.
				RangeD rangeXi = rangeX.Intersection(RangeX);
				RangeI sRange = new RangeI(ConvertX(rangeXi.Low), ConvertX(rangeXi.High));
				RangeI canvasRange = new RangeI((int)(canvas.Left + (rangeXi.Low - rangeX.Low)/rangeX.Length*(canvas.Right-canvas.Left)), 
					(int)(canvas.Left + (rangeXi.High - rangeX.Low)/rangeX.Length*(canvas.Right-canvas.Left)));
				RangeI clipRange = new RangeI(clip.Left, clip.Right);
				if(!canvasRange.Intersects(clipRange))
					return;
				clipRange = canvasRange.Intersection(clipRange);

				//================ Check Range Y
				if(!rangeY.Intersects(RangeY))
					return;
				rangeY.Intersection(RangeY);

				// Cstep is pixels per physical unit and is negative because Top lies above Bottom,
				// so larger values are drawn higher. Ystep and Yoffs fold y.Scale and y.Offset in,
				// so a raw sample r lands at Yoffs + r*Ystep = Cy0 + (Offset + r*Scale)*Cstep.
				double Cstep = (canvas.Top-canvas.Bottom)/rangeY.Length;
				double Cy0 = canvas.Bottom - rangeY.Low * Cstep;
				double Ystep = y.Scale*Cstep;
				double Yoffs = Cy0 + y.Offset*Cstep;
			
				if(double.IsNaN(Ystep) || double.IsInfinity(Ystep))
					throw new BrivaVikException("Could not calculate scale.");
				if(double.IsNaN(Yoffs) || double.IsInfinity(Yoffs))
					throw new BrivaVikException("Could not calculate offset.");

				//================ Draw Signal
				if(sRange.Length > canvasRange.Length) //Mehr Punkte als Platz
				{
					// Example: 1000 visible samples on 200 columns give dataStep 5, so each column
					// covers about five samples.
					float dataStep = (float)sRange.Length/(float)canvasRange.Length;
					if(drawType == DrawingMethods.MinMax) 
					{
						// Starts at the sample under the first clipped column, so only columns
						// inside the clip are drawn.
						int secondDataIndex = sRange.Low + (int)((clipRange.Low-canvasRange.Low)*dataStep);
						int firstDataIndex;
						for(int i=clipRange.Low-canvasRange.Low; i<=clipRange.High-canvasRange.Low; i++)
						{
							firstDataIndex = secondDataIndex;
							secondDataIndex = Math.Min(sRange.Low + (int)((i+1)*dataStep), data.Length-1);
							RangeD xRange = Yoffs + ArrayTools.Range(data, firstDataIndex, secondDataIndex) * Ystep;
							int high = (int)xRange.Low;
							int low = (int)xRange.High;
							// A span of 0 or 1 pixel is drawn as a one-pixel horizontal step so a
							// flat stretch stays visible; wider spans become a vertical line over
							// the column's min..max.
							if(low-high < 2 && low-high > -1)
								g.DrawLine(pen, canvasRange.Low + i, high, canvasRange.Low + i+1, high);
							else
								g.DrawLine(pen, canvasRange.Low + i, high, canvasRange.Low + i, low);
						}
					}
					else if(drawType == DrawingMethods.Average) 
					{
						// Each column's value is the average over a window centred on it, from
						// (i-0.5) to (i+0.5) steps, and consecutive averages are joined by lines.
						int secondDataIndex = sRange.Low + (int)(dataStep/2);
						int lastDataValue = (int)(Yoffs + ArrayTools.Average(data, sRange.Low, secondDataIndex)*Ystep);
						for(int i=1; i<=canvasRange.Length; i++)
						{
							int firstDataIndex = Math.Min(secondDataIndex, data.Length-1);
							secondDataIndex = Math.Min(sRange.Low + (int)((i+.5f)*dataStep), data.Length-1);
							int oldValue = lastDataValue;
							lastDataValue = (int)(Yoffs + ArrayTools.Average(data, firstDataIndex, secondDataIndex)*Ystep);
							g.DrawLine(pen, canvasRange.Low+i-1, oldValue, canvasRange.Low+i, lastDataValue);
						}
					}
				}
				else
				{
					// dataStep is the pixel distance between neighbouring samples.
					double scaleX = canvas.Width / rangeX.Length;
					float dataStep = (float)(scaleX*x.Scale);
					int offsetX = canvas.Left + (int)(Math.Round((ConvertX(sRange.Low) -rangeX.Low) * scaleX));
					// When the first visible sample sits right of the canvas edge, one earlier
					// sample is taken so the line reaches the edge; one later sample is added on
					// the right for the same reason, capped at the last index.
					if(offsetX > canvas.Left && sRange.Low > 0)
					{
						sRange.Low--;
						offsetX = canvas.Left + (int)(Math.Round((ConvertX(sRange.Low) -rangeX.Low) * scaleX));
					}
					sRange.High = Math.Min(data.Length-1, sRange.High+1);
					int x1, x2 = offsetX, y1, y2 = (int)(Yoffs + data[sRange.Low]*Ystep);
					for(int i=1; i<sRange.Length+1; i++)
					{
						x1 = x2;
						x2 = offsetX + (int)(i * dataStep);

						y1 = y2;
						y2 = (int)(Yoffs + data[sRange.Low+i]*Ystep);

						g.DrawLine(pen, x1, y1, x2, y2);
					}
				}
			}
		}

		#endregion

		#region === Bearbeiten ===

		/// <summary>
		/// Negating both offset and scale negates every physical value without touching the
		/// samples. Example: Offset 2, Scale 0.5 and raw 4 give 4 before and -4 after.
		/// </summary>
		public override void Invert()
		{
			y.Offset = -y.Offset;
			y.Scale = -y.Scale;
		}

		public override void Concatenate(Signal s)
		{
			if(s is SignalUS)
				Concatenate((SignalUS)s);
			else throw new NotImplementedException();
		}

		/// <summary>
		/// Equal x scale, y offset and y scale are required so the raw samples keep their meaning
		/// after joining. An empty s changes nothing and raises no OnChanged. Cached min and max
		/// are merged only when both sides are fresh; otherwise the cache goes stale.
		/// </summary>
		public void Concatenate(SignalUS s)
		{
			if(s.x.Scale != x.Scale)
				throw new ArgumentException("Signals must have the same ScaleX.", "s.ScaleX");
			if(s.y.Offset != y.Offset)
				throw new ArgumentException("Signals must have the same OffsetY.", "s.OffsetY");
			if(s.y.Scale != y.Scale)
				throw new ArgumentException("Signals must have the same ScaleY.", "s.ScaleY");

			if(s.Data == null || s.Data.Length == 0) 
				return;

			int pos = data.Length;
			Resize(data.Length + s.data.Length);
			Array.Copy(s.data, 0, this.data, pos, s.data.Length);

			if(updated && s.updated)
			{
				if(s.min < min) min = s.min;
				if(s.max > max) max = s.max;
			}
			else
			{
				updated = false;
			}

			OnChanged(this, null);
		}

		public void Add(SignalUS s)
		{
			ArrayTools.AddI(data, s.data);
			y.Offset += s.y.Offset;
			Invalidate();
		}

		public override void Add(double offset)
		{
			y.Offset += offset;
		}

		public void Subtract(SignalUS s)
		{
			ArrayTools.SubtractI(data, s.data);
			y.Offset -= s.y.Offset;
			Invalidate();
		}

		/// <summary>
		/// Scaling both scale and offset multiplies every physical value by scale. Example: Offset
		/// 1, Scale 2 and raw 3 give 7; after Scale(3), Offset 3 and Scale 6 give 21.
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

		/// <summary>
		/// Returns a new signal with numPoints samples over the same x range: fewer points average
		/// windows of the source, more points interpolate linearly between neighbours, and the same
		/// count copies.
		/// </summary>
		public SignalUS Resample(int numPoints)
		{
			if(numPoints < 1)
				throw new ArgumentOutOfRangeException();
		
			SignalUS ret = new SignalUS(numPoints, x.Scale, y.Scale);
			ret.x.Offset = x.Offset;
			ret.y.Offset = y.Offset;
			if(numPoints != data.Length)
			{
				if(numPoints < data.Length)
				{
					// Example: 1000 samples to 100 points give posIPoint 10. Point 0 averages
					// samples 0..5, point i averages from (i-0.5)*10 to (i+0.5)*10, and x.Scale
					// grows tenfold. Averages are truncated to ushort.
					float posIPoint = (float)data.Length/(float)numPoints;
					ret.data[0] = (ushort)(ArrayTools.Average(data, 0, (int)(posIPoint/2)));
					ret.min = ret.max = ret.data[0];
					ret.x.Scale = x.Scale * posIPoint;
					for(int i=1; i<numPoints; i++)
					{
						ret.data[i] = (ushort)(ArrayTools.Average(data, (int)((i-.5f)*posIPoint), (int)((i+.5f)*posIPoint)));
						ret.max = Math.Max(ret.max, ret.data[i]);
						ret.min = Math.Min(ret.min, ret.data[i]);
					}
				}
				else
				{
					// Interpolated values stay between neighbouring samples, so the source's min
					// and max carry over.
					if(!updated)
						Update();
					ret.min = this.min;
					ret.max = this.max;
					// Example: 3 samples to 10 points give step 5, with x.Scale divided by 5. Pair
					// 0..1 fills points 0..5 and pair 1..2 fills 5..9, where the j<numPoints test
					// stops at the array end.
					float step = (float)numPoints / (float)(data.Length-1);
					ret.x.Scale = x.Scale / step;
					int lastPoint = 0;
					for(int i=0; i<data.Length-1; i++)
					{
						int firstPoint = lastPoint;
						lastPoint = (int)(step * (i+1));
						for(int j=firstPoint; j<=lastPoint && j<numPoints; j++)
							ret.data[j] = (ushort)(data[i] + (data[i+1]-data[i])*(j-firstPoint)/step);
					}
				}
			}
			else
			{
				// With the same count it is a plain copy, and the cache is marked stale.
				Array.Copy(data, ret.data, numPoints);
				ret.updated = false;
			}

			return ret;
		}

		#endregion

		#region === System.Object ===

		/// <summary>
		/// Lists the x positions of the first and last sample, the sample count and the physical y
		/// range.
		/// </summary>
		public override string ToString()
		{
			string ret = GetType().ToString();
			if(data == null) ret += " Data=<null>";
			else if(data.Length == 0) ret += " Data.Length=0";
			else
			{
				ret = ret + " X["  + x.Unit.ToString(ConvertX(0)) + "," + x.Unit.ToString(ConvertX(Data.Length-1)) + "," + Data.Length + "samples] Y[" + y.Unit.ToString(RangeY.Low) + "," + y.Unit.ToString(RangeY.High) + "]";
			}
			return ret;
		}

		#endregion

		#region Erben

		/// <summary>
		/// clone copies the samples and the cache; cloneEmpty keeps scales and offsets but does not
		/// copy the samples.
		/// </summary>
		protected override Signal clone()
		{
			return new SignalUS(this, true);
		}

		protected override Signal cloneEmpty()
		{
			return new SignalUS(this, false);
		}

		/// <summary>
		/// The new array holds capacity zeroed samples.
		/// </summary>
		protected override Signal cloneEmpty(int capacity)
		{
			SignalUS ret = new SignalUS(this, false);
			ret.Data = new ushort[capacity];
			return ret;
		}

		protected override Signal resample(int numPoints)
		{
			return Resample(numPoints);
		}

		#endregion

		#region Serialize

		/// <summary>
		/// Always writes the compressed form.
		/// </summary>
		public override void Save(BinaryWriter bw)
		{
		    bool useCompression = true;
			save_1_4(bw, useCompression);
		}

		/// <summary>
		/// Writes the type tag, version 1.4, the base fields through SaveData, the sample count and
		/// a compression flag, then either a byte count followed by gzip data or the raw samples;
		/// load_1 reads them back in the same order. A null array is written as count 0 with the
		/// flag off and no samples.
		/// </summary>
		protected void save_1_4(BinaryWriter bw, bool useCompression)
		{
			//Schreibe Typ
			bw.Write("SignalUS");

			//Schreibe Version
			bw.Write((byte)1);
			bw.Write((byte)4);

			//Schreibe Daten
			SaveData(bw);
			bw.Write(data == null ? 0 : data.Length);
			bw.Write(useCompression && data != null);
			if(data != null)
			{
				if(useCompression)
				{
					using(MemoryStream ms = new MemoryStream())
					{
					    var gzstream = new GZipOutputStream(ms);
					    // The gzip stream must not close ms: disposing bwgz closes gzstream, which
					    // writes the gzip trailer, and ms must stay open so its length and bytes
					    // can be written after.
					    gzstream.IsStreamOwner = false;
					    using(BinaryWriter bwgz = new BinaryWriter(gzstream))
						{
							for(int i=0; i<data.Length; i++)
								bwgz.Write(data[i]);
						}
						bw.Write((int)ms.Length);
						ms.WriteTo(bw.BaseStream);
					}
				}
				else
				{
					for(int i=0; i<data.Length; i++)
						bw.Write(data[i]);
				}
			}
		}

		/// <summary>
		/// Checks the type tag, then dispatches on the major version: every 1.x goes to load_1, and
		/// the minor number shows up only in error messages. Other majors throw
		/// BrivaVikFileVersionException.
		/// </summary>
		public void Load(BinaryReader br)
		{
            long posStart = br.BaseStream.Position;
		    br.PeekChar();
			string type = br.ReadString();
			if(type != "SignalUS")
				throw new Exception("Could not load " + GetType().Name + " from stream");
			byte major = br.ReadByte();
			byte minor = br.ReadByte();
			switch(major)
			{
				case 1:
					load_1(br, minor);
					break;
				default:
					throw new BrivaVikFileVersionException("Could not load " + GetType().Name + " version: " + major + "." + minor + " from stream.");
			}
		}

		/// <summary>
		/// Any failure is rethrown as a BrivaVikFileVersionException, and the original exception is
		/// not kept.
		/// </summary>
		protected void load_1(BinaryReader br, byte minorVer)
		{
			try
			{
				// Mirrors save_1_4: base fields, count, flag, then either the gzip block with its
				// byte length or the raw samples. A count of 0 leaves an empty array.
				LoadData(br);
				int length = br.ReadInt32();
				bool useCompression = br.ReadBoolean();
				dataArray = data = new ushort[length];
				if(useCompression)
				{
					int compressedLength = br.ReadInt32();
					byte[] compressedData = new byte[compressedLength];
					br.BaseStream.Read(compressedData, 0, compressedData.Length);
					using(BinaryReader bgz = new BinaryReader(new GZipInputStream(new MemoryStream(compressedData))))
					{
						for(int i=0; i<length; i++)
							data[i] = bgz.ReadUInt16();
					}
					compressedData = null;
				}
				else
				{
					for(int i=0; i<length; i++)
						data[i] = br.ReadUInt16();
				}
			}
			catch(Exception)
			{
				throw new BrivaVikFileVersionException("Could not load " + GetType().Name + " version: 1." + minorVer + " from stream.");
			}
		}
		#endregion

		#region Serialize - ISerializable Member

		/// <summary>
		/// Stores the base fields first, then data, max and min under the keys the serialization
		/// constructor reads.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
			info.AddValue("data", data);
			info.AddValue("max", max);
			info.AddValue("min", min);
		}

		#endregion
	}
}
