using System;
using System.Collections.Generic;

namespace BrivaVik
{
	public static partial class ArrayTools
	{
		public partial class ArrayToolsImpl
		{
			#region subtract

			/// <summary>
			/// Subtracts a1[index1..index1+length-1] from a0[index0..index0+length-1] in place and
			/// returns a0. Only the upper ends of the windows are checked. Example: index0=2,
			/// index1=0, length=3 gives a0[2]-=a1[0], a0[3]-=a1[1], a0[4]-=a1[2].
			/// </summary>
			public virtual float[] SubtractI(float[] a0, int index0, float[] a1,int index1, int length)
			{
				if(a0.Length<index0+length)
					throw new ArgumentException("a0 has to be of the same length or longer than index0+length");
				if(a1.Length<index1+length)
					throw new ArgumentException("a1 has to be of the same length or longer than index1+length");

				// Both branches compute the same result. When the offsets match, one counter can
				// index both arrays.
				if(index0==index1)
				{
					for(int i=index0;i<index0+length;i++)a0[i]-=a1[i];
				}
				else
				{
					int e=index0+length;
					int a = index0;
					int b=index1;
					while(a<e){a0[a]-=a1[b]; a++; b++;}					
				}

				return a0;
			}

			/// <summary>
			/// Double twin of the float SubtractI above, with the same window checks and the same
			/// in-place result in a0.
			/// </summary>
			public virtual double[] SubtractI(double[] a0, int index0, double[] a1,int index1, int length)
			{
				if(a0.Length<index0+length)
					throw new ArgumentException("a0 has to be of the same length or longer than index0+length");
				if(a1.Length<index1+length)
					throw new ArgumentException("a1 has to be of the same length or longer than index1+length");

				if(index0==index1)
				{
					for(int i=index0;i<index0+length;i++)a0[i]-=a1[i];
				}
				else
				{
					int e=index0+length;
					int a = index0;
					int b=index1;
					while(a<e){a0[a]-=a1[b]; a++; b++;}					
				}

				return a0;
			}

			#endregion

			#region magnitude
			/// <summary>
			/// Writes GetModulus of each of the first count elements of src into dst. Neither
			/// length is checked, so count larger than either array throws IndexOutOfRangeException
			/// partway through, after earlier slots have already been written.
			/// </summary>
			public virtual void Magnitude(ZF[] src, float[] dst, int count)
			{
				for(int i=0;i<count;i++)
				{
					dst[i]=src[i].GetModulus();
				}
			}

			public virtual float[] Magnitude(ZF[] src)
			{
				return Magnitude(src,src.Length);
			}

			/// <summary>
			/// Allocates exactly count slots and fills them through the three-argument overload, so
			/// the result can be shorter than src.
			/// </summary>
			public virtual float[] Magnitude(ZF[] src,int count)
			{
				float[] res=new float[count];
				Magnitude(src,res,count);
				return res;
			}
			
			public virtual void Magnitude(ZD[] src, double[] dst, int count)
			{
				for(int i=0;i<count;i++)
				{
					dst[i]=src[i].GetModulus();
				}
			}

			/// <summary>
			/// Same per-element GetModulus as the ZD overload above, but over the whole array and
			/// with the loop written inline rather than delegated.
			/// </summary>
			public virtual double[] Magnitude(ZD[] a)
			{
				double[] res=new double[a.Length];
				for(int i=0;i<a.Length;i++)res[i]=a[i].GetModulus();
				return res;
			}



			/// <summary>
			/// The generic form relies only on IComplex&lt;T&gt;.GetModulus, so any element type
			/// implementing that interface gives a T[] of moduli of the same length.
			/// </summary>
			public virtual T[] Magnitude<T>(IComplex<T>[] a)
			{
				T[] r=new T[a.Length];
				for(int i=0;i<a.Length;i++)r[i]=a[i].GetModulus();
				return r;
			}

			#endregion
			
			#region multiply


			#region float

			/// <summary>
			/// Returns a new array scaled by d, and a is not modified. An empty input gives an
			/// empty result.
			/// </summary>
			public virtual float[] Multiply(float[] a, float d)
			{
				float[] result=new float[a.Length];
				for(int i=0;i<a.Length;i++)result[i]=a[i]*d;
				return result;
			}
			
			/// <summary>
			/// Argument order only, since scalar multiplication commutes. It forwards to
			/// Multiply(a, d).
			/// </summary>
			public virtual float[] Multiply(float d, float[] a)
			{
				return Multiply(a,d);
			}
			
			/// <summary>
			/// Element-wise product into a new array. Arrays of different lengths are rejected
			/// before anything is allocated.
			/// </summary>
			public virtual float[] Multiply(float[] a0, float[] a1)
			{
				if(a0.Length!=a1.Length)throw new ArgumentException("Arrays has to have the same length");
				float[] result=new float[a0.Length];
				for(int i=0;i<a0.Length;i++)result[i]=a0[i]*a1[i];
				return result;
			}

			#endregion

			#region double

			/// <summary>
			/// Double twin of the float Multiply: it returns a new scaled array and leaves a
			/// unchanged.
			/// </summary>
			public virtual double[] Multiply(double[] a, double d)
			{
				double[] result=new double[a.Length];
				for(int i=0;i<a.Length;i++)result[i]=a[i]*d;
				return result;
			}

