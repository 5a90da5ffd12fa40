/*
 * Finds the sample indices where a series passes a level and maps them to X positions of a signal.
 * The array overloads run a small state machine over the samples. The two-state form records every
 * passage through the level. The three-state form adds a dead band around the level and a minimum
 * index gap between recorded crossings. The Signal overloads pick an array overload by signal type
 * and flip the requested direction when ScaleY is negative. They then turn each index into OffsetX
 * + index * ScaleX.
 */
namespace BrivaVik.Measurements {
	using System;
	using System.Collections.Generic;
	using BrivaVik;
	using BrivaVik.Ranges;
	using BrivaVik.Signals;
	
	public static class Crossings {
		/// <summary>
		/// Tracks whether the last decisive sample was above the level and records the index of the
		/// first sample strictly past it in the other direction. Samples equal to the level never
		/// change state. Example, level 0 and samples -1, 0, 2, -1: index 2 is a positive crossing
		/// and index 3 a negative one. Index 0 is never returned, and an empty array throws when
		/// a[0] is read.
		/// </summary>
		public static int[] Find( short[] a, short value, CrossingTypes type ) {
			List<int> indecies = new List<int>();
			int crossing = 0;
			
			// The starting state comes from the first sample, so a series that begins above the
			// level does not report a crossing at index 0.
			if ( a[0] > value ) {
				crossing = 1;
			}
			
			for ( int i = 0; i < a.Length; i++ ) {
				switch ( crossing ) {
					case 0:
						if ( a[i] > value ) {
							if ( type == CrossingTypes.Positive || type == CrossingTypes.Both ) {
								indecies.Add( i );
							}
							crossing = 1;
						}
						break;
						
					case 1:
						if ( a[i] < value ) {
							if ( type == CrossingTypes.Negative || type == CrossingTypes.Both ) {
								indecies.Add( i );
							}
							crossing = 0;
						}
						break;
				}
			}
			
			return indecies.ToArray( );
		}
		
		/// <summary>
		/// State 0 is inside the band of thresholdY around the level, 1 is below the band and 2
		/// above it. A crossing counts only after the band is left on one side and the level is
		/// then passed. The state then returns to 0, so the band must be left again before the next
		/// crossing. Example, level 0, thresholdY 10, samples 0, -12, -3, 4: -12 arms state 1 and 4
		/// records index 3.
		/// </summary>
		public static int[] Find( short[] a, short value, short thresholdY, int thresholdX, CrossingTypes type ) {
			List<int> indecies = new List<int>( );
			int crossing = 0;
			
			if ( a[0] < value - thresholdY ) {
				crossing = 1;
			}
			if ( a[0] > value + thresholdY ) {
				crossing = 2;
			}
			
			for ( int i = 0; i < a.Length; i++ ) {
				switch ( crossing ) {
					case 0:
						// Band edges are strict, so a sample exactly thresholdY away stays in
						// state 0; the continue only skips the second test for this sample.
						if ( value - a[i] > thresholdY ) {
							crossing = 1;
							continue;
						}
						if ( a[i] - value > thresholdY ) {
							crossing = 2;
						}
						break;
					case 1:
						if ( a[i] > value ) {
							if ( type == CrossingTypes.Positive || type == CrossingTypes.Both ) {
								// The gap is measured from the last recorded index of either
								// direction: with thresholdX 5 and a last crossing at 10, the next
								// is accepted from 16 on. A suppressed crossing still resets the
								// state to 0.
								if ( indecies.Count == 0 || indecies[indecies.Count - 1] + thresholdX < i ) {
									indecies.Add( i );
								}
							}
							crossing = 0;
						}
						break;
						
					case 2:
						if ( a[i] < value ) {
							if ( type == CrossingTypes.Negative || type == CrossingTypes.Both ) {
								if ( indecies.Count == 0 || indecies[indecies.Count - 1] + thresholdX < i ) {
									indecies.Add( i );
								}
							}
							crossing = 0;
						}
						break;
				}
			}
			
			return indecies.ToArray( );
		}
		
		
		
		public static int[] Find( float[] a, float value, CrossingTypes type ) {
			List<int> indecies = new List<int>( );
			States crossing = States.Low;
			
			if ( a[0] > value ) {
				crossing = States.High;
			}
			
			for ( int i = 0; i < a.Length; i++ ) {
				switch ( crossing ) {
					case States.Low:
						if ( a[i] > value ) {
							if ( type == CrossingTypes.Positive || type == CrossingTypes.Both ) {
								indecies.Add( i );
							}
							crossing = States.High;
						}
						break;
						
					case States.High:
						if ( a[i] < value ) {
							if ( type == CrossingTypes.Negative || type == CrossingTypes.Both ) {
								indecies.Add( i );
							}
							crossing = States.Low;
						}
						break;
				}
			}
			
			return indecies.ToArray( );
		}
		
