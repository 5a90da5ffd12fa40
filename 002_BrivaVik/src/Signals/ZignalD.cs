using System;
using System.IO;
using System.Drawing;
using BrivaVik.Ranges;
using Math=System.Math;

namespace BrivaVik.Signals {
	/// <summary>
	/// Zignal(Double-precision Floating point complex SiGNAL) is a class of BrivaVik.Signals.Signal
	/// </summary>
	public class ZignalD : Zignal, ISignal1<ZD> {
		protected ZD[] data;

		#region 与其他信号的转换
		/// <summary>
		/// 将一个 Zignal 转换成 ZignalD
		/// </summary>
		public static new ZignalD Convert(Zignal s) {
			// Unlike Signal2D.Convert, a null argument throws here instead of returning null.
			if(ReferenceEquals(s, null)) {
				throw new ArgumentNullException("s");
			}
			if(s is ZignalF) {
				return new ZignalD((ZignalF)s);
			}
			if(s is ZignalD) {
				// Returns the same instance, not a copy, so changes to the result affect s.
				return (ZignalD)s;
			}
			throw new Exception("Can not convert \"" + s.GetType().Name + "\" to " + typeof(ZignalD).Name);
		}
		#endregion

		/// <summary>
		/// 初始化一个新的空的 ZignalD 实例
		/// </summary>
		public ZignalD() : base() {
		}

		/// <summary>
		/// 根据指定的双精度浮点数组初始化一个复信号实例
		/// </summary>
		public ZignalD(ZD[] data) : this() {
			// The caller's array is kept, not copied, so later edits to it change this signal.
			dataArray = this.data = data;
			this.updated = false;
		}

		/// <summary>
		/// 复制一个复信号
		/// </summary>
		public ZignalD(ZignalD s) : this(s, true) {
		}

		/// <summary>
		/// 复制一个复信号
		/// </summary>
		protected ZignalD(ZignalD s, bool copyData) : base(s) {
			if(copyData) {
				// Copies the element array, so the two signals do not share samples.
				dataArray = this.data = (ZD[])s.data.Clone();
			} else {
				this.updated = false;
			}
		}

		public ZignalD(int numSamples) {
			dataArray = data = new ZD[numSamples];
		}

		/// <summary>
		/// 根据一个单精度浮点复信号数组初始化一个双精度浮点复信号实例
		/// </summary>
		public ZignalD(ZignalF s) : base(s) {
			dataArray = data = new ZD[s.Data.Length];
			// Each element is widened to ZD by assignment. The result is marked not updated.
			for(int i = 0; i<s.Data.Length; i++) {
				data[i] = (ZD)s.Data[i];
			}
			this.updated = false;
		}

		#region 迁移ZSignal2223时加入的字段和方法,
		/// <summary>
		/// Gets value for y-axis scale
		/// </summary>
		public override double ScaleY {
			get {
				// Complex data has no y scale of its own, so this is fixed at 1.
				return 1.0;
			}
		}

		public override RangeD RangeY {
			get {
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets complex data array of this signal
		/// </summary>
		public ZD[] Data {
			set {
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

		public static SignalD Magnitude(ZignalD s) {
			// The parts keep this signal's ScaleX and OffsetX.
			SignalD sd = new SignalD(s.data.Length, s.ScaleX, ArrayTools.Magnitude(s.data)) { OffsetX = s.OffsetX };
			// The result is invalidated so that its value range is recomputed from the new data.
			sd.Invalidate();
			return sd;
		}

		public static SignalD Phase(ZignalD s) {
			SignalD sd = new SignalD(s.data.Length, s.ScaleX) { OffsetX = s.OffsetX };
			for(int n = 0; n<s.data.Length; n++) {
				// Atan2 returns radians in (-π, π] and gives 0 for a zero sample.
				sd.Data[n] = Math.Atan2(s.Data[n].Im, s.Data[n].Re);
			}
			sd.Invalidate();
			return sd;
		}

		public static SignalD Real(ZignalD s) {
			SignalD sd = new SignalD(s.data.Length, s.ScaleX) { OffsetX = s.OffsetX };
			for(int n = 0; n<s.data.Length; n++) {
				sd.Data[n] = s.data[n].Re;
			}
			sd.Invalidate();
			return sd;
		}

		public static SignalD Imaginary(ZignalD s) {
			SignalD sd = new SignalD(s.data.Length, s.ScaleX) { OffsetX = s.OffsetX };
			for(int n = 0; n<s.data.Length; n++) {
				sd.Data[n] = s.data[n].Im;
			}
			sd.Invalidate();
			return sd;
		}

		public override void Update() {
			if(data != null && data.Length > 0) {
				throw new NotSupportedException();
			}

			//更新标志
			updated = true;
		}
		#endregion

		#region ISignalPlot<ZD> 成员

		#region 迁移ZSignal2223时加入的字段和方法,
		public override void Resize(int newSize) {
			throw new Exception("The method or operation is not implemented.");
		}

		public override void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip, Pen pen, DrawingMethods method) {
			throw new Exception("The method or operation is not implemented.");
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

		/// <summary>
		/// Remove the frontal sample data from this signal,this method will decrease the length of this signal.
		/// </summary>
		/// <param name="numSamples">Number of samples you want to remove from the frontal of this signal</param>
		public override void TruncateLeft(int numSamples) {
			ArrayTools.TruncateLeft<ZD>(ref data, numSamples);
			// Truncation replaces the array through ref, so dataArray must be pointed at the new
			// array as well. The new first sample keeps its X.
			dataArray = data;
			x.Offset += numSamples * x.Scale;
			updated = false;
		}

		/// <summary>
		/// Remove the rear sample data from this signal which have reached it's capacity,this method will decrease the length of this signal.
		/// </summary>
		/// <param name="numSamples">Number of samples you want to remove from the rear of this signal</param>
		public override void TruncateRight(int numSamples) {
			ArrayTools.TruncateRight<ZD>(ref data, numSamples);
			dataArray = data;
			updated = false;
		}
		#endregion

		#region ISignalSaver 成员
		public override void Save(BinaryWriter bw) {
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		#endregion

		#region 重载的虚方法
		protected override Signal clone() {
			return new ZignalD(this, true);
		}
		protected override Signal cloneEmpty() {
			return new ZignalD(this, false);
		}
		protected override Signal cloneEmpty(int capacity) {
			ZignalD s = new ZignalD(this, false);
			s.dataArray = s.data = new ZD[capacity];
			return s;
		}
		protected override Signal resample(int numSamples) {
			// No resampling is written for this type; Resample here would call back into this method.
			throw new NotSupportedException();
		}
		#endregion
	}
}
