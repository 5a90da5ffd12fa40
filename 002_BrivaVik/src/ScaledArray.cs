/*
 * Stores raw integers and exposes them as doubles on the line Offset + raw * Scale. The indexer
 * reads through one Translate and writes through its inverse, so Data, Offset and Scale together
 * define every element.
 */
namespace BrivaVik {
	using System;
	
	public sealed class ScaledArray {
		private int[] data;
		private double dataOffset;
		private double dataScale = 1;
		
		public double this[int index] {
			get {
				return Translate( data[index] );
			}
			set {
				data[index] = Translate( value );
			}
		}
		
		public int[] Data {
			get { return data; }
			set {
				if ( value == null ) {
					throw new ArgumentNullException( "Data" );
				}
				data = value;
			}
		}
		
		public int Length {
			get { return data.Length; }
		}
		
		public double Offset {
			get {
				return dataOffset;
			}
			set {
				dataOffset = value;
			}
		}
		
		public double Scale {
			get {
				return dataScale;
			}
			set {
				if ( value == 0 ) {
					throw new ArgumentException( "Scale cannot be 0.0" );
				}
				dataScale = value;
			}
		}
		
		public ScaledArray( ) {
			data = new int[0];
		}
		
		public ScaledArray( int length, double offset, double scale ) {
			data = new int[length];
			dataOffset = offset;
			dataScale = scale;
		}
		
		public ScaledArray( int[] data, double offset, double scale ) {
			this.data = data;
			dataOffset = offset;
			dataScale = scale;
		}
		
		public double Translate( int value ) {
			return dataOffset + value * dataScale;
		}
		
		/// <summary>
		/// The inverse mapping truncates toward zero: with Offset 10 and Scale 0.5, writing 12.9
		/// stores 5, which reads back as 12.5.
		/// </summary>
		public int Translate( double value ) {
			return ( int ) ( ( value - dataOffset ) / dataScale );
		}
	}
}