		/// <summary>
		/// Runs the same two-state search over the inclusive index range range.Low to range.High,
		/// with the starting state taken from a[range.Low]. Both ends must be valid indices of a.
		/// </summary>
		public static int[] Find( float[] a, RangeI range, float value, CrossingTypes type ) {
			List<int> indecies = new List<int>( );
			States crossing = States.Low;
			
			if ( a[range.Low] > value ) {
				crossing = States.High;
			}
			
			for ( int i = range.Low; i <= range.High; i++ ) {
				switch ( crossing ) {
					case States.Low:
						if ( a[i] > value ) {
							if ( type == CrossingTypes.Positive || type == CrossingTypes.Both ) {
								indecies.Add( i );
							}
							crossing = States.High;
						}
						break;
						
					case States.High:
						if ( a[i] < value ) {
							if ( type == CrossingTypes.Negative || type == CrossingTypes.Both ) {
								indecies.Add( i );
							}
							crossing = States.Low;
						}
						break;
				}
			}
			
			return indecies.ToArray( );
		}
		
		/// <summary>
		/// Here thresholdX is the half-width of the band around the level in sample units and
		/// thresholdY is the minimum index gap; otherwise the logic matches the short overload.
		/// </summary>
		public static int[] Find( float[] a, float value, float thresholdX, int thresholdY, CrossingTypes type ) {
			List<int> indecies = new List<int>( );
			States crossing = States.InThreshold;
			
			if ( a[0] < value - thresholdX ) {
				crossing = States.Low;
			}
			if ( a[0] > value + thresholdX ) {
				crossing = States.High;
			}
			
			for ( int i = 0; i < a.Length; i++ ) {
				switch ( crossing ) {
					case States.InThreshold:
						if ( value - a[i] > thresholdX ) {
							crossing = States.Low;
							continue;
						}
						if ( a[i] - value > thresholdX ) {
							crossing = States.High;
						}
						break;
					case States.Low:
						if ( a[i] > value ) {
							if ( type == CrossingTypes.Positive || type == CrossingTypes.Both ) {
								if ( indecies.Count == 0 || indecies[indecies.Count - 1] + thresholdY < i ) {
									indecies.Add( i );
								}
							}
							crossing = States.InThreshold;
						}
						break;
						
					case States.High:
						if ( a[i] < value ) {
							if ( type == CrossingTypes.Negative || type == CrossingTypes.Both ) {
								if ( indecies.Count == 0 || indecies[indecies.Count - 1] + thresholdY < i ) {
									indecies.Add( i );
								}
							}
							crossing = States.InThreshold;
						}
						break;
				}
			}
			
			return indecies.ToArray( );
		}
		
		public static int[] Find( double[] a, double value, CrossingTypes type ) {
			List<int> indecies = new List<int>( );
			States crossing = States.Low;
			
			if ( a[0] > value ) {
				crossing = States.High;
			}
			
			for ( int i = 0; i < a.Length; i++ ) {
				switch ( crossing ) {
					case States.Low:
						if ( a[i] > value ) {
							if ( type == CrossingTypes.Positive || type == CrossingTypes.Both ) {
								indecies.Add( i );
							}
							crossing = States.High;
						}
						break;
						
					case States.High:
						if ( a[i] < value ) {
							if ( type == CrossingTypes.Negative || type == CrossingTypes.Both ) {
								indecies.Add( i );
							}
							crossing = States.Low;
						}
						break;
				}
			}
			
			return indecies.ToArray( );
		}
		
		/// <summary>
		/// Double form of the dead-band search, with thresholdX as the band half-width and
		/// thresholdY as the index gap.
		/// </summary>
		public static int[] Find( double[] a, double value, double thresholdX, int thresholdY, CrossingTypes type ) {
			List<int> indecies = new List<int>( );
			States crossing = States.InThreshold;
			
			if ( a[0] < value - thresholdX ) {
				crossing = States.Low;
			}
			if ( a[0] > value + thresholdX ) {
				crossing = States.High;
			}
			
			for ( int i = 0; i < a.Length; i++ ) {
				switch ( crossing ) {
					case States.InThreshold:
						if ( value - a[i] > thresholdX ) {
							crossing = States.Low;
							continue;
						}
						if ( a[i] - value > thresholdX ) {
							crossing = States.High;
						}
						break;
					case States.Low:
						if ( a[i] > value ) {
							if ( type == CrossingTypes.Positive || type == CrossingTypes.Both ) {
								if ( indecies.Count == 0 || indecies[indecies.Count - 1] + thresholdY < i ) {
									indecies.Add( i );
								}
							}
							crossing = States.InThreshold;
						}
						break;
						
					case States.High:
						if ( a[i] < value ) {
							if ( type == CrossingTypes.Negative || type == CrossingTypes.Both ) {
								if ( indecies.Count == 0 || indecies[indecies.Count - 1] + thresholdY < i ) {
									indecies.Add( i );
								}
							}
							crossing = States.InThreshold;
						}
						break;
				}
			}
			
			return indecies.ToArray( );
		}
		
		
		
		
		/// <summary>
		/// Dispatches on the runtime type. SignalS, SignalF and SignalD keep their own data, while
		/// SignalI or any other Signal is first converted with SignalF.Convert. Results are X
		/// positions, not indices.
		/// </summary>
		public static double[] Find( Signal s, double value, CrossingTypes type ) {
			if ( s is SignalS ) {
				return Find( ( SignalS ) s, value, type );
			} else if ( s is SignalI ) {
				return Find( SignalF.Convert( s ), value, type );
			} else if ( s is SignalF ) {
				return Find( ( SignalF ) s, value, type );
			} else if ( s is SignalD ) {
				return Find( ( SignalD ) s, value, type );
			} else {
				return Find( SignalF.Convert( s ), value, type );
			}
		}
		
