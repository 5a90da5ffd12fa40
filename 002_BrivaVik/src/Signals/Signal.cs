using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Runtime.Serialization;
using System.IO;

using BrivaVik.Ranges;
using BrivaVik.Units;

namespace BrivaVik.Signals
{
	/// <summary>
	/// Describes a general signal.
	/// </summary>
	/// <remarks>
	/// Keeps its offset and scale in <see cref="SignalAxis"/> objects. 
	/// Offset is a time offset by which all points in the y direction are moved. 
	/// Scale is the distance between points on the X axis.
	/// </remarks>
	[Serializable]
	public abstract class Signal : IChangeable
	{
		#region Native values

		protected SignalAxis x = new SignalAxis();
		protected SignalAxis y = new SignalAxis();
		protected Array	dataArray
		{
			get
			{
				return _dataArray;
			}
			set
			{
				// Assigning a new array always resets the window to the whole array and marks the
				// signal as not updated. Writes to _dataArray bypass this.
				_dataArray = value;
				if (dataArray == null)
				{
					dataStart = 0;
					dataLength = 0;
				}
				else
				{
					dataStart = 0;
					dataLength = dataArray.Length;
				}
				updated = false;
			}
		}
		/// <summary>
		/// Start of the data signal in the data array.
		/// </summary>
		protected int dataStart;
		/// <summary>
		/// Length of the signal in the data array.
		/// </summary>
		protected int dataLength;
		private Array _dataArray;
		/// <summary>
		/// True if the signal has been updated since last call to Update.
		/// </summary>
		/// <seealso cref="Update"/>
		protected bool updated;
		/// <summary>
		/// Free use <see cref="Tag"/>.
		/// </summary>
		protected object tag;
		private EventHandler	changed;


		/// <summary>
		/// Description
		/// </summary>
		protected string text = "";

		#endregion

		#region Public Properties

