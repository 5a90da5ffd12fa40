using System;
using System.Runtime.Serialization;

namespace BrivaVik.Signals {
	
	/// <summary>
	/// Represents a one-dimensional equally spaced signal and the associated public functionality.
	/// </summary>
	/// <typeparam name="T">The type of the samples in the signal.</typeparam>
	public abstract class Signal1<T> : Signal1, ISignal1<T> {
		#region Variables
		/// <summary>
		/// The actual one-dimensional data.
		/// </summary>
		private T[] _data;
		/// <summary>
		/// The maximum sample of the signal.
		/// </summary>
		private T _max = default(T);
		/// <summary>
		/// The minimum sample of the signal.
		/// </summary>
		private T _min = default(T);
		#endregion
		#region Properties
		/// <summary>
		/// Gets or sets the raw data array.
		/// </summary>
		protected T[] dataArray {
			get {
				return (T[]) base.dataArray;
			}
			set {
				base.dataArray = _data = value;
			}
		}
		/// <summary>
		/// Gets or sets the one-dimensional raw data.
		/// </summary>
		public T[] Data {
			get {
				return dataArray;
			}
			set {
				dataArray = value;
			}
		}
		/// <summary>
		/// The maximum value of this signal. Make sure that the <see cref="ISignal1{T}.Update"/> method is called before using this value.
		/// </summary>
		protected T max {
			get {
				return _max;
			}
			set {
				_max = value;
			}
		}
		/// <summary>
		/// The minimum value of this signal. Make sure that the <see cref="ISignal1{T}.Update"/> method is called before using this value.
		/// </summary>
		protected T min {
			get {
				return _min;
			}
			set {
				_min = value;
			}
		}
		#endregion
		#region Constructor
		/// <summary>
		/// Creates a new <see cref="Signal1{T}"/> instance.
		/// </summary>
		public Signal1() : base() {
		}
		/// <summary>
		/// Creates a new <see cref="Signal1{T}"/> instance.
		/// </summary>
		/// <param name="numPoints">Number of points available in this <see cref="Signal1{T}"/>.</param>
		public Signal1(int numPoints) : this() {
			// Samples start at default(T), and min and max are reset to match, so the signal is
			// marked updated without a scan.
			Allocate(numPoints);
		}
		/// <summary>
		/// Creates a new <see cref="Signal1{T}"/> instance.
		/// </summary>
		/// <param name="data">The actual data, which belong to the new <see cref="Signal1{T}"/>.</param>
		public Signal1(T[] data) : this() {
			Data = data;
		}
		/// <summary>
		/// Creates a new <see cref="Signal1{T}"/> instance.
		/// </summary>
		/// <param name="s">Signal of which to copy the meta data from.</param>
		/// <param name="data">The actual data, which belong to the new <see cref="Signal1{T}"/>.</param>
		/// <param name="offset">The offset from the start of the specified array of type <typeparamref name="T"/> where to start copying.</param>
		/// <param name="count">The number of samples to copy from the zero-based <paramref name="data"/> array.</param>
		protected Signal1(Signal1 s, T[] data, int offset, int count) : base(s) {
			Allocate(count);
			if (data != null) {
				// Data was just allocated with count samples, so offset plus count must stay
				// within the source array; min and max are stale afterwards, hence updated is
				// cleared.
				ArrayTools.Copy(data, offset, Data, 0, count);
				updated = false;
			}
		}
		/// <summary>
		/// Creates a new <see cref="Signal1{T}"/> instance.
		/// </summary>
		/// <param name="s">Signal of which to copy the meta data from.</param>
		protected Signal1(Signal1 s) : base(s) {
		}
		/// <summary>
		/// Creates a new <see cref="Signal1{T}"/> instance by de-serializing it from the specified serialization info.
		/// </summary>
		/// <param name="info">Serialization info from which to deserialize this instance.</param>
		/// <param name="context">Streaming context for the deserialization.</param>
		protected Signal1(SerializationInfo info, StreamingContext context) : base(info, context) {
		}
		#endregion
		#region Functionality
		/// <summary>
		/// Converts the specified difference to an Y-coordinate based on scale and offset of the axis.
		/// </summary>
		/// <param name="s">The difference one needs to convert to an Y-coordinate.</param>
		/// <returns>The Y-coordinate that represents the specified difference.</returns>
		public virtual double ConvertY(T s) {
			// Stored value to physical value: with offset 10 and scale 0.5, a stored 4 gives 10 +
			// 4 * 0.5 = 12.
			double differenceD = (double) (Number<T>) s;
			return y.Offset + differenceD * y.Scale;
		}
		/// <summary>
		/// Converts the specified Y-coordinate to a difference based on scale and offset of the axis.
		/// </summary>
		/// <param name="d">The Y-coordinate of a sample one needs to convert to a difference.</param>
		/// <returns>The difference between the sample and the offset which is represented by the specified coordinate.</returns>
		public virtual T ConvertY(double d) {
			// Inverse of the other ConvertY overload, rounded to the nearest whole stored value.
			// With offset 10 and scale 0.5, the value 12.3 gives (12.3 - 10) / 0.5 = 4.6, which is
			// stored as 5.
			return (T) (Number<T>) Math.Round((d - y.Offset) / y.Scale);
		}
		/// <summary>
		/// Updates the information about the entire signal, such as maximum and minimum.
		/// </summary>
		public override void Update() {
			if ((_data != null) && (_data.Length > 0)) {
				// Min and max are taken only over the samples that RangeX covers after conversion
				// to indices, not over the whole array.
				ArrayTools.Range(_data, ConvertX(RangeX.Low), ConvertX(RangeX.High), out _min, out _max);
			} else {
				// An empty or null array leaves min and max at default(T), so they read as zero
				// for numeric types.
				max = min = default(T);
			}
			updated = true;
		}
		/// <summary>
		/// Resizes the internal data of the current signal to the specified size.
		/// </summary>
		/// <param name="newSize">The new number of samples of the current signal.</param>
		public override void Resize(int newSize) {
			// UnwrapC is called before the array is resized, so that Array.Resize works on the
			// field this signal holds.
			UnwrapC();
			// Array.Resize creates a new array, so the base class must be given the new reference
			// on the next line or it keeps the old one.
			System.Array.Resize(ref _data, newSize);
			dataArray = _data;
		}
		/// <summary>
		/// Prepends the data-span of the specified size to the <i>left</i> with specified value before the first sample of this signal. 
		/// This method keeps track of the <see cref="x"/>-axis when this signal's data is changed and therefore keeps the signal's 
		/// conversion capabilities.
		/// </summary>
		/// <param name="numPoints">The number of samples to extend before the first sample.</param>
		/// <param name="value">The value to extend with.</param>
		public override void ExtendLeft(int numPoints, double value) {
			// The physical value is turned into a stored value first, so it is rounded just like
			// any sample.
			ExtendLeft(numPoints, ConvertY(value));
		}
		/// <summary>
		/// Prepends the data-span of the specified size to the <i>left</i> with specified value before the first sample of this signal. 
		/// This method keeps track of the <see cref="x"/>-axis when this signal's data is changed and therefore keeps the signal's 
		/// conversion capabilities.
		/// </summary>
		/// <param name="numPoints">The number of samples to extend before the first sample.</param>
		/// <param name="value">The value to extend with.</param>
		public void ExtendLeft(int numPoints, T value) {
			if (_data == null) {
				// With no data yet, the new array holds exactly numPoints samples, all set to the
				// given value.
				Allocate(numPoints);
				ArrayTools.SetValue(_data, value);
			} else {
				ArrayTools.ExtendLeft(ref _data, numPoints, value);
			}
			dataArray = _data;
			// The first sample moves numPoints steps earlier, so the samples that were already
			// there keep their x-positions. With scale 0.01 and 5 points, the offset drops by
			// 0.05.
			x.Offset -= numPoints * x.Scale;
			updated = false;
		}
		/// <summary>
		/// Appends the data-span of the specified size to the <i>right</i> with specified value after the last sample of this signal.
		/// </summary>
		/// <param name="numPoints">The number of samples to extend after the last sample.</param>
		/// <param name="value">The value to extend with.</param>
		public override void ExtendRight(int numPoints, double value) {
			ExtendRight(numPoints, ConvertY(value));
		}
		/// <summary>
		/// Appends the data-span of the specified size to the <i>right</i> with specified value after the last sample of this signal.
		/// </summary>
		/// <param name="numPoints">The number of samples to extend after the last sample.</param>
		/// <param name="value">The value to extend with.</param>
		public void ExtendRight(int numPoints, T value) {
			if (_data == null) {
				Allocate(numPoints);
				ArrayTools.SetValue(_data, value);
			} else {
				ArrayTools.ExtendRight(ref _data, numPoints, value);
			}
			// Going through Data reaches the same base array as dataArray. The x offset stays as
			// it is, because the first sample does not move. The base setter clears updated, as
			// ExtendLeft does.
			Data = _data;
		}
		/// <summary>
		/// Removes the specified amount of <i>left-most</i> samples of this signal and adjusts the <see cref="x"/>-axis so that the 
		/// resulting signal is fully synchronised with the rest of the signals.
		/// </summary>
		/// <param name="numPoints">The number of samples to truncate on the left of this signal.</param>
		public override void TruncateLeft(int numPoints) {
			ArrayTools.TruncateLeft(ref _data, numPoints);
			dataArray = _data;
			// The new first sample is the one that used to sit at index numPoints, so the offset
			// moves forward by numPoints times the scale to keep every sample at its old
			// x-position.
			x.Offset += numPoints * x.Scale;
			updated = false;
		}
		/// <summary>
		/// Removes the specified amount of <i>most-right</i> samples of this signal.
		/// </summary>
		/// <param name="numPoints">The number of samples to truncate on the right of this signal.</param>
		public override void TruncateRight(int numPoints) {
			ArrayTools.TruncateRight(ref _data, numPoints);
			dataArray = _data;
			updated = false;
		}
		#endregion
		#region Helper
		/// <summary>
		/// Allocates memory of the specified size.
		/// </summary>
		/// <param name="count">The number of samples in this signal.</param>
		protected void Allocate(int count) {
			// Zero is accepted and gives an empty signal; only negative counts are rejected.
			if (count < 0) {
				throw new ArgumentOutOfRangeException("count", "count must be a positive number");
			}
			Data = new T[count];
			max = min = default(T);
			updated = true;
		}
		#endregion
	}
}