			public virtual double[] Multiply(double d, double[] a)
			{
				return Multiply(a,d);
			}

			/// <summary>
			/// Element-wise double product. The length check comes first, so a mismatch throws
			/// before any work.
			/// </summary>
			public virtual double[] Multiply(double[] a0, double[] a1)
			{
				if(a0.Length!=a1.Length)throw new ArgumentException("Arrays has to have the same length");
				double[] result=new double[a0.Length];
				for(int i=0;i<a0.Length;i++)result[i]=a0[i]*a1[i];
				return result;
			}

			#endregion

			#region multiplyI

			/// <summary>
			/// The compound *= on short multiplies in int and narrows back implicitly. In an
			/// unchecked context, products outside the short range wrap to 16 bits.
			/// </summary>
			public virtual short[] MultiplyI(short[] a, short m)
			{
				if(a==null) throw new ArgumentNullException("a");
				
				for(int i=0;i<a.Length;i++)a[i]*=m;
				return a;
			}
			
			/// <summary>
			/// The product is computed in double and then cast, so the fractional part is dropped
			/// toward zero. Example: 5 * 0.5 = 2.5 stores 2, and -5 * 0.5 = -2.5 stores -2.
			/// </summary>
			public virtual short[] MultiplyI(short[] a, double m)
			{
				if(a==null) throw new ArgumentNullException("a");
				
				for(int i=0;i<a.Length;i++)a[i]=(short)(a[i]*m);
				return a;
			}
			
			public virtual int[] MultiplyI(int[] a, int m)
			{
				if(a==null) throw new ArgumentNullException("a");
				
				for(int i=0;i<a.Length;i++)a[i]*=m;
				return a;
			}
			
			/// <summary>
			/// As with the short version, each product is formed in double and truncated toward
			/// zero when cast back to int.
			/// </summary>
			public virtual int[] MultiplyI(int[] a, double m)
			{
				if(a==null) throw new ArgumentNullException("a");
				
				for(int i=0;i<a.Length;i++)a[i]=(int)(a[i]*m);
				return a;
			}

			public virtual float[] MultiplyI(float[] a, float m)
			{
				if(a==null) throw new ArgumentNullException("a");
				
				for(int i=0;i<a.Length;i++)a[i]*=m;
				return a;
			}
			
			/// <summary>
			/// The product is computed in double precision and rounded to float only when stored,
			/// rather than converting m to float first.
			/// </summary>
			public virtual float[] MultiplyI(float[] a, double m)
			{
				if(a==null) throw new ArgumentNullException("a");
				
				for(int i=0;i<a.Length;i++)a[i]=(float)(a[i]*m);
				return a;
			}

			public virtual double[] MultiplyI(double[] a, double m)
			{
				if(a==null) throw new ArgumentNullException("a");
				
				for(int i=0;i<a.Length;i++)a[i]*=m;
				return a;
			}

			/// <summary>
			/// Scales every range element in place using RangeF's * operator with a float factor,
			/// then returns the same array.
			/// </summary>
			public virtual BrivaVik.Ranges.RangeF[] MultiplyI(BrivaVik.Ranges.RangeF[] srcdest, float m)
			{
				if(srcdest==null) throw new ArgumentNullException("srcdest");
				
				for(int i=0;i<srcdest.Length;i++)srcdest[i]*=m;
				return srcdest;
			}

			#endregion

			#endregion
		
			#region divide

			#region float

			/// <summary>
			/// Returns a new array of a[i]/d. Under float rules, d == 0 gives infinities, or NaN
			/// for 0/0, instead of throwing.
			/// </summary>
			public virtual float[] Divide(float[] a, float d)
			{
				float[] result=new float[a.Length];
				for(int i=0;i<a.Length;i++)result[i]=a[i]/d;
				return result;
			}
			
			/// <summary>
			/// The scalar is the numerator here: each result is d/a[i]. Example: d=1 and a=[2,4]
			/// gives [0.5,0.25].
			/// </summary>
			public virtual float[] Divide(float d, float[] a)
			{
				float[] result=new float[a.Length];
				for(int i=0;i<a.Length;i++)result[i]=d/a[i];
				return result;
			}

			/// <summary>
			/// Element-wise quotient a0[i]/a1[i] into a new array. The lengths must match.
			/// </summary>
			public virtual float[] Divide(float[] a0, float[] a1)
			{
				if(a0.Length!=a1.Length)throw new ArgumentException("Arrays has to have the same length");
				float[] result=new float[a0.Length];
				for(int i=0;i<a0.Length;i++)result[i]=a0[i]/a1[i];
				return result;
			}

			#endregion

			#region double

			/// <summary>
			/// Double version of the array-by-scalar division. Division by zero produces infinity
			/// or NaN rather than an exception.
			/// </summary>
			public virtual double[] Divide(double[] a, double d)
			{
				double[] result=new double[a.Length];
				for(int i=0;i<a.Length;i++)result[i]=a[i]/d;
				return result;
			}
			
			/// <summary>
			/// Numerator is d and denominator is each element, written into a new array so a stays
			/// untouched.
			/// </summary>
			public virtual double[] Divide(double d, double[] a)
			{
				double[] result=new double[a.Length];
				for(int i=0;i<a.Length;i++)result[i]=d/a[i];
				return result;
			}

