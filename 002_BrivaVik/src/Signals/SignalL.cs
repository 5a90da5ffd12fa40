using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using BrivaVik.Ranges;

using ICSharpCode.SharpZipLib.GZip;

namespace BrivaVik.Signals {
	/// <summary>
	/// A class to represent a Signed Long signal.
	/// </summary>
	/// <see cref="SignalD"/>
	[Serializable]
	public partial class SignalL : Signal1<long>, ISerializable {
		#region Operators
		public static SignalL operator- ( SignalL s ) {
			SignalL clone = s.Clone();
			clone.Invert();
			return clone;
		}
		public static SignalL operator~ ( SignalL s ) {
			SignalL clone = s.Clone();
			clone.Invert();
			return clone;
		}
		public static SignalL operator+ ( SignalL s0, SignalL s1 ) {
			SignalL clone = s0.Clone();
			clone.Add( s1 );
			return clone;
		}
		public static SignalL operator+ ( SignalL s, double offset ) {
			SignalL clone = s.Clone();
			clone.Add( offset );
			return clone;
		}
		public static SignalL operator- ( SignalL s0, SignalL s1 ) {
			SignalL clone = s0.Clone();
			clone.Subtract( s1 );
			return clone;
		}
		public static SignalL operator& ( SignalL s0, SignalL s1 ) {
			SignalL clone = s0.Clone();
			clone.Concatenate( s1 );
			return clone;
		}
		public static SignalL operator* ( SignalL s, double scale ) {
			SignalL clone = s.Clone(); 
			clone.Scale( scale );
			return clone;
		}
		public static SignalL operator/ ( SignalL s, double scale ) {
			SignalL clone = s.Clone(); 
			// Division is multiplication of the y scale by the reciprocal.
			clone.Scale( 1 / scale );
			return clone;
		}
		public static SignalL operator>> ( SignalL s, int i ) {
			SignalL clone = s.Clone();
			clone.Shift( i );
			return clone;
		}
		public static SignalL operator<< ( SignalL s, int i ) {
			SignalL clone = s.Clone();
			// Left shift is a right shift by the negated count.
			clone.Shift( -i );
			return clone;
		}
		#endregion
		#region Conversion operators
		public static explicit operator SignalL( SignalSB s ) { return Convert( s ); }
		public static explicit operator SignalL( SignalB  s ) { return Convert( s ); }
		public static explicit operator SignalL( SignalS  s ) { return Convert( s ); }
		public static explicit operator SignalL( SignalUS s ) { return Convert( s ); }
		public static explicit operator SignalL( SignalI  s ) { return Convert( s ); }
		public static explicit operator SignalL( SignalUI s ) { return Convert( s ); }
		public static explicit operator SignalL( SignalUL s ) { return Convert( s ); }
		public static explicit operator SignalL( SignalF  s ) { return Convert( s ); }
		public static explicit operator SignalL( SignalD  s ) { return Convert( s ); }
		#endregion

		#region Static functions
		public static SignalL Convert ( Signal s ) {
			if ( System.Object.ReferenceEquals( s, null ) ) { return null; }
			if ( s is SignalSB ) { return new SignalL( (SignalSB)s ); }
			if ( s is SignalB  ) { return new SignalL( (SignalB) s ); }
			if ( s is SignalS  ) { return new SignalL( (SignalS) s ); }
			if ( s is SignalUS ) { return new SignalL( (SignalUS)s ); }
			if ( s is SignalI  ) { return new SignalL( (SignalI) s ); }
			if ( s is SignalUI ) { return new SignalL( (SignalUI)s ); }
			// A SignalL is returned as the same instance, not a copy.
			if ( s is SignalL  ) { return (SignalL)s; }
			if ( s is SignalUL ) { return new SignalL( (SignalUL)s ); }
			if ( s is SignalF  ) { return new SignalL( (SignalF) s ); }
			if ( s is SignalD  ) { return new SignalL( (SignalD) s ); }
			// Any other Signal subtype is rejected.
			throw new Exception( "Can not convert \"" + s.GetType().Name + "\" to " + typeof( SignalL ).Name );
		}
		public static double Average ( SignalL s ) {
			// The average is computed on raw values, then mapped to y units with the scale and
			// offset.
			return ArrayTools.Average(s.Data, 0, s.Data.Length-1) * s.y.Scale + s.y.Offset;
		}
		public static double Average ( SignalL s, RangeD range ) {
			return ArrayTools.Average(s.Data, s.ConvertX(range.Low), s.ConvertX(range.High)) * s.y.Scale + s.y.Offset;
		}
		public static double Average ( SignalL s, double start, double end ) {
			return ArrayTools.Average( s.Data, s.ConvertX( start ), s.ConvertX( end ) ) * s.y.Scale + s.y.Offset;
		}