		/// <summary>
		/// Only SignalF has a range overload, so every other type is converted with SignalF.Convert
		/// before searching.
		/// </summary>
		public static double[] Find( Signal s, RangeD rangeX, double value, CrossingTypes type ) {
			if ( s is SignalS ) {
				return Find( SignalF.Convert( s ), rangeX, value, type );
			} else if ( s is SignalI ) {
				return Find( SignalF.Convert( s ), rangeX, value, type );
			} else if ( s is SignalF ) {
				return Find( ( SignalF ) s, rangeX, value, type );
			} else if ( s is SignalD ) {
				return Find( SignalF.Convert( s ), rangeX, value, type );
			} else {
				return Find( SignalF.Convert( s ), rangeX, value, type );
			}
		}
		
		/// <summary>
		/// Arguments follow each target overload's own order: the SignalS and SignalF overloads
		/// take thresholdY before thresholdX, and the SignalD overload takes thresholdX first.
		/// </summary>
		public static double[] Find( Signal s, double value, double thresholdX, double thresholdY, CrossingTypes type ) {
			if ( s is SignalS ) {
				return Find( ( SignalS ) s, value, thresholdY, thresholdX, type );
			} else if ( s is SignalI ) {
				return Find( SignalF.Convert( s ), value, thresholdY, thresholdX, type );
			} else if ( s is SignalF ) {
				return Find( ( SignalF ) s, value, thresholdY, thresholdX, type );
			} else if ( s is SignalD ) {
				return Find( ( SignalD ) s, value, thresholdX, thresholdY, type );
			} else {
				return Find( SignalF.Convert( s ), value, thresholdY, thresholdX, type );
			}
		}
		
		public static double[] Find( SignalS s, double value, CrossingTypes type ) {
			// The level is mapped into raw sample units through ConvertY. When ScaleY is negative,
			// a rise in physical value is a fall in raw samples, so the direction is swapped.
			// Example: OffsetX 2, ScaleX 0.01 and index 150 give X = 3.5.
			int[] indecies = Find( s.Data, s.ConvertY( value ), ( s.ScaleY < 0 ) ? invertType( type ) : type );
			double[] res = new double[indecies.Length];
			
			for ( int i = 0; i < res.Length; i++ ) {
				res[i] = s.OffsetX + indecies[i] * s.ScaleX;
			}
			
			return res;
		}
		
		public static double[] Find( SignalS s, double value, double thresholdY, CrossingTypes type ) {
			// The band half-width is divided by ScaleY and rounded to raw counts, so 0.5 with
			// ScaleY 0.1 gives 5. A gap of 0 never filters, since each later index exceeds the
			// last.
			int[] indecies = Find( s.Data, s.ConvertY( value ), ( short ) Math.Round( thresholdY / s.ScaleY ), 0, ( s.ScaleY < 0 ) ? invertType( type ) : type );
			double[] res = new double[indecies.Length];
			
			for ( int i = 0; i < res.Length; i++ ) {
				res[i] = s.OffsetX + indecies[i] * s.ScaleX;
			}
			
			return res;
		}
		
		public static double[] Find( SignalS s, double value, double thresholdY, double thresholdX, CrossingTypes type ) {
			// The X gap is converted to whole samples by rounding, so 0.03 with ScaleX 0.01
			// becomes 3.
			int[] indecies = Find( s.Data, s.ConvertY( value ), ( short ) Math.Round( thresholdY / s.ScaleY ), ( int ) Math.Round( thresholdX / s.ScaleX ), ( s.ScaleY < 0 ) ? invertType( type ) : type );
			double[] res = new double[indecies.Length];
			
			for ( int i = 0; i < res.Length; i++ ) {
				res[i] = s.OffsetX + indecies[i] * s.ScaleX;
			}
			
			return res;
		}
		