			public virtual double[] Divide(double[] a0, double[] a1)
			{
				if(a0.Length!=a1.Length)throw new ArgumentException("Arrays has to have the same length");
				double[] result=new double[a0.Length];
				for(int i=0;i<a0.Length;i++)result[i]=a0[i]/a1[i];
				return result;
			}

			#endregion

			#region divideI

			/// <summary>
			/// Integer division truncates toward zero, and d == 0 throws DivideByZeroException on
			/// the first element. Example: -7/2 stores -3.
			/// </summary>
			public virtual short[] DivideI(short[] a, short d)
			{
				for(int i=0;i<a.Length;i++)a[i]=(short)(a[i]/d);
				return a;
			}
			
			/// <summary>
			/// Overwrites each a[i] with d/a[i]. A zero element throws DivideByZeroException after
			/// earlier elements have already been replaced.
			/// </summary>
			public virtual short[] DivideI(short d, short[] a)
			{
				for(int i=0;i<a.Length;i++)a[i]=(short)(d/a[i]);
				return a;
			}
			
			/// <summary>
			/// Divides srcdest by src element by element in place. Only the lengths are checked, so
			/// a zero divisor throws midway through.
			/// </summary>
			public virtual short[] DivideI(short[] srcdest, short[] src)
			{
				if(srcdest.Length!=src.Length)throw new ArgumentException("Arrays must have the same length");
				for(int i=0;i<srcdest.Length;i++)srcdest[i]=(short)(srcdest[i]/src[i]);
				return srcdest;
			}
			
			/// <summary>
			/// Unsigned version: the quotient is promoted to int for the division and cast back,
			/// and it can never be negative.
			/// </summary>
			public virtual ushort[] DivideI(ushort[] a, ushort d)
			{
				for(int i=0;i<a.Length;i++)a[i]=(ushort)(a[i]/d);
				return a;
			}
			
			/// <summary>
			/// Overwrites a with d/a[i]. A zero element throws, and earlier slots are left already
			/// changed.
			/// </summary>
			public virtual ushort[] DivideI(ushort d, ushort[] a)
			{
				for(int i=0;i<a.Length;i++)a[i]=(ushort)(d/a[i]);
				return a;
			}
			
			/// <summary>
			/// Element-wise unsigned division in place, with the same length rule and zero-divisor
			/// behaviour as the short version.
			/// </summary>
			public virtual ushort[] DivideI(ushort[] srcdest, ushort[] src)
			{
				if(srcdest.Length!=src.Length)throw new ArgumentException("Arrays must have the same length");
				for(int i=0;i<srcdest.Length;i++)srcdest[i]=(ushort)(srcdest[i]/src[i]);
				return srcdest;
			}
			
			
			/// <summary>
			/// Plain int division in place, truncating toward zero. Dividing int.MinValue by -1
			/// overflows.
			/// </summary>
			public virtual int[] DivideI(int[] a, int d)
			{
				for(int i=0;i<a.Length;i++)a[i]=a[i]/d;
				return a;
			}
			
			/// <summary>
			/// Reciprocal-style division d/a[i], written back into a.
			/// </summary>
			public virtual int[] DivideI(int d, int[] a)
			{
				for(int i=0;i<a.Length;i++)a[i]=d/a[i];
				return a;
			}
			
			/// <summary>
			/// In-place element-wise int division. The lengths must match before any element
			/// changes.
			/// </summary>
			public virtual int[] DivideI(int[] srcdest, int[] src)
			{
				if(srcdest.Length!=src.Length)throw new ArgumentException("Arrays must have the same length");
				for(int i=0;i<srcdest.Length;i++)srcdest[i]=srcdest[i]/src[i];
				return srcdest;
			}

			/// <summary>
			/// Each short divisor is widened to int, so results are the same as dividing by an int
			/// array of the same values.
			/// </summary>
			public virtual int[] DivideI(int[] srcdest, short[] src)
			{
				if(srcdest.Length!=src.Length)throw new ArgumentException("Arrays must have the same length");
				for(int i=0;i<srcdest.Length;i++)srcdest[i]=srcdest[i]/src[i];
				return srcdest;
			}
			
			/// <summary>
			/// Each ushort divisor is widened to int, so divisors up to 65535 are exact.
			/// </summary>
			public virtual int[] DivideI(int[] srcdest, ushort[] src)
			{
				if(srcdest.Length!=src.Length)throw new ArgumentException("Arrays must have the same length");
				for(int i=0;i<srcdest.Length;i++)srcdest[i]=srcdest[i]/src[i];
				return srcdest;
			}

			/// <summary>
			/// In-place float division by a scalar. Division by zero yields infinity or NaN rather
			/// than an exception.
			/// </summary>
			public virtual float[] DivideI(float[] a, float d)
			{
				for(int i=0;i<a.Length;i++)a[i]=a[i]/d;
				return a;
			}
			
			/// <summary>
			/// Replaces each element with d divided by it, in place.
			/// </summary>
			public virtual float[] DivideI(float d, float[] a)
			{
				for(int i=0;i<a.Length;i++)a[i]=d/a[i];
				return a;
			}