		/// <summary>
		/// A single signal is returned as the same instance, not a copy. Two or more signals are
		/// always joined into a new signal.
		/// </summary>
		public static SignalL Concatenate ( params SignalL[] l ) {
			if ( l == null ) { throw new ArgumentNullException( "l" ); }
			if ( l.Length < 1 ) { throw new ArgumentException( "l.Length=0", "l" ); }

			if ( l.Length == 1 ) { return l[0]; }

			bool b = true;

			for ( int i = 1; i < l.Length; i++ ) {
				if ( l[i-1].x.Scale != l[i].x.Scale ) {
					b = false; 
					break;
				}
				if ( l[i-1].y.Scale != l[i].y.Scale || l[i-1].y.Offset != l[i].y.Offset ) {
					b = false; 
					break;
				}
			}
			// When all x and y scales and y offsets match, the raw values are joined directly.
			// Otherwise every signal goes through SignalD and the result is mapped back to the full
			// long range.
			if ( b ) {
				SignalL s = l[0].Clone();
				for ( int i = 1; i < l.Length; i++ ) {
					s.Concatenate( l[i] );
				}
				return s;
			}

			SignalD d = SignalD.Convert( l[0] );
			for ( int i = 1; i < l.Length; i++ ) {
				d.Concatenate( SignalD.Convert( l[i] ) );
			}

			return Convert( d );
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Creates an empty <see cref="SignalL"/> instance.
		/// </summary>
		public SignalL () : base () {
		}
		/// <summary>
		/// Creates a cleared <see cref="SignalL"/> instance.
		/// </summary>
		/// <param name="numPoints">The number of points.</param> 
		public SignalL ( int numPoints ) : base ( numPoints ) {
		}
		/// <summary>
		/// Creates a <see cref="SignalL"/> instance.
		/// </summary>
		/// <param name="data">The values to copy.</param> 
		public SignalL ( long[] data ) : base ( data ) {
		}

		/// <summary>
		/// Creates a new <see cref="SignalL"/> that encapsulats the supplied data.
		/// </summary>
		/// <param name="s">A <see cref="SignalL"/> to copy base-signal attributes from.</param>
		/// <param name="data">The data.</param>
		/// <param name="offset">The start index to copy from.</param>
		/// <param name="count">The number of data points.</param>
		protected SignalL ( Signal1 s, long[] data, int offset, int count ) : base ( s, data, offset, count ) {
		}
		/// <summary>
		/// Creates a deep copy of a <see cref="SignalL"/>.
		/// </summary>
		/// <param name="s">The <see cref="SignalL"/> to be copied</param>
		public SignalL ( SignalL s ) : this ( s, true ) {
		}
		/// <summary>
		/// Creates an empty copy or a deep copy of a <see cref="SignalL"/>.
		/// </summary>
		/// <param name="s">The <see cref="SignalL"/> to be copied</param>
		/// <param name="copyData">if <see langword="true"/> then a deep copy of the data is made, <see langword="false"/> then only an empty (clear) copy is created.</param>
		protected SignalL ( SignalL s, bool copyData ) : base ( s ) {
			// A deep copy also takes the cached min and max. An empty copy is marked not updated
			// so they are recomputed.
			if ( copyData ) { 
				dataArray = data = (long[])s.data.Clone();
				this.max = s.max;
				this.min = s.min;
			} else {
				this.updated = false;
			}
		}

		public SignalL ( SignalSB s ) : base ( s ) {
			dataArray = data = new long[s.Data.Length];
			for ( long l = 0; l < s.Data.Length; l++ ) {
				data[l] = s.Data[l];
			}
			this.updated = false;
		}
		public SignalL ( SignalB s ) : base ( s ) {
			dataArray = data = new long[s.Data.Length];
			for ( long l = 0; l < s.Data.Length; l++ ) {
				data[l] = s.Data[l];
			}
			this.updated = false;
		}
		public SignalL ( SignalS s ) : base ( s ) {
			dataArray = data = new long[s.Data.Length];
			for ( long l = 0; l < s.Data.Length; l++ ) {
				data[l] = s.Data[l];
			}
			this.updated = false;
		}
		public SignalL ( SignalUS s ) : base ( s ) {
			dataArray = data = new long[s.Data.Length];
			for ( long l = 0; l < s.Data.Length; l++ ) {
				data[l] = s.Data[l];
			}
			this.updated = false;
		}
		public SignalL ( SignalI s ) : base ( s ) {
			dataArray = data = new long[s.Data.Length];
			for ( long l = 0; l < s.Data.Length; l++ ) {
				data[l] = s.Data[l];
			}
			this.updated = false;
		}
		public SignalL ( SignalUI s ) : base ( s ) {
			dataArray = data = new long[s.Data.Length];
			for ( long l = 0; l < s.Data.Length; l++ ) {
				data[l] = s.Data[l];
			}
			this.updated = false;
		}
		public SignalL ( SignalUL s ) : base ( s ) {
			dataArray = data = new long[s.Data.Length];
			for ( long l = 0; l < s.Data.Length; l++ ) {
				// Unchecked cast: values above long.MaxValue become negative.
				data[l] = (long)s.Data[l];
			}
			this.updated = false;
		}
		public SignalL ( SignalF s ) : base ( s ) {
			// Scale y so the largest magnitude of the source range maps to 2^62, half of
			// long.MaxValue, because long.MaxValue as a double is 2^63, one past the largest long.
			// For a source range of -2 to 5, y.Scale is 5 / 2^62, so 5 becomes 2^62 and -2 about
			// -0.4 of it. y.Offset is not used in the mapping.
			double scalePos = Math.Max( Math.Abs( s.RangeY.High ), Math.Abs( s.RangeY.Low ) );
			y.Scale = scalePos / ( long.MaxValue / 2 );
			dataArray = data = new long[s.Data.Length];
			for ( long l = 0; l < s.Data.Length; l++ ) {
				data[l] = (long)( s.Data[l] / ScaleY );
			}
			this.updated = false;
		}
		public SignalL ( SignalD s ) : base ( s ) {
			// Same mapping as the SignalF conversion: the larger of |High| and |Low| lands on
			// 2^62. Data is only allocated when the source has data.
			double scalePos = Math.Max( Math.Abs( s.RangeY.High ), Math.Abs( s.RangeY.Low ) );
			y.Scale = scalePos / ( long.MaxValue / 2 );
			if ( s.Data != null ) {
				dataArray = data = new long[s.Data.Length];
				for ( long l = 0; l < s.Data.Length; l++ ) {
					data[l] = (long)( s.Data[l] / ScaleY );
				}
			}
			this.updated = false;
		}

		/// <summary>
		/// Creates a cleared <see cref="SignalL"/> instance.
		/// </summary>
		/// <param name="numPoints">The number of points.</param> 
		/// <param name="scaleX">The scale of the x-axis.</param> 
		/// <param name="scaleY">The scale of the y-axis.</param> 
		public SignalL ( int numPoints, double scaleX, double scaleY ) : this ( numPoints ) {
			x.Scale = scaleX;
			y.Scale = scaleY;
		}
		/// <summary>
		/// Creates a cleared <see cref="SignalL"/> with the spec. range and bounds for the x-axis and y-axis.
		/// </summary>
		/// <param name="numPoints">The number of points.</param> 
		/// <param name="RangeX">The range of the x-axis.</param> 
		/// <param name="scaleY">The scale of the y-axis.</param> 
		public SignalL ( int numPoints, RangeD RangeX, double scaleY ) : this ( numPoints ) {
			x.Offset = RangeX.Low;
			// The step is the range length divided by the point count. For example, 0 to 10 over
			// 100 points gives 0.1 per point.
			x.Scale  = RangeX.Length / numPoints;
			y.Scale  = scaleY;
		}
		public SignalL ( int numPoints, double scaleX, double scaleY, long[] data ) : this ( numPoints ) {
			x.Scale = scaleX;
			y.Scale = scaleY;
			ArrayTools.Copy( data, this.data, numPoints );
			this.updated = false;
		}

		/// <summary>
		/// Creates a new <see cref="SignalL"/> instance from the specified 
		/// particulars. 
		/// </summary>
		/// <param name="offsetX">Specifies the offset along the x-coordinate.</param>
		/// <param name="scaleX">Specifies the differential distance between points along the x-coordinate.</param>
		/// <param name="offsetY">Specifies the offset along the y-coordinate.</param>
		/// <param name="scaleY">Specifies the differential distance between points along the y-coordinate.</param>
		/// <param name="data">An array of values to be used by the <see cref="SignalL"/>.</param>
		public SignalL ( double offsetX, double scaleX, double offsetY, double scaleY, long[] data ) {
			x.Offset = offsetX;
			x.Scale = scaleX;
			y.Offset = offsetY;
			y.Scale = scaleY;
			dataArray = this.data = data;
		}
		/// <summary>
		/// Creates a new <see cref="SignalL"/> from a stream.
		/// </summary>
		/// <param name="br">The stream to load</param>
		public SignalL ( BinaryReader br ) : base () {
			Load( br );
		}

		/// <summary>
		/// Creates a copy of the supplied <see cref="SignalL"/> clipped between the <paramref name="start"/> and <paramref name="end"/> points.
		/// </summary>
		/// <param name="s">The singal to copy data from.</param>
		/// <param name="start">The start point</param>
		/// <param name="end">The end point</param>
		public SignalL ( SignalL s, long start, long end ) : this () {
			if ( s == null ) { throw new ArgumentNullException( "s" ); }
			if ( start < 0 ) { throw new ArgumentOutOfRangeException( "start", "start < 0" ); }
			if ( end > s.data.Length ) { throw new ArgumentOutOfRangeException( "end", "end > s.length" ); }

			x.Offset = s.x.Offset + start * s.x.Scale;
			x.Scale  = s.x.Scale;
			y.Offset = s.y.Offset;
			y.Scale  = s.y.Scale;

			// The point at end is excluded: start 2, end 5 copies points 2, 3 and 4.
			long length = end - start;
			dataArray = data = new long[length];

			System.Array.Copy( s.data, start, data, 0, length );
		}
		/// <summary>
		/// Creates a copy of the supplied <see cref="SignalL"/> clipped between the <paramref name="start"/> and <paramref name="end"/> points.
		/// </summary>
		/// <param name="s">The singal to copy data from.</param>
		/// <param name="start">The start point</param>
		/// <param name="end">The end point</param>
		public SignalL ( SignalL s, double start, double end ) : this () {
			if ( s == null ) { throw new ArgumentNullException( "s" ); }

			x.Offset = start;
			x.Scale  = s.x.Scale;
			y.Offset = s.y.Offset;
			y.Scale  = s.y.Scale;

			// Indices are taken relative to the source x offset, while this copy starts its own x
			// axis at start.
			long start_ = (long)( ( start - s.x.Offset ) / x.Scale );
			long end_   = (long)( ( end   - s.x.Offset ) / x.Scale );

			if ( start_ < 0               ) { throw new ArgumentOutOfRangeException( "start" ); }
			// An end exactly at the signal length is pulled back one point so a range ending at
			// the last sample is accepted.
			if ( end_   == s.data.Length  ) { end_--; }
			if ( end_   >= s.data.Length  ) { throw new ArgumentOutOfRangeException( "end"   ); }

			long length = ( end_ - start_ );

			dataArray = data = new long[length];

			this.max = this.min = s.data[start_];

			long j = 0;
			try {
				for ( long i = start_; i < end_; i++ ) {
					data[j] = s.data[i];
					this.max = Math.Max( this.max, data[j] );
					this.min = Math.Min( this.min, data[j] );
					j++; 
				}
			} catch ( IndexOutOfRangeException ) { }
		}

		protected SignalL ( SerializationInfo info, StreamingContext context ) : base (info, context) {
			this.dataArray = this.data = (long[])info.GetValue( "data", typeof( long[] ) );
			this.max = info.GetInt64( "max" );
			this.min = info.GetInt64( "min" );
		}
		#endregion

		#region Properties
		private long[] data {
			get { return Data; }
			set { Data = value; }
		}
		public override RangeD RangeY {
			get {
				if ( !updated ) { Update(); }
				// A negative y.Scale reverses the order of raw values, so min and max are swapped
				// to keep Low <= High.
				if ( y.Scale > 0 ) {
					return new RangeD( this.ConvertY( min ), this.ConvertY( max ) );
				} else {
					return new RangeD( this.ConvertY( max ), this.ConvertY( min ) );
				}
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// A deep copy of the current <see cref="SignalL"/>.
		/// </summary>
		/// <returns>A deep copy of the current <see cref="SignalL"/>.</returns>
		public SignalL Clone () { return (SignalL)this.clone(); }
		/// <summary>
		/// Creates an clear copy of the current <see cref="SignalL"/>.
		/// </summary>
		/// <returns>A clear copy of the current <see cref="SignalL"/>.</returns>
		public SignalL CloneEmpty () { return (SignalL)this.cloneEmpty(); }

		public override void Update () {
			// On empty data min and max keep their previous values, but the signal is still marked
			// updated.
			if ( data != null && data.Length > 0 ) {
				RangeL range = GetRangeY( ConvertX( RangeX.Low ), ConvertX( RangeX.High ) );
				min = range.Low;
				max = range.High;
			}
			this.updated = true;
		}

		public override double ConvertY ( long s ) { return this.y.Offset + s * this.y.Scale; }
		/// <summary>
		/// Rounds to the nearest raw value rather than truncating.
		/// </summary>
		public override long ConvertY ( double d ) { return (long)Math.Round( ( d - this.y.Offset ) / this.y.Scale ); }
		public RangeD ConvertY ( RangeI r ) {
			return new RangeD (
				this.y.Offset + r.Low  * this.y.Scale,
				this.y.Offset + r.High * this.y.Scale 
				);
		}
		public RangeI ConvertY ( RangeD r ) {
			return new RangeI (
				(int)Math.Round( ( r.Low  - this.y.Offset ) / this.y.Scale ),
				(int)Math.Round( ( r.High - this.y.Offset ) / this.y.Scale ) 
				);
		}

		public override RangeD GetRangeY ( double start, double end ) {
			return this.y.Offset + GetRangeY( ConvertX( start ), ConvertX( end ) ) * this.y.Scale;
		}

		/// <summary>
		/// When startIndex is past endIndex the window wraps past the end of the array. The result
		/// is the union of the tail from startIndex and the head up to endIndex.
		/// </summary>
		private RangeL GetRangeY ( int startIndex, int endIndex ) {
			if ( startIndex > endIndex ) {
				return ArrayTools.Range( data, startIndex, data.Length-1 ).Union( ArrayTools.Range( data, 0, endIndex ), false );
			} else {
				return ArrayTools.Range( data, startIndex, endIndex );
			}
		}

		public override double GetValue ( int x ) { return ConvertY( data[x] ); }

		public override void Draw( Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods method ) {
			if ( data != null && data.Length > 0 ) {
				if ( !this.updated ) Update();
				if ( !rangeX.Intersects( RangeX ) ) return;
				RangeD rX0 = rangeX.Intersection( RangeX );
				RangeI rX  = new RangeI( ConvertX(rX0.Low), ConvertX(rX0.High) );

				RangeI rXc = new RangeI( 
					(int)( canvas.Left
					+ ( rX0.Low - rangeX.Low ) / rangeX.Length *(canvas.Right- canvas.Left )),
					(int)( canvas.Left 
					+ ( rX0.High - rangeX.Low) / rangeX.Length *(canvas.Right- canvas.Left )));

				RangeI rClip = new RangeI( clip.Left, clip.Right );
				if ( !rXc.Intersects( rClip ) ) return;
				rClip = rXc.Intersection( rClip );

				if ( !rangeY.Intersects( RangeY ) ) return;
				rangeY.Intersection( RangeY );

				// Screen y grows downward, so this factor is negative and higher values draw
				// nearer the top.
				double dXc =  ( canvas.Top - canvas.Bottom ) / rangeY.Length;
				double b = canvas.Bottom - (rangeY.Low) * dXc;

				// Pixel y is sma + raw * smp. Together these fold the signal's own y offset and
				// scale into the mapping onto the canvas.
				double smp = (y.Scale * dXc);
				double sma = (b + y.Offset * dXc);
	
				if ( double.IsNaN( smp ) || double.IsInfinity( smp ) ) { throw new BrivaVikException( "Could not calculate scale." ); }
				if ( double.IsNaN( sma ) || double.IsInfinity( sma ) ) { throw new BrivaVikException( "Could not calculate offset." ); }

				// Senario: signal is larger than available drawing-buffer (signal is sampled at higher frequency than screen resolution)
				if ( rX.Length > canvas.Width ) {
					float thisSamples = ( (float)rX.Length / rXc.Length );

					switch ( method ) {
						case DrawingMethods.MinMax :
							int numS = ( (int)( rX.Low + (double)( rClip.Low - rXc.Low ) * rX.Length / ( rXc.Length + 1 ) ) ) - 1;
							RangeI span = new RangeI();
							// The first span is the single sample just before the first column. It
							// lets the first column connect to the previous value.
							RangeI lastSpan = RangeI.Round( sma + ArrayTools.Range( Data, numS + 1, numS + 1 ) * smp );
							for ( int p = rClip.Low; p <= rClip.High; p++ ) {
								int numS0 = numS + 1;
								numS = ( int )( rX.Low + (double)( p + 1 - rXc.Low ) * rX.Length / ( rXc.Length + 1 ) );

								span = RangeI.Round(sma + ArrayTools.Range( Data, numS0, numS) * smp );

								g.DrawLine( pen, p, (int)span.Low, p, (int)span.High );
								// Adjacent columns whose spans do not overlap, or a span of zero
								// length, get a joining line from the previous column so the trace
								// has no gaps.
								if ( !span.Intersects( lastSpan ) || span.Length == 0 ) {
									if ( lastSpan.Low > span.High ) {
										g.DrawLine( pen, p - 1, (int)lastSpan.Low, p, (int)span.High );
									} else {
										g.DrawLine( pen, p - 1, (int)lastSpan.High, p, (int)span.Low );
									}
								}
								lastSpan = span;
							}
							break;
						case DrawingMethods.Average:
							// Each column draws the average of about thisSamples samples centred
							// on it, joined to the previous column's average. With 1000 samples
							// over 100 pixels, each average covers about 10 samples.
							numS = (int)rX.Low + (int)( thisSamples/2 );
							int top0 = (int)(sma + ArrayTools.Average( Data, (int)rX.Low, (int)numS ) * smp);
							int num0;
							for( int p = rXc.Low + 1; p <= rXc.High; p++ ) {
								// Indices are clamped to the last sample so the final columns do
								// not read past the data.
								num0 = (int)Math.Min(numS, Data.Length - 1);
								numS = Math.Min( (int)rX.Low + (int)( ( p - rXc.Low + 0.5f ) * thisSamples ), Data.Length - 1 );
								int top1 = top0;
								top0 = (int)(sma + ArrayTools.Average( Data, (int)num0, (int)numS ) * smp);
								g.DrawLine( pen, p - 1, top1, p, top0 );
							}
							break;
						default:
							throw new BrivaVikException( "Unknown drawing method." );
					}
				} else {
					// Senario: signal is small then available drawing-buffer (signal is sampled at lower frequency than screen resolution)
					double sampleWidth = canvas.Width / rangeX.Length;
					float signalWidth = (float)(sampleWidth * this.ScaleX);
					int xLineFirst = canvas.Left + (int)Math.Round( ( ConvertX( rX.Low ) - rangeX.Low ) * sampleWidth );

					// Keep the graph out of the left edge where it penetrates into the y-axis band. 
					if ( xLineFirst > canvas.Left && rX.Low > 0 ) {
						rX.Low -= 1;
						xLineFirst = canvas.Left + (int)Math.Round( ( ConvertX( rX.Low ) - rangeX.Low ) * sampleWidth );
					}

					// Include one extra sample, when available, so the last segment reaches the
					// right edge.
					rX.High = Math.Min (Data.Length - 1, rX.High+1);

					int xLineSecondLast, xLineSecond = xLineFirst;

					int yLineFirst = (int)(sma + Data[rX.Low] * smp);
					int yLineSecondLast, yLineSecond = yLineFirst;

					for ( int sample = 1; sample < rX.Length+1; sample++ ) {
						xLineSecondLast = xLineSecond;
						// Sample positions are spaced by signalWidth pixels, which is ScaleX
						// converted to pixels.
						xLineSecond = xLineFirst + (int)( (float)sample * signalWidth );

						yLineSecondLast = yLineSecond;
						yLineSecond = (int)(sma + Data[rX.Low + sample] * smp);

						g.DrawLine( pen, xLineSecondLast, yLineSecondLast, xLineSecond, yLineSecond );
					}
				}
			}
		}
		public override void Invert () {
			// Negating swaps the extremes, so the cached range stays valid without a new Update.
			long m = this.max;
			this.max = - this.min;
			this.min = - m;
			y.Offset = - y.Offset;
			ArrayTools.InvertI( data );
		}
		public void Concatenate ( SignalL s ) {
			// Raw values are appended unchanged, so both signals must share x scale and y offset
			// and scale for the values to mean the same thing.
			if ( s.x.Scale != x.Scale ) { throw new ArgumentException( "Signals must have the same ScaleX.", "s.ScaleX" ); }
			if ( s.y.Offset != y.Offset ) { throw new ArgumentException( "Signals must have the same OffsetY.", "s.OffsetY" ); }
			if ( s.y.Scale  != y.Scale  ) { throw new ArgumentException( "Signals must have the same ScaleY.", "s.ScaleY" ); }

			if ( s.Data == null || s.Data.Length == 0 ) { return; }

			int oldLength = data.Length;

			// Resize runs first so the old values stay at the front, and the appended block starts
			// at oldLength.
			this.Resize( data.Length + s.data.Length );
			Array.Copy( s.data, 0, data, oldLength, s.data.Length );
			this.updated = false;
		}
		public void Subtract ( SignalL s ) { ArrayTools.SubtractI( data, s.data ); y.Offset -= s.y.Offset; Invalidate(); }
		/// <summary>
		/// Only the y scale and offset change. Raw samples and cached min and max stay as they are,
		/// and RangeY follows through ConvertY.
		/// </summary>
		public override void Scale ( double scale ) { y.Scale *= scale; y.Offset *= scale; }
		public override void Stretch ( double scale, double center ) { throw new NotSupportedException(); }
		/// <summary>
		/// Creates a resampled copy of the <see cref="SignalL"/>.
		/// </summary>
		/// <param name="newNs">The new number of points.</param>
		/// <returns>A resampled <see cref="SignalL"/>.</returns>
		public SignalL Resample( long newNs ) {
			if ( newNs < 1 ) { throw new ArgumentOutOfRangeException(); }

			SignalL newSignal = new SignalL( (int)newNs, x.Scale, y.Scale );
			newSignal.x.Offset = x.Offset;
			newSignal.y.Offset = y.Offset;

			// An equal point count gives a copy of the samples.
			if ( newNs != data.Length ) {
				if ( newNs < data.Length ) {
					// Down-sampling, use rolling average/ LP-filter'ish thing'o

					float sF = (float)data.Length / (float)newNs;

					newSignal.data[0] = (long)Math.Round( ArrayTools.Average( data, 0, (int)( sF / 2 ) ) );
					newSignal.min = newSignal.max = newSignal.data[0];
					newSignal.x.Scale = x.Scale * sF;

					for ( int i = 1; i < newNs; i++ ) {
						newSignal.data[i] = (long)Math.Round( ArrayTools.Average( data, (int)( (float)( i - 0.5f ) * sF ), (int)( (float)( i + 0.5f ) * sF ) ) );
						newSignal.max = Math.Max( newSignal.max, newSignal.data[i] );
						newSignal.min = Math.Min( newSignal.min, newSignal.data[i] );
					}
				} else {
					// Up-sampling stays within the source's extremes.
					if ( !updated ) { Update(); }
					newSignal.min = min; newSignal.max = max;
					float sF = ( (float)newNs / (float)( data.Length - 1 ) );
					newSignal.x.Scale = x.Scale / sF;
				
					int iN, pN = 0;
					for ( long i = 0; i < data.Length - 1; i++ ) {

						iN = pN; pN = (int)( sF * ( i + 1 ) );
						// Interval endpoints are written twice, and the later interval overwrites
						// the shared index. The j < newNs check stops writes past the end.
						for ( int j = iN; j <= pN && j < newNs; j++ ) {
							newSignal.data[j] = (long)( data[i] + ( data[i+1] - data[i] ) * ( j - iN ) / sF );
						}
					}
				}
			} else {
				Array.Copy( data, newSignal.data, data.Length );
				newSignal.updated = false;
			}
			return newSignal;
		}

		protected override Signal clone() { return new SignalL( this, true ); }
		protected override Signal cloneEmpty() { return new SignalL( this, false ); }
		protected override Signal cloneEmpty(int capacity) { SignalL s = new SignalL( this, false); s.Data = new long[capacity]; return s; }
		protected override Signal resample(int numPoints) { return Resample( numPoints ); }
		#endregion

		#region Load and Save Methods
		public override void Save ( BinaryWriter bw ) {
			bool useCompression = true;
			save_1_4( bw, useCompression );
		}
		protected void save_1_4 ( BinaryWriter bw, bool useCompression ) {
			// Layout: type name, major 1, minor 4, base data, Int32 point count, compression flag,
			// then either the compressed block or the raw Int64 values. load_1 reads fields in
			// this same order.
			bw.Write( "SignalL" );
			bw.Write( (byte)1 );
			bw.Write( (byte)4 );

			SaveData( bw );

			bw.Write( data == null ? 0 : data.Length );
			bw.Write( useCompression && data != null );

			if ( data != null ) {
				if ( useCompression ) {
					using ( MemoryStream ms = new MemoryStream() ) {
						GZipOutputStream gzs = new GZipOutputStream( ms );
						// Disposing the writer below finishes the gzip stream but must leave ms
						// open so its length and bytes can still be copied out.
						gzs.IsStreamOwner = false;
						using ( BinaryWriter gbw = new BinaryWriter( gzs ) ){
							for ( int l = 0; l < data.Length; l++ ) {
								gbw.Write( data[l] );
							}
						}
						// ms is only complete after the gzip writer is disposed, which is why the
						// length is written after the using block. The layout is the compressed
						// byte count followed by the bytes.
						bw.Write( (int)ms.Length );
						ms.WriteTo( bw.BaseStream );
					}
				} else {
					for ( int l = 0; l < data.Length; l++ ) {
						bw.Write( data[l] );
					}
				}
			}
		}

		public void Load ( BinaryReader br ) {
			string typeName = br.ReadString();
			if ( typeName != "SignalL" ) { throw new Exception( "Could not load " + GetType().ToString() + " from stream" ); }

			byte majorVer = br.ReadByte();
			byte minorVer = br.ReadByte();

			switch ( majorVer ) {
				case 1 :
					if ( minorVer == 0 ) {
						load_1_0( br );
					} else {
						load_1( br, minorVer );
					}
					break;
				default :
					throw new Exception( "Could not load " + GetType().Name + " from stream" );
			}
		}
		protected void load_1 ( BinaryReader br, byte minorVer ) {
			try {
				LoadData( br );

				// Versions 1.x above 0 store the count and compressed length as Int32, and always
				// store the flag.
				int length        = br.ReadInt32();
				bool useCompression = br.ReadBoolean();

				if ( useCompression ) {
					int compressedLength = br.ReadInt32();
					byte[] compressed = readBlock( br.BaseStream, compressedLength );
					using ( BinaryReader gzr = new BinaryReader( new GZipInputStream( new MemoryStream( compressed ) ) ) ) {
						dataArray = data = readValues( gzr, length );
					}
					compressed = null;
				} else {
					dataArray = data = readValues( br, length );
				}
			} catch ( Exception ) {
				throw new Exception( "Could not load " + GetType().ToString() + " from stream" );
			}
		}
		protected void load_1_0 ( BinaryReader br ) {
			try {
				LoadData( br );

				// Version 1.0 streams store the count and compressed length as Int64, and the
				// compression flag only when the count is positive.
				long length = br.ReadInt64();
				if ( length > 0 ) {
					bool useCompression = br.ReadBoolean();

					if ( useCompression ) {
						long compressedLength = br.ReadInt64();
						byte[] compressed = readBlock( br.BaseStream, compressedLength );
						using ( BinaryReader gzr = new BinaryReader( new GZipInputStream( new MemoryStream( compressed ) ) ) ) {
							dataArray = data = readValues( gzr, length );
						}
						compressed = null;
					} else {
						dataArray = data = readValues( br, length );
					}
				}
			} catch ( Exception ) {
				throw new Exception( "Could not load " + GetType().ToString() + " from stream" );
			}
		}
		private static byte[] readBlock ( Stream s, long count ) {
			using ( MemoryStream ms = new MemoryStream() ) {
				byte[] buffer = new byte[81920];
				// Copy in chunks until count bytes are read or the stream ends. On a short stream
				// the block is shorter than requested.
				while ( count > 0 ) {
					int n = s.Read( buffer, 0, (int)Math.Min( buffer.Length, count ) );
					if ( n <= 0 ) { break; }
					ms.Write( buffer, 0, n );
					count -= n;
				}
				return ms.ToArray();
			}
		}
		private static long[] readValues ( BinaryReader r, long count ) {
			// Start with at most 65536 slots and double as values arrive. A large declared count
			// then only allocates as far as the stream actually delivers values.
			long[] values = new long[Math.Min( count, 65536L )];
			for ( long l = 0; l < count; l++ ) {
				if ( l == values.Length ) {
					// Growth is capped at the declared count and at int.MaxValue, so the final
					// array has exactly count slots.
					Array.Resize( ref values, (int)Math.Min( count, Math.Min( values.Length * 2L, int.MaxValue ) ) );
				}
				values[l] = r.ReadInt64();
			}
			return values;
		}
		#endregion

		#region Serialization Interface
		void ISerializable.GetObjectData ( SerializationInfo info, StreamingContext context ) { GetObjectData( info, context ); info.AddValue( "data", this.data ); info.AddValue( "max", this.max ); info.AddValue( "min", this.min ); }
		#endregion
	}
}
