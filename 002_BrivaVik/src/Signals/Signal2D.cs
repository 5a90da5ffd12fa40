/*
 * Holds a two-dimensional matrix of double samples for a signal, where the x and y axes turn
 * column and row indices into axis values through Offset and Scale, and the Z range is the cached
 * minimum and maximum of the matrix. Replacing the matrix through Data clears the updated flag,
 * and RangeZ then calls Update to rescan before returning min and max. TruncateX and TruncateY cut
 * out a block of columns or rows, move the matching axis offset, and store the result through Data
 * so the cache is rescanned. Most one-dimensional operations throw NotSupportedException.
 */
namespace BrivaVik.Signals {
	public class Signal2D : Signal2 {
		protected double[,] data;
		protected double max, min;

		/// <summary>
		/// A null input gives null, and a SignalD is returned as the same instance. SignalS,
		/// SignalI and SignalF are converted through SignalD constructors, and any other type
		/// throws.
		/// </summary>
		public static SignalD Convert(Signal s) {
			if(ReferenceEquals(s, null)) {
				return null;
			}

			if(s is SignalD) {
				return (SignalD)s;
			}

			if(s is SignalS) {
				return new SignalD((SignalS)s);
			}

			if(s is SignalI) {
				return new SignalD((SignalI)s);
			}

			if(s is SignalF) {
				return new SignalD((SignalF)s);
			}

			throw new System.Exception("Can not convert \"" + s.GetType() + "\" to SignalS");
		}

		public Signal2D() : base() {
		}

		public Signal2D(Signal2D s) : this(s, true) {
		}

		/// <summary>
		/// Without copyData, the base settings are copied but data stays null, and updated is false
		/// so the Z range is not taken from the source.
		/// </summary>
		protected Signal2D(Signal2D s, bool copyData) : base(s) {
			if(copyData) {
				dataArray = data = (double[,])s.data.Clone();
				max = s.max;
				min = s.min;
			} else {
				updated = false;
			}
		}

		/// <summary>
		/// 根据指定大小初始化一个新的空的 Signal2D 实例
		/// </summary>
		public Signal2D(int lengthX, int lengthY) : this() {
			// Both dimensions must be at least 1.
			if(lengthX < 1 || lengthY < 1) {
				throw new System.ArgumentOutOfRangeException("numPoints", "numPoints must be a positive number");
			}

			// data and dataArray are always assigned the same array here.
			dataArray = data = new double[lengthX, lengthY];
		}

		/// <summary>
		/// 根据指定大小和XY轴缩放初始化一个新的空的 Signal2D 实例
		/// </summary>
		public Signal2D(int lengthX, int lengthY, double scaleX, double scaleY) : this(lengthX, lengthY) {
			x.Scale = scaleX;
			y.Scale = scaleY;
		}

		/// <summary>
		/// 根据指定大小和XY轴数值范围初始化一个新的空的 Signal2D 实例
		/// </summary>
		public Signal2D(int lengthX, int lengthY, Ranges.RangeD rangeX, Ranges.RangeD rangeY) : this(lengthX, lengthY) {
			x.Offset = rangeX.Low;
			// For example, rangeX from 0 to 10 with lengthX 100 gives Offset 0 and Scale 0.1 per
			// column.
			x.Scale = rangeX.Length / lengthX;
			y.Offset = rangeY.Low;
			y.Scale = rangeY.Length / lengthY;
		}

		/// <summary>
		/// 根据指定大小和缩放以及矩阵数据初始化一个新的 Signal2D 实例
		/// </summary>
		public Signal2D(int lengthX, int lengthY, double scaleX, double scaleY, double[,] data) : this(lengthX, lengthY, scaleX, scaleY) {
			// min and max start at the first element and widen while the input is copied, so
			// updated can be set without another scan. This needs a non-empty input.
			min = max = data[0, 0];
			for(int i = 0; i<data.GetLength(0); i++) {
				for(int j = 0; j<data.GetLength(1); j++) {
					double d = data[i, j];
					this.data[i, j] = d;
					max = max>d ? max : d;
					min = min<d ? min : d;
				}
			}
			updated = true;
		}