			/// <summary>
			/// In-place element-wise float division once the lengths are confirmed equal.
			/// </summary>
			public virtual float[] DivideI(float[] srcdest, float[] src)
			{
				if(srcdest.Length!=src.Length)throw new ArgumentException("Arrays must have the same length");
				for(int i=0;i<srcdest.Length;i++)srcdest[i]=srcdest[i]/src[i];
				return srcdest;
			}

			/// <summary>
			/// In-place double division by a scalar, with no exception on a zero divisor.
			/// </summary>
			public virtual double[] DivideI(double[] a, double d)
			{
				for(int i=0;i<a.Length;i++)a[i]=a[i]/d;
				return a;
			}
			
			/// <summary>
			/// Stores d/a[i] back into each slot of a.
			/// </summary>
			public virtual double[] DivideI(double d, double[] a)
			{
				for(int i=0;i<a.Length;i++)a[i]=d/a[i];
				return a;
			}
			
			/// <summary>
			/// In-place element-wise double division. It rejects mismatched lengths first.
			/// </summary>
			public virtual double[] DivideI(double[] srcdest, double[] src)
			{
				if(srcdest.Length!=src.Length)throw new ArgumentException("Arrays must have the same length");
				for(int i=0;i<srcdest.Length;i++)srcdest[i]=srcdest[i]/src[i];
				return srcdest;
			}

			#endregion 

			#endregion

			#region Diff

			/// <summary>
			/// Forward differences over the whole array, giving Length-1 results. An empty array
			/// makes x1 = -1 and throws ArgumentOutOfRangeException.
			/// </summary>
			public virtual short[] Diff(short[] a)
			{
				return Diff(a,0,a.Length-1);
			}

			/// <summary>
			/// Returns x1-x0 differences r[k] = a[x0+k+1] - a[x0+k], with both x0 and x1 inclusive
			/// endpoints inside a. Example: a=[1,4,9,16], x0=0, x1=3 gives [3,5,7]. When x0 == x1
			/// the result is empty.
			/// </summary>
			public virtual short[] Diff(short[] a, int x0, int x1)
			{
				if(x1<x0 || x1>=a.Length || x0<0) throw new ArgumentOutOfRangeException();
				short[] r=new short[x1-x0];
				// The subtraction happens in int and is cast back, so differences outside the
				// short range wrap.
				for(int i=x0;i<x1;i++)r[i-x0]=(short)(a[i+1]-a[i]);
				return r;
			}

			public virtual int[] Diff(int[] a)
			{
				return Diff(a,0,a.Length-1);
			}

			/// <summary>
			/// Same inclusive-endpoint rule as the short version. Differences come from plain int
			/// subtraction with no widening.
			/// </summary>
			public virtual int[] Diff(int[] a, int x0, int x1)
			{
				if(x1<x0 || x1>=a.Length || x0<0) throw new ArgumentOutOfRangeException();
				int[] r=new int[x1-x0];
				for(int i=x0;i<x1;i++)r[i-x0]=a[i+1]-a[i];
				return r;
			}

			public virtual float[] Diff(float[] a)
			{
				return Diff(a,0,a.Length-1);
			}

			/// <summary>
			/// The float subtraction already yields a float, so the cast here changes nothing.
			/// </summary>
			public virtual float[] Diff(float[] a, int x0, int x1)
			{
				if(x1<x0 || x1>=a.Length || x0<0) throw new ArgumentOutOfRangeException();
				float[] r=new float[x1-x0];
				for(int i=x0;i<x1;i++)r[i-x0]=(float)(a[i+1]-a[i]);
				return r;
			}

			public virtual double[] Diff(double[] a)
			{
				return Diff(a,0,a.Length-1);
			}

			public virtual double[] Diff(double[] a, int x0, int x1)
			{
				if(x1<x0 || x1>=a.Length || x0<0) throw new ArgumentOutOfRangeException();
				double[] r=new double[x1-x0];
				for(int i=x0;i<x1;i++)r[i-x0]=(a[i+1]-a[i]);
				return r;
			}

			/// <summary>
			/// Forward differences in place while keeping the length. The ascending loop reads
			/// a[i+1] before that slot is overwritten, and the last slot repeats the final
			/// difference. Example: [1,4,9] becomes [3,5,5].
			/// </summary>
			public virtual short[] DiffI(short[] a)
			{
				int max=a.Length-1;
				for(int i=0;i<max;i++)a[i]=(short)(a[i+1]-a[i]);
				a[max]=a[max-1];
				return a;
			}

			/// <summary>
			/// Int version of the in-place difference: the last element again copies the difference
			/// before it.
			/// </summary>
			public virtual int[] DiffI(int[] a)
			{
				int max=a.Length-1;
				for(int i=0;i<max;i++)a[i]=a[i+1]-a[i];
				a[max]=a[max-1];
				return a;
			}

			/// <summary>
			/// Float in-place difference. The final slot duplicates the last computed difference so
			/// the array length stays the same.
			/// </summary>
			public virtual float[] DiffI(float[] a)
			{
				int max=a.Length-1;
				for(int i=0;i<max;i++)a[i]=(a[i+1]-a[i]);
				a[max]=a[max-1];
				return a;
			}

			/// <summary>
			/// Double in-place difference, using the same ascending overwrite and trailing
			/// duplicate.
			/// </summary>
			public virtual double[] DiffI(double[] a)
			{
				int max=a.Length-1;
				for(int i=0;i<max;i++)a[i]=(a[i+1]-a[i]);
				a[max]=a[max-1];
				return a;
			}

