using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Collections.Generic;
using BrivaVik.Ranges;
using BrivaVik.Units;
using System.Runtime.Serialization;

namespace BrivaVik.Signals
{
	/// <summary>
	/// A class representing a double valued signal.
	/// </summary>
	[Serializable()]
	public class SignalD : Signal1<double>, 
		System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Return a new signal that is inverted.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		public static SignalD operator -(SignalD s)
		{
			SignalD ss=s.Clone();
			ss.Invert();
			return ss;
		}
		/// <summary>
		/// Return a new signal that is inverted.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		public static SignalD operator ~(SignalD s)
		{
			// The ~ operator is an alias for unary minus: both negate every value.
			SignalD ss=s.Clone();
			ss.Invert();
			return ss;
		}
		/// <summary>
		/// Return a new signal that is the sum of the signals.
		/// </summary>
		/// <param name="s0">Signal to operate on.</param>
		/// <param name="s1">Signal to operate on.</param>
		public static SignalD operator +(SignalD s0, SignalD s1)
		{
			return Add(s0,s1);
		}
		/// <summary>
		/// Return a new signal that is the difference of the signals.
		/// </summary>
		/// <param name="s0">Signal to operate on.</param>
		/// <param name="s1">Signal to operate on.</param>
		public static SignalD operator -(SignalD s0, SignalD s1)
		{
			return Subtract(s0,s1);
		}
		/// <summary>
		/// Return a new signal that is the concatenation of the signals.
		/// </summary>
		/// <param name="s0">Signal to operate on.</param>
		/// <param name="s1">Signal to operate on.</param>
		public static SignalD operator &(SignalD s0, SignalD s1)
		{
			// s0 is cloned, so neither operand changes. Both must have the same ScaleX.
			SignalD ss=s0.Clone();
			ss.Concatenate(s1);
			return ss;
		}
		/// <summary>
		/// Return a new signal that is the product of the signals.
		/// </summary>
		/// <param name="s0">Signal to operate on.</param>
		/// <param name="s1">Signal to operate on.</param>
		public static SignalD operator *(SignalD s0, SignalD s1)
		{
			return Multiply(s0,s1);
		}
		/// <summary>
		/// Return a new signal that is the dividend of the signals.
		/// </summary>
		/// <param name="s0">Signal to operate on.</param>
		/// <param name="s1">Signal to operate on.</param>
		public static SignalD operator /(SignalD s0, SignalD s1)
		{
			return Divide(s0,s1);
		}
		/// <summary>
		/// Return a new signal that is shifted.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="i">Number of points to shift to the right.</param>
		/// <remarks>Negative values will cause left shifts.</remarks>
		public static SignalD operator >>(SignalD s, int i)
		{
			SignalD ss=s.Clone();
			ss.Shift(i);
			return ss;
		}
		/// <summary>
		/// Return a new signal that is shifted.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="i">Number of points to shift to the left.</param>
		/// <remarks>Negative values will cause right shifts.</remarks>
		public static SignalD operator <<(SignalD s, int i)
		{
			SignalD ss=s.Clone();
			ss.Shift(-i);
			return ss;
		}
		/// <summary>
		/// Return a new signal that is offset by a constant.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="term">Term to add.</param>
		public static SignalD operator +(SignalD s, double term)
		{
			// The constant is rounded to single precision before it is applied, so s + 0.1 adds
			// 0.100000001490116 rather than the exact double. The same rounding is applied by
			// every constant operator below.
			return Add(s,(double)(float)term);
		}
		/// <summary>
		/// Return a new signal that is offset by a constant.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="term">Term to add.</param>
		public static SignalD operator +(double term, SignalD s)
		{
			return Add(s,(double)(float)term);
		}
		/// <summary>
		/// Return a new signal that is offset by a constant.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="term">Term to subtract.</param>
		public static SignalD operator -(SignalD s, double term)
		{
			return Subtract(s,(double)(float)term);
		}
		/// <summary>
		/// Return a new signal that is offset by a constant.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="term">Term to subtract.</param>
		public static SignalD operator -(double term, SignalD s)
		{
			return Subtract((double)(float)term,s);
		}
		/// <summary>
		/// Return a new signal that is multiplied by a constant.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="factor">Factor to multiply.</param>
		public static SignalD operator *(SignalD s, double factor)
		{
			return Multiply(s,(double)(float)factor);
		}
		/// <summary>
		/// Return a new signal that is divided by a constant.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="divisor">Divisor to divide by.</param>
		public static SignalD operator /(SignalD s, double divisor)
		{
			return Divide(s,(double)(float)divisor);
		}
		/// <summary>
		/// Explicit conversion operator from a <see cref="SignalSB"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalSB"/> to convert.</param>
		public static explicit operator SignalD(SignalSB s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Explicit conversion operator from a <see cref="SignalB"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalB"/> to convert.</param>
		public static explicit operator SignalD(SignalB s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Explicit conversion operator from a <see cref="SignalS"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalS"/> to convert.</param>
		public static explicit operator SignalD(SignalS s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Explicit conversion operator from a <see cref="SignalUS"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalUS"/> to convert.</param>
		public static explicit operator SignalD(SignalUS s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Explicit conversion operator from a <see cref="SignalI"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalI"/> to convert.</param>
		public static explicit operator SignalD(SignalI s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Explicit conversion operator from a <see cref="SignalUI"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalUI"/> to convert.</param>
		public static explicit operator SignalD(SignalUI s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Explicit conversion operator from a <see cref="SignalL"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalL"/> to convert.</param>
		public static explicit operator SignalD(SignalL s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Explicit conversion operator from a <see cref="SignalUL"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalUL"/> to convert.</param>
		public static explicit operator SignalD(SignalUL s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Explicit conversion operator from a <see cref="SignalF"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalF"/> to convert.</param>
		public static explicit operator SignalD(SignalF s)
		{
			return Convert(s);
		}
		/// <summary>
		/// Generates a standard signal of curve fitting.
		/// </summary>
		/// <param name="type">Type of signal to generate.</param>
		/// <param name="amplitude">Amplitude of the signal.</param>
		/// <param name="frequency">Frequency of the signal in Hz.</param>
		/// <param name="numPoints">Number of point to include in the signal.</param>
		/// <returns>Generated signal.</returns>
		public static SignalD Generate(StandardSignalTypes type, double amplitude, 
			double frequency, int numPoints)
		{
			const double TWO_PI=2*Math.PI;
			SignalD s=new SignalD(numPoints);
			s.UnitX=StaticUnits.Time;
			s.UnitY=StaticUnits.Voltage;
			// One period spans the whole signal. For example, 50 Hz with 1000 points gives 20
			// microseconds per point, or 20 ms in total. A frequency of 0 makes ScaleX infinite.
			s.ScaleX=1/frequency/numPoints;
			double[] data=s.Data;
			switch(type)
			{
				case StandardSignalTypes.SineWave:
				for(int i=0;i<numPoints;i++)
				{
					// Dividing by numPoints, rather than numPoints-1, stops one step short of 2π.
					// This keeps the sample that would repeat the value at index 0 out of the
					// signal.
					data[i]=amplitude*Math.Sin(i*TWO_PI/(numPoints));
				}
				break;
				default:
				// Only SineWave is generated; every other type throws.
				throw new ArgumentException(string.Format("Signal type {0} is not supported.",type),"type");
			}
			s.Invalidate();
			return s;
		}
		/// <summary>
		/// Converts a signal to a SignalD.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <returns>Converted SignalD.</returns>
		public static SignalD Convert(Signal s)
		{
			if(object.ReferenceEquals(s,null)) throw new ArgumentNullException("s");
            if (s is SignalSB) return new SignalD((SignalSB)s);
            if (s is SignalB) return new SignalD((SignalB)s);
            if(s is SignalS) return new SignalD((SignalS)s);
            if(s is SignalUS) return new SignalD((SignalUS)s);
            if(s is SignalI) return new SignalD((SignalI)s);
            if(s is SignalUI) return new SignalD((SignalUI)s);
            if(s is SignalL) return new SignalD((SignalL)s);
            if(s is SignalUL) return new SignalD((SignalUL)s);
            if(s is SignalF) return new SignalD((SignalF)s);
            // A SignalD is returned as the same instance, not a copy. Callers that then modify the
            // result also modify the argument.
            if (s is SignalD) return (SignalD)s;
            // Signal types other than those listed above cannot be converted and raise a plain
            // Exception.
            throw new Exception("Can not convert \""+
                s.GetType().Name + "\" to " +
				typeof(SignalD).Name);
		}
		/// <summary>
		/// Adds points in a signal.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="n">Number to add.</param>
		/// <returns>SignalD with added points.</returns>
		public static SignalD Add(SignalD s, double n)
		{
			// The result keeps s's metadata but gets a fresh array. Setting Data and calling
			// Invalidate mark its range for recomputation.
			SignalD d=s.CloneEmpty();
			d.Data=ArrayTools.Add(s.Data,n);
			d.Invalidate();
			return d;
		}
		/// <summary>
		/// Adds points in a signal.
		/// </summary>
		/// <param name="s0">Signal to operate on.</param>
		/// <param name="s1">Signal to operate on.</param>
		/// <returns>SignalD with added points.</returns>
		public static SignalD Add(SignalD s0, SignalD s1)
		{
			SignalD d=s0.CloneEmpty();
			d.Data=ArrayTools.Add(s0.Data, s1.Data);
			d.Invalidate();
			return d;
		}
		/// <summary>
		/// Subtracts points in a signal.
		/// </summary>
		/// <param name="n">Number to subtract.</param>
		/// <param name="s">Signal to operate on.</param>
		/// <returns>SignalD with subtracted points.</returns>
		public static SignalD Subtract(double n, SignalD s)
		{
			SignalD d=s.CloneEmpty();
			d.Data=ArrayTools.Subtract(n,s.Data);
			d.Invalidate();
			return d;
		}
		/// <summary>
		/// Subtracts points in a signal.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="n">Number to subtract.</param>
		/// <returns>SignalD with subtracted points.</returns>
		public static SignalD Subtract(SignalD s, double n)
		{
			SignalD d=s.CloneEmpty();
			d.Data=ArrayTools.Subtract(s.Data,n);
			d.Invalidate();
			return d;
		}
		/// <summary>
		/// Subtracts points in a signal.
		/// </summary>
		/// <param name="s0">Signal to operate on.</param>
		/// <param name="s1">Signal to operate on.</param>
		/// <returns>SignalD with subtracted points.</returns>
		public static SignalD Subtract(SignalD s0, SignalD s1)
		{
			SignalD d=s0.CloneEmpty();
			d.Data=ArrayTools.Subtract(s0.Data,s1.Data);
			d.Invalidate();
			return d;
		}
		/// <summary>
		/// Multiplys points in a signal.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="n">Number to multiply.</param>
		/// <returns>SignalD with multiplyed points.</returns>
		public static SignalD Multiply(SignalD s, double n)
		{
			SignalD d=s.CloneEmpty();
			d.Data=ArrayTools.Multiply(s.Data, n);
			d.Invalidate();
			return d;
		}
		/// <summary>
		/// Multiplys points in a signal.
		/// </summary>
		/// <param name="s0">Signal to operate on.</param>
		/// <param name="s1">Signal to operate on.</param>
		/// <returns>SignalD with multiplyed points.</returns>
		public static SignalD Multiply(SignalD s0, SignalD s1)
		{
			SignalD d=s0.CloneEmpty();
			d.Data=ArrayTools.Multiply(s0.Data, s1.Data);
			d.Invalidate();
			return d;
		}
		/// <summary>
		/// Divides points in a signal.
		/// </summary>
		/// <param name="s">Signal to operate on.</param>
		/// <param name="n">Number to division.</param>
		/// <returns>SignalD with divided points.</returns>
		public static SignalD Divide(SignalD s, double n)
		{
			SignalD d=s.CloneEmpty();
			d.Data=ArrayTools.Divide(s.Data, n);
			d.Invalidate();
			return d;
		}
		/// <summary>
		/// Dividions points in a signal.
		/// </summary>
		/// <param name="s0">Signal to operate on.</param>
		/// <param name="s1">Signal to operate on.</param>
		/// <returns>SignalD with divided points.</returns>
		public static SignalD Divide(SignalD s0, SignalD s1)
		{
			SignalD d=s0.CloneEmpty();
			d.Data=ArrayTools.Divide(s0.Data, s1.Data);
			// The Y unit of a quotient is derived by dividing one-unit quantities of each
			// operand's unit. The other arithmetic methods keep s0's unit unchanged.
			d.UnitY=(s0.UnitY.Create(1.0)/s1.UnitY.Create(1.0)).Base;
			d.Invalidate();
			return d;
		}
		/// <summary>
		/// Returns the average of the points in a <see cref="SignalD"/>.
		/// </summary>
		/// <param name="s">SignalD to operate on.</param>
		/// <returns>Average of the points.</returns>
		public static double Average(SignalD s)
		{
			// The end index is inclusive, so the whole array is averaged.
			return ArrayTools.Average(s.Data,0,s.Data.Length-1);
		}
		/// <summary>
		/// Returns the average value in an interval of the points in a <see cref="SignalD"/>.
		/// </summary>
		/// <param name="s">SignalD to operate on.</param>
		/// <param name="range"><see cref="RangeD"/> to operate over.</param>
		/// <returns>Average of the points.</returns>
		public static double Average(SignalD s, RangeD range)
		{
			return ArrayTools.Average(s.Data,s.ConvertX(range.Low),s.ConvertX(range.High));
		}
		/// <summary>
		/// Returns the average value in an interval of the points in a <see cref="SignalD"/>.
		/// </summary>
		/// <param name="s">SignalD to operate on.</param>
		/// <param name="start">Lower bound of the interval.</param>
		/// <param name="end">Upper bound of the interval.</param>
		/// <returns>Average of the points.</returns>
		public static double Average(SignalD s, double start, double end)
		{
			return ArrayTools.Average(s.Data,s.ConvertX(start),s.ConvertX(end));
		}
		/// <summary>
		/// Returns the range of the points in a <see cref="SignalD"/>.
		/// </summary>
		/// <param name="s">SignalD to operate on.</param>
		/// <param name="rangeX"><see cref="RangeD"/> to operate over.</param>
		/// <returns>Range of the points.</returns>
		public static RangeD Range(SignalD s, RangeD rangeX)
		{
			return ArrayTools.Range(s.Data, s.ConvertX(rangeX.Low), s.ConvertX(rangeX.High));
		}
		/// <summary>
		/// Returns the range of the points in a <see cref="SignalD"/>.
		/// </summary>
		/// <param name="s">SignalD to operate on.</param>
		/// <param name="start">Lower bound of the interval.</param>
		/// <param name="end">Upper bound of the interval.</param>
		/// <returns>Range of the points.</returns>
		public static RangeD Range(SignalD s, double start, double end)
		{
			return ArrayTools.Range(s.Data, s.ConvertX(start), s.ConvertX(end));
		}
		/// <summary>
		/// Combines several signals into one.
		/// </summary>
		/// <param name="l"><see cref="Signal"/>'s to combine.</param>
		/// <returns>Resulting <see cref="SignalD"/>.</returns>
		/// <remarks>All signals must have the same ScaleX.</remarks>
		public static SignalD Concatenate(params SignalD[] l)
		{
			if(l==null) throw new ArgumentNullException("l");
			if(l.Length<1) throw new ArgumentException("l.Length=0","l");
			// A single signal is returned as the same instance. With two or more, the first is
			// cloned, so the inputs are left unchanged.
			if(l.Length==1) return l[0];
			
			SignalD s=l[0].Clone();

			for(int n=1;n<l.Length;n++)
			{
				s.Concatenate(l[n]);
			}
			
			return s;
		}

		#region Constructors
		/// <summary>
		/// Creates a <see cref="SignalD"/>.
		/// </summary>
		public SignalD()
		{
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/>.
		/// </summary>
		/// <param name="numPoints">Number of points to reserve space for.</param>
		public SignalD(int numPoints) : base(numPoints)
		{
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an array of data.
		/// </summary>
		/// <param name="data">New underlying array to use.</param>
		/// <remarks>The reference to this array is kept,
		/// not the data. So after creating a signal any changes
		/// to the original data will be reflected in the signal data, but
		/// methods that change the signal may change the original array.</remarks>
		public SignalD(double[] data) : base(data)
		{
		}
		/// <summary>
		/// Used internally.
		/// </summary>
		protected SignalD(Signal1 s, double[] data, int offset, int count) : base(s,data,offset,count)
		{
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> that is the same as an existing signal.
		/// </summary>
		/// <param name="s"><see cref="SignalD"/> to copy.</param>
		public SignalD(SignalD s) : this(s,true)
		{
		}
		/// <summary>
		/// Used internally.
		/// </summary>
		protected SignalD(SignalD s, bool copyData): base(s)
		{
			// A copy takes its own array and the cached range, which is as current as the source's. An
			// empty clone is marked stale so the range is recomputed on first read.
			if(copyData)
			{
				Data=(double[])s.Data.Clone();
				max=s.max;
				min=s.min;
				updated=s.updated;
			}
			else
			{
				updated=false;
			}
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an existing <see cref="SignalSB"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalSB"/> to convert.</param>
		public SignalD(SignalSB s) : base(s)
		{
			// The samples are converted to physical values, so the axis copied from s is reset to
			// OffsetY 0 and ScaleY 1, which ConvertY and the conversions back read.
			y.Offset = 0; y.Scale = 1;
            if (s.Data != null)
            {
                Allocate(s.Data.Length);
                double[] d = Data;
				double offset=s.OffsetY;
				double scale=s.ScaleY;
                for (int n = 0; n < s.Data.Length; n++)
                {
                    // The stored value is offset + raw * scale. For example, raw 100 with offset
                    // -5 and scale 0.1 gives 5.0. After this, OffsetY and ScaleY of the result are
                    // fixed at 0 and 1.
                    d[n] = offset + s.Data[n] * scale;
                }
				// The source's RangeY is copied as the cached bounds, so the new data is not
				// rescanned.
				min=s.RangeY.Low;
				max=s.RangeY.High;
				updated=true;
            }
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an existing <see cref="SignalB"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalB"/> to convert.</param>
		public SignalD(SignalB s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
            if (s.Data != null)
            {
                Allocate(s.Data.Length);
                double[] d = Data;
				double offset=s.OffsetY;
				double scale=s.ScaleY;
                for (int n = 0; n < s.Data.Length; n++)
                {
                    d[n] = offset + s.Data[n] * scale;
                }
				min=s.RangeY.Low;
				max=s.RangeY.High;
				updated=true;
            }
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an existing <see cref="SignalS"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalS"/> to convert.</param>
		public SignalD(SignalS s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if(s.Data!=null)
			{
				Allocate(s.Data.Length);
				double[] d=Data;
				double offset=s.OffsetY;
				double scale=s.ScaleY;
				for(int n=0;n<s.Data.Length;n++)
				{
					d[n]=offset + s.Data[n]*scale;
				}
				min=s.RangeY.Low;
				max=s.RangeY.High;
				updated=true;
			}
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an existing <see cref="SignalUS"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalUS"/> to convert.</param>
		public SignalD(SignalUS s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if(s.Data!=null)
			{
				Allocate(s.Data.Length);
				double[] d=Data;
				double offset=s.OffsetY;
				double scale=s.ScaleY;
                // The lookup table is used only when Length >> 1 exceeds 0xFFFF, that is, at
                // 131072 points or more. At that size, building 65536 entries once costs less than
                // the per-point multiply.
                if (s.Data.Length >> 1 > 0xFFFF)
                {
                    // The table has one entry per possible unsigned 16-bit value, so every sample
                    // indexes inside it.
                    double[] converted = new double[System.UInt16.MaxValue+1];
                    for (int n = 0; n <=System.UInt16.MaxValue; n++)
                    {
                        converted[n] = offset + n * scale;
                    }
                    for (int n = 0; n < s.Data.Length; n++)
                    {
                        d[n] = converted[(int)s.Data[n]];
                    }
                }
                else
                {
                    for (int n = 0; n < s.Data.Length; n++)
                    {
                        d[n] = offset + s.Data[n] * scale;
                    }
                }
				min=s.RangeY.Low;
				max=s.RangeY.High;
				updated=true;
			}
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an existing <see cref="SignalI"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalI"/> to convert.</param>
		public SignalD(SignalI s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if(s.Data!=null)
			{
				Allocate(s.Data.Length);
				double[] d=Data;
				double offset=s.OffsetY;
				double scale=s.ScaleY;
				for(int n=0;n<s.Data.Length;n++)
				{
					d[n]=offset + s.Data[n]*scale;
				}
			}
            // The range is taken from the source whether or not it has data.
            RangeD rd = s.RangeY;
			min=rd.Low;
			max=rd.High;
			updated=true;
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an existing <see cref="SignalUI"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalUI"/> to convert.</param>
		public SignalD(SignalUI s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if(s.Data!=null)
			{
				Allocate(s.Data.Length);
				double[] d=Data;
				double offset=s.OffsetY;
				double scale=s.ScaleY;
				for(int n=0;n<s.Data.Length;n++)
				{
					d[n]=offset + s.Data[n]*scale;
				}
			}
            RangeD rd = s.RangeY;
            min = rd.Low;
            max = rd.High;
            updated = true;
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an existing <see cref="SignalL"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalL"/> to convert.</param>
		public SignalD(SignalL s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if(s.Data!=null)
			{
				Allocate(s.Data.Length);
				double[] d=Data;
				double offset=s.OffsetY;
				double scale=s.ScaleY;
				for(int n=0;n<s.Data.Length;n++)
				{
					d[n]=offset + s.Data[n]*scale;
				}
			}
            RangeD rd = s.RangeY;
            min = rd.Low;
            max = rd.High;
            updated = true;
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an existing <see cref="SignalUL"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalUL"/> to convert.</param>
		public SignalD(SignalUL s) : base(s)
		{
			y.Offset = 0; y.Scale = 1;
			if(s.Data!=null)
			{
				Allocate(s.Data.Length);
				double[] d=Data;
				double offset=s.OffsetY;
				double scale=s.ScaleY;
				for(int n=0;n<s.Data.Length;n++)
				{
					d[n]=offset + s.Data[n]*scale;
				}
			}
            RangeD rd = s.RangeY;
            min = rd.Low;
            max = rd.High;
            updated = true;
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an existing <see cref="SignalF"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalF"/> to convert.</param>
		public SignalD(SignalF s) : base(s)
		{
			if(s.Data!=null)
			{
				Allocate(s.Data.Length);
				double[] d=Data;
				for(int n=0;n<s.Data.Length;n++)
				{
					// Float samples are widened as they are; the source's OffsetY and ScaleY are
					// not applied here.
					d[n]=s.Data[n];
				}
			}
            RangeD rd = s.RangeY;
            min = rd.Low;
            max = rd.High;
            updated = true;
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from a ScaleX.
		/// </summary>
		/// <param name="numPoints">Size of the signal.</param>
		/// <param name="scaleX">ScaleX of the signal.</param>
		public SignalD(int numPoints, double scaleX) :
			this(numPoints)
		{
			x.Scale=scaleX;
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from a RangeX.
		/// </summary>
		/// <param name="numPoints">Size of the signal.</param>
		/// <param name="RangeX">RangeX of the signal.</param>
		public SignalD(int numPoints, RangeD RangeX) :
			this(numPoints)
		{
			x.Offset=RangeX.Low;
			// For example, a range of 0 to 1 over 100 points gives a ScaleX of 0.01.
			x.Scale=RangeX.Length/numPoints;
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from an array of data.
		/// </summary>
		/// <param name="numPoints">Size of the signal.</param>
		/// <param name="scaleX">ScaleX of the signal.</param>
		/// <param name="data">Signal data.</param>
		public SignalD(int numPoints, double scaleX, double[] data) :
			this(numPoints,scaleX)
		{
			// data must have at least one element and no more than numPoints elements.
			min=max=data[0];
			for(int i=0;i<data.Length;i++)
			{
				this.data[i]=data[i];
				max=Math.Max(max,data[i]);
				min=Math.Min(min,data[i]);
			}
			updated=true;
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from a <see cref="BinaryReader"/>.
		/// </summary>
		/// <param name="br"><see cref="BinaryReader"/> to load from.</param>
		/// <remarks>This will load a <see cref="SignalD"/> from a stream after Save().</remarks>
		public SignalD(BinaryReader br)
		{
			this.Load(br);
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from another, using a subset of the other's points.
		/// </summary>
		/// <param name="s"><see cref="SignalD"/> to copy.</param>
		/// <param name="start">Index of first point to copy.</param>
		/// <param name="end">Index after the last point to copy.</param>
		public SignalD(SignalD s, int start, int end)
		{
			if(s==null) throw new ArgumentNullException("s");
			if(start<0) throw new ArgumentOutOfRangeException("start","start < 0");
			if(end>s.data.Length) throw new ArgumentOutOfRangeException("end","end > s.length");

			x.Offset=s.x.Offset+start*s.x.Scale;
			x.Scale=s.x.Scale;
			y.Offset=s.y.Offset;
			y.Scale=s.y.Scale;

			// end is exclusive, so the new signal holds end-start points. A start past end gives a
			// negative length, and creating the array then fails.
			int length=end-start;

			dataArray = data= new double[length];

			Array.Copy(s.data,start,data,0,end-start);
		}
		/// <summary>
		/// Creates a <see cref="SignalD"/> from another, using a subset of the other's points.
		/// </summary>
		/// <param name="s"><see cref="SignalD"/> to copy.</param>
		/// <param name="start">X value of the first point to copy.</param>
		/// <param name="end">X value of after the last point to copy.</param>
		/// <remarks>X values will be converted to indexes using this signal's
		/// ScaleX and OffsetX.</remarks>
		public SignalD(SignalD s, double start, double end)
		{
			if(s==null) throw new ArgumentNullException("s");
			
			// The offset is the requested X value itself, not snapped to the sample grid.
			x.Offset=start;
			x.Scale=s.x.Scale;

			int startIndex=s.ConvertX(start);
			// The +1 makes the end inclusive.
			int endIndex=s.ConvertX(end)+1;

			if(startIndex<0) throw new ArgumentOutOfRangeException("start");
			else if(endIndex>s.data.Length) throw new ArgumentOutOfRangeException("end");

			dataArray = data= new double[endIndex-startIndex];

			max=min=s.data[startIndex];
			
			int i=0;
            try
            {
                
                for (int n = startIndex; n < endIndex; n++)
                {
                    data[i] = s.data[n];
                    max = Math.Max(max, data[i]);
                    min = Math.Min(min, data[i]);
                    i++;
                }
            }
            catch (System.IndexOutOfRangeException)
            {
                // this is just here so that we don't get
                // errors when we copy full width, but full
                // width is slitly greater than index width
            }
		}


		/// <summary>
		/// Used internally. Based on the GetObjectData in ISerializable.
		/// </summary>
		/// <param name="info">Serialization data.</param>
		/// <param name="context">Serialization context.</param>
		protected SignalD( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// These keys must match those written in GetObjectData.
			dataArray=data=(double[])info.GetValue("data",typeof(double[]));
			max=info.GetDouble("max");
			min=info.GetDouble("min");
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Access to the underlying array.
		/// Provides direct access, therefore
		/// modification to the array will
		/// affect the signal and vice versa.
		/// </summary>
		protected double[] data
		{
			get
			{
				return dataArray;
			}
			set
			{
				dataArray=value;
			}
		}

		/// <summary>
		/// Gets the OffsetY, value is always 0.0.
		/// </summary>
		/// <exception cref="NotSupportedException">If an attempt is made to write
		/// OffsetY.  OffsetY can not be changed.</exception>
		public override double OffsetY 
		{
			get
			{
				// Stored values are already in physical units, because the conversion constructors
				// apply offset and scale. OffsetY is therefore fixed at 0 and ScaleY at 1.
				return 0;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets the ScaleY, value is always 1.0.
		/// </summary>
		/// <exception cref="NotSupportedException">If an attempt is made to write
		/// ScaleY.  ScaleY can not be changed.</exception>
		public override double ScaleY
		{ 
			get
			{
				return 1;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Returns the RangeY of the signal.
		/// </summary>
		public override RangeD RangeY
		{ 
			get
			{
				// The range is computed lazily and recomputed only after a change marks it stale.
				if(!updated)
					Update();
				return new RangeD(min, max);
			}
		}

		/// <summary>
		/// Gets Data for the signal as a <see cref="Array"/> of double.
		/// </summary>
		public double[] Data
		{
			get
			{
				return data;
			}
			set
			{
				if(value==null)
					throw new ArgumentNullException();
				// dataArray and data always point to the same array. Replacing the array marks the
				// cached range stale.
				dataArray=data=value;
				updated=false;
			}
		}
		#endregion

		/// <summary>
		/// Clones the signal.
		/// </summary>
		/// <returns>Clone of signal.</returns>
		public SignalD Clone()
		{
			return (SignalD)this.clone();
		}
		/// <summary>
		/// Clones the signal without data.
		/// </summary>
		/// <returns>Clone of signal.</returns>
		public SignalD CloneEmpty()
		{
			return (SignalD)this.cloneEmpty();
		}

		#region Public Methods
		/// <summary>
		/// Updates the <see cref="SignalD"/> object.
		/// </summary>
		/// <remarks>This method is needed so that internal
		/// mins and maxs are recalculated.</remarks>
		public override void Update()
		{
			if(data!=null && data.Length>0)
			{
				// The cached min and max are taken only over the indices that RangeX maps to, not
				// necessarily the whole array.
				RangeD rd=GetRangeY(ConvertX(RangeX.Low),ConvertX(RangeX.High));
				min=rd.Low;
				max=rd.High;
			}
			updated=true;
		}
		/// <summary>
		/// Returns the range of Y values on an interval.
		/// </summary>
		/// <param name="start">Start index in array.</param>
		/// <param name="end">End index in array.</param>
		/// <returns>Returns a <see cref="RangeD"/> object.</returns>
		public override RangeD GetRangeY(double start, double end)
		{
			return GetRangeY(ConvertX(start),ConvertX(end));
		}
		/// <summary>
		/// Returns the range of Y values on an interval.
		/// </summary>
		/// <param name="startIndex">Start index in array.</param>
		/// <param name="endIndex">End index in array.</param>
		/// <returns>Returns a <see cref="RangeD"/> object.</returns>
		private RangeD GetRangeY(int startIndex, int endIndex)
		{
			// The index bounds are inclusive at both ends.
			if(startIndex>endIndex)
			{
				// A start index past the end index is treated as wrapping around the array end.
				// For example, with length 10, a start of 7 and an end of 2 covers indices 7 to 9
				// and 0 to 2.
				return (RangeD)ArrayTools.Range(data,startIndex,data.Length-1).Union(ArrayTools.Range(data,0,endIndex),false);
			}
			else
			{
				return ArrayTools.Range(data,startIndex,endIndex);
			}
		}
		/// <summary>
		/// Returns the value of the signal for a given index.
		/// </summary>
		/// <param name="x">Index to return value for.</param>
		/// <returns>Value of the signal at an index.</returns>
		public override double GetValue(int x)
		{
			return data[x];
		}
		/// <summary>
		/// Draws the signal using the specified device.
		/// </summary>
		/// <param name="g"><see cref="Graphics"/> device to draw to.</param>
		/// <param name="canvas">Output bounds.</param>
		/// <param name="rangeX">X bounds.</param>
		/// <param name="rangeY">Y bounds.</param>
		/// <param name="clip">Clipping area.</param>
		/// <param name="pen">Pen used to draw the signal.</param>
		/// <param name="method">Drawing method to use.</param>
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods method)
		{
			if(data!=null && data.Length>0)
			{
				if(!updated) Update();
				
				if(!rangeX.Intersects(RangeX)) return; // no overlap on X-axis

				RangeD vis=rangeX.Intersection(RangeX);
				RangeI signalRange=new RangeI(ConvertX(vis.Low),ConvertX(vis.High));

				// calc x pixel indexes
				RangeI signalCanvasX=new RangeI((int)Math.Round(canvas.Left+(vis.Low-rangeX.Low)/rangeX.Length*(canvas.Right-canvas.Left)),
					(int)Math.Round(canvas.Left+(vis.High-rangeX.Low)/rangeX.Length*(canvas.Right-canvas.Left)));

				RangeI clipRange=new RangeI(clip.Left,clip.Right);

				if(!signalCanvasX.Intersects(clipRange)) return; // no overlap with clip

				clipRange=signalCanvasX.Intersection(clipRange);
				
				// check for valid y values
				if(!rangeY.Intersects(RangeY)) return; // no overlap on y-axis
				
				rangeY.Intersection(RangeY);
				
				// calc scale for y values
				double scaleY=(canvas.Top-canvas.Bottom)/rangeY.Length;
				double offsetY=canvas.Bottom-(rangeY.Low)*scaleY;

				// A zero-length rangeY makes the scale infinite or NaN. The method throws instead
				// of passing such values on to GDI+.
				if(double.IsNaN(scaleY) || double.IsInfinity(scaleY)) throw new BrivaVikException("Could not calculate scale.");
				if(double.IsNaN(offsetY) || double.IsInfinity(offsetY)) throw new BrivaVikException("Could not calculate offset.");

					
				// When there are more samples than pixels, each pixel column summarizes several
				// samples. Otherwise, consecutive samples are joined point to point.
				if(signalRange.Length>signalCanvasX.Length)
				{
					#region min, max method
					// This is the number of samples per pixel. For example, 10000 visible samples
					// over 500 pixels gives 20.
					float signalScalePixels=(float)signalRange.Length/(float)signalCanvasX.Length;

					int yv0, yv1, xv0, xv1;
					RangeI yRange=new RangeI(canvas.Top,canvas.Bottom);
					if(method==DrawingMethods.MinMax)
                    {
                        xv1 = signalRange.Low + (int)((clipRange.Low - signalCanvasX.Low) * signalScalePixels);
                        for (int pixel = clipRange.Low; pixel <= clipRange.High; pixel++)
                        {
                            xv0 = xv1;
                            // Each pixel column covers the samples from the previous column's end
                            // up to (pixel+1) times the samples per pixel past the visible start.
                            // The value is clamped to the last index so the final column never
                            // reads past the array.
                            xv1 = Math.Min(signalRange.Low + (int)((pixel + 1 - signalCanvasX.Low) * signalScalePixels), (data.Length - 1));

                            RangeD minmax = offsetY + ArrayTools.Range(data, xv0, xv1) * scaleY;

                            // Limit clamps to the canvas so that values outside rangeY are drawn
                            // at the top or bottom edge.
                            yv0 = yRange.Limit((int)minmax.Low);
                            yv1 = yRange.Limit((int)minmax.High);

                            // A span of 0 or 1 pixel would draw as a dot or nothing. It is drawn
                            // as a one-pixel horizontal step instead, so flat stretches stay
                            // visible.
                            if (yv1 - yv0 < 2 && yv1 - yv0 > -1)
                            {
                                g.DrawLine(pen, pixel, yv0, pixel + 1, yv0);
                            }
                            else
                            {
                                g.DrawLine(pen, pixel, yv0, pixel, yv1);
                            }
                        }
                    }
					#endregion
					#region Average method
					else if(method==DrawingMethods.Average)
					{
						// The first window covers only half a pixel's worth of samples, starting
						// at the first visible index. Each later window runs from (i-0.5) to
						// (i+0.5) times the samples per pixel past it.
						xv1=signalRange.Low+(int)(signalScalePixels/2f);
						yv1=(int)(offsetY+ArrayTools.Average(data,signalRange.Low,xv1)*scaleY);

						for(int i=1;i<=signalCanvasX.Length;i++)
						{
							xv0=(int)Math.Min(xv1,data.Length-1);
							xv1=(int)Math.Min(signalRange.Low+(int)((i+0.5f)*signalScalePixels),data.Length-1);

							yv0=yv1;
							yv1=(int)(offsetY+ArrayTools.Average(data,xv0,xv1)*scaleY);

							// Each segment joins the previous column's average to the current one,
							// so the trace is continuous.
							g.DrawLine(pen,signalCanvasX.Low+i-1,yv0,signalCanvasX.Low+i,yv1);
						}
					}
					#endregion
					#region Otherwise
					else
					{
						throw new BrivaVikException("Unknown drawing method.");
					}
					#endregion
				}
                else
                {
                    #region pixel to pixel method
                    // This is pixels per X unit. Multiplied by x.Scale it gives pixels per sample.
                    // For example, a 400-pixel canvas over an X length of 10 gives 40 per unit,
                    // and with x.Scale 0.1 that is 4 pixels per sample.
                    double valuesPerPixel = (canvas.Width) / rangeX.Length;
                    float signalScalePixels = (float)(valuesPerPixel * x.Scale);

                    int sigCanvasStart = canvas.Left + (int)Math.Round((ConvertX(signalRange.Low) - rangeX.Low) * valuesPerPixel);
                    // Stepping back one sample makes the first segment come in from left of the
                    // visible start instead of beginning partway in.
                    if (sigCanvasStart > canvas.Left && signalRange.Low > 0)
                    {
                        signalRange.Low -= 1;
                        sigCanvasStart = canvas.Left + (int)Math.Round((ConvertX(signalRange.Low) - rangeX.Low) * valuesPerPixel);
                    }
                    // One extra sample past the visible end is drawn so the trace reaches the
                    // right edge. It is clamped to the last index.
                    signalRange.High = Math.Min(data.Length - 1, signalRange.High + 1);

                    int x1, x2 = sigCanvasStart, y1, y2 = (int)(offsetY + data[signalRange.Low] * scaleY);

                    for (int i = 1; i < signalRange.Length + 1; i++)
                    {
                        x1 = x2;
                        x2 = sigCanvasStart + (int)(i * signalScalePixels);
                        y1 = y2;
                        y2 = (int) (offsetY+data[signalRange.Low+i]*scaleY);
                        g.DrawLine(pen, x1, y1, x2, y2);
                    }
                    #endregion
                }
			}
		}
		/// <summary>
		/// Concatenates a <see cref="Signal"/>.
		/// </summary>
		/// <param name="s"><see cref="Signal"/> to concatenate.</param>
		public override void Concatenate(Signal s)
		{
			// ScaleX is checked before conversion, so a mismatched signal is rejected without
			// being converted.
			if(s.ScaleX!=ScaleX) throw new ArgumentException("Signals must have the same ScaleX.","s.ScaleX");
			if(s.Data==null || s.Data.Length==0) return;
			this.Concatenate(Convert(s));
		}
		/// <summary>
		/// Concatenates a <see cref="SignalD"/>.
		/// </summary>
		/// <param name="s"><see cref="SignalD"/> to concatenate.</param>
		public void Concatenate(SignalD s)
		{
            #region Check parameters
			if(s.x.Scale!=x.Scale)
				throw new ArgumentException("Signals must have the same ScaleX.","s.ScaleX");
			if(s.Data==null || s.Data.Length==0)
				return;
			#endregion

			// With no data yet, this signal takes a copy of the other's array together with its
			// start and count.
			if(data==null)
			{
				dataArray=data=new double[s.data.Length];
				Array.Copy(s.data,data,s.data.Length);
				dataStart = s.dataStart;
				dataLength = s.dataLength;
			}
			else
			{
				double[] tmp = new double[dataLength + s.dataLength];
                int startCopy=0;

				// convert this signal to a non-wrapped signal
				if(IsWrapped)
				{
					// The valid points run from dataStart to the array end and then continue from
					// index 0. For example, with length 8, dataStart 6 and dataLength 5, the points are at
					// indices 6, 7, 0, 1 and 2, so 2 points are copied first and 3 after.
					startCopy=data.Length-dataStart;
					Array.Copy(data,dataStart,tmp,0,startCopy);
					Array.Copy(data,0,tmp,startCopy,dataLength-startCopy);
				}
				else
					Array.Copy(data,dataStart,tmp,0,dataLength);
				
                startCopy = dataLength;

				// convert other signal to a non-wrapped signal
				if(s.IsWrapped)
				{
					int len=s.data.Length-s.dataStart;
					Array.Copy(s.data,s.dataStart,tmp,startCopy,len);
					Array.Copy(s.data,0,tmp,startCopy+len,s.dataLength-len);
				}
				else
					Array.Copy(s.data,s.dataStart,tmp,startCopy,s.dataLength);
				
				// combine signals
				dataArray=data=tmp;
				
				updated=false;
			}
			
			Invalidate();
		}

		/// <summary>
		/// Invert the signal about the X-axis.
		/// </summary>
		public override void Invert()
		{
			// The cached bounds are negated and swapped instead of rescanned. For example, a range
			// of 2 to 5 becomes -5 to -2.
			double tmp=max;
			max=-min;
			min=-tmp;
			ArrayTools.InvertI(data);
		}
		/// <summary>
		/// Adds another signal.
		/// </summary>
		/// <param name="s">Signal to add.</param>
		public override void Add(Signal s)
		{
			this.Add(Convert(s));
		}
		/// <summary>
		/// Adds another signal.
		/// </summary>
		/// <param name="s">Signal to add.</param>
		public void Add(SignalD s)
		{
			// The arithmetic works in place, element by element. Invalidate follows each change
			// because the cached bounds no longer hold.
			ArrayTools.AddI(data,s.Data);
			Invalidate();
		}
		/// <summary>
		/// Adds a constant.
		/// </summary>
		/// <param name="offset">Constant to add.</param>
		public override void Add(double offset)
		{
			// The offset is rounded to single precision here as well, matching the constant
			// operators.
			ArrayTools.AddI(data,(float)offset);
			Invalidate();
		}
		/// <summary>
		/// Subtracts another signal.
		/// </summary>
		/// <param name="s">Signal to subtract.</param>
		public override void Subtract(Signal s)
		{
			this.Subtract(Convert(s));
		}
		/// <summary>
		/// Subtracts another signal.
		/// </summary>
		/// <param name="s"><see cref="Signal"/> to subtract.</param>
		/// <remarks>s.RangeX must include or be the same as the current signals RangeX.</remarks>
		public void Subtract(SignalD s)
		{
            #region Check paremeters
			if(x.Scale!=s.x.Scale) throw new ArgumentException("s.ScaleX does not match this.ScaleX","s");
            RangeI r = s.ConvertX(RangeX);
            // s must cover this signal's X range in index terms. The subtraction reads data.Length
            // values from s.data, starting at the index that this signal's RangeX.Low maps to in
            // s.
            if (r.Low<s.dataStart || r.High > s.dataStart + s.dataLength)
				throw new ArgumentException("s.RangeX does not include this.RangeX","s");
			#endregion
			ArrayTools.SubtractI(data,0,s.data,r.Low,data.Length);
			Invalidate();
		}
		/// <summary>
		/// Subtracts a constant.
		/// </summary>
		/// <param name="term">Constant to subtract.</param>
		public override void Subtract(double term)
		{
            ArrayTools.SubtractI(data, term);
			Invalidate();
		}
		/// <summary>
		/// Multiplys another signal.
		/// </summary>
		/// <param name="s">Signal to multiply.</param>
		public override void Multiply(Signal s)
		{
			this.Multiply(Convert(s));
		}
		/// <summary>
		/// Multiplys another signal.
		/// </summary>
		/// <param name="s">Signal to multiply.</param>
		public void Multiply(SignalD s)
		{
			ArrayTools.MultiplyI(data,s.data);
			Invalidate();
		}
		/// <summary>
		/// Multiply by a constant.
		/// </summary>
		/// <param name="factor">Constant to multiply.</param>
		public override void Multiply(double factor)
		{
            ArrayTools.MultiplyI(data, factor);
			Invalidate();
		}
		/// <summary>
		/// Divides by another signal.
		/// </summary>
		/// <param name="s">Signal to divide by.</param>
		public override void Divide(Signal s)
		{
			this.Divide(Convert(s));
		}
		/// <summary>
		/// Divides by another signal.
		/// </summary>
		/// <param name="s">Signal to divide by.</param>
		public void Divide(SignalD s)
		{
			ArrayTools.DivideI(data,s.data);
			Invalidate();
		}
		/// <summary>
		/// Divides by a constant.
		/// </summary>
        /// <param name="divisor">Constant to divide by.</param>
        public override void Divide(double divisor)
		{
            ArrayTools.DivideI(data, divisor);
			Invalidate();
		}
		/// <summary>
		/// Scales the signal about the X-Axis.
		/// </summary>
        /// <param name="scale">Scale factor.</param>
		public override void Scale(double scale)
		{
            ArrayTools.MultiplyI(data, scale);
			max*=scale;
			min*=scale;
			// A negative factor turns the largest sample into the smallest.
			if(scale<0) { double t=max; max=min; min=t; }
		}
		/// <summary>
		/// Stretches the signal about the Y-Axis.
		/// </summary>
		/// <param name="scale">Scale factor.</param>
		/// <param name="center">X location to strech about.</param>
		/// <remarks>Not Implemented.</remarks>
        public override void Stretch(double scale, double center)
		{
			// Stretch always throws.
			throw new NotImplementedException();
		}
		/// <summary>
		/// Resamples the signal to have n number of points.
		/// </summary>
		/// <param name="numPoints">Number of points to resample to.</param>
		public SignalD Resample(int numPoints)
		{
            // numPoints must be at least 1.
            if (numPoints < 1)
                throw new ArgumentOutOfRangeException();

			SignalD n=new SignalD(numPoints);
			n.x.Scale=x.Scale;
			n.x.Offset=x.Offset;
            n.Data = new double[numPoints];

			// return the same object if resample to same length
			// this is so that copies don't build up in memory
			if (numPoints == data.Length)
				return this;

            if (numPoints != data.Length)
            {
                if (numPoints < data.Length)
                {
                    double scale = (double)data.Length / (double)numPoints;
                    n.data[0] = ArrayTools.Average(data, 0, (int)(scale / 2.0));
                    n.min = n.max = n.data[0];
                    n.x.Scale = x.Scale * scale;
                    for (int pixel = 1; pixel < numPoints; pixel++)
                    {
                        // Each output point averages a window one scale wide, centered on pixel *
                        // scale. For example, going from 1000 to 100 points, output 5 averages
                        // indices 45 to 55.
                        n.data[pixel] = ArrayTools.Average(data, (int)((pixel - 0.5f) * scale), (int)((pixel + 0.5f) * scale));
                    }
                }
                else
                {
                    // The points are linearly interpolated. The scale is numPoints/(Length-1) so
                    // that the last old interval ends at numPoints. For example, 5 old points
                    // resampled to 9 gives a scale of 2.25.
                    double scale = (double)numPoints / (double)(data.Length - 1);
                    n.x.Scale = x.Scale / scale;
                    int newPoint1, newPoint2 = 0;
                    for (int oldPoint = 0; oldPoint < data.Length - 1; oldPoint++)
                    {
                        newPoint1 = newPoint2;
                        newPoint2 = (int)(scale * (oldPoint + 1));
                        for (int n2 = newPoint1; n2 <= newPoint2 && n2 < numPoints; n2++)
                        {
                            n.data[n2] = data[oldPoint] + (data[oldPoint + 1] - data[oldPoint]) * (n2 - newPoint1) / scale;
                        }
                    }
                }
			}
			
			return n;
		}
		/// <summary>
		/// Used internally.
		/// </summary>
		/// <returns>Copy of the signal with its data.</returns>
		protected override Signal clone()
		{
			return new SignalD(this,true);
		}
		/// <summary>
		/// Used internally.
		/// </summary>
		/// <returns>Copy of the signal without its data.</returns>
		protected override Signal cloneEmpty()
		{
			return new SignalD(this,false);
		}
		/// <summary>
		/// Used internally.
		/// </summary>
		/// <param name="capacity">Number of points to reserve space for.</param>
		/// <returns>Copy of the signal with an empty data array.</returns>
        protected override Signal cloneEmpty(int capacity)
        {
            // The empty clone gets a zeroed array of the requested capacity.
            SignalD s = new SignalD(this, false);
            s.Data = new double[capacity];
            return s;
        }
		/// <summary>
		/// Used internally.
		/// </summary>
		/// <param name="numPoints">Number of points to resample to.</param>
		/// <returns>Resampled signal.</returns>
		protected override Signal resample(int numPoints)
		{
			return Resample(numPoints);
		}
		/// <summary>
		/// Saves signal to a stream.
		/// </summary>
		/// <param name="bw"><see cref="BinaryWriter"/> to save to.</param>
		public override void Save(BinaryWriter bw)
		{
			// Binary saves are always compressed; the uncompressed branch is reached only through
			// save_1_4.
			bool useCompression=true;
			save_1_4(bw,useCompression);
		}
        /// <summary>
        /// Saves signal to a stream.
        /// </summary>
        /// <param name="bw"><see cref="BinaryWriter"/> to save to.</param>
        /// <param name="useCompression">Where to use GZip compression.</param>
		protected void save_1_4(BinaryWriter bw, bool useCompression)
		{
			// The stream layout is: the type name, major version 1, minor version 4, the base
			// data, the point count and the compression flag. Then comes either the compressed
			// byte count followed by the GZip bytes, or the raw doubles.
			bw.Write("SignalD");
			bw.Write((byte)1);
			bw.Write((byte)4);

			SaveData(bw);

			bw.Write((data==null?0:data.Length));
			bw.Write(useCompression && data != null);

			if(data!=null)
			{
				if(useCompression)
				{
					using(MemoryStream ms=new MemoryStream())
					{
						ICSharpCode.SharpZipLib.GZip.GZipOutputStream gz=new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms);
						// The GZip stream must not close ms, because ms is still read after the
						// writer is disposed.
						gz.IsStreamOwner=false;
						using(BinaryWriter w=new BinaryWriter(gz))
						{
							for(int i=0;i<data.Length;i++) w.Write((double)data[i]);
						}
						// This runs after the using block so the GZip trailer has been written and
						// ms.Length includes it. The size prefix lets load read exactly this many
						// bytes.
						bw.Write((int)ms.Length);
						ms.WriteTo(bw.BaseStream);
					}
				}
				else
				{
					for(int i=0;i<data.Length;i++) bw.Write((double)data[i]);
				}
			}
		}
		/// <summary>
		/// Loads signal from an <see cref="System.Xml.XmlElement"/>.
		/// </summary>
		/// <param name="signalNode">Element describing the signal.</param>
		/// <param name="stream">Stream holding the signal data.</param>
		public void Load(System.Xml.XmlElement signalNode, Stream stream)
		{
			if(signalNode.Name!="signal")
				throw new BrivaVikException("Could not load "+GetType()+" from xml, expected: <signal>");

			// The data element must be present and must declare type="double"; other element types
			// are refused.
			if(signalNode["data"].GetAttribute("type")!="double")
				throw new BrivaVikException("Could not load "+GetType()+" from xml, expected: <data type=\"double\">");

			// Only the major version decides the loader, so any 1.x document goes through load_1.
			Version ver=new Version(signalNode.GetAttribute("version"));

			if(ver.Major==1)
			{
				load_1(signalNode,stream);
			}
			else
			{
				throw new BrivaVikFileVersionException("Could not load "+GetType()+" version: "+ver);
			}
		}
		/// <summary>
		/// Used internally.
		/// </summary>
		/// <param name="signalNode">Element describing the signal.</param>
		/// <param name="stream">Stream holding the signal data.</param>
		protected void load_1(System.Xml.XmlElement signalNode, Stream stream)
		{
			try
			{
				loadVer_1(signalNode,stream);
				
				int length=int.Parse(signalNode["length"].InnerText);

				dataArray=data=new double[length];

				if(length>0)
				{
                    loadData_1(signalNode["data"], stream);
				}
			}
			catch(Exception)
			{
				// Any parse or read error is rethrown as a BrivaVikException without the inner
				// exception.
				throw new BrivaVikException("Could not load "+GetType()+" from stream.");
			}
		}
		/// <summary>
		/// Loads signal from a stream.
		/// </summary>
		/// <param name="br"><see cref="BinaryReader"/> to read data from.</param>
		public void Load(BinaryReader br)
		{
			// The stored name must equal the runtime type's name exactly.
			if(br.ReadString()!=GetType().Name)
				throw new Exception("Could not load "+GetType()+" from stream");

			byte majorVer=br.ReadByte();
			byte minorVer=br.ReadByte();

			switch(majorVer)
			{
				case 1:
					load_1(br,minorVer);
					break;
				default:
					throw new BrivaVikFileVersionException("Could not load "+GetType().Name+" version: "+majorVer+"."+minorVer+" from stream.");
			}
		}
		/// <summary>
		/// Used internally.
		/// </summary>
		/// <param name="br"><see cref="BinaryReader"/> to read data from.</param>
		/// <param name="minorVer">Minor version of saved class.</param>
		protected void load_1(BinaryReader br, byte minorVer)
		{
			try
			{
				LoadData(br);
				int length=br.ReadInt32();

				bool useCompression=false;
				// Minor version 0 has no compression flag and is always read uncompressed.
				if(minorVer>0)
				{
					useCompression=br.ReadBoolean();
				}

				// A negative count is rejected before any data is read.
				if(length<0)
					throw new InvalidDataException("Negative signal length.");

				if(useCompression)
				{
					int compressedSize=br.ReadInt32();
					byte[] bytes=readBlock(br.BaseStream,compressedSize);

                    using (BinaryReader r = new BinaryReader(
                        new ICSharpCode.SharpZipLib.GZip.GZipInputStream(new MemoryStream(bytes))))
					{
						dataArray=data=readDoubles(r,length);
					}
					bytes=null;
				}
				else
				{
					dataArray=data=readDoubles(br,length);
				}
			}
			catch(Exception)
			{
				// Every failure, including bad data and a short stream, is reported as a version
				// exception for 1.minor.
				throw new BrivaVikFileVersionException("Could not load "+GetType().Name+" version: 1."+minorVer+" from stream.");
			}
		}
		/// <summary>
		/// Reads up to count bytes, growing the buffer only as data arrives.
		/// </summary>
		private static byte[] readBlock(Stream stream, int count)
		{
			if(count<0)
				throw new InvalidDataException("Negative block size.");
			using(MemoryStream ms=new MemoryStream())
			{
				byte[] buffer=new byte[4096];
				int remaining=count;
				while(remaining>0)
				{
					int read=stream.Read(buffer,0,Math.Min(buffer.Length,remaining));
					// A stream that ends early yields fewer than count bytes. The decompressor
					// then fails, and load_1 reports it as a load error.
					if(read<=0) break;
					ms.Write(buffer,0,read);
					remaining-=read;
				}
				return ms.ToArray();
			}
		}
		/// <summary>
		/// Reads length doubles, growing the result only as data arrives.
		/// </summary>
		private static double[] readDoubles(BinaryReader r, int length)
		{
			List<double> values=new List<double>();
			// The result grows only as values are read, so a large stored count does not allocate
			// up front. The end of the stream surfaces as an EndOfStreamException from ReadDouble.
			for(int i=0;i<length;i++) values.Add(r.ReadDouble());
			return values.ToArray();
		}
		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base members go in first. The keys "data", "max" and "min" must match those read
			// by the serialization constructor.
			GetObjectData(info, context);
			info.AddValue("data",(double[])data);
			info.AddValue("max",max);
			info.AddValue("min",min);
		}

		#endregion
		#endregion
	}
}
