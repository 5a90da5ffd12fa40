using System;
using System.IO;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using BrivaVik.Ranges;

using ICSharpCode.SharpZipLib.GZip;


namespace BrivaVik.Signals
{
	/// <summary>
	/// Represents a Signal with 64 bit unsigned samples.
	/// </summary>
	/// <remarks>
	/// Uses unsigned long where possible as ordinator for <c>RawSample</c>.
	/// </remarks>
	[Serializable()]
	public partial class SignalUL : Signal1< ulong >, ISerializable
	{
		#region Operators
		/// <summary>
		/// Invert the signal (multiply by -1).
		/// </summary>
		/// <param name="s">Signal to invert.</param>
		/// <returns>Inverted signal.</returns>
		public static SignalUL operator -( SignalUL s )
		{
			// Every operator works on a clone, so its operands are never changed.
			SignalUL newSignal = s.Clone();
			newSignal.Invert();
			return newSignal;
		}

		/// <summary>
		/// Invert the signal (multiply by -1).
		/// </summary>
		/// <param name="s">Signal to invert.</param>
		/// <returns>Inverted signal.</returns>
		public static SignalUL operator ~( SignalUL s )
		{
			SignalUL newSignal = s.Clone();
			newSignal.Invert();
			return newSignal;
		}

		/// <summary>
		/// Add to signals.
		/// </summary>
		/// <param name="s0">First signal.</param>
		/// <param name="s1">Second signal.</param>
		/// <returns>Added signal.</returns>
		public static SignalUL operator +( SignalUL s0, SignalUL s1 )
		{
			SignalUL newSignal = s0.Clone();
			newSignal.Add( s1 );
			return newSignal;
		}

		/// <summary>
		/// Add an offset to the signal.
		/// </summary>
		/// <param name="s">Signal.</param>
		/// <param name="offset">Offset.</param>
		/// <returns>Signal with the offset added.</returns>
		public static SignalUL operator +( SignalUL s, double offset )
		{
			SignalUL newSignal = s.Clone();
			newSignal.Add( offset );
			return newSignal;
		}

		/// <summary>
		/// Subtract two signals.
		/// </summary>
		/// <param name="s0">Signal to subtract from.</param>
		/// <param name="s1">Signal to subtract.</param>
		/// <returns>Subtracted signal.</returns>
		public static SignalUL operator -( SignalUL s0, SignalUL s1 )
		{
			SignalUL newSignal = s0.Clone();
			newSignal.Subtract( s1 );
			return newSignal;
		}

		/// <summary>
		/// Concatenate two signals. S1 comes right after S0.
		/// </summary>
		/// <param name="s0">First signal.</param>
		/// <param name="s1">Second signal.</param>
		/// <returns>Concatenated signal.</returns>
		public static SignalUL operator &( SignalUL s0, SignalUL s1 )
		{
			SignalUL newSignal = s0.Clone();
			newSignal.Concatenate( s1 );
			return newSignal;
		}

		/// <summary>
		/// Multiply amplitude with a factor.
		/// </summary>
		/// <param name="s">Signal.</param>
		/// <param name="scale">Factor.</param>
		/// <returns>Scaled signal.</returns>
		public static SignalUL operator *( SignalUL s, double scale )
		{
			SignalUL newSignal = s.Clone();
			newSignal.Scale( scale );
			return newSignal;
		}

		/// <summary>
		/// Divide amplitude with a factor.
		/// </summary>
		/// <param name="s">Signal.</param>
		/// <param name="scale">Factor.</param>
		/// <returns>Scaled signal.</returns>
		public static SignalUL operator /( SignalUL s, double scale )
		{
			SignalUL newSignal = s.Clone();
			// Dividing is done by scaling with the reciprocal; a divisor of 0 gives an infinite
			// scale.
			newSignal.Scale( 1.0 / scale );
			return newSignal;
		}

		/// <summary>
		/// Shift the signal to the right.
		/// </summary>
		/// <param name="s">Signal to shift.</param>
		/// <param name="i">Number of samples to shift.</param>
		/// <returns>Shifted signal.</returns>
		public static SignalUL operator >>( SignalUL s, int i )
		{
			SignalUL newSignal = s.Clone();
			newSignal.Shift( i );
			return newSignal;
		}

		/// <summary>
		/// Shift the signal to the left.
		/// </summary>
		/// <param name="s">Signal to shift.</param>
		/// <param name="i">Number of samples to shift.</param>
		/// <returns>Shifted signal.</returns>
		public static SignalUL operator <<( SignalUL s, int i )
		{
			SignalUL newSignal = s.Clone();
			// A left shift is the same call as a right shift, with the sign of the count turned
			// round.
			newSignal.Shift( -i );
			return newSignal;
		}

		/// <summary>
		/// Convert a SignalSB to a SignalUL.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <returns>Converted signal.</returns>
		public static explicit operator SignalUL( SignalSB s )
		{
			return Convert( s );
		}

		/// <summary>
		/// Convert a SignalB to a SignalUL.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <returns>Converted signal.</returns>
		public static explicit operator SignalUL( SignalB s )
		{
			return Convert( s );
		}

		/// <summary>
		/// Convert a SignalS to a SignalUL.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <returns>Converted signal.</returns>
		public static explicit operator SignalUL( SignalS s )
		{
			return Convert( s );
		}

		/// <summary>
		/// Convert a SignalI to a SignalUL.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <returns>Converted signal.</returns>
		public static explicit operator SignalUL( SignalI s )
		{
			return Convert( s );
		}