			#endregion

			#region extend

			/// <summary>
			/// Prepends numSamples copies of value by allocating a larger array and replacing the
			/// caller's reference. Example: [1,2], 3, 7 gives [7,7,7,1,2].
			/// </summary>
			public virtual void ExtendLeft(ref short[] a, int numSamples, short value)
			{
				if(numSamples<0)throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				
				short[] n=new short[a.Length+numSamples];
				a.CopyTo(n,numSamples);
				// A new array is already zero-filled, so the explicit fill is only needed for a
				// nonzero value.
				if(value!=0)for(int i=0;i<numSamples;i++)n[i]=value;
				a=n;
			}
			
			public virtual void ExtendLeft(ref int[] a, int numSamples, int value)
			{
				if(numSamples<0)throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				
				int[] n=new int[a.Length+numSamples];
				a.CopyTo(n,numSamples);
				if(value!=0)for(int i=0;i<numSamples;i++)n[i]=value;
				a=n;
			}

			public virtual void ExtendLeft(ref float[] a, int numSamples, float value)
			{
				if(numSamples<0)throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				
				float[] n=new float[a.Length+numSamples];
				a.CopyTo(n,numSamples);
				if(value!=0)for(int i=0;i<numSamples;i++)n[i]=value;
				a=n;
			}

			public virtual void ExtendLeft(ref double[] a, int numSamples, double value)
			{
				if(numSamples<0)throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				
				double[] n=new double[a.Length+numSamples];
				a.CopyTo(n,numSamples);
				if(value!=0)for(int i=0;i<numSamples;i++)n[i]=value;
				a=n;
			}

			/// <summary>
			/// No zero shortcut is possible for the range struct, so the leading slots are always
			/// written with value.
			/// </summary>
			public virtual void ExtendLeft(ref Ranges.RangeS[] a, int numSamples, Ranges.RangeS value)
			{
				if(numSamples<0)throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				
				Ranges.RangeS[] n=new Ranges.RangeS[a.Length+numSamples];
				a.CopyTo(n,numSamples);
				for(int i=0;i<numSamples;i++)n[i]=value;
				a=n;
			}

			/// <summary>
			/// Generic prepend. It always fills, because T has no zero comparison here. The
			/// original elements shift right by numSamples.
			/// </summary>
			public virtual void ExtendLeft<T>(ref T[] a, int numSamples, T value)
			{
				if(numSamples<0)throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				
				T[] n=new T[a.Length+numSamples];
				a.CopyTo(n,numSamples);
				for(int i=0;i<numSamples;i++)n[i]=value;
				a=n;
			}

			/// <summary>
			/// Array.Resize keeps the existing elements and zero-fills the new tail. Only a nonzero
			/// value needs the extra SetValue pass over indices originalLength..Length-1.
			/// </summary>
			public virtual void ExtendRight(ref short[] a, int numSamples, short value)
			{
				if(numSamples<0) throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				int originalLength = a.Length;
				Array.Resize<short>(ref a,originalLength+numSamples);
				// Overload resolution picks SetValue(short[], int, int, short), which checks its
				// bounds. Here start <= end always holds because numSamples > 0.
				if(value!=0)SetValue(a,originalLength,a.Length-1,value);
			}

			public virtual void ExtendRight(ref int[] a, int numSamples, int value)
			{
				if(numSamples<0) throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				int originalLength = a.Length;
				Array.Resize<int>(ref a,originalLength+numSamples);
				if(value!=0)SetValue(a,originalLength,a.Length-1,value);
			}

			public virtual void ExtendRight(ref float[] a, int numSamples, float value)
			{
				if(numSamples<0) throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				int originalLength = a.Length;
				Array.Resize<float>(ref a,originalLength+numSamples);
				if(value!=0)SetValue(a,originalLength,a.Length-1,value);
			}

			public virtual void ExtendRight(ref double[] a, int numSamples, double value)
			{
				if(numSamples<0) throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				int originalLength = a.Length;
				Array.Resize<double>(ref a,originalLength+numSamples);
				if(value!=0)SetValue(a,originalLength,a.Length-1,value);
			}

			/// <summary>
			/// Generic form: the new tail holds default(T) after Array.Resize and is then always
			/// overwritten through SetValue&lt;T&gt;.
			/// </summary>
			public virtual void ExtendRight<T>(ref T[] a, int numSamples, T value)
			{
				if(numSamples<0) throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				int originalLength = a.Length;
				Array.Resize<T>(ref a,originalLength+numSamples);
				SetValue(a,originalLength,a.Length-1,value);
			}

			#endregion

			#region truncate

			/// <summary>
			/// Drops the first numSamples elements into a fresh array. At least one element must
			/// remain, so an empty array always throws. Example: length 5 and numSamples 2 keep the
			/// old indices 2..4.
			/// </summary>
			public virtual void TruncateLeft<T>(ref T[] a, int numSamples)
			{
				if(numSamples<0 || numSamples>=a.Length) throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				T[] b = new T[a.Length-numSamples];
				Array.Copy(a,numSamples,b,0,b.Length);
				a = b;
			}

