/*
 * Stores one-dimensional signal samples in a ring buffer and maps sample positions to x values
 * through an offset, a scale and a unit. SignalAxis holds those three values and round-trips them
 * through .NET serialization. Signal1 works on the inherited dataArray, dataStart and dataLength
 * fields and the x axis. WriteC appends samples and, when old samples are dropped, moves x.Offset
 * forward so the axis still starts at the oldest sample kept. GetIndex and GetIndexC turn x ranges
 * into sample indices, the enumerators read samples oldest first, and UnwrapC rotates the data so
 * it begins at slot 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BrivaVik.Units;
using BrivaVik.Ranges;

namespace BrivaVik.Signals
{
    /// <summary>
    /// The axis maps sample index i to Offset + i * Scale, in the given unit.
    /// </summary>
    [Serializable]
    public class SignalAxis : ISerializable
    {
        #region Members
        protected double offset;
        protected double scale;
        protected UnitBase unit;
        #endregion

        #region Constructors
        /// <summary>
        /// The default axis has offset 0 and scale 1, so sample indices equal x values, and it uses
        /// StaticUnits.SIUnit.
        /// </summary>
        public SignalAxis()
        {
            this.offset = 0.0;
            this.scale = 1.0;
            this.unit = StaticUnits.SIUnit;
        }

        public SignalAxis(double offset, double scale, UnitBase unit)
        {
            this.offset = offset;
            this.scale = scale;
            this.unit = unit;
        }

        /// <summary>
        /// The copy constructor assigns the unit field as it is; Clone relies on this constructor.
        /// </summary>
        public SignalAxis(SignalAxis sa)
        {
            this.offset = sa.offset;
            this.scale = sa.scale;
            this.unit = sa.unit;

        }

        /// <summary>
        /// Constructor that loads the SignalAxis from a SerializationInfo
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected SignalAxis(SerializationInfo info, StreamingContext context)
        {
            // The keys "offset", "scale" and "unit" must match the ones written in GetObjectData,
            // or deserialization fails to find them.
            this.offset = info.GetDouble("offset");
            this.scale = info.GetDouble("scale");
            this.unit = (UnitBase)info.GetValue("unit", typeof(UnitBase));
        }
        #endregion

        #region Properties
        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }
        public double Scale
        {
            get { return scale; }
            set { scale = (double)value; }
        }
        public UnitBase Unit
        {
            get { return unit; }
            set { unit = value; }
        }
        #endregion
        
        #region Methods
        public SignalAxis Clone()
        {
            return new SignalAxis(this);
        }
        #endregion

        #region ISerializable Members
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("offset", offset);
            info.AddValue("scale", scale);
            info.AddValue("unit", unit);
        }
        #endregion
    }

    
    #region Abstract Class Signal1
    /// <summary>
    /// An abstract one-dimensional signal stored in a ring buffer, where dataArray holds dataLength samples
    /// starting at dataStart. The x axis maps sample index i to position Offset + i * Scale.
    /// </summary>
    public abstract class Signal1 : Signal, System.Collections.IEnumerable
    {
        #region Delegated Operators
        /// <summary>
        /// Each operator works only when the operands are SignalS, or SignalF for binary minus, and
        /// forwards to that type's operator; any other mix throws NotImplementedException.
        /// </summary>
        public static Signal1 operator -(Signal1 s)
        {
            if (s is SignalS)
                return -(SignalS)s;
            else
                throw new System.NotImplementedException();
        }
        public static Signal1 operator ~(Signal1 s)
        {
            if (s is SignalS)
                return ~((SignalS)s);
            else
                throw new System.NotImplementedException();
        }
        public static Signal1 operator +(Signal1 s0, Signal1 s1)
        {
            if (s0 is SignalS && s1 is SignalS)
                return (SignalS)s0 + (SignalS)s1;
            else
                throw new System.NotImplementedException();
        }
        public static Signal1 operator -(Signal1 s0, Signal1 s1)
        {
            if (s0 is SignalS && s1 is SignalS)
                return (SignalS)s0 - (SignalS)s1;
            else if (s0 is SignalF && s1 is SignalF)
                return (SignalF)s0 - (SignalF)s1;
            else
                throw new System.NotImplementedException();
        }
        public static Signal1 operator &(Signal1 s0, Signal1 s1)
        {
            if (s0 is SignalS && s1 is SignalS)
                return (SignalS)s0 & (SignalS)s1;
            else
                throw new System.NotImplementedException();
        }
        public static Signal1 operator *(Signal1 s, double scale)
        {
            if (s is SignalS)
                return (SignalS)s * (double)scale;
            else
                throw new System.NotImplementedException();
        }
        public static Signal1 operator /(Signal1 s, double scale)
        {
            if (s is SignalS)
                return (SignalS)s / (double)scale;
            else
                throw new System.NotImplementedException();
        }
        public static Signal1 operator >>(Signal1 s, int i)
        {
            if (s is SignalS)
                return (SignalS)s >> i;
            else
                throw new System.NotImplementedException();
        }
        public static Signal1 operator <<(Signal1 s, int i)
        {
            if (s is SignalS)
                return (SignalS)s << i;
            else
                throw new System.NotImplementedException();
        }
        #endregion

        #region Loader
        /// <summary>
        /// Loading from a BinaryReader is not supported here and always throws.
        /// </summary>
        public static Signal Load(System.IO.BinaryReader br)
        {
            throw new System.NotImplementedException();
        }
        #endregion
        
        #region Constructors
        public Signal1()
            : base()
        {
        }
        protected Signal1(Signal1 s)
            : base((Signal)s)
        {
        }

        /// <summary>
        /// Constructor that loads the Signal1 from a SerializationInfo
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected Signal1(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
        #endregion
        
        #region Delegated methods
        public virtual RangeD GetRangeY(BrivaVik.Ranges.RangeD rangeX)
        {
            // Forwards the range's Low and High to the abstract overload.
            return GetRangeY(rangeX.Low, rangeX.High);
        }

        public abstract RangeD GetRangeY(double start, double end);

        public virtual double GetValue(double x)
        {
            try
            {
                // ConvertX turns the x position into a sample index, and the integer overload
                // reads that sample; any exception is thrown again to the caller.
                return GetValue(ConvertX(x));
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        public virtual void SetValue(double x, double v)
        {
            try
            {
                // The integer SetValue overload throws NotImplementedException unless a derived
                // class overrides it.
                SetValue(ConvertX(x), v);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        public abstract double GetValue(int x);

        public virtual double SetValue(int x, double v)
        {
            throw new System.NotImplementedException();
        }

        public virtual double Average()
        {
            throw new System.NotImplementedException();
        }

        public virtual double Average(BrivaVik.Ranges.RangeD rangeX)
        {
            throw new System.NotImplementedException();
        }

        public virtual void UnwrapC()
        {
            // There is nothing to move when there is no buffer or when the data already starts at
            // slot 0.
            if(dataArray == null || dataStart == 0)
                return;

            if (dataLength == 0)
            {
                dataStart = 0;
                return;
            }
            
            int copylen1 = dataLength;
            int copylen2 = 0;
            System.Array dataTemp = null;

            // The part that wrapped to the front has to be saved before the shift below overwrites
            // slots 0 onward. With length 8, dataStart 6 and dataLength 5, copylen2 is 3 and copylen1 is
            // 2.
            if (IsWrapped)
            {
                copylen2 = dataStart + dataLength - dataArray.Length;
                // The temporary array takes its element type from the runtime type of the sample
                // at dataStart.
                dataTemp = System.Array.CreateInstance(dataArray.GetValue(dataStart).GetType(), copylen2);
                System.Array.Copy(dataArray, 0, dataTemp, 0, copylen2);
                copylen1 = dataLength - copylen2;
            }

            // Array.Copy handles overlapping source and destination within one array correctly, so
            // the unwrapped run can move down in place.
            System.Array.Copy(dataArray, dataStart, dataArray, 0, copylen1);
            if (copylen2 > 0)
            {
                // The saved front part goes right after the moved run, which restores
                // oldest-to-newest order.
                System.Array.Copy(dataTemp, 0, dataArray, copylen1, copylen2);
            }
            dataStart = 0;
        }

        public virtual void WriteC(System.Array values)
        {
            // Writes the whole array.
            WriteC(values, 0, values.Length);
        }

        /// <summary>
        /// Writes data to the circular buffer
        /// </summary>
        /// <param name="values">Array containing data</param>
        /// <param name="offset">Starting offset within source array</param>
        /// <param name="count">Number of elements to write to the destination</param>
        public virtual void WriteC(System.Array values, int offset, int count)
        {
            if (values == null)
                throw new System.ArgumentNullException("values");

            // The range offset to offset+count must lie within values.
            if (offset + count > values.Length)
                throw new System.IndexOutOfRangeException();

            // An empty source array returns without calling Invalidate.
            if (values.Length == 0)
                return;
            
            // The array types must match exactly, so for example an int[] cannot be written into a
            // double[] buffer.
            if (values.GetType() != dataArray.GetType())
            {
                throw new System.ArgumentException("values ("+values.GetType().Name+") are not the same type as data ("+dataArray.GetType().Name+")", "values");
            }

            // When a write holds at least a full buffer, only its last dataArray.Length values are
            // kept, starting at slot 0. With length 8 and count 10, values[offset+2..offset+9] are
            // stored and x.Offset moves by (dataLength + 10 - 8) * Scale.
            if (count >= dataArray.Length)
            {
                dataStart = 0;
                x.Offset += (dataLength + count - dataArray.Length) * x.Scale;
                dataLength = dataArray.Length;
                System.Array.Copy(values, offset + count - dataLength, dataArray, dataStart, dataLength);
            }
            else
            {
                // Writing starts at the slot after the newest sample. With length 8, dataStart 6
                // and dataLength 4, writestart is 2.
                int writestart = (dataStart + dataLength) % dataArray.Length;
                // The write fits before the end of the array and needs no split.
                if (writestart + count <= dataArray.Length)
                {
                    System.Array.Copy(values, offset, dataArray, writestart, count);
                }
                else
                {
                    // writeend is the number of slots left before the end of the array. With
                    // length 8, writestart 6 and count 4, two values go to slots 6 and 7, and two
                    // go to slots 0 and 1.
                    int writeend = dataArray.Length - writestart;

                    System.Array.Copy(values, offset, dataArray, writestart, writeend);
                    System.Array.Copy(values, offset+writeend, dataArray, 0, count - writeend);
                }
                // In a full buffer every new sample overwrites the oldest one. With length 8,
                // dataStart 3 and count 2, dataStart becomes 5 and x.Offset grows by 2 * Scale.
                if (dataLength == dataArray.Length)
                {
                    dataStart = (dataStart + count) % dataArray.Length;
                    x.Offset += count * x.Scale;
                }
                else
                {
                    if (dataLength + count <= dataArray.Length)
                    {
                        // There is still room, so only the length grows and the start and the
                        // offset stay as they are.
                        dataLength += count;
                    }
                    else
                    {
                        // On overflow only the excess is dropped. With length 8, dataLength 6 and count 4,
                        // two samples are lost, so dataStart and x.Offset advance by 2.
                        dataStart = (dataStart+dataLength+count-dataArray.Length) % dataArray.Length;
                        x.Offset += (dataLength + count-dataArray.Length) * x.Scale;
                        dataLength = dataArray.Length;
                    }
                }
            }
            // Invalidate runs after every write that reaches this point.
            Invalidate();
        }

        public virtual object[] ReadC(int count)
        {
            throw new System.NotImplementedException();
        }

        public virtual RangeI[] GetIndexC(RangeD rangeX)
        {
            // The requested range must lie inside the signal's RangeX, or
            // ArgumentOutOfRangeException is thrown.
            if (!RangeX.Includes(rangeX))
                throw new System.ArgumentOutOfRangeException("rangeX");

            // The rounded index relative to the oldest sample is shifted by dataStart to give
            // physical slots. With Offset 10, Scale 0.5, dataStart 6 and length 8, the range
            // [10,11.5] gives [0,3], then [6,9], which is split into [6,7] and [0,1].
            RangeI index = RangeI.Round((rangeX - x.Offset) / x.Scale)+dataStart;

            if (index.High >= dataArray.Length)
            {
                return new RangeI[] {new RangeI(index.Low, dataArray.Length-1), new RangeI(0, index.High - dataArray.Length)};
            }
            else
                return new RangeI[] { index };
        }

        public virtual RangeI GetIndex(RangeD rangeX)
        {
            if (!RangeX.Includes(rangeX))
                throw new System.ArgumentOutOfRangeException("rangeX");

            // Unlike GetIndexC, this returns indices counted from the oldest sample, not array
            // slots. With Offset 10 and Scale 0.5, the range [11,12] gives [2,4].
            return RangeI.Round((rangeX - x.Offset) / x.Scale);
        }

        #region Enumerator
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // When wrapped, the samples are read from dataStart to the array's end and then from
            // slot 0. With length 8, dataStart 6 and dataLength 5, the order is slots 6, 7, 0, 1,
            // 2.
            if (IsWrapped)
            {
                for (int i = dataStart; i < dataArray.Length; i++)
                    yield return dataArray.GetValue(i);
                int end = (dataStart + dataLength) % dataArray.Length;
                for (int i = 0; i < end; i++)
                    yield return dataArray.GetValue(i);
            }
            else
            {
                int end = dataStart + dataLength;
                for (int i = dataStart; i < end; i++)
                    yield return dataArray.GetValue(i);
            }
        }

        public virtual System.Collections.IEnumerator DataInRange(RangeD rangeX)
        {
            // Each physical slot range from GetIndexC is read inclusively, the first range before
            // the wrapped second one.
            RangeI[] index = GetIndexC(rangeX);

            if (index.Length == 1)
            {
                for (int i = index[0].Low; i <= index[0].High; i++)
                    yield return dataArray.GetValue(i);
            }
            else
            {
                for (int i = index[0].Low; i <= index[0].High; i++)
                    yield return dataArray.GetValue(i);
                for (int i = index[1].Low; i <= index[1].High; i++)
                    yield return dataArray.GetValue(i);
            }
        }
        #endregion
        #endregion
    }
    #endregion
}