		public static double[] Find( SignalF s, double value, CrossingTypes type ) {
			int[] indecies = Find( s.Data, ( float ) value, ( s.ScaleY < 0 ) ? invertType( type ) : type );
			double[] res = new double[indecies.Length];
			
			for ( int i = 0; i < res.Length; i++ ) {
				// Refines X by linear interpolation between the crossing sample and the one before
				// it; ind - 1 is never negative because no crossing is reported at index 0.
				// Example: v0 1, v1 3 and level 2 give dx 0.5, so X lies half a step before the
				// crossing sample. If the level is outside the pair, the sample position itself is
				// used.
				int ind = indecies[i];
				int ind0 = ind - 1;
				float v0 = s.Data[ind0];
				float v1 = s.Data[ind];
				RangeD rng = new RangeD( v0, v1 );
				
				if ( rng.Includes( value ) ) {
					double dx = Math.Abs( ( v1 - value ) / ( v1 - v0 ) );
					res[i] = s.OffsetX + ( indecies[i] - dx ) * s.ScaleX;
				} else {
					res[i] = s.OffsetX + indecies[i] * s.ScaleX;
				}
				
				
			}
			
			return res;
		}
		
		public static double[] Find( SignalF s, RangeD rangeX, double value, CrossingTypes type ) {
			// The requested X range must lie inside the signal's X range, or
			// ArgumentOutOfRangeException is thrown.
			if ( !s.RangeX.Includes( rangeX ) ) {
				throw new ArgumentOutOfRangeException( "rangeX" );
			}
			
			s.UnwrapC( );
			
			// X bounds become sample indices by removing OffsetX, dividing by ScaleX and rounding.
			int[] indecies = Find( s.Data, RangeI.Round( ( rangeX - s.OffsetX ) / s.ScaleX ), ( float ) value, ( s.ScaleY < 0 ) ? invertType( type ) : type );
			double[] res = new double[indecies.Length];
			
			for ( int i = 0; i < res.Length; i++ ) {
				res[i] = s.OffsetX + indecies[i] * s.ScaleX;
			}
			
			return res;
		}
		
		public static double[] Find( SignalF s, double value, double thresholdY, CrossingTypes type ) {
			int[] indecies = Find( s.Data, ( float ) value, ( float ) thresholdY, 0, ( s.ScaleY < 0 ) ? invertType( type ) : type );
			double[] res = new double[indecies.Length];
			
			for ( int i = 0; i < res.Length; i++ ) {
				res[i] = s.OffsetX + indecies[i] * s.ScaleX;
			}
			
			return res;
		}
		
		public static double[] Find( SignalF s, double value, double thresholdY, double thresholdX, CrossingTypes type ) {
			// Unlike the SignalS form, the X gap is truncated toward zero when converted to
			// samples, so 0.029 with ScaleX 0.01 gives 2.
			int[] indecies = Find( s.Data, ( float ) value, ( float ) thresholdY, ( int ) ( thresholdX / s.ScaleX ), ( s.ScaleY < 0 ) ? invertType( type ) : type );
			double[] res = new double[indecies.Length];
			
			for ( int i = 0; i < res.Length; i++ ) {
				res[i] = s.OffsetX + indecies[i] * s.ScaleX;
			}
			
			return res;
		}
		
		public static double[] Find( SignalD s, double value, CrossingTypes type ) {
			int[] indecies = Find( s.Data, value, ( s.ScaleY < 0 ) ? invertType( type ) : type );
			double[] res = new double[indecies.Length];
			
			for ( int i = 0; i < res.Length; i++ ) {
				res[i] = s.OffsetX + indecies[i] * s.ScaleX;
			}
			
			return res;
		}
		
		public static double[] Find( SignalD s, double value, double thresholdX, double thresholdY, CrossingTypes type ) {
			int[] indecies = Find( s.Data, value, thresholdY, ( int ) ( thresholdX / s.ScaleX ), ( s.ScaleY < 0 ) ? invertType( type ) : type );
			double[] res = new double[indecies.Length];
			
			for ( int i = 0; i < res.Length; i++ ) {
				res[i] = s.OffsetX + indecies[i] * s.ScaleX;
			}
			
			return res;
		}
		
		/// <summary>
		/// Swaps Positive and Negative and leaves Both unchanged. Any other value throws
		/// ArgumentException, which reaches the Signal overloads whenever ScaleY is negative.
		/// </summary>
		private static CrossingTypes invertType( CrossingTypes type ) {
			switch ( type ) {
				case CrossingTypes.Both: return CrossingTypes.Both;
				case CrossingTypes.Positive: return CrossingTypes.Negative;
				case CrossingTypes.Negative: return CrossingTypes.Positive;
				default: throw new ArgumentException( "type" );
			}
		}
	}
}