			/// <summary>
			/// Shrinks from the end via Array.Resize, replacing the caller's reference. Like
			/// TruncateLeft, it refuses to remove every element.
			/// </summary>
			public virtual void TruncateRight<T>(ref T[] a, int numSamples)
			{
				if(numSamples<0 || numSamples>=a.Length) throw new ArgumentOutOfRangeException("numSamples");
				if(numSamples==0)return;
				Array.Resize<T>(ref a,a.Length-numSamples);
			}

			#endregion

			#region setvalue

			/// <summary>
			/// Fills every slot with value. An empty array is left as is.
			/// </summary>
			public virtual void SetValue<T>(T[] a, T value)
			{
				for(int i=0;i<a.Length;i++)a[i]=value;
			}

			/// <summary>
			/// Fills start through end inclusive. There is no check beyond the array's own
			/// indexing, and start &gt; end simply does nothing.
			/// </summary>
			public virtual void SetValue<T>(T[] a, int start, int end, T value)
			{
				for(int i=start;i<=end;i++)a[i]=value;
			}

			/// <summary>
			/// Dispatches on the runtime array type and converts value with a cast, so fractions
			/// are truncated for short and int. Example: 2.9 becomes 2. Other element types throw
			/// NotImplementedException.
			/// </summary>
			public virtual void SetValue(Array a, double value)
			{
				if(a.GetType() == typeof(short[])){SetValue((short[])a,(short)value);return;}
				if(a.GetType() == typeof(int[])){SetValue((int[])a,(int)value);return;}
				if(a is float[]){SetValue((float[])a,(float)value);return;}
				if(a is double[]){SetValue((double[])a,(double)value);return;}
				throw new  NotImplementedException("Array type \""+a.GetType().Name + "\" is not implemented");
			}

			/// <summary>
			/// Ranged dispatch: after the type match, the typed overloads apply their own start,
			/// end and bounds checks.
			/// </summary>
			public virtual void SetValue(Array a, int start, int end, double value)
			{
				if(a.GetType() == typeof(short[])){SetValue((short[])a, start,end,(short)value);return;}
				if(a.GetType() == typeof(int[])){SetValue((int[])a, start,end,(int)value);return;}
				if(a is float[]){SetValue((float[])a, start,end,(float)value);return;}
				if(a is double[]){SetValue((double[])a, start,end,(double)value);return;}
				throw new  NotImplementedException("Array type \""+a.GetType().Name + "\" is not implemented");
			}

			public virtual void SetValue(short[] a, short value)
			{
				for(int i=0;i<a.Length;i++)a[i]=value;
			}

			/// <summary>
			/// Requires start &lt;= end and both indices inside a RangeI spanning 0 to a.Length-1.
			/// The fill is inclusive of end.
			/// </summary>
			public virtual void SetValue(short[] a, int start, int end, short value)
			{
				if(start>end)throw new ArgumentException("start>end");
				
				Ranges.RangeI ok=new Ranges.RangeI(0,a.Length-1);
				if(ok.Excludes(start))throw new ArgumentOutOfRangeException("start");
				if(ok.Excludes(end))throw new ArgumentOutOfRangeException("end");
				for(int i=start;i<=end;i++)a[i]=value;
			}

			public virtual void SetValue(int[] a, int value)
			{
				for(int i=0;i<a.Length;i++)a[i]=value;
			}

			/// <summary>
			/// Same validation as the short ranged fill: start must not exceed end, and both must
			/// pass the RangeI bounds check.
			/// </summary>
			public virtual void SetValue(int[] a, int start, int end, int value)
			{
				if(start>end)throw new ArgumentException("start>end");
				
				Ranges.RangeI ok=new Ranges.RangeI(0,a.Length-1);
				if(ok.Excludes(start))throw new ArgumentOutOfRangeException("start");
				if(ok.Excludes(end))throw new ArgumentOutOfRangeException("end");
				for(int i=start;i<=end;i++)a[i]=value;
			}

			/// <summary>
			/// Delegates to the ranged overload over 0..Length-1. For an empty array that means
			/// start 0 and end -1, which fails the start &gt; end check.
			/// </summary>
			public virtual void SetValue(float[] a, float value)
			{
				SetValue(a,0,a.Length-1,value);
			}

			/// <summary>
			/// Inclusive float fill after the same start/end ordering and RangeI bounds checks as
			/// the integer versions.
			/// </summary>
			public virtual void SetValue(float[] a, int start, int end, float value)
			{
				if(start>end)throw new ArgumentException("start>end");
				
				Ranges.RangeI ok=new Ranges.RangeI(0,a.Length-1);
				if(ok.Excludes(start))throw new ArgumentOutOfRangeException("start");
				if(ok.Excludes(end))throw new ArgumentOutOfRangeException("end");
				for(int i=start;i<=end;i++)a[i]=value;
			}


			/// <summary>
			/// Whole-array fill through the ranged overload. An empty array throws for the same
			/// reason as the float version.
			/// </summary>
			public virtual void SetValue(double[] a, double value)
			{
				SetValue(a,0,a.Length-1,value);
			}