		/// <summary>
		/// Convert a SignalF to a SignalUL.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <returns>Converted signal.</returns>
		public static explicit operator SignalUL( SignalF s )
		{
			return Convert( s );
		}

		/// <summary>
		/// Convert a SignalD to a SignalUL.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <returns>Converted signal.</returns>
		public static explicit operator SignalUL( SignalD s )
		{
			return Convert( s );
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Converts a Signal to a SignalUL.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <returns>Converted signal.</returns>
		public static SignalUL Convert( Signal s )
		{
			if( ReferenceEquals( s, null ) )
			{
				throw new ArgumentNullException( "s" );
			}

			if( s is SignalS )
			{
				return new SignalUL( ( SignalS )s );
			}
			if( s is SignalUL )
			{
				// An input that is already a SignalUL is returned as the same instance, not a
				// copy.
				return ( SignalUL )s;
			}
			if( s is SignalI )
			{
				return new SignalUL( ( SignalI )s );
			}
			if( s is SignalF )
			{
				return new SignalUL( ( SignalF )s );
			}
			if( s is SignalD )
			{
				return new SignalUL( ( SignalD )s );
			}
			// SignalSB and SignalB have no direct constructor here and go through a SignalS first.
			if( s is SignalSB || s is SignalB )
			{
				return new SignalUL( SignalS.Convert( s ) );
			}

			throw new Exception( string.Concat( "Can not convert \"", s.GetType().Name, "\" to ", typeof( SignalUL ).Name ) );
		}

		/// <summary>
		/// Concatenate multiple signales.
		/// </summary>
		/// <param name="l">Array of SignalUL-objects to concatenate.</param>
		/// <returns>Concatenated signals.</returns>
		public static SignalUL Concatenate( params SignalUL[] l )
		{
			if( l == null )
			{
				throw new ArgumentNullException( "l" );
			}
			if( l.Length < 1 )
			{
				throw new ArgumentException( "l.Length=0", "l" );
			}
			if( l.Length == 1 )
			{
				// A single signal is returned as it is, not cloned, so the caller gets the same
				// instance.
				return l[ 0 ];
			}

			// If any neighbouring pair differs in ScaleX, ScaleY or OffsetY, the signals are joined
			// as SignalD and converted back, so the result gets one common scale.
			bool useSignalUL = true;
			for( int i = 1; i < l.Length; i++ )
			{
				if( l[ i - 1 ].ScaleX != l[ i ].ScaleX )
				{
					useSignalUL = false;
					break;
				}
				if( l[ i - 1 ].ScaleY != l[ i ].ScaleY || l[ i - 1 ].OffsetY != l[ i ].OffsetY )
				{
					useSignalUL = false;
					break;
				}
			}

			if( useSignalUL )
			{
				SignalUL newSignal = l[ 0 ].Clone();

				for( int i = 1; i < l.Length; i++ )
				{
					newSignal.Concatenate( l[ i ] );
				}

				return newSignal;
			}

			SignalD sigD = SignalD.Convert( l[ 0 ] );

			for( int i = 1; i < l.Length; i++ )
			{
				sigD.Concatenate( SignalD.Convert( l[ i ] ) );
			}

			return ( SignalUL )sigD;
		}

		/// <summary>
		/// Averages the raw samples from index 0 through the last and maps the result to real units.
		/// </summary>
		public static double Average( SignalUL s )
		{
			return ArrayTools.Average( s.Data, 0, s.Data.Length - 1 ) * s.y.Scale + s.y.Offset;
		}
		public static double Average( SignalUL s, RangeD range )
		{
			return ArrayTools.Average( s.Data, s.ConvertX( range.Low ), s.ConvertX( range.High ) ) * s.y.Scale + s.y.Offset;
		}
		public static double Average( SignalUL s, double start, double end )
		{
			return ArrayTools.Average( s.Data, s.ConvertX( start ), s.ConvertX( end ) ) * s.y.Scale + s.y.Offset;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new empty signal.
		/// </summary>
		public SignalUL() : base()
		{
		}

		/// <summary>
		/// Creates a new empty signal of the specified length.
		/// </summary>
		/// <param name="numPoints">Number of samples to store.</param>
		public SignalUL( int numPoints ) : base( numPoints )
		{
		}

		/// <summary>
		/// Create a new signal and fill with data.
		/// </summary>
		/// <param name="data">Samples.</param>
		public SignalUL( ulong[] data ) : base( data )
		{
		}

		/// <summary>
		/// Create a new signal and fill with specified samples.
		/// </summary>
		/// <param name="s">Signal to copy parameters from.</param>
		/// <param name="data">Samples to store in new signal.</param>
		/// <param name="offset">Index of first sample to copy (zero-based).</param>
		/// <param name="count">Number of samples to copy.</param>
		protected SignalUL( Signal1 s, ulong[] data, int offset, int count ) : base( s, data, offset, count )
		{
		}

		/// <summary>
		/// Creates a Clone of a SignalUL-object.
		/// </summary>
		/// <param name="s">SignalUL-object to clone.</param>
		public SignalUL( SignalUL s ) : this( s, true )
		{
		}

		/// <summary>
		/// Creates a Clone of a SignalUL-object.
		/// </summary>
		/// <param name="s">SignalUL-object to clone.</param>
		/// <param name="copyData">Whether to copy data from source.</param>
		protected SignalUL( SignalUL s, bool copyData ) : base( s )
		{
			if( copyData )
			{
				// The sample array is copied, so the clone and the source never share samples. The
				// cached min and max go with it, and updated comes from the base constructor.
				dataArray = data = ( ulong[] )s.data.Clone();
				max = s.max;
				min = s.min;
			}
			else
			{
				// Without the data the cached min and max are invalid, so they are recomputed on
				// the next request.
				updated = false;
			}
		}

		/// <summary>
		/// Converts a SignalS-object to a SignalUL-object.
		/// </summary>
		/// <param name="s">SignalS-object to convert.</param>
		public SignalUL( SignalS s ) : base( s )
		{
			// Shifts each sample up by 32768 (minus short.MinValue) to make it non-negative, and
			// lowers the Y offset by the same amount scaled, so the physical values stay the same.
			// Example: with OffsetY 0 and ScaleY 1, sample -5 is stored as 32763, and 32763 minus
			// 32768 gives -5.
			y.Offset = s.OffsetY + (double)short.MinValue * s.ScaleY;

			dataArray = data = new ulong[ s.Data.Length ];
			for( int i = 0; i < s.Data.Length; i++ )
			{
				data[ i ] = ( ulong )( s.Data[ i ] - short.MinValue );
			}

			updated = false;
		}

		/// <summary>
		/// Converts a SignalI-object to a SignalUL-object.
		/// </summary>
		/// <param name="s">SignalI-object to convert.</param>
		public SignalUL( SignalI s ) : base( s )
		{
			y.Scale = s.ScaleY * Math.Pow( 2, 16 );
			y.Offset = s.OffsetY + (double)short.MinValue * y.Scale;

			dataArray = data = new ulong[ s.Data.Length ];
			for( int i = 0; i < s.Data.Length; i++ )
			{
				// Keeps the upper 16 bits of each int sample, raised by 32768 to stay non-negative.
				data[ i ] = ( ulong )( ( s.Data[ i ] >> 16 ) - short.MinValue );
			}

			updated = false;
		}

		/// <summary>
		/// Converts a SignalF-object to a SignalUL-object.
		/// </summary>
		/// <param name="s">SignalF-object to convert.</param>
		public SignalUL( SignalF s ) : base( s )
		{
			// The scale maps the largest absolute amplitude onto short.MaxValue. Example: with a
			// range of -2 to 5 the scale is 5 / 32767.
			double maxAmpl = Math.Max( Math.Abs( s.RangeY.High ), Math.Abs( s.RangeY.Low ) );
			y.Scale = maxAmpl / short.MaxValue;
			y.Offset = (double)short.MinValue * y.Scale;

			dataArray = data = new ulong[ s.Data.Length ];
			for( int i = 0; i < s.Data.Length; i++ )
			{
				// The value in units of the new scale, raised by 32768 so negative values stay
				// non-negative; OffsetY takes the 32768 steps back.
				data[ i ] = ( ulong )( s.Data[ i ] / ScaleY - short.MinValue );
			}

			updated = false;
		}

		/// <summary>
		/// Converts a SignalD-object to a SignalUL-object.
		/// </summary>
		/// <param name="s">SignalD-object to convert.</param>
		public SignalUL( SignalD s ) : base( s )
		{
			double maxAmpl = Math.Max( Math.Abs( s.RangeY.High ), Math.Abs( s.RangeY.Low ) );
			y.Scale = maxAmpl / short.MaxValue;
			y.Offset = (double)short.MinValue * y.Scale;

			// A SignalD without data leaves this signal without data; the SignalF constructor has
			// no such check.
			if( s.Data != null )
			{
				dataArray = data = new ulong[ s.Data.Length ];
				for( int i = 0; i < s.Data.Length; i++ )
				{
					data[ i ] = ( ulong )( s.Data[ i ] / ScaleY - short.MinValue );
				}
			}

			updated = false;
		}

		/// <summary>
		/// Create a new empty signal, and set a Scale-value.
		/// </summary>
		/// <param name="numPoints">Size of new signal.</param>
		/// <param name="scaleX">Scale of the X axis.</param>
		/// <param name="scaleY">Scale of the Y axis.</param>
		public SignalUL( int numPoints, double scaleX, double scaleY ) : this( numPoints )
		{
			this.x.Scale = scaleX;
			this.y.Scale = scaleY;
		}

		public SignalUL( int numPoints, RangeD RangeX, double scaleY ) : this( numPoints )
		{
			this.x.Offset = RangeX.Low;
			// The X scale is the range length divided by the sample count. Example: a range of 0
			// to 10 over 100 points gives a scale of 0.1.
			this.x.Scale = RangeX.Length / numPoints;
			this.y.Scale = scaleY;
		}

		/// <summary>
		/// Create a new signal with given data and scale.
		/// </summary>
		/// <param name="numPoints">Number of points/size of signal.</param>
		/// <param name="scaleX">Scale of the X axis.</param>
		/// <param name="scaleY">Scale of the Y axis.</param>
		/// <param name="data">Samples.</param>
		public SignalUL( int numPoints, double scaleX, double scaleY, ulong[] data ) : this( numPoints )
		{
			this.x.Scale = scaleX;
			this.y.Scale = scaleY;

			// Reads data[0] before the loop, so data needs at least one element and at least
			// numPoints elements in all.
			this.min = this.max = data[ 0 ];
			for( int i = 0; i < numPoints; i++ )
			{
				this.data[ i ] = data[ i ];
				max = Math.Max( max, data[ i ] );
				min = Math.Min( min, data[ i ] );
			}
		}

		/// <summary>
		/// Create a new signal with given data and scale.
		/// </summary>
		/// <param name="offsetX">Offset of the X axis.</param>
		/// <param name="scaleX">Scale of the X axis.</param>
		/// <param name="offsetY">Offset of the Y axis.</param>
		/// <param name="scaleY">Scale of the Y axis.</param>
		/// <param name="data">Samples.</param>
		public SignalUL( double offsetX, double scaleX, double offsetY, double scaleY, ulong[] data )
		{
			this.x.Offset = offsetX;
			this.x.Scale = scaleX;
			this.y.Offset = offsetY;
			this.y.Scale = scaleY;
			// Uses the caller's array directly; later changes to that array show in the signal.
			this.dataArray = this.data = data;
		}

		/// <summary>
		/// Load a SignalUL from file.
		/// </summary>
		/// <remarks>
		/// Uses version 1.4 of specification.
		/// </remarks>
		/// <param name="br">Reader to read data from.</param>
		public SignalUL( BinaryReader br ) : this()
		{
			this.Load( br );
		}

		/// <summary>
		/// Creates a new signal from a part of another signal.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <param name="start">Index of first sample to copy.</param>
		/// <param name="end">Index of last sample to copy.</param>
		public SignalUL( SignalUL s, int start, int end ) : this()
		{
			if( s == null )
			{
				throw new ArgumentNullException( "s" );
			}
			if( start < 0 )
			{
				throw new ArgumentOutOfRangeException( "start", "start < 0" );
			}
			// Only end is checked against the length; end is exclusive, and an end before start
			// gives a negative length and an error from the array allocation.
			if( end > s.data.Length )
			{
				throw new ArgumentOutOfRangeException( "end", "end >= s.length" );
			}

			this.x.Offset = s.x.Offset + start * s.x.Scale;
			this.x.Scale = s.x.Scale;
			this.y.Offset = s.y.Offset;
			this.y.Scale = s.y.Scale;

			int length = end - start;
			this.dataArray = this.data = new ulong[ length ];
			Array.Copy( s.data, start, this.data, 0, length );
		}

		/// <summary>
		/// Creates a new signal from a part of another signal.
		/// </summary>
		/// <param name="s">Signal to convert.</param>
		/// <param name="start">Starting position.</param>
		/// <param name="end">Ending position.</param>
		public SignalUL( SignalUL s, double start, double end ) : this( s, false )
		{
			if( s == null )
			{
				throw new ArgumentNullException( "s" );
			}

			this.x.Offset = start;

			// Both indexes use the X scale taken from s, measured from the X offset of s, and are
			// truncated toward zero.
			int startIndex = ( int )( ( start - s.x.Offset ) / this.x.Scale );
			int endIndex = ( int )( ( end - s.x.Offset ) / this.x.Scale );

			if( startIndex < 0 )
			{
				throw new ArgumentOutOfRangeException( "start" );
			}
			// An end exactly at the signal length is moved onto the last sample, so a range that
			// ends at the last position still loads.
			if( endIndex == s.data.Length )
			{
				endIndex--;
			}
			if( endIndex >= s.data.Length )
			{
				throw new ArgumentOutOfRangeException( "end" );
			}

			int length = endIndex - startIndex;
			this.dataArray = this.data = new ulong[ length ];
			this.max = this.min = s.data[ startIndex ];
			int targetIndex = 0;

			// An IndexOutOfRangeException in the copy is swallowed, and updated then stays false.
			try
			{
				for( int i = startIndex; i < endIndex; i++ )
				{
					this.data[ targetIndex ] = s.data[ i ];
					this.max = Math.Max( this.max, this.data[ targetIndex ] );
					this.min = Math.Min( this.min, this.data[ targetIndex ] );
					targetIndex++;
				}

				this.updated = true;
			}
			catch( System.IndexOutOfRangeException )
			{
			}
		}

		/// <summary>
		/// Initializes a new instance of the SignalUL class.
		/// </summary>
		/// <param name="info">Serialization info. Containing OffsetX, OffsetY, ScaleX, ScaleY, max, min, data and SignalType.</param>
		/// <param name="context">Streaming context.</param>
		protected SignalUL( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			// The key names must match those written in GetObjectData.
			this.dataArray =
				data = ( ulong[] )info.GetValue( "data", typeof( ulong[] ) );
			max = info.GetUInt64( "max" );
			min = info.GetUInt64( "min" );
		}
		#endregion

		#region Public Properties
		private ulong[] data
		{
			get
			{
				return this.Data;
			}
			set
			{
				this.Data = value;
			}
		}

		/// <summary>
		/// Gets the max and min values in the signal.
		/// </summary>
		public override RangeD RangeY
		{
			get
			{
				if( !updated )
				{
					Update();
				}
				// The cached native min and max are converted with the current Y offset and scale;
				// a negative scale from Invert swaps which end is low.
				return this.ConvertY( new RangeUL( min, max ) );
			}
		}

		/// <summary>
		/// Returns the theoretical max and min values in the signal.
		/// </summary>
		public RangeD TotalRangeY
		{
			get
			{
				return this.ConvertY( new RangeUL( 0ul, ulong.MaxValue ) );
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Create a clone of the signal.
		/// </summary>
		/// <returns>Cloned signal.</returns>
		public SignalUL Clone()
		{
			return ( SignalUL )this.clone();
		}

		/// <summary>
		/// Create a clone of the signal without data.
		/// </summary>
		/// <returns>Cloned signal.</returns>
		public SignalUL CloneEmpty()
		{
			return ( SignalUL )this.cloneEmpty();
		}

		/// <summary>
		/// Updates values that are calculated upon request.
		/// </summary>
		public override void Update()
		{
			if( data != null && data.Length > 0 )
			{
				// Computes min and max over the whole signal and stores them in the cache that
				// RangeY reads.
				RangeUL range = this.GetRangeY( ConvertX( this.RangeX.Low ), ConvertX( this.RangeX.High ) );
				this.min = range.Low;
				this.max = range.High;
			}

			updated = true;
		}
		
		/// <summary>
		/// Convert a native amplitude to a scientific value.
		/// </summary>
		/// <param name="s">Native sample.</param>
		/// <returns>Scientific value.</returns>
		public override double ConvertY( ulong s )
		{
			return y.Offset + s * y.Scale;
		}

		/// <summary>
		/// Convert a double amplitude to a native value.
		/// </summary>
		/// <param name="d">scientific value.</param>
		/// <returns>Native amplitude.</returns>
		public override ulong ConvertY( double d )
		{
			// Rounds to the nearest native value before the cast to ulong.
			return ( ulong )Math.Round( ( d - y.Offset ) / y.Scale );
		}

		/// <summary>
		/// Convert a native amplitude range to a scientific value.
		/// </summary>
		/// <param name="s">Native range.</param>
		/// <returns>Scientific range.</returns>
		public RangeD ConvertY( RangeUL s )
		{
			return y.Offset + s * y.Scale;
		}

		/// <summary>
		/// Convert a scientific amplitude range to a native value.
		/// </summary>
		/// <param name="d">Scientific range.</param>
		/// <returns>Native range.</returns>
		public RangeUL ConvertY( RangeD d )
		{
			return RangeUL.Round( ( d - y.Offset ) / y.Scale );
		}

		/// <summary>
		/// Gets the true Y range of the samples in the range specified.
		/// </summary>
		/// <remarks>
		/// Does not use cached max and min values.
		/// </remarks>
		/// <param name="start">Starting position.</param>
		/// <param name="end">Ending position.</param>
		/// <returns>Range of the amplitudes.</returns>
		public override RangeD GetRangeY( double start, double end )
		{
			return y.Offset + ( GetRangeY( ConvertX( start ), ConvertX( end ) ) * y.Scale );
		}

		/// <summary>
		/// Gets the true Y range of the samples in the range specified.
		/// </summary>
		/// <remarks>
		/// Does not use cached max and min values.
		/// </remarks>
		/// <param name="startIndex">Starting position in native samples.</param>
		/// <param name="endIndex">Ending position in native samples.</param>
		/// <returns>Range of the native samples.</returns>
		private RangeUL GetRangeY( int startIndex, int endIndex )
		{
			if( startIndex > endIndex )
			{
				// When start comes after end the range wraps past the end of the data, and the two
				// pieces are joined into one range.
				return ArrayTools.Range( this.data, startIndex, this.data.Length - 1 ).Union( ArrayTools.Range( this.data, 0, endIndex ), false );
			}
			else
			{
				return ArrayTools.Range( this.data, startIndex, endIndex );
			}
		}

		/// <summary>
		/// Returns the Y only the specified x.
		/// </summary>
		/// <param name="x">The x position.</param>
		/// <returns>The y value.</returns>
		public override double GetValue( int x )
		{
			return ConvertY( this.data[ x ] );
		}

		/// <summary>
		/// Draws the signal on a Graphics object.
		/// </summary>
		/// <param name="g">Graphics to draw on.</param>
		/// <param name="canvas">Area at the Graphics to draw.</param>
		/// <param name="rangeX">Range of x to draw.</param>
		/// <param name="rangeY">Range of y to draw.</param>
		/// <param name="clip">The range to clip to.</param>
		/// <param name="pen">The pen to use.</param>
		/// <param name="drawType">The draw type.</param>
		public override void Draw( Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods drawType )
		{
			if( data != null && data.Length > 0 )
			{
				if( !updated )
				{
					Update();
				}

				if( !rangeX.Intersects( this.RangeX ) )
				{
					// Signal starts after graph.
					return;
				}

				RangeD drawRangeX = rangeX.Intersection( RangeX );
				RangeI drawIndicies = new RangeI( ConvertX( drawRangeX.Low ), ConvertX( drawRangeX.High ) );
				RangeI drawX = new RangeI( ( int )( ( double )canvas.Left + ( ( drawRangeX.Low - rangeX.Low ) / rangeX.Length * ( double )( canvas.Right - canvas.Left ) ) ),
										 ( int )( ( double )canvas.Left + ( ( drawRangeX.High - rangeX.Low ) / rangeX.Length * ( double )( canvas.Right - canvas.Left ) ) ) );

				RangeI clipX = new RangeI( clip.Left, clip.Right );
				if( !drawX.Intersects( clipX ) )
				{
					// Signal is after clip.
					return;
				}
				else
				{
					clipX = drawX.Intersection( clipX );
				}

				if( !rangeY.Intersects( RangeY ) )
				{
					// Signal is outside of axis.
					return;
				}
				else
				{
					rangeY.Intersection( RangeY );
				}

				// Pixels per Y unit is negative because screen Y grows downward; the offset places
				// the low end of rangeY at canvas.Bottom.
				double pixelsPerY = ( canvas.Top - canvas.Bottom ) / rangeY.Length;
				double axisYatY = canvas.Bottom - rangeY.Low * pixelsPerY;

				double canvasScaleY = y.Scale * pixelsPerY;
				double canvasOffsetY = axisYatY + ( y.Offset * pixelsPerY );

				// A zero-length rangeY or an infinite or undefined scale makes these values NaN or
				// infinite; the drawing stops here with an exception rather than drawing garbage.
				if( double.IsNaN( canvasScaleY ) || double.IsInfinity( canvasScaleY ) )
				{
					throw new BrivaVikException( "Could not calculate scale." );
				}
				if( double.IsNaN( canvasOffsetY ) || double.IsInfinity( canvasOffsetY ) )
				{
					throw new BrivaVikException( "Could not calculate offset." );
				}

				// When there are more samples than pixels, each pixel column is drawn as the min
				// to max span, or the average, of its group of samples.
				if( drawIndicies.Length > drawX.Length )
				{
					// More visible samples than pixels.
					float pixlesPerSample = ( float )drawIndicies.Length / ( float )drawX.Length;
					int i, k, l, n;

					if( drawType == DrawingMethods.MinMax )
					{
						// The first sample index is the first visible one plus the clip start in
						// pixels times the samples per pixel.
						k = drawIndicies.Low + ( int )( ( clipX.Low - drawX.Low ) * pixlesPerSample );

						for( int s = clipX.Low - drawX.Low; s <= clipX.High - drawX.Low; s++ )
						{
							i = k;
							k = Math.Min( drawIndicies.Low + ( int )( ( s + 1 ) * pixlesPerSample ), data.Length - 1 );

							RangeD minMax = canvasOffsetY + ( ArrayTools.Range( data, i, k ) * canvasScaleY );
							l = ( int )minMax.Low;
							n = ( int )minMax.High;

							// A span of less than two pixels is drawn as a one-pixel horizontal
							// line so the column stays visible.
							if( n - l < 2 && n - l > -1 )
							{
								// Less than one pixel between.
								g.DrawLine( pen, drawX.Low + s, l, drawX.Low + s + 1, l );
							}
							else
							{
								g.DrawLine( pen, drawX.Low + s, l, drawX.Low + s, n );
							}
						}
					}
					else if( drawType == DrawingMethods.Average )
					{
						// The average method draws one point per pixel from samples centred on
						// half-pixel positions, joining each point to the one before.
						k = drawIndicies.Low + ( int )( pixlesPerSample / 2 );
						n = ( int )( canvasOffsetY + ArrayTools.Average( data, drawIndicies.Low, k ) * canvasScaleY );

						for( int s = 1; s <= drawX.Length; s++ )
						{
							i = Math.Min( k, data.Length - 1 );
							k = Math.Min( drawIndicies.Low + ( int )( ( s + 0.5f ) * pixlesPerSample ), data.Length - 1 );

							l = n;
							n = ( int )( canvasOffsetY + ArrayTools.Average( data, i, k ) * canvasScaleY );

							g.DrawLine( pen, drawX.Low + s - 1, l, drawX.Low + s, n );
						}
					}
				}
				else
				{
					double pixelsPerSample = canvas.Width / rangeX.Length;
					float sampleWidth = ( float )( pixelsPerSample * this.x.Scale );

					// Starts one sample earlier when there is room, so the line enters the canvas
					// from its left edge.
					int pt = canvas.Left + ( int )Math.Round( ( ConvertX( drawIndicies.Low ) - rangeX.Low ) * pixelsPerSample );
					if( pt > canvas.Left && drawIndicies.Low > 0 )
					{
						drawIndicies.Low -= 1;
						pt = canvas.Left + ( int )Math.Round( ( ConvertX( drawIndicies.Low ) - rangeX.Low ) * pixelsPerSample );
					}
					// Adds one sample at the high end, capped at the last index, so the final
					// segment reaches the edge of the visible range.
					drawIndicies.High = Math.Min( data.Length - 1, drawIndicies.High + 1 );

					int p1, p2;
					p2 = pt;
					int y2 = ( int )( canvasOffsetY + data[ drawIndicies.Low ] * canvasScaleY );
					for( int i = 1; i < drawIndicies.Length + 1; i++ )
					{
						p1 = p2;
						p2 = pt + ( int )( i * sampleWidth );
						int y1 = y2;
						y2 = ( int )( canvasOffsetY + data[ drawIndicies.Low + i ] * canvasScaleY );

						g.DrawLine( pen, p1, y1, p2, y2 );
					}
				}
			}
		}
		#endregion

		#region Operators

		/// <summary>
		/// Invert a Signal.
		/// </summary>
		public override void Invert()
		{
			// Negating both the offset and the scale negates every physical value without touching
			// the stored samples.
			this.y.Offset = -this.y.Offset;
			this.y.Scale = -this.y.Scale;
		}
		#endregion
		#region Misc

		/// <summary>
		/// Converts the value of a Signal to its equivalent string representation.
		/// </summary>
		/// <returns>The string representation of the value of this instance.</returns>
		public override string ToString()
		{
			string str = this.GetType().ToString();

			if( data == null )
			{
				str += " Data=<null>";
			}
			else if( data.Length == 0 )
			{
				str += " Data.Length=0";
			}
			else
			{
				str =
					str
					+ " X[" + x.Unit.ToString( ConvertX( 0 ) )
					+ "," + x.Unit.ToString( ConvertX( Data.Length - 1 ) )
					+ "," + Data.Length + "samples]"
					+ " Y[" + y.Unit.ToString( RangeY.Low )
					+ "," + y.Unit.ToString( RangeY.High ) + "]";
			}

			return str;
		}
		#endregion

		#region Operators

		/// <summary>
		/// Concatenate two signals.
		/// </summary>
		/// <param name="s">Signal to concatenate.</param>
		public override void Concatenate( Signal s )
		{
			if( s is SignalUL )
			{
				Concatenate( ( SignalUL )s );
			}
			else
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Concatenate two signals.
		/// </summary>
		/// <param name="s">Signal to concatenate.</param>
		public void Concatenate( SignalUL s )
		{
			// Samples are appended as they stand, so the X scale and the Y offset and scale must
			// match for the values to keep their meaning. The X offset is not compared.
			if( s.x.Scale != this.x.Scale )
			{
				throw new ArgumentException( "Signals must have the same ScaleX.", "s.ScaleX" );
			}
			if( s.y.Offset != this.y.Offset )
			{
				throw new ArgumentException( "Signals must have the same OffsetY.", "s.OffsetY" );
			}
			if( s.y.Scale != this.y.Scale )
			{
				throw new ArgumentException( "Signals must have the same ScaleY.", "s.ScaleY" );
			}
			if( s.Data == null || s.Data.Length == 0 )
			{
				return;
			}

			int offset = this.data.Length;
			Resize( this.data.Length + s.data.Length );
			Array.Copy( s.data, 0, this.data, offset, s.data.Length );

			// The cached range is merged only when both caches are valid; otherwise it is marked
			// for recalculation.
			if( this.updated && s.updated )
			{
				if( s.min < this.min )
				{
					this.min = s.min;
				}
				if( s.max > this.max )
				{
					this.max = s.max;
				}
			}
			else
			{
				this.updated = false;
			}

			OnChanged( this, null );
		}

		/// <summary>
		/// Add a value onto all amplitudes.
		/// </summary>
		/// <param name="offset">Value to add.</param>
		public override void Add( double offset )
		{
			// Only the Y offset changes; the stored samples and the cached native min and max stay
			// valid.
			y.Offset += offset;
		}

		/// <summary>
		/// Scale the signal.
		/// </summary>
		/// <param name="scale">Scalar factor to apply.</param>
		public override void Scale( double scale )
		{
			y.Scale *= scale;
			y.Offset *= scale;
		}
		public override void Stretch( double scale, double center )
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Misc

		/// <summary>
		/// Creates a clone of the signal including data.
		/// </summary>
		/// <returns>Cloned signal.</returns>
		protected override Signal clone()
		{
			return new SignalUL( this, true );
		}

		/// <summary>
		/// Creates a clone of the signal without data.
		/// </summary>
		/// <returns>Cloned signal.</returns>
		protected override Signal cloneEmpty()
		{
			return new SignalUL( this, false );
		}

		/// <summary>
		/// Creates a clone of the signal with an empty data array of the given size.
		/// </summary>
		/// <param name="capacity">Number of samples in the new data array.</param>
		/// <returns>Cloned signal.</returns>
		protected override Signal cloneEmpty( int capacity )
		{
			SignalUL newSignal = new SignalUL( this, false );
			// Data is set through the property, so the samples start as zeros.
			newSignal.Data = new ulong[ capacity ];
			return newSignal;
		}

		protected override Signal resample( int numPoints )
		{
			// No resampling is written for this type; Resample here would call back into this method.
			throw new NotSupportedException();
		}
		#endregion

		#region IO

		/// <summary>
		/// Save a Signal to file.
		/// </summary>
		/// <param name="bw">Writer to use.</param>
		public override void Save( BinaryWriter bw )
		{
			// Use compression.
			bool useCompression = true;

			save_1_4( bw, useCompression );
		}

		/// <summary>
		/// Save a Signal to file using version 1.4 of the specification.
		/// </summary>
		/// <remarks>
		/// Data is out of sync with version number.
		/// </remarks>
		/// <param name="bw">Writer to use.</param>
		/// <param name="useCompression">Whether to use compression.</param>
		protected void save_1_4( BinaryWriter bw, bool useCompression )
		{
			// The layout is the type name, the major and minor version bytes, the base fields from
			// SaveData, the sample count, the compression flag, then the samples. Load reads these
			// fields in the same order, so both methods must change together.
			bw.Write( "SignalUL" );
			// The version bytes are fixed at 1.4 here, and Load reads them back to choose load_1.
			bw.Write( ( byte )1 );		// Cannot be set as the save methods are overridden.
			bw.Write( ( byte )4 );

			SaveData( bw );

			// Write samples.

			bw.Write( data == null ? 0 : data.Length );
			bw.Write( useCompression && data != null );
			if( data != null )
			{
				if( useCompression )
				{
					using( MemoryStream ms = new MemoryStream() )
					{
						// IsStreamOwner is false so that disposing the writer finishes the GZip
						// stream and flushes its trailer without closing ms. ms.Length is read
						// only after the using block, so it covers the complete compressed block.
						GZipOutputStream s = new GZipOutputStream( ms );
						s.IsStreamOwner = false;
						using( BinaryWriter sr = new BinaryWriter( s ) )
						{
							for( int i = 0; i < data.Length; i++ )
							{
								sr.Write( data[ i ] );
							}
						}

						// The compressed byte count comes before the block so that load_1 knows
						// how many bytes to read before it decompresses.
						bw.Write( ( int )ms.Length );
						ms.WriteTo( bw.BaseStream );
					}
				}
				else
				{
					// Without compression each sample takes 8 bytes, and load_1 reads length
					// values of 8 bytes each.
					for( int i = 0; i < data.Length; i++ )
					{
						bw.Write( data[ i ] );
					}
				}
			}
		}

		/// <summary>
		/// Load a Signal from file.
		/// </summary>
		/// <param name="br">Reader to read data from.</param>
		public void Load( BinaryReader br )
		{
			long start = br.BaseStream.Position;
			// PeekChar only looks ahead and moves nothing, so ReadString still reads the type name
			// from the current position.
			br.PeekChar();
			string fileType = br.ReadString();
			// The stored type name must match this class exactly, otherwise nothing further is
			// read.
			if( fileType != typeof( SignalUL ).Name )
			{
				throw new Exception( "Could not load " + this.GetType().Name + " from stream" );
			}

			byte majorVersion = br.ReadByte();
			byte minorVersion = br.ReadByte();

			// Only major version 1 is read here; the minor version is passed on but the shown
			// reader treats every 1.x the same.
			switch( majorVersion )
			{
				case 1:
					load_1( br, minorVersion );
					break;

				default:
					throw new BrivaVikFileVersionException( "Could not load " + this.GetType().Name + " version: " + majorVersion + "." + minorVersion + " from stream." );
			}
		}

		/// <summary>
		/// Load a Signal from file using version 1 of the specification.
		/// </summary>
		/// <param name="br">Reader to read data from.</param>
		/// <param name="minorVer">Minor version of format.</param>
		protected void load_1( BinaryReader br, byte minorVer )
		{
			try
			{
				LoadData( br );

				int length = br.ReadInt32();
				bool useCompression = br.ReadBoolean();

				if( useCompression )
				{
					// The compressed block is prefixed with its byte length, as save_1_4 writes
					// it, so the reader takes exactly that many bytes and leaves the stream at the
					// start of whatever follows.
					int compressedLength = br.ReadInt32();
					byte[] rawBytes = readBlock( br.BaseStream, compressedLength );

					using( BinaryReader sr = new BinaryReader( new GZipInputStream( new MemoryStream( rawBytes ) ) ) )
					{
						// The compressed byte count is passed as the capacity hint; readSamples
						// caps it at length and grows the array if the data turns out larger.
						dataArray = data = readSamples( sr, length, rawBytes.Length );
					}

					rawBytes = null;
				}
				else
				{
					int initialCapacity = 0;
					if( br.BaseStream.CanSeek )
					{
						// Sizes the first allocation from the bytes left in the stream, eight per
						// sample, so a header length larger than the stream holds does not
						// allocate the whole array up front. Example: 800 bytes left gives room
						// for 100 samples. On a stream that cannot seek the capacity stays 0 and
						// the array grows from one element.
						initialCapacity = ( int )Math.Min( int.MaxValue, Math.Max( 0L, br.BaseStream.Length - br.BaseStream.Position ) / sizeof( ulong ) );
					}
					dataArray = data = readSamples( br, length, initialCapacity );
				}
			}
			catch( Exception )
			{
				// Every failure inside the version 1 reader, including a stream that ends early or
				// a corrupt GZip block, is reported as a file version exception.
				throw new BrivaVikFileVersionException( "Could not load " + this.GetType().Name + " version: 1." + minorVer + " from stream." );
			}
		}

		/// <summary>
		/// Reads up to the given number of bytes, allocating only as data arrives.
		/// </summary>
		/// <param name="stream">Stream to read from.</param>
		/// <param name="count">Number of bytes to read.</param>
		/// <returns>Bytes read.</returns>
		private static byte[] readBlock( Stream stream, int count )
		{
			using( MemoryStream ms = new MemoryStream() )
			{
				// The buffer is at most 81920 bytes and the MemoryStream grows only as bytes
				// arrive, so a large compressedLength in the header does not allocate memory on
				// its own.
				byte[] buffer = new byte[ Math.Min( count, 81920 ) ];
				while( count > 0 )
				{
					int n = stream.Read( buffer, 0, Math.Min( buffer.Length, count ) );
					// Stops early at the end of the stream; the returned array can then be shorter
					// than count, and the short block shows up as a failure while decompressing.
					if( n <= 0 )
					{
						break;
					}
					ms.Write( buffer, 0, n );
					count -= n;
				}
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Reads the given number of samples, growing the array as samples are read.
		/// </summary>
		/// <param name="reader">Reader to read samples from.</param>
		/// <param name="length">Number of samples.</param>
		/// <param name="initialCapacity">Initial size of the array.</param>
		/// <returns>Samples read.</returns>
		private static ulong[] readSamples( BinaryReader reader, int length, int initialCapacity )
		{
			// The array starts at the smaller of the declared length and the capacity hint, so the
			// header length alone never sets the allocation size.
			ulong[] samples = new ulong[ Math.Min( length, initialCapacity ) ];
			for( int i = 0; i < length; i++ )
			{
				if( i == samples.Length )
				{
					// Doubles the array when it is full, capped at the declared length; Math.Max
					// keeps the first growth from a zero-size array at one element. Example: with
					// length 5 and no hint the sizes run 1, 2, 4, 5.
					Array.Resize( ref samples, ( int )Math.Max( 1L, Math.Min( ( long )samples.Length * 2, length ) ) );
				}
				// A stream that ends before length samples makes ReadUInt64 throw, and load_1
				// turns that into a BrivaVikFileVersionException.
				samples[ i ] = reader.ReadUInt64();
			}
			return samples;
		}
		#endregion

		#region ISerializable interface implementation
		/// <summary>
		/// Implements the ISerializable interface and returns the data needed to serialize this SignalUL.
		/// </summary>
		/// <param name="info">Serialization info. Containing OffsetX, OffsetY, ScaleX, ScaleY, max, min and data.</param>
		/// <param name="context">Streaming context.</param>
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			info.AddValue( "data", this.data );
			info.AddValue( "max", this.max );
			info.AddValue( "min", this.min );
		}
		#endregion
	}
}