		/// <summary>
		/// Free use object attached to the signal.
		/// </summary>
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Description of the signal. May not be null.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				// Text is always kept non-null, so ToString, the copy constructor and SaveData can
				// use it directly.
				if (value==null)
					throw new ArgumentNullException();
				text = value;
			}
		}

		/// <summary>
		/// <see cref="SignalAxis.Offset"/> for the x axis.
		/// may be a time or a phase offset
		/// </summary>
		public virtual double OffsetX
		{
			get
			{
				return x.Offset;
			}
			set
			{
				x.Offset = value;
			}
		}

		/// <summary>
		/// <see cref="SignalAxis.Offset"/> for the Y axis 
		/// should always be 0
		/// </summary>
		public virtual double OffsetY
		{
			get
			{
				return y.Offset;
			}
			set
			{
				y.Offset = value;
			}
		}

		/// <summary>
		/// <see cref="SignalAxis.Scale"/> for the x axis.
		/// may be a sample period or a phase period
		/// </summary>
		public virtual double ScaleX
		{
			get
			{
				return x.Scale;
			}
			set
			{
				x.Scale = value;
			}
		}

		/// <summary>
		/// <see cref="SignalAxis.Scale"/> for the Y axis
		/// </summary>
		public virtual double ScaleY
		{
			get
			{
				return y.Scale;
			}
			set
			{
				y.Scale = value;
			}
		}

		/// <summary>
		/// Minimum and maximum value of current data.
		/// </summary>
		public abstract RangeD RangeY { get; }

		/// <summary>
		/// Minimum and maximum value of current data in the X axis along with the unit.
		/// </summary>
		public virtual RangeD RangeX
		{
			get
			{
				if (dataLength<0)
					throw new BrivaVikException("dataLength<0");
				if (dataLength==0)
					return new RangeD(x.Offset,x.Offset);
				if (dataArray==null||dataArray.Length==0)
					throw new BrivaVikException("(dataArray==null)||(dataArray.Length==0) when dataLength>0");
				// The last sample lies (dataLength-1) steps after Offset. Example: Offset 2, Scale
				// 0.5, 5 samples gives [2, 4]. An empty signal gives a zero-width range at Offset.
				return new RangeD(x.Offset, x.Offset+(dataLength-1)*x.Scale);
			}
		}
		
		/// <summary>
		/// Unit of the X axis
		/// </summary>
		public virtual UnitBase UnitX 
		{
			get
			{
				return x.Unit;
			}
			set
			{
				// Changed is raised only when the unit actually differs. The offset and scale
				// setters never raise it.
				if (x.Unit!=value)
				{
					x.Unit = value;
					OnChanged(this,null);
				}
			}
		}

		/// <summary>
		/// Unit of the Y axis
		/// </summary>
		public virtual UnitBase UnitY 
		{
			get
			{
				return y.Unit;
			}
			set
			{
				if (y.Unit!=value)
				{
					y.Unit = value;
					OnChanged(this,null);
				}
			}
		}

		/// <summary>
		/// Array with data.
		/// </summary>
		public Array Data
		{
			get
			{
				return dataArray;
			}
		}

		/// <summary>
		/// Length of the data, in this case the length refers to the amount of datapoints in the <see cref="Data"/> array.
		/// </summary>
		public virtual int Length
		{
			get
			{
				return dataLength;
			}
			set
			{
				if (value<0)
					throw new ArgumentOutOfRangeException("Length must be positive");
				// Requires a data array. Only the array size is checked, not dataStart, so the
				// window may wrap around.
				if (value>dataArray.Length)
					throw new ArgumentOutOfRangeException("Length must be less or same as Data.Length");
				dataLength = value;
			}
		}

		/// <summary>
		/// Start of the data in the <see cref="Data"/> array.
		/// </summary>
		public virtual int Start
		{
			get
			{
				return dataStart;
			}
			set
			{
				// No validation; keep it within the data array, since ConvertX and IsWrapped rely
				// on it.
				dataStart = value;
			}
		}

		/// <summary>
		/// Returns true if the signal is wrapped around
		/// </summary>
		public bool IsWrapped
		{
			get
			{
				if (dataLength<2)
					return false;
				// The window wraps when it runs past the end of the array. Example: array length
				// 10, dataStart 8, dataLength 4. Fewer than two samples never count as wrapped.
				return (dataStart+dataLength>dataArray.Length);
			}
		}
		#endregion

		/// <summary>
		/// Get signal description and method.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string s = GetType().ToString();
			if (Data==null)
				s+=" Data=<null>";
			else if (Length==0)
				s+=" Data.Length=0";
			else
				s+= " X["+x.Unit.ToString(ConvertX(0))+","+x.Unit.ToString(ConvertX(Length-1))+","+Length+"points] "+
					"Y["+y.Unit.ToString(RangeY.Low)+","+y.Unit.ToString(RangeY.High)+"]";
			return s;
		}

		#region Factory functions
		/// <summary>
		/// Clone signal and data.
		/// </summary>
		/// <returns>A copy of this signal.</returns>
		public Signal Clone()
		{
			return clone();
		}

		/// <summary>
		/// Clone signal with out data.
		/// </summary>
		/// <returns>A <see cref="SignalD"/> with empty data.</returns>
		public Signal CloneEmpty()
		{
			return cloneEmpty();
		}

		/// <summary>
		/// Clone signal with out data and set an initial capacity for the <see cref="Data"/> array.
		/// </summary>
		/// <param name="capacity">Size of the new data array.</param>
		/// <returns>A <see cref="SignalD"/> with empty data.</returns>
		public Signal CloneEmpty(int capacity)
		{
			return cloneEmpty(capacity);
		}

		/// <summary>
		/// Resamples a signal 
		/// </summary>
		/// <param name="numSamples"></param>
		/// <returns>Signal with equally spaced samples in the RangeX</returns>
		public Signal Resample(int numSamples)
		{
			return resample(numSamples);
		}

		#endregion

		#region Methods
		/// <summary>
		/// Updates the signal.
		/// </summary>
		public abstract void Update();

		/// <summary>
		/// Forces the signal to update next time a draw is done.
		/// </summary>
		public void Invalidate()
		{
			// Clears the updated flag and notifies listeners, so the next draw updates the signal.
			updated = false;
			OnChanged(this,null);
		}

		#region Drawing
		/// <summary>
		/// Draws this signal on a <see cref="System.Drawing.Bitmap"/> or other <see cref="System.Drawing.Graphics"/> device using default settings.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> to draw to.</param>
		/// <param name="canvas">The area to fit the plot into.</param>
		/// <param name="clip">Limiting rectangle in which data is drawn.</param>
		public virtual void Draw(Graphics g, Rectangle canvas, Rectangle clip)
		{
			Draw(g,canvas, clip, Color.Black);
		}

		/// <summary>
		/// Draws this signal on a <see cref="System.Drawing.Bitmap"/> or other <see cref="System.Drawing.Graphics"/> device using the specified <see cref="System.Drawing.Color"/>.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> to draw to.</param>
		/// <param name="canvas">The area to fit the plot into.</param>
		/// <param name="clip">Limiting rectangle in which data is drawn.</param>
		/// <param name="color">The <see cref="System.Drawing.Color"/> used for drawing.</param>
		public virtual void Draw(Graphics g, Rectangle canvas, Rectangle clip, Color color)
		{
			Draw(g,canvas,clip,new Pen(color));
		}

		/// <summary>
		/// Draws this signal on a <see cref="System.Drawing.Bitmap"/> or other <see cref="System.Drawing.Graphics"/> device using the specified <see cref="System.Drawing.Pen"/>.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> to draw to.</param>
		/// <param name="canvas">The area to fit the plot into.</param>
		/// <param name="clip">Limiting rectangle in which data is drawn.</param>
		/// <param name="pen">The <see cref="System.Drawing.Pen"/> used for drawing.</param>
		public virtual void Draw(Graphics g, Rectangle canvas, Rectangle clip, Pen pen)
		{
			Draw(g, canvas, clip, pen, DrawingMethods.MinMax);
		}

		/// <summary>
		/// Draws this signal on a <see cref="System.Drawing.Bitmap"/> or other <see cref="System.Drawing.Graphics"/> device using the specified <see cref="System.Drawing.Pen"/> and <see cref="DrawingMethods"/>.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> to draw to.</param>
		/// <param name="canvas">The area to fit the plot into.</param>
		/// <param name="clip">Limiting rectangle in which data is drawn.</param>
		/// <param name="pen">The <see cref="System.Drawing.Pen"/> used for drawing.</param>
		/// <param name="method">The <see cref="DrawingMethods"/> used for drawing the signal.</param>
		public virtual void Draw(Graphics g, Rectangle canvas, Rectangle clip, Pen pen, DrawingMethods method)
		{
			Draw(g,canvas,RangeX,RangeY,clip,pen,method);
		}

		/// <summary>
		/// Draws this signal on a <see cref="System.Drawing.Bitmap"/> or other <see cref="System.Drawing.Graphics"/> device
		/// using the specified units and ranges, <see cref="System.Drawing.Pen"/> and <see cref="DrawingMethods"/>.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> to draw on.</param>
		/// <param name="canvas">Canvas area to fit the plot into.</param>
		/// <param name="rangeX">The values for the left and right of the <see cref="System.Drawing.Graphics"/> canvas.</param>
		/// <param name="rangeY">The values for the top and the bottom of the <see cref="System.Drawing.Graphics"/> canvas.</param>
		/// <param name="clip">Limiting rectangle in which data is drawn.</param>
		/// <param name="pen">The <see cref="System.Drawing.Pen"/> to use while drawing.</param>
		/// <param name="method">The <see cref="DrawingMethods"/> to use while drawing the signal.</param>
		public abstract void Draw(Graphics g, Rectangle canvas, RangeD rangeX, RangeD rangeY, Rectangle clip,Pen pen,DrawingMethods method);
		#endregion
		
		#region Transformations

		#region Signal creation

		/// <summary>
		/// Load a signal from a file with the following filename
		/// </summary>
		/// <param name="filename">Filename of the files. This supports standardwildcard filenames.</param>
		/// <returns>A signal</returns>
		/// <seealso cref = "Save(string,Signal)" />
		/// <seealso cref = "Load(string)" />
		static public Signal LoadOne(string filename)
		{
			BinaryReader br = new BinaryReader(new FileStream(filename, FileMode.Open, FileAccess.Read));
			Signal s = null;

			try
			{
				s = Signal.LoadOne(br);
			}
			finally
			{
				br.Close();
			}
			return s;
		}

		/// <summary>
		/// Restores a single signal
		/// </summary>
		/// <param name="br">Stream to read from</param>
		/// <returns></returns>
		/// <see cref = "Save(BinaryWriter,Signal)"/>
		/// <see cref = "Load(BinaryReader)"/>
		static public Signal LoadOne(BinaryReader br)
		{
			long start = br.BaseStream.Position;

			// The first byte is the length prefix that BinaryWriter.Write(string) puts before the
			// type name. Every accepted type name is well under 20 characters, so a larger byte
			// means the stream does not start with a signal record. The stream is then rewound so
			// the type name can be read in full.
			if (br.ReadByte() > 20)
				throw new Exception("Could not load Signal from stream");

			// read in type of signal
			br.BaseStream.Position = start;
			string type = br.ReadString();
			// Rewinds a second time, so the chosen constructor receives the reader at the start of
			// the record, type name included. A "null" record has no more to read, so it stays read.
			if (type != "null")
				br.BaseStream.Position = start;

			switch (type)
			{
				// A "null" record is what Save(BinaryWriter, Signal) writes for a null signal. It
				// is read back as a null entry rather than an error.
				case "null":
					return null;
				case "SignalSB":
					return new SignalSB(br);
				case "SignalB":
					return new SignalB(br);
				case "SignalS":
					return new SignalS(br);
				case "SignalUS":
					return new SignalUS(br);
				case "SignalI":
					return new SignalI(br);
				case "SignalUI":
					return new SignalUI(br);
				case "SignalL":
					return new SignalL(br);
				case "SignalUL":
					return new SignalUL(br);
				case "SignalF":
					return new SignalF(br);
				case "SignalD":
					return new SignalD(br);
				default:
					// A file written by one of the collection overloads starts with "Signals", so
					// it ends up here. Use Load for such files.
					throw new Exception("Could not load signal of type: " + type);
			}
		}

		/// <summary>
		/// Load signals from a file with the following filename
		/// </summary>
		/// <param name="filename">Filename of the files. This supports standardwildcard filenames.</param>
		/// <returns>An array of signals</returns>
		/// <seealso cref = "Save(string,Signal)" />
		static public Signal[] Load(string filename)
		{
			BinaryReader br = new BinaryReader(new FileStream(filename, FileMode.Open, FileAccess.Read));
			Signal[] ss = null;

			try
			{
				ss = Signal.Load(br);
			}
			finally
			{
				br.Close();
			}
			return ss;
		}


		/// <summary>
		/// Restores an array of signals containg one or multiple signals
		/// </summary>
		/// <param name="br">Stream to read from</param>
		/// <returns></returns>
		/// <seealso cref = "Save(BinaryWriter,Signal[])"/>
		static public Signal[] Load(BinaryReader br)
		{
			long start = br.BaseStream.Position;

			// read in type of signal
			try
			{
				string type = br.ReadString();
				if (type == "Signals")
				{
					int n = br.ReadInt32();
					// Each stored signal takes at least one byte, so a count larger than the bytes
					// left cannot be valid. This bounds the array allocation for damaged input.
					if (n < 0 || n > br.BaseStream.Length - br.BaseStream.Position)
						throw new Exception("Invalid number of signals in stream: " + n);
					Signal[] ss = new Signal[n];
					for (int i = 0; i < n; i++)
					{
						ss[i] = Signal.LoadOne(br);
					}
					return ss;
				}
				else //just one signal
				{
					// Without the "Signals" header the stream holds a single record. The result is
					// always a one-element array, whose element is null for a "null" record.
					br.BaseStream.Position = start;

					Signal[] ss = new Signal[1];
					ss[0] = Signal.LoadOne(br);
					return ss;
				}
			}
			catch (Exception ex)
			{
				// On any failure the reader is put back where it started, so the caller can try
				// another format from the same position.
				br.BaseStream.Position = start;
				throw new Exception("Could not load signals from stream. Exception thrown.", ex);
			}
		}



		/// <summary>
		/// Save a signal in a .net buildt-in format
		/// </summary>
		/// <param name="filename">Name of the file</param>
		/// <param name="s">Signal to save</param>
		/// <seealso cref = "Load(string,out Signal)" />
		static public void Save(string filename, Signal s)
		{
			BinaryWriter bw = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));
			try
			{
				// s must not be null. The file has already been created or emptied by the time
				// Save is called on it.
				s.Save(bw);
			}
			finally
			{
				bw.Close();
			}
		}

		/// <summary>
		/// Save a collection of signals in a .net buildt-in format
		/// </summary>
		/// <param name="filename">Name of the file</param>
		/// <param name="l">Signals to save</param>
		/// <seealso cref = "Load(string,SignalCollection)" />
		static public void Save(string filename, ICollection<Signal1> l)
		{
			BinaryWriter bw = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));
			try
			{
				Save(bw, l);
			}
			finally
			{
				bw.Close();
			}
		}

		/// <summary>
		/// Saves a collection of one dimentional signals
		/// </summary>
		/// <param name="bw">Stream to write to</param>
		/// <param name="l"></param>
		/// <see cref = "Load(BinaryReader,out Signal)"/>
		/// <see cref = "Save(BinaryWriter,Signal)"/>
		static public void Save(BinaryWriter bw, ICollection<Signal1> l)
		{
			bw.Write("Signals");
			// The count goes first, and Load reads exactly that many records after it, so it must
			// match the number of records written.
			bw.Write(l.Count);
			foreach (Signal s in l)
			{
				// Goes through the static Save, so null elements are stored as "null" records.
				Save(bw, s);
			}
		}


		/// <summary>
		/// Save a collection of signals in a .net buildt-in format
		/// </summary>
		/// <param name="filename">Name of the file</param>
		/// <param name="l">Signals to save</param>
		/// <seealso cref = "Load(string,SignalCollection)" />
		static public void Save(string filename, ICollection<Signal> l)
		{
			BinaryWriter bw = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));
			try
			{
				Save(bw, l);
			}
			finally
			{
				bw.Close();
			}
		}

		/// <summary>
		/// Saves a collection of one dimentional signals
		/// </summary>
		/// <param name="bw">Stream to write to</param>
		/// <param name="l"></param>
		/// <see cref = "Load(BinaryReader,out Signal)"/>
		/// <see cref = "Save(BinaryWriter,Signal)"/>
		static public void Save(BinaryWriter bw, ICollection<Signal> l)
		{
			bw.Write("Signals");
			bw.Write(l.Count);
			foreach (Signal s in l)
			{
				// Calls each element's own Save, so every element must be non-null. A null element
				// throws after the header and the earlier signals are already written.
				s.Save(bw);
			}
		}

		/// <summary>
		/// Used to write a signal when the signal may be null.
		/// If the null-writing is put into Write(BinaryWriter) when calling <c>base.Write</c>
		/// from the overriding method the write will fail since s.Write for null signals will
		/// generate a NullPointerException.
		/// </summary>
		/// <param name="bw"></param>
		/// <param name="s"></param>
		static public void Save(BinaryWriter bw, Signal s)
		{
			// Writes the "null" marker that LoadOne turns back into a null signal.
			if (s == null)
				bw.Write("null");
			else
				s.Save(bw);
		}

		#endregion

		/// <summary>
		/// Calculate the average data value
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static double Average(Signal s)
		{
			if (s==null)
				throw new ArgumentNullException("s");

			// The first matching type wins. If one of these types derives from another, the
			// derived type's check must come first.
			if (s is SignalB)
				return SignalB.Average((SignalB)s);
			if (s is SignalSB)
				return SignalSB.Average((SignalSB)s);

			if (s is SignalUS)
				return SignalUS.Average((SignalUS)s);
			if (s is SignalS)
				return SignalS.Average((SignalS)s);

			if (s is SignalUI)
				return SignalUI.Average((SignalUI)s);
			if (s is SignalI)
				return SignalI.Average((SignalI)s);

			if (s is SignalUL)
				return SignalUL.Average((SignalUL)s);
			if (s is SignalL)
				return SignalL.Average((SignalL)s);

			if (s is SignalF)
				return SignalF.Average((SignalF)s);
			if (s is SignalD)
				return SignalD.Average((SignalD)s);

			throw new NotSupportedException();
		}

		/// <summary>
		/// Calculate the average over a range
		/// </summary>
		/// <param name="s"></param>
		/// <param name="range"></param>
		/// <returns></returns>
		public static double Average(Signal s, RangeD range)
		{
			if (s==null)
				throw new ArgumentNullException("s");

			if (s is SignalB)
				return SignalB.Average((SignalB)s,range);
			if (s is SignalSB)
				return SignalSB.Average((SignalSB)s,range);

			if (s is SignalUS)
				return SignalUS.Average((SignalUS)s,range);
			if (s is SignalS)
				return SignalS.Average((SignalS)s,range);

			if (s is SignalUI)
				return SignalUI.Average((SignalUI)s,range);
			if (s is SignalI)
				return SignalI.Average((SignalI)s,range);

			if (s is SignalUL)
				return SignalUL.Average((SignalUL)s,range);
			if (s is SignalL)
				return SignalL.Average((SignalL)s,range);

			if (s is SignalF)
				return SignalF.Average((SignalF)s,range);
			if (s is SignalD)
				return SignalD.Average((SignalD)s,range);

			throw new NotSupportedException();
		}

		/// <summary>
		/// Calculate the average over a range
		/// </summary>
		/// <param name="s"></param>
		/// <param name="start">First point to average in the X axis unit</param>
		/// <param name="end">Last point to average in the X axis unit</param>
		/// <returns></returns>
		public static double Average(Signal s, double start, double end)
		{
			if (s==null)
				throw new ArgumentNullException("s");

			if (s is SignalB)
				return SignalB.Average((SignalB)s,start,end);
			if (s is SignalSB)
				return SignalSB.Average((SignalSB)s,start,end);

			if (s is SignalUS)
				return SignalUS.Average((SignalUS)s,start,end);
			if (s is SignalS)
				return SignalS.Average((SignalS)s,start,end);

			if (s is SignalUI)
				return SignalUI.Average((SignalUI)s,start,end);
			if (s is SignalI)
				return SignalI.Average((SignalI)s,start,end);

			if (s is SignalUL)
				return SignalUL.Average((SignalUL)s,start,end);
			if (s is SignalL)
				return SignalL.Average((SignalL)s,start,end);

			if (s is SignalF)
				return SignalF.Average((SignalF)s,start,end);
			if (s is SignalD)
				return SignalD.Average((SignalD)s,start,end);

			throw new NotSupportedException();
		}

		/// <summary>
		/// Concatenates two signals
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public static Signal Concatenate(Signal a, Signal b)
		{
			return Concatenate(new Signal[]{a,b});
		}

		/// <summary>
		/// Concatenates an array of signals of the same type
		/// </summary>
		/// <param name="l"></param>
		/// <returns></returns>
		public static Signal Concatenate(Signal[] l)
		{
			if (l==null)
				throw new ArgumentNullException("l");
			if (l.Length<1)
				throw new ArgumentException("l.Length=0","l");
			// A single signal is returned as is, not copied.
			if (l.Length==1)
				return l[0];
			// The first element decides the type. Every other element must be of that type, or the
			// copy in CastArray throws InvalidCastException.
			Signal o = l[0];
			if (o is SignalB)
				return SignalB.Concatenate(CastArray<SignalB>(l));
			if (o is SignalSB)
				return SignalSB.Concatenate(CastArray<SignalSB>(l));

			if (o is SignalUS)
				return SignalUS.Concatenate(CastArray<SignalUS>(l));
			if (o is SignalS)
				return SignalS.Concatenate(CastArray<SignalS>(l));

			if (o is SignalUI)
				return SignalUI.Concatenate(CastArray<SignalUI>(l));
			if (o is SignalI)
				return SignalI.Concatenate(CastArray<SignalI>(l));

			if (o is SignalUL)
				return SignalUL.Concatenate(CastArray<SignalUL>(l));
			if (o is SignalL)
				return SignalL.Concatenate(CastArray<SignalL>(l));

			if (o is SignalF)
				return SignalF.Concatenate(CastArray<SignalF>(l));
			if (o is SignalD)
				return SignalD.Concatenate(CastArray<SignalD>(l));

			throw new ArgumentException("Signals of type \"" + l[0].GetType().Name + "\" are not supported.");
		}

		/// <summary>
		/// Converts an array of signals to an array of the specified signal type.
		/// </summary>
		private static T[] CastArray<T>(Signal[] l) where T : Signal
		{
			// Array covariance lets an array that already is T[] be returned without copying. The
			// caller then shares the same array instance.
			T[] result = l as T[];
			if (result != null)
				return result;
			result = new T[l.Length];
			Array.Copy(l, result, l.Length);
			return result;
		}
		#endregion //transformation
		#endregion

		#region Manipulation Methods
		#region Mutation of Current Signal ( functions )

		/// <summary>
		/// Append a signal of same type in the right end of this signal.
		/// </summary>
		/// <param name="s">The signal to append to this signal.</param>
		public virtual void Concatenate(Signal s)
		{
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Add a signal of same type to this signal.
		/// </summary>
		/// <param name="s">Signal to add.</param>
		/// <remarks>This works by adding two samples according to their time occurrence.</remarks>
		public virtual void Add(Signal s)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Add offset to all points in signal.
		/// </summary>
		/// <param name="offset"></param>
		public virtual void Add(double offset)
		{
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Subtract signal from another signal.
		/// </summary>
		/// <param name="s">Signal to subtract.</param>
		/// <remarks>This works by subtracting two samples according to their time occurrence.</remarks>
		public virtual void Subtract(Signal s)
		{
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Subtract term from all Y axis values.
		/// </summary>
		/// <param name="term">Number of points to subtract.</param>
		public virtual void Subtract(double term)
		{
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Multiply each sample by another signal.
		/// </summary>
		/// <param name="s">Signal to use when multiplying.</param>
		public virtual void Multiply(Signal s)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Multiply each sample with a factor.
		/// </summary>
		/// <param name="factor">Factor used by multiplication.</param>
		public virtual void Multiply(double factor)
		{
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Divides each sample by a value.
		/// </summary>
		/// <param name="divisor">Divider for the equation.</param>
		public virtual void Divide(double divisor)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Divides each sample by a value.
		/// </summary>
		/// <param name="factor">Divider for the equation.</param>
		public virtual void InvMultiply(double factor)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Divides each sample by another signal.
		/// </summary>
		/// <param name="s">Signal used as divisor.</param>
		public virtual void Divide(Signal s)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Scale each sample from the beginning of the signal
		/// </summary>
		/// <param name="scale"></param>
		/// <seealso cref="Multiply(double)"/>
		[Obsolete("Use Multiply")]
		public virtual void Scale(double scale)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Scale each sample relative scenter
		/// </summary>
		/// <param name="scale">Scalefactor</param>
		/// <param name="center">Centerpoint</param>
		public abstract void Stretch(double scale, double center);

		/// <summary>
		/// Scale each sample from the beginning of the signal
		/// </summary>
		/// <param name="scale">Scale factor</param>
		public virtual void Stretch(double scale)
		{
			// Stretches around center 0, the start of the X axis.
			Stretch(scale, 0);
		}

		/// <summary>
		/// Invert the signal y values. 
		/// Mutates this signal and <see cref="Data"/>.
		/// </summary>
		public abstract void Invert();

		/// <summary>
		/// Adds number of seconds to offset.
		/// </summary>
		/// <param name="time">Time to shift signal by.</param>
		public virtual void Shift(double time)
		{
			// Changes only the X offset. The data is untouched and Changed is not raised.
			x.Offset+= time;
		}
		
		/// <summary>
		/// Pad numSamples at front of signal.
		/// </summary>
		/// <param name="numSamples">Number of points to pad with.</param>
		/// <param name="value">The padding value.</param>
		public abstract void ExtendLeft(int numSamples, double value);

		/// <summary>
		/// Pad numSamples to end of signal.
		/// </summary>
		/// <param name="numSamples">Number of points to pad with.</param>
		/// <param name="value">The padding value.</param>
		public abstract void ExtendRight(int numSamples, double value);

		/// <summary>
		/// Resize to a larger or smaller signal.
		/// Mutates this signal and <see cref="Data"/>.
		/// </summary>
		/// <remarks>Extended data is padded with 0, truncated data is removed from the end of the signal.</remarks>
		/// <param name="newSize">The new size the signal should have.</param>
		/// <seealso cref="ExtendRight(int)"/>
		/// <seealso cref="ExtendLeft(int)"/>
		/// <seealso cref="TruncateLeft(int)"/>
		/// <seealso cref="TruncateRight(int)"/>
		public abstract void Resize(int newSize);

		/// <summary>
		/// Extends this signal so that it fits in the specified range using value as padding.
		/// </summary>
		/// <param name="range">Range that signal should fit in.</param>
		/// <param name="value">Padding value.</param>
		/// <seealso cref="ExtendLeft(int,double)"/>
		/// <seealso cref="ExtendRight(int,double)"/>
		public virtual void Extend(RangeD range, double value)
		{
			// Pads only, on whichever side the range reaches beyond the current signal.
			Extend(range.Low, range.High, value);
		}

		/// <summary>
		/// Extends this signal's range to at least include the specified range
		/// </summary>
		/// <param name="low"></param>
		/// <param name="high"></param>
		/// <param name="value"></param>
		public virtual void Extend(double low, double high, double value)
		{
			if (low<RangeX.Low)
			{
				// Only whole steps are padded, so the new start may still lie after low. Example:
				// RangeX.Low 1.0, low 0.25, Scale 0.5 gives 1.5, which pads 1 sample, and Low
				// becomes 0.5.
				int delta = (int)((RangeX.Low-low)/x.Scale);
				if (delta>0)
					ExtendLeft(delta,value);
			}
			// RangeX is read again here, after any left padding.
			if (high>RangeX.High)
			{
				int delta = (int)((high-RangeX.High)/x.Scale);
				if (delta>0)
					ExtendRight(delta,value);
			}
		}

		/// <summary>
		/// Extends (a positive time) or truncates (a negative time) the signal.
		/// </summary>
		/// <remarks>
		/// The behaviour of this function depends on if the specified time is positive or negative.
		/// If the time is positive, the operation is the same as <see cref="ExtendRight(double)"/>.
		/// If the time is negative the operation is the same as <see cref="TruncateRight(double)"/>.
		/// </remarks>
		/// <param name="time">Amount of time to extend or truncate the signal with.</param>
		/// <seealso cref="ExtendRight(double)"/>
		/// <seealso cref="TruncateRight(double)"/>
		public virtual void Extend(double time)
		{
			Extend(time, 0);
		}
		
		/// <summary>
		/// Extends (a positive time) or truncates (a negative time) the signal.
		/// </summary>
		/// <remarks>
		/// The behaviour of this function depends on if the specified time is positive or negative.
		/// If the time is positive, the operation is the same as <see cref="ExtendRight(double)"/>.
		/// If the time is negative the operation is the same as <see cref="TruncateRight(double)"/>.
		/// </remarks>
		/// <param name="time">Amount of time to extend or truncate the signal with.</param>
		/// <param name="value">Padding value.</param>
		/// <seealso cref="ExtendRight(double,double)"/>
		/// <seealso cref="TruncateRight(double)"/>
		public virtual void Extend(double time, double value)
		{
			// A negative time pads the front by its magnitude; zero or a positive time pads the
			// end.
			if (time<0)
			{
				ExtendLeft(-time,value);
			}
			else
			{
				ExtendRight(time,value);
			}
		}

		/// <summary>
		/// Pads at the beginning of the signal.
		/// </summary>
		/// <param name="time">Amount of time to extend the signal (at the beginning) with.</param>
		public virtual void ExtendLeft(double time)
		{
			ExtendLeft(time,0);
		}
		
		/// <summary>
		/// Pads at the start of the signal.
		/// </summary>
		/// <param name="time">Amount of time to extend the signal (at the beginning) with.</param>
		/// <param name="value">The padding value.</param>
		public virtual void ExtendLeft(double time, double value)
		{
			// Only whole samples are added. Example: time 1.2, Scale 0.5 gives 2 samples. Zero or
			// negative results add nothing.
			int numSamples=(int)(time/x.Scale);
			if (numSamples>0)
				ExtendLeft(numSamples, value);
		}
		
		/// <summary>
		/// Pads at the end of the signal.
		/// </summary>
		/// <param name="time">Amount of time to extend the signal at the end with.</param>
		public virtual void ExtendRight(double time)
		{
			ExtendRight(time,0);
		}
		
		/// <summary>
		/// Pads at the end of the signal.
		/// </summary>
		/// <param name="time">Amount of time to extend the signal at the end with.</param>
		/// <param name="value"></param>
		public virtual void ExtendRight(double time, double value)
		{
			int numSamples=(int)(time/x.Scale);
			if (numSamples>0)
				ExtendRight(numSamples, value);
		}

		/// <summary>
		/// Truncate this signal to fit in the specified range.
		/// </summary>
		/// <param name="range">Range to truncate so that it fits in.</param>
		/// <seealso cref="Extend(RangeD,double)"/>
		public virtual void Truncate(RangeD range)
		{
			// Removes samples only; a range wider than the signal leaves it unchanged.
			Truncate(range.Low, range.High);
		}

		/// <summary>
		/// Truncates the signals range to be at most this range
		/// </summary>
		/// <param name="low"></param>
		/// <param name="high"></param>
		public virtual void Truncate(double low, double high)
		{
			if (low>RangeX.Low)
			{
				// Rounds to the nearest whole sample instead of truncating, so a fraction of 0.7
				// steps removes one sample. Math.Round rounds halves to even, so 2.5 steps removes
				// 2.
				int numSamples = (int)Math.Round((low-RangeX.Low)/x.Scale);
				if (numSamples>0)
					this.TruncateLeft(numSamples);
			}
			// RangeX is evaluated again after TruncateLeft, so the right side is measured against
			// the shortened signal.
			if (high<RangeX.High)
			{
				int numSamples = (int)Math.Round((RangeX.High-high)/x.Scale);
				if (numSamples>0)
					this.TruncateRight(numSamples);
			}
		}

		/// <summary>
		/// Truncates (positive time) or truncates (negative time) the signal.
		/// </summary>
		/// <remarks>
		/// The behaviour of this function depends on if the specified time is positive or negative.
		/// If the time is positive, the operation is the same as <see cref="TruncateRight(double)"/>.
		/// If the time is negative the operation is the same as <see cref="ExtendRight(double)"/>.
		/// </remarks>
		/// <param name="time">Amount of time that should be taken from the signal.</param>
		/// <seealso cref="TruncateRight(double)"/>
		/// <seealso cref="ExtendRight(double)"/>
		public virtual void Truncate(double time)
		{
			// A negative time removes from the front by its magnitude; zero or a positive time
			// removes from the end.
			if (time<0)
			{
				TruncateLeft(-time);
			}
			else
			{
				TruncateRight(time);
			}
		}

		/// <summary>
		/// Truncates time from the beginning of the signal.
		/// </summary>
		/// <param name="time">Amount of time to remove.</param>
		public virtual void TruncateLeft(double time)
		{
			// Truncates to whole samples. Unlike the Extend variants, zero and negative counts are
			// passed on unchecked.
			TruncateLeft((int)(time/x.Scale));
		}
		
		/// <summary>
		/// Truncates time from the end of the signal.
		/// </summary>
		/// <param name="time">Amount of time to truncate by.</param>
		public virtual void TruncateRight(double time)
		{
			TruncateRight((int)(time/x.Scale));
		}
		
		/// <summary>
		/// Resizes by moving offet and minimizing signal.
		/// </summary>
		/// <param name="numSamples">Number of points to shift with.</param>
		public virtual void Shift(int numSamples)
		{
			// Moves the X offset by whole sample steps; the samples themselves stay in place.
			x.Offset+= numSamples * x.Scale;
		}
		
		/// <summary>
		/// Pads numSamples at front or at the end.
		/// </summary>
		/// <param name="numSamples">Number of points to pad with.</param>
		public virtual void Extend(int numSamples)
		{
			Extend(numSamples,0);
		}
		
		/// <summary>
		/// Pads numSamples at front or at the end with value.
		/// </summary>
		/// <param name="numSamples">Number of points to pad with.</param>
		/// <param name="value">The padding value.</param>
		public virtual void Extend(int numSamples, double value)
		{
			// A negative count pads the front with -numSamples points.
			if (numSamples<0)
			{
				ExtendLeft(-numSamples,value);
			}
			else
			{
				ExtendRight(numSamples,value);
			}
		}

		/// <summary>
		/// Pads numSamples at front of signal.
		/// </summary>
		/// <param name="numSamples">Number of points to pad with.</param>
		public virtual void ExtendLeft(int numSamples)
		{
			ExtendLeft(numSamples,0);
		}

		/// <summary>
		/// Pads numSamples to end of signal.
		/// </summary>
		/// <param name="numSamples">Number of points to pad with.</param>
		public virtual void ExtendRight(int numSamples)
		{
			ExtendRight(numSamples,0);
		}
		
		/// <summary>
		/// Truncate numSamples from front or end, if negative.
		/// </summary>
		/// <param name="numSamples">Number of points to truncating by.</param>
		public virtual void Truncate(int numSamples)
		{
			// A negative count removes -numSamples points from the front.
			if (numSamples < 0) 
			{
				TruncateLeft(-numSamples);
			} 
			else 
			{
				TruncateRight(numSamples);
			}
		}

		/// <summary>
		/// Truncates numSamples points from the beginning of the signal.
		/// </summary>
		/// <param name="numSamples">Number of points to remove.</param>
		public abstract void TruncateLeft(int numSamples);
		
		/// <summary>
		/// Truncates numSamples from the end of the signal.
		/// </summary>
		/// <param name="numSamples">Number points to truncate by.</param>
		public abstract void TruncateRight(int numSamples);
		
		/// <summary>
		/// Reciprocal value. 
		/// Divides each value by 1 or infinity if value is 0. 
		/// Does not mutate this signal.
		/// </summary>
		/// <returns>A copy of this signal with dataset[i]=1/dataset[i] (for all i).</returns>
		/// <seealso cref="Data"/>
		public virtual Signal Reciprocal()
		{
			throw new NotImplementedException();
		}

		#endregion

		/// <summary>
		/// Clone signal and data.
		/// </summary>
		/// <returns></returns>
		protected abstract Signal clone();

		/// <summary>
		/// Clone signal without data.
		/// </summary>
		/// <returns></returns>
		protected abstract Signal cloneEmpty();

		/// <summary>
		/// Clone signal without data with a specified initial capacity
		/// </summary>
		/// <returns></returns>
		protected abstract Signal cloneEmpty(int capacity);

		/// <summary>
		/// Resample signal to numSamples points.
		/// </summary>
		/// <param name="numSamples">Number of points in the resampled signal.</param>
		/// <returns></returns>
		protected abstract Signal resample(int numSamples);

		#endregion

		#region Streaming Methods
		/// <summary>
		/// Creates an empty signal.
		/// </summary>
		public Signal()
		{
		}

		/// <summary>
		/// Constructor used for cloning.
		/// </summary>
		/// <param name="s">The signal to clone.</param>
		protected Signal(Signal s)
		{
			// The data array is not assigned here. dataStart and dataLength are copied directly,
			// and a later assignment through the dataArray setter would reset them to the whole
			// array. Tag and Changed handlers are not copied.
			x = s.x.Clone();
			y = s.y.Clone();
			dataStart = s.dataStart;
			dataLength = s.dataLength;
			updated = s.updated;
			text = (string)s.text.Clone();
		}

		/// <summary>
		/// Constructor used for serialization.
		/// </summary>
		/// <param name="info">Serialization information.</param>
		/// <param name="context">Streaming context.</param>
		protected Signal(SerializationInfo info, StreamingContext context)
		{
			// The keys must match those written in GetObjectData. The data array and Changed
			// handlers are not restored here.
			x = (SignalAxis)info.GetValue("x", typeof(SignalAxis));
			y = (SignalAxis)info.GetValue("y", typeof(SignalAxis));
			dataStart = info.GetInt32("dataStart");
			dataLength = info.GetInt32("dataLength");
			updated = info.GetBoolean("updated");
			tag = info.GetValue("tag", typeof(object));
			text = info.GetString("text");
		}

		/// <summary>
		/// Save a signal in our traditional .sig format
		/// </summary>
		/// <param name="filename">Name of the file</param>
		public void Save(string filename)
		{
			// File.Create overwrites an existing file.
			using (BinaryWriter bw = new BinaryWriter(File.Create(filename))) 
			{
				this.Save(bw);
			}
		}

		/// <summary>
		/// Saves a signal to a stream. 
		/// <para>Note: when overriding this function remember to call <c>base.Save</c>.</para>
		/// </summary>
		/// <param name="bw">Stream to write to.</param>
		/// <see cref="Load"/>
		public abstract void Save(BinaryWriter bw);

		/// <summary>
		/// Loads the version specific data from the specified <see cref="BinaryReader"/>.
		/// </summary>
		/// <param name="br">The <see cref="BinaryReader"/> to load data from.</param>
		protected void LoadData(BinaryReader br)
		{
			byte major = br.ReadByte();
			byte minor = br.ReadByte();

			// The major version selects the layout. Only major 1 is readable, and any other value
			// stops the load.
			switch (major)
			{
				case 1:
					this.LoadVer_1(br, minor);
					break;
				default:
					throw new Exception("Version " + major + "." + minor + " is not supported");
			}
		}

		/// <summary>
		/// Loads version 1.x of the signal from the given <see cref="BinaryReader"/>.
		/// </summary>
		/// <param name="br">The <see cref="BinaryReader"/> to read from.</param>
		/// <param name="minor">The minor version. Can be used to support different versions within the major version.</param>
		protected void LoadVer_1(BinaryReader br, byte minor)
		{
			text = br.ReadString();
			x.Offset = br.ReadDouble();
			y.Offset = br.ReadDouble();
			x.Scale = br.ReadDouble();
			y.Scale = br.ReadDouble();
			// Minor 0 stores no units, so the axes keep the units they already have. Minor 1
			// stores the older unit form, of which only Base is kept. Minor 2 and later store the
			// unit directly.
			if (minor==1)
			{
				x.Unit = StaticUnits.LoadUnit(br).Base;
				y.Unit = StaticUnits.LoadUnit(br).Base;
			}
			else if (minor>=2)
			{
				x.Unit = StaticUnits.Load(br);
				y.Unit = StaticUnits.Load(br);
			}
		}
		
		/// <summary>
		/// Save a signal's metadata to a binary stream.
		/// </summary>
		/// <param name="bw">Stream to write to.</param>
		protected void SaveData(BinaryWriter bw)
		{
			// Always writes version 1.2. The field order below must stay in step with LoadVer_1.
			bw.Write((byte)1);		//major version
			bw.Write((byte)2);		//minor version
			bw.Write((string)text);
			bw.Write((double)x.Offset);
			bw.Write((double)y.Offset);
			bw.Write((double)x.Scale);
			bw.Write((double)y.Scale);
			// Uses the virtual properties, so a derived class that overrides UnitX or UnitY
			// decides which unit is stored.
			UnitX.Save(bw);
			UnitY.Save(bw);
		}

		protected void loadVer_1(XmlElement signalNode, Stream stream)
		{
			this.text	= signalNode["text"].InnerText;
			XmlNode node = signalNode.SelectSingleNode("axis[child::name='x']");
			XmlNode node2 = signalNode.SelectSingleNode("axis[child::name='y']");
			x.Offset		= double.Parse(node["offset"].InnerText);
			y.Offset		= double.Parse(node2["offset"].InnerText);
			x.Scale		= double.Parse(node["scale"].InnerText);
			y.Scale		= double.Parse(node2["scale"].InnerText);
		}

		protected void loadData_1(XmlElement dataNode, Stream stream)
		{
			if (dataNode.Name!="data")
				throw new ArgumentException("Expected <data> got "+dataNode.Name,"dataNode");

			foreach (XmlElement node in dataNode.SelectNodes("chunk"))
			{
				// look at begin, current or end of stream ?
				int fileoffset	= int.Parse(node["fileoffset"].InnerText);
				
				switch (node["fileoffset"].GetAttribute("origin"))
				{
					case "begin":
						stream.Seek(fileoffset,SeekOrigin.Begin);
						break;
					case "current":
						stream.Seek(fileoffset,SeekOrigin.Current);
						break;
					case "end":
						stream.Seek(fileoffset,SeekOrigin.End);
						break;
					case "user":
						throw new BrivaVikException("Origin was specified as user but no user origin was supplied.");
				}
				Stream inputStream;
				switch (node["compression"].InnerText)
				{
					case "":
					case "none":
						inputStream		= stream;
						break;
					case "gzip":
						inputStream		= new ICSharpCode.SharpZipLib.GZip.GZipInputStream(stream);
						break;
					default:
						throw new BrivaVikException("Compression type not supported: "+node["compression"].InnerText);
				}
				int offset	= int.Parse(node["dataoffset"].InnerText);

				byte[]	buffer	= new byte[4096];
				int		maxIndex = offset;
				while (true)
				{
					int amount = inputStream.Read(buffer,0,buffer.Length);
					if (amount<=0)
						break;
					System.Buffer.BlockCopy(buffer,0,_dataArray,maxIndex,amount);
					maxIndex	+= amount;
				}
			}
		}

		#endregion

		#region Conversion Methods

		/// <summary>
		/// Takes a sample from the X axis and converts it to a value from 0 to the length of the data array.
		/// </summary>
		/// <param name="x">The X axis value to convert.</param>
		/// <returns>The appropriate data value.</returns>
		public virtual double ConvertX(int x)
		{
			if (x<0 || dataArray.Length<=x)
				throw new ArgumentOutOfRangeException("x");
			// Maps an index into the data array to its X value, counting from dataStart around the
			// circular array. Example: array length 10, dataStart 8, x 1 gives position
			// (1-8+10)%10 = 3, so the result is Offset + 3*Scale.
			return this.x.Offset + ((x - dataStart + dataArray.Length) % dataArray.Length) * this.x.Scale;
		}

		/// <summary>
		/// Takes a value from the data array and converts it to its X axis value.
		/// </summary>
		/// <param name="x">The value from the data array.</param>
		/// <returns>The data sample.</returns>
		public virtual int ConvertX(double x)
		{
			// The cast truncates toward zero, so a value up to one step below Offset still maps to
			// position 0.
			int result = (int)((x - this.x.Offset)/this.x.Scale);
			// A value at exactly Offset + dataLength*Scale is clamped to the last sample. Example:
			// Offset 0, Scale 0.5, 4 samples: 2.0 gives 4, which becomes 3.
			if (dataLength>0 && result==dataLength)
				result--;
			if (dataLength>0)
			{
				if (result<0 || dataLength<=result )
					throw new ArgumentOutOfRangeException("x");
			}
			// Returns an index into the data array, not a position in the signal. Example: array
			// length 10, dataStart 8, position 3 gives index 1. With an empty window no range
			// check is made.
			return (dataStart + result + dataArray.Length) % dataArray.Length;
		}

		/// <summary>
		/// Takes a sample range from the X axis and converts it to a value range from 0 to the length of the data array.
		/// </summary>
		/// <param name="x">The X axis range to convert.</param>
		/// <returns>The appropriate data range.</returns>
		public RangeD ConvertX(RangeI x)
		{
			return new RangeD(ConvertX(x.Low),ConvertX(x.High));
		}
		
		/// <summary>
		/// Takes a range of values from the data array and converts it to a range of sample values.
		/// </summary>
		/// <param name="x">The value range to convert.</param>
		/// <returns>The appropriate data range.</returns>
		public RangeI ConvertX(RangeD x)
		{
			// Both ends are data array indices, so for a wrapped signal Low can be greater than
			// High.
			return new RangeI(ConvertX(x.Low),ConvertX(x.High));
		}

		#endregion

		#region Event handlers
		/// <summary>
		/// Called when the signal is changed.
		/// </summary>
		/// <param name="sender">Who called this function.</param>
		/// <param name="args">Arguments.</param>
		protected virtual void OnChanged(object sender, EventArgs args)
		{
			try
			{
				// An exception from a handler is swallowed. Multicast invocation stops at the
				// first throw, so the handlers after it are not called.
				if (changed!=null)
					changed(sender,args);
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region Public Events
		/// <summary>
		/// Raised when the signal is changed.
		/// </summary>
		public event EventHandler Changed
		{
			// Synchronized locks on this instance, so adding and removing handlers from several
			// threads does not lose subscriptions.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				changed+=value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				changed-=value;
			}
		}

		#endregion

		#region Serialization
		/// <summary>
		/// Implements serialization support for the <see cref="Signal"/> class.
		/// </summary>
		/// <param name="info">Serialization information.</param>
		/// <param name="context">Streaming context.</param>
		protected void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("x",x);
			info.AddValue("y",y);
			info.AddValue("dataStart", dataStart);
			info.AddValue("dataLength", dataLength);
			info.AddValue("updated", updated);
			info.AddValue("tag", tag);
			info.AddValue("text", text);
		}
		#endregion

		#region Operators defined outside of signal type
		public static Signal operator -(Signal s)
		{
			if (s is SignalS)
				return -(SignalS)s;

			throw new NotImplementedException();
		}

		public static Signal operator ~(Signal s)
		{
			if (s is SignalS)
				return ~(SignalS)s;

			throw new NotImplementedException();
		}

		public static Signal operator +(Signal s0, Signal s1)
		{
			if (s0==null) throw new ArgumentNullException("s0");
			if (s1==null) throw new ArgumentNullException("s1");

			// The widest type among the two operands decides the result type, checked from SignalD
			// downward. Both operands pass through that type's Convert.
			if (s0 is SignalD || s1 is SignalD)
				return SignalD.Convert(s0)+SignalD.Convert(s1);
			if (s0 is SignalF || s1 is SignalF)
				return SignalF.Convert(s0)+SignalF.Convert(s1);

			if (s0 is SignalI || s1 is SignalI)
				return SignalI.Convert(s0)+SignalI.Convert(s1);

			if (s0 is SignalS || s1 is SignalS)
				return SignalS.Convert(s0)+SignalS.Convert(s1);
			if (s0 is SignalSB || s1 is SignalSB)
				return SignalSB.Convert(s0)+SignalSB.Convert(s1);

			if (s0 is SignalB || s1 is SignalB)
				return SignalB.Convert(s0)+SignalB.Convert(s1);

			throw new NotImplementedException();
		}

		public static Signal operator -(Signal s0, Signal s1)
		{
			if (s0==null) throw new ArgumentNullException("s0");
			if (s1==null) throw new ArgumentNullException("s1");

			if (s0 is SignalD || s1 is SignalD)
				return SignalD.Convert(s0)-SignalD.Convert(s1);
			if (s0 is SignalF || s1 is SignalF)
				return SignalF.Convert(s0)-SignalF.Convert(s1);

			if (s0 is SignalI || s1 is SignalI)
				return SignalI.Convert(s0)-SignalI.Convert(s1);

			if (s0 is SignalS || s1 is SignalS)
				return SignalS.Convert(s0)-SignalS.Convert(s1);
			if (s0 is SignalSB || s1 is SignalSB)
				return SignalSB.Convert(s0)-SignalSB.Convert(s1);

			if (s0 is SignalB || s1 is SignalB)
				return SignalB.Convert(s0)-SignalB.Convert(s1);

			throw new NotImplementedException();
		}

		public static Signal operator *(Signal s0, Signal s1)
		{
			if (s0==null) throw new ArgumentNullException("s0");
			if (s1==null) throw new ArgumentNullException("s1");

			if (s0 is SignalD || s1 is SignalD)
				return SignalD.Convert(s0)*SignalD.Convert(s1);
			if (s0 is SignalF || s1 is SignalF)
				return SignalF.Convert(s0)*SignalF.Convert(s1);

			if (s0 is SignalI || s1 is SignalI)
				return SignalI.Convert(s0)*SignalI.Convert(s1);

			if (s0 is SignalS || s1 is SignalS)
				return SignalS.Convert(s0)*SignalS.Convert(s1);
			if (s0 is SignalSB || s1 is SignalSB)
				return SignalSB.Convert(s0)*SignalSB.Convert(s1);

			if (s0 is SignalB || s1 is SignalB)
				return SignalB.Convert(s0)*SignalB.Convert(s1);

			throw new NotImplementedException();
		}

		public static Signal operator /(Signal s0, Signal s1)
		{
			if (s0==null) throw new ArgumentNullException("s0");
			if (s1==null) throw new ArgumentNullException("s1");

			if (s0 is SignalD || s1 is SignalD)
				return SignalD.Convert(s0)/SignalD.Convert(s1);
			if (s0 is SignalF || s1 is SignalF)
				return SignalF.Convert(s0)/SignalF.Convert(s1);

			if (s0 is SignalI || s1 is SignalI)
				return SignalI.Convert(s0)/SignalI.Convert(s1);

			if (s0 is SignalS || s1 is SignalS)
				return SignalS.Convert(s0)/SignalS.Convert(s1);
			if (s0 is SignalSB || s1 is SignalSB)
				return SignalSB.Convert(s0)/SignalSB.Convert(s1);

			if (s0 is SignalB || s1 is SignalB)
				return SignalB.Convert(s0)/SignalB.Convert(s1);

			throw new NotImplementedException();
		}

		//Bitwise

		public static Signal operator &(Signal s0, Signal s1)
		{
			if (s0 is SignalS)
			{
				if (s1 is SignalS)
					return (SignalS)s0 & (SignalS)s1;
				else
					throw new NotImplementedException();
			}
			throw new NotImplementedException();
		}

		/// <summary>
		/// Adds a value to the signal at time = 0.
		/// </summary>
		/// <param name="s">The signal.</param>
		/// <param name="offset">The value that should be added to the signal.</param>
		/// <returns>A signal with the result.</returns>
		public static Signal operator +(Signal s, double offset)
		{
			if (s==null)
				throw new ArgumentNullException("s");
			// Works on a clone, so the operand is left unchanged.
			Signal q = (Signal)s.Clone();
			q.Add(offset);
			return q;
		}
		
		/// <summary>
		/// Adds a value to the signal at time = 0.
		/// </summary>
		/// <param name="offset">The value that should be added to the signal.</param>
		/// <param name="s">The signal.</param>
		/// <returns>A signal with the result.</returns>
		public static Signal operator +(double offset, Signal s)
		{
			if (s==null)
				throw new ArgumentNullException("s");
			Signal q = (Signal)s.Clone();
			q.Add(offset);
			return q;
		}
		
		/// <summary>
		/// Subtract a value from a signal.
		/// </summary>
		/// <param name="s">The signal to be subtracted from.</param>
		/// <param name="offset">The value to subtract.</param>
		/// <returns>A signal with the result.</returns>
		public static Signal operator -(Signal s, double offset)
		{
			if (s==null)
				throw new ArgumentNullException("s");
			Signal q = (Signal)s.Clone();
			q.Subtract(offset);
			return q;
		}

		/// <summary>
		/// Subract a signal from a value.
		/// Computes value-s for each sample.
		/// </summary>
		/// <param name="offset">The value at index 0 of the signal.</param>
		/// <param name="s">The signal to be subtracted.</param>
		/// <returns>A signal with the result.</returns>
		public static Signal operator -(double offset, Signal s)
		{
			if (s==null)
				throw new ArgumentNullException("s");
			// Computed as (-s) + offset, so it depends on the unary minus above, which here
			// handles only SignalS.
			Signal q = -s + offset;
			return q;
		}
		
		/// <summary>
		/// Scales a signal by a factor f, where f>0.
		/// </summary>
		/// <remarks>
		/// This is equivalent of saying: returns s*f, where f is a double.
		/// </remarks>
		/// <param name="s"></param>
		/// <param name="scale"></param>
		/// <returns></returns>
		public static Signal operator *(Signal s,double scale)
		{
			if (s==null)
				throw new ArgumentNullException("s");
			// Scales a clone through Scale, so the operand keeps its values.
			Signal q=(Signal)s.Clone();
			q.Scale(scale);
			return q;
		}
		

		/// <summary>
		/// Scales a signal by a factor f, where f>0.
		/// </summary>
		/// <remarks>
		/// This is equivalent of saying: returns s*f, where f is a double.
		/// </remarks>
		/// <param name="s"></param>
		/// <param name="scale"></param>
		/// <returns></returns>
		public static Signal operator *(double scale, Signal s)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			Signal q=(Signal)s.Clone();
			q.Scale(scale);
			return q;
		}
		
		/// <summary>
		/// Divides a signal by a factor f, where f>0.
		/// </summary>
		/// <remarks>
		/// This is equivalent of saying: returns s/f, where f is a double.
		/// </remarks>
		/// <param name="s"></param>
		/// <param name="scale"></param>
		/// <returns></returns>
		public static Signal operator /(Signal s,double scale)
		{
			if (s==null)
				throw new ArgumentNullException("s");
			Signal q=(Signal)s.Clone();
			// Multiplies by the reciprocal. Example: dividing by 4 scales by 0.25.
			q.Scale(1.0/scale);
			return q;
		}
		public static Signal operator >>(Signal s, int i)
		{
			if (s is SignalS)
				return (SignalS)s >> i;
			throw new NotImplementedException();
		}

		public static Signal operator <<(Signal s, int i)
		{
			if (s is SignalS)
				return (SignalS)s << i;
			throw new NotImplementedException();
		}
		#endregion
	}
}