			/// <summary>
			/// Inclusive double fill after the ordering and bounds checks.
			/// </summary>
			public virtual void SetValue(double[] a, int start, int end, double value)
			{
				if(start>end)throw new ArgumentException("start>end");
				
				Ranges.RangeI ok=new Ranges.RangeI(0,a.Length-1);
				if(ok.Excludes(start))throw new ArgumentOutOfRangeException("start");
				if(ok.Excludes(end))throw new ArgumentOutOfRangeException("end");
				for(int i=start;i<=end;i++)a[i]=value;
			}
			#endregion

			#region find

			/// <summary>
			/// Returns the index of the first exact match and throws ArgumentException when there
			/// is none, so callers cannot test for absence with a sentinel.
			/// </summary>
			public virtual int Find(short[] a, short value)
			{
				for(int i=0;i<a.Length;i++)
					if(a[i]==value)return i;
				throw new ArgumentException("Could not find "+value + " in the array");
			}

			public virtual int Find(int[] a, int value)
			{
				for(int i=0;i<a.Length;i++)
					if(a[i]==value)return i;
				throw new ArgumentException("Could not find "+value + " in the array");
			}

			/// <summary>
			/// Uses exact == comparison, so searching for NaN never matches and always throws.
			/// </summary>
			public virtual int Find(float[] a, float value)
			{
				for(int i=0;i<a.Length;i++)
					if(a[i]==value)return i;
				throw new ArgumentException("Could not find "+value + " in the array");
			}

			public virtual int Find(double[] a, double value)
			{
				for(int i=0;i<a.Length;i++)
					if(a[i]==value)return i;
				throw new ArgumentException("Could not find "+value + " in the array");
			}

			/// <summary>
			/// Returns the first index whose distance from value is strictly below margin, or -1 if
			/// there is none. A margin of 0 or less can never match.
			/// </summary>
			public virtual int FindAprox(float[] a, float value, float margin)
			{
				for(int i=0;i<a.Length;i++)
					if(Math.Abs(a[i]-value)<margin)return i;
				return -1;
			}
			
			/// <summary>
			/// List version of the approximate search, with the same strict comparison and -1
			/// result.
			/// </summary>
			public virtual int FindAprox(List<float> a, float value, float margin)
			{
				for(int i=0;i<a.Count;i++)
					if(Math.Abs(a[i]-value)<margin)return i;
				return -1;
			}
			
			/// <summary>
			/// Double array version: strict tolerance, first hit wins, and -1 means not found.
			/// </summary>
			public virtual int FindAprox(double[] a, double value, double margin)
			{
				for(int i=0;i<a.Length;i++)
					if(Math.Abs(a[i]-value)<margin)return i;
				return -1;
			}
			
			/// <summary>
			/// Double list version of the first-within-margin search.
			/// </summary>
			public virtual int FindAprox(List<double> a, double value, double margin)
			{
				for(int i=0;i<a.Count;i++)
					if(Math.Abs(a[i]-value)<margin)return i;
				return -1;
			}

			#endregion

			#region average
			/// <summary>
			/// The whole-array average uses the inclusive range 0..Length-1, so an empty array
			/// makes x1 = -1 and is rejected by the x0 &gt; x1 check.
			/// </summary>
			public virtual double Average(sbyte[] a)
			{
				if(a==null)throw new ArgumentNullException();
				return Average(a,0,a.Length-1);
			}

			/// <summary>
			/// Validates only null and ordering, and passes x0 and x1 as inclusive endpoints.
			/// Indices outside the array surface from the element reads.
			/// </summary>
			public virtual double Average(sbyte[] a, int x0, int x1)
			{
				if(a==null)throw new ArgumentNullException("a");
				if(x0>x1)throw new ArgumentOutOfRangeException("x0 > x1");
				return average(a,x0,x1);
			}
			
			/// <summary>
			/// Ranges of up to 1&lt;&lt;24 elements are summed directly. Longer ones are split at
			/// the midpoint, and the two half-averages are recombined weighted by their lengths.
			/// Example: halves of 5 and 5 elements averaging 2 and 4 give (2*5 + 4*5)/10 = 3.
			/// </summary>
			protected virtual double average(sbyte[] a, int x0, int x1)
			{
				int l=x1-x0+1;
				if(l==1)return (double)a[x0];
				if(l==2)return ((double)a[x0] + (double)a[x1])/2.0;
				
				
				//if it is very short, just do arithmetic
				if(l<=(1<<24))
				{
					// An int sum stays in range here: at most 1<<24 values, each of magnitude at
					// most 128.
					int avg = 0;
					for(int i=x0;i<=x1;i++)avg+=a[i];
					if(avg==0)return 0;
					return (double)avg/(double)l;
				}
				
				int xh=(x1+x0)/2;
				return (average(a,x0,xh)*(xh-x0+1) + average(a,xh+1,x1)*(x1-(xh+1)+1)) / (x1-x0+1);
			}
			
			public virtual double Average(byte[] a)
			{
				if(a==null)throw new ArgumentNullException();
				return Average(a,0,a.Length-1);
			}

			/// <summary>
			/// Same validation and inclusive endpoints as the sbyte overload.
			/// </summary>
			public virtual double Average(byte[] a, int x0, int x1)
			{
				if(a==null)throw new ArgumentNullException("a");
				if(x0>x1)throw new ArgumentOutOfRangeException("x0 > x1");
				return average(a,x0,x1);
			}
			
