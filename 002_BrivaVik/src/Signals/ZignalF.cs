/*
 * Holds complex single-precision samples in data and keeps the base's dataArray pointing at the
 * same array after each construction, assignment and truncation. Cloning either copies the array
 * or leaves it for the caller to fill and marks the signal not updated. Most drawing, resizing and
 * saving operations throw NotSupportedException.
 */
using System;
using System.IO;
using System.Drawing;
using BrivaVik.Ranges;

namespace BrivaVik.Signals {
	/// <summary>
	/// The single-precision twin of ZignalD: a complex signal of ZF samples.
	/// </summary>
	public class ZignalF : Zignal, ISignal1<ZF> {
		protected ZF[] data;

		public ZignalF(int numSamples) {
			dataArray = data = new ZF[numSamples];
		}

		protected ZignalF(ZignalF s, bool copyData) : base(s) {
			if(copyData) {
				dataArray = this.data = (ZF[])s.data.Clone();
			} else {
				// Without copying, data is left unassigned and updated is cleared.
				this.updated = false;
			}
		}

		public override RangeD RangeY {
			get {
				throw new NotSupportedException();
			}
		}

		public ZF[] Data {
			set {
				// A null array is refused, so this setter never resets data and dataArray to null.
				if(ReferenceEquals(value, null)) {
					throw new ArgumentNullException();
				}
				dataArray = data = value;
				updated = false;
			}
			get {
				return data;
			}
		}

		public override void Update() {
			updated = true;
		}

		/// <summary>
		/// Removes numSamples samples from the front.
		/// </summary>
		public override void TruncateLeft(int numSamples) {
			ArrayTools.TruncateLeft<ZF>(ref data, numSamples);
			dataArray = data;
			// Shifts the X offset so the kept samples keep their positions: with Offset 0 and
			// Scale 0.001, dropping 10 samples gives Offset 0.01.
			x.Offset += numSamples * x.Scale;
		}

		/// <summary>
		/// Removes numSamples samples from the rear.
		/// </summary>
		public override void TruncateRight(int numSamples) {
			ArrayTools.TruncateRight<ZF>(ref data, numSamples);
			// The first sample is unchanged, so the offset stays.
			dataArray = data;
		}

		public override void Resize(int newSize) { throw new NotSupportedException(); }
		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods method) { throw new NotSupportedException(); }
		public override void Invert() { throw new NotSupportedException(); }
		public override void Stretch(double scale, double center) { throw new NotSupportedException(); }
		public override void ExtendLeft(int numSamples, double value) { throw new NotSupportedException(); }
		public override void ExtendRight(int numSamples, double value) { throw new NotSupportedException(); }
		public override void Save(BinaryWriter bw) { throw new NotSupportedException(); }
		protected override Signal resample(int numSamples) { throw new NotSupportedException(); }

		protected override Signal clone() {
			return new ZignalF(this, true);
		}
		protected override Signal cloneEmpty() {
			return new ZignalF(this, false);
		}
		protected override Signal cloneEmpty(int capacity) {
			ZignalF s = new ZignalF(this, false);
			// The setter also points dataArray at the new array and clears updated.
			s.Data = new ZF[capacity];
			return s;
		}
	}
}