		/// <summary>
		/// Z轴的缩放
		/// </summary>
		public override double ScaleZ {
			get {
				return z.Scale;
			}
			set {
				throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// X轴范围
		/// </summary>
		public override Ranges.RangeD RangeX {
			get {
				// The range runs from index 0 to the column count, one step past the last column.
				return new Ranges.RangeD(ConvertX(0), ConvertX(data.GetLength(0)));
			}
		}

		/// <summary>
		/// Y轴范围
		/// </summary>
		public override Ranges.RangeD RangeY {
			get {
				return new Ranges.RangeD(ConvertY(0), ConvertY(data.GetLength(1)));
			}
		}

		/// <summary>
		/// Z轴范围
		/// </summary>
		public override Ranges.RangeD RangeZ {
			get {
				// The cached min and max are rescanned only after the data changed.
				if(!updated) {
					Update();
				}
				return new Ranges.RangeD(min, max);
			}
		}

		/// <summary>
		/// Z轴的单位
		/// </summary>
		public override Units.UnitBase UnitZ {
			get {
				return z.Unit;
			}
			set {
				z.Unit = value;
			}
		}

		/// <summary>
		/// 需要绘制的矩阵数据
		/// </summary>
		public double[,] Data {
			get {
				return data;
			}
			set {
				if(value == null) {
					throw new System.ArgumentNullException();
				}
				// A new matrix makes the cached min and max stale.
				dataArray = data = value;
				updated = false;
			}
		}

		public new Signal2D Clone() {
			return (Signal2D)clone();
		}

		public new Signal2D CloneEmpty() {
			return (Signal2D)cloneEmpty();
		}

		public override void Update() {
			// With null or empty data, min and max keep their old values but the cache still
			// counts as updated.
			if(data != null && data.GetLength(0)>0 && data.GetLength(1)>0) {
				min = max = data[0, 0];
				for(int y = 0; y<data.GetLength(1); y++) {
					for(int x = 0; x<data.GetLength(0); x++) {
						max = System.Math.Max(max, data[x, y]);
						min = System.Math.Min(min, data[x, y]);
					}
				}
			}
			updated = true;
		}

		public override void Resize(int newSize) {
			throw new System.NotSupportedException();
		}

		public override void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle canvas, Ranges.RangeD rangeX, Ranges.RangeD rangeY, System.Drawing.Rectangle clip, System.Drawing.Pen pen, DrawingMethods method) {

		}

		public override void Invert() {
			throw new System.NotSupportedException();
		}

		public override void Stretch(double scale, double center) {
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Cuts the columns as TruncateY cuts the rows, and moves the X offset to match.
		/// </summary>
		public void TruncateX(double low, double high) {
			// low and high go through RangeX.Limit, then begin is the first kept column and end is
			// the number of kept columns, both rounded toward zero. For example, with Offset 0,
			// Scale 0.5, 10 columns and (1, 3.2), begin is 1/0.5 = 2 and end is 2.2/0.5 = 4.4,
			// which becomes 4, so columns 2 to 5 are kept.
			Ranges.RangeD limitsX = RangeX;
			Ranges.RangeD limitedX = new Ranges.RangeD(limitsX.Limit(low), limitsX.Limit(high));
			int begin = 0;
			if(limitedX.Low != limitsX.Low) {
				begin = (int)((limitedX.Low-limitsX.Low) / x.Scale);
			}
			int end = (int)(limitedX.Length / x.Scale);
			double[,] newData = new double[end, data.GetLength(1)];
			for(int x = 0; x<newData.GetLength(0); x++) {
				for(int y = 0; y<newData.GetLength(1); y++) {
					newData[x, y] = data[begin+x, y];
				}
			}
			// The new first column keeps its axis value, and the Data setter marks min and max for
			// a rescan.
			x.Offset = limitedX.Low;
			Data = newData;
		}

		/// <summary>
		/// Works like TruncateX, but on the second index, using y.Scale and y.Offset.
		/// </summary>
		public void TruncateY(double low, double high) {
			Ranges.RangeD limitsY = RangeY;
			Ranges.RangeD limitedY = new Ranges.RangeD(limitsY.Limit(low), limitsY.Limit(high));
			int begin = 0;
			if(limitedY.Low != limitsY.Low) {
				begin = (int)((limitedY.Low-limitsY.Low) / y.Scale);
			}
			int end = (int)(limitedY.Length / y.Scale);
			double[,] newData = new double[data.GetLength(0), end];
			for(int x = 0; x<newData.GetLength(0); x++) {
				for(int y = 0; y<newData.GetLength(1); y++) {
					newData[x, y] = data[x, begin+y];
				}
			}
			y.Offset = limitedY.Low;
			Data = newData;
		}

		public override void ExtendLeft(int numSamples, double value) {
			throw new System.NotSupportedException();
		}

		public override void ExtendRight(int numSamples, double value) {
			throw new System.NotSupportedException();
		}

		public override void TruncateLeft(int numSamples) {
			throw new System.NotSupportedException();
		}

		public override void TruncateRight(int numSamples) {
			throw new System.NotSupportedException();
		}

		protected override Signal clone() {
			// clone copies the matrix and its min and max, while cloneEmpty copies only the base
			// settings.
			return new Signal2D(this, true);
		}

		protected override Signal cloneEmpty() {
			return new Signal2D(this, false);
		}

		protected override Signal cloneEmpty(int capacity) {
			Signal2D s = new Signal2D(this, false);
			// The capacity becomes the first dimension, with zero entries in the second.
			s.data = new double[capacity, 0];
			s.dataLength = capacity;
			return s;
		}

		protected override Signal resample(int numSamples) {
			throw new System.NotSupportedException();
		}

		public override void Save(System.IO.BinaryWriter bw) {
			throw new System.NotSupportedException();
		}
	}
}