			/// <summary>
			/// Byte values are summed in a long, and lengths above 1&lt;&lt;24 use the same
			/// midpoint split and length-weighted merge as the sbyte version.
			/// </summary>
			protected virtual double average(byte[] a, int x0, int x1)
			{
				int l=x1-x0+1;
				if(l==1)return (double)a[x0];
				if(l==2)return ((double)a[x0] + (double)a[x1])/2.0;
				
				//if it is very short, just do arithmetic
				if(l<=(1<<24))
				{
					long avg=0;
					for(int i=x0;i<=x1;i++) avg+=a[i];
					if(avg==0)return 0;
					return (double)avg/(double)l;
				}
				
				int xh=(x1+x0)/2;
				return (average(a,x0,xh)*(xh-x0+1) + average(a,xh+1,x1)*(x1-(xh+1)+1)) / (x1-x0+1);
			}
			
			public virtual double Average(short[] a)
			{
				if(a==null)throw new ArgumentNullException();
				return Average(a,0,a.Length-1);
			}

			public virtual double Average(short[] a, int x0, int x1)
			{
				if(a==null)throw new ArgumentNullException("a");
				if(x0>x1)throw new ArgumentOutOfRangeException("x0 > x1");
				return average(a,x0,x1);
			}

			/// <summary>
			/// Ranges of fewer than 10000 elements are summed in a long. Longer ones split at xh =
			/// (x0+x1)/2, so the left half gets the extra element when the count is odd. Example:
			/// 0..10000 splits into 0..5000 and 5001..10000.
			/// </summary>
			protected virtual double average(short[] a, int x0, int x1)
			{
				int l=x1-x0+1;
				if(l==1)return a[x0];
				if(l==2)return ((double)a[x0] + (double)a[x1])/2.0;
				
				//if it is very short, just do arithmetic
				if(l<10000)
				{
					long avg=0;
					for(int i=x0;i<=x1;i++) avg+=a[i];
					if(avg==0)return 0;
					return (double)avg/(double)l;
				}
				
				int xh=(x1+x0)/2;
				return (average(a,x0,xh)*(xh-x0+1) + average(a,xh+1,x1)*(x1-(xh+1)+1)) / (x1-x0+1);
			}

			public virtual double Average(ushort[] a)
			{
				if(a==null)throw new ArgumentNullException();
				return Average(a,0,a.Length-1);
			}

			public virtual double Average(ushort[] a, int x0, int x1)
			{
				if(a==null)throw new ArgumentNullException("a");
				if(x0>x1)throw new ArgumentOutOfRangeException("x0 > x1");
				return average(a,x0,x1);
			}

			/// <summary>
			/// Unsigned short version of the long-sum path below 10000 elements, with the midpoint
			/// split and weighted merge above that.
			/// </summary>
			protected virtual double average(ushort[] a, int x0, int x1)
			{
				int l=x1-x0+1;
				if(l==1)return a[x0];
				if(l==2)return ((double)a[x0] + (double)a[x1])/2.0;
				
				//if it is very short, just do arithmetic
				if(l<10000)
				{
					long avg=0;
					for(int i=x0;i<=x1;i++) avg+=a[i];
					if(avg==0)return 0;
					return (double)avg/(double)l;
				}
				
				int xh=(x1+x0)/2;
				return (average(a,x0,xh)*(xh-x0+1) + average(a,xh+1,x1)*(x1-(xh+1)+1)) / (x1-x0+1);
			}
			
			public virtual double Average(int[] a)
			{
				if(a==null)throw new ArgumentNullException();
				return Average(a,0,a.Length-1);
			}

			public virtual double Average(int[] a, int x0, int x1)
			{
				if(a==null)throw new ArgumentNullException("a");
				if(x0>x1)throw new ArgumentOutOfRangeException("x0 > x1");
				return average(a,x0,x1);
			}

			/// <summary>
			/// Int values go through the same long accumulation below 10000 elements and the
			/// recursive weighted split above that.
			/// </summary>
			protected virtual double average(int[] a, int x0, int x1)
			{
				int l=x1-x0+1;
				if(l==1)return a[x0];
				if(l==2)return ((double)a[x0] + (double)a[x1])/2.0;
				
				//if it is very short, just do arithmetic
				if(l<10000)
				{
					long avg=0;
					for(int i=x0;i<=x1;i++) avg+=a[i];
					if(avg==0)return 0;
					return (double)avg/(double)l;
				}
				
				int xh=(x1+x0)/2;
				return (average(a,x0,xh)*(xh-x0+1) + average(a,xh+1,x1)*(x1-(xh+1)+1)) / (x1-x0+1);
			}
			
			/// <summary>
			/// Whole-array entry for uint, using the inclusive range 0..Length-1 like the other
			/// element types.
			/// </summary>
			public virtual double Average(uint[] a)
			{
				if(a==null)throw new ArgumentNullException();
				return Average(a,0,a.Length-1);
			}

			/// <summary>
			/// Checks null and ordering, then defers to the protected average for uint arrays.
			/// </summary>
			public virtual double Average(uint[] a, int x0, int x1)
			{
				if(a==null)throw new ArgumentNullException("a");
				if(x0>x1)throw new ArgumentOutOfRangeException("x0 > x1");
				return average(a,x0,x1);
			}
			#endregion
		}
	}
}
