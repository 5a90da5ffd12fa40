using System;

namespace BrivaVik
{
    /// <summary>
    /// Class <c>Number</c> wrapps genric numbers of type <c>T</c>
    /// into a strict alrithmetic context. Calculations are carried
    /// out by a <c>ICalculator<T></c> object.
    /// (Do not use this class without further investigations if speed does matter.)
    /// </summary>
    /// <typeparam name="T"> The type for calculations provided by a <c>ICalculator<T></c> object.</typeparam>
    public struct Number<T> : IEquatable<Number<T>>, IComparable<Number<T>>, IComparable
    {
        //----------------------------------------------------------------------
        //  Static members
        //----------------------------------------------------------------------
        # region static members
        private static ICalculator<T> calculator = Calculator.Create<T>();
        /// <summary>
        /// Static fields exist once per closed type, so each T gets its own calculator from
        /// Calculator.Create&lt;T&gt;() before Number&lt;T&gt; is first used. An exception thrown
        /// there surfaces as a TypeInitializationException, and Number&lt;T&gt; then stays unusable
        /// for that T. Zero is default(T) and is not produced by the calculator. For the built-in
        /// numeric types that value is 0. Unary minus computes Zero - n through the calculator, so
        /// negation relies on default(T) being the additive identity of T. A default-constructed
        /// Number&lt;T&gt; holds the same default(T), so new Number&lt;T&gt;() == Zero.
        /// </summary>
        private static readonly Number<T> zero = default(Number<T>);
        //----------------------------------------------------------------------
        #endregion
        //----------------------------------------------------------------------
        //  Operators
        //  These simply make the struct usable like the value type it stores.
        //----------------------------------------------------------------------
        #region operators
        //----------------------------------------------------------------------
        // Casts """==========================================================
        #region casts
        /// <summary>
        /// Casting of generic nummber to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static implicit operator Number<T>(T n) { return new Number<T>(n); }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to generic nummber.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static implicit operator T(Number<T> n) { return n.value; }

        /// <summary>
        /// Casting of <c>sbyte</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(sbyte n) { return (Number<T>)calculator.ConvertFrom(n); }
        /// <summary>
        /// Casting of <c>byte</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(byte n) { return (Number<T>)calculator.ConvertFrom(n); }
        /// <summary>
        /// Casting of <c>short</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(short n) { return (Number<T>)calculator.ConvertFrom(n); }
        /// <summary>
        /// Casting of <c>ushort</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(ushort n) { return (Number<T>)calculator.ConvertFrom(n); }
        /// <summary>
        /// Casting of <c>int</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(int n) { return (Number<T>)calculator.ConvertFrom(n); }
        /// <summary>
        /// Casting of <c>uint</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(uint n) { return (Number<T>)calculator.ConvertFrom(n); }
        /// <summary>
        /// Casting of <c>long</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(long n) { return (Number<T>)calculator.ConvertFrom(n); }
        /// <summary>
        /// Casting of <c>ulong</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(ulong n) { return (Number<T>)calculator.ConvertFrom(n); }
        /// <summary>
        /// Casting of <c>float</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(float n) { return (Number<T>)calculator.ConvertFrom(n); }
        /// <summary>
        /// Casting of <c>double</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator Number<T>(double n) { return (Number<T>)calculator.ConvertFrom(n); }

        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>sbyte</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator sbyte(Number<T> n)
        {
            // m needs no initial value because the out parameter obliges ConvertTo to assign it
            // before returning.
            sbyte m;
            // The declared type of m selects which ConvertTo overload runs. Values outside the
            // sbyte range, and fractional values, are handled however that calculator conversion
            // handles them. This cast adds no checking of its own.
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>byte</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator byte(Number<T> n)
        {
            // The byte target has no negative values, so a negative T relies entirely on the
            // calculator's byte conversion.
            byte m;
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>short</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator short(Number<T> n)
        {
            short m;
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>ushort</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator ushort(Number<T> n)
        {
            ushort m;
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>int</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator int(Number<T> n)
        {
            // Each narrowing cast in this block follows one pattern. The out type picks the
            // overload, and the result is returned unchanged.
            int m;
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>uint</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator uint(Number<T> n)
        {
            uint m;
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>long</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator long(Number<T> n)
        {
            long m;
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>ulong</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator ulong(Number<T> n)
        {
            ulong m;
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>float</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator float(Number<T> n)
        {
            // For a T wider than float, any loss of precision comes from the calculator's float
            // conversion, not from this operator.
            float m;
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        /// <summary>
        /// Casting of <c>Nummber<T></c> to <c>double</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static explicit operator double(Number<T> n)
        {
            // This cast and the explicit casts into Number<T> are the only conversions to and from
            // the built-in types. The implicit operators work only between Number<T> and T.
            double m;
            calculator.ConvertTo(n.value, out m);
            return m;
        }
        #endregion
        // End casts """=======================================================
        //----------------------------------------------------------------------
        // Comparisons """======================================================
        // (i.e. ==, !=, <, <=, >, >= )
        #region comparisons
        // Nummber<T> comparisons -------------------------------------
        /// <summary>
        /// Compares two <c>Number<T></c>s for equality by T's own Equals.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(Number<T> a, Number<T> b) { return a.Equals(b); }
        /// <summary>
        /// Compares two <c>Number<T></c>s for equality by T's own Equals.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(Number<T> a, Number<T> b) { return !a.Equals(b); }
        /// <summary>
        /// Compares two <c>Number<T></c>s by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator >(Number<T> a, Number<T> b) { return calculator.Compare(a.value, b.value) > 0; }
        /// <summary>
        /// Compares two <c>Number<T></c>s by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator >=(Number<T> a, Number<T> b) { return calculator.Compare(a.value, b.value) >= 0; }
        /// <summary>
        /// Compares two <c>Number<T></c>s by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator <(Number<T> a, Number<T> b) { return calculator.Compare(a.value, b.value) < 0; }
        /// <summary>
        /// Compares two <c>Number<T></c>s by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator <=(Number<T> a, Number<T> b) { return calculator.Compare(a.value, b.value) <= 0; }
        // T comparisons -----------------------------------------------
        /// <summary>
        /// Compares <c>Number<T></c> with a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(Number<T> a, T b) { return calculator.Compare(a.value, b) == 0; }
        /// <summary>
        /// Compares <c>Number<T></c> with a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(Number<T> a, T b) { return !(calculator.Compare(a.value, b) == 0); }
        /// <summary>
        /// Compares <c>Number<T></c> with a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator >(Number<T> a, T b) { return calculator.Compare(a.value, b) > 0; }
        /// <summary>
        /// Compares <c>Number<T></c> with a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator >=(Number<T> a, T b) { return calculator.Compare(a.value, b) >= 0; }
        /// <summary>
        /// Compares <c>Number<T></c> with a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator <(Number<T> a, T b) { return calculator.Compare(a.value, b) < 0; }
        /// <summary>
        /// Compares <c>Number<T></c> with a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator <=(Number<T> a, T b) { return calculator.Compare(a.value, b) <= 0; }
        // T/Number<T>-comparisons -------------------------------------
        /// <summary>
        /// Compares a generic value of type <c>T</c> with <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(T a, Number<T> b) { return calculator.Compare(a, b.value) == 0; }
        /// <summary>
        /// Compares a generic value of type <c>T</c> with <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(T a, Number<T> b) { return !(calculator.Compare(a, b.value) == 0); }
        /// <summary>
        /// Compares a generic value of type <c>T</c> with <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator >(T a, Number<T> b) { return calculator.Compare(a, b.value) > 0; }
        /// <summary>
        /// Compares a generic value of type <c>T</c> with <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator >=(T a, Number<T> b) { return calculator.Compare(a, b.value) >= 0; }
        /// <summary>
        /// Compares a generic value of type <c>T</c> with <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator <(T a, Number<T> b) { return calculator.Compare(a, b.value) < 0; }
        /// <summary>
        /// Compares a generic value of type <c>T</c> with <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator <=(T a, Number<T> b) { return calculator.Compare(a, b.value) <= 0; }
        #endregion
        // End comparisons """=================================================
        //----------------------------------------------------------------------
        // Arithmetic """=====================================================
        // (i.e. +, -, *, /)
        #region arithmetic
        // Unary arithmetic -----------------------------------------------
        /// <summary>
        /// Negation of a <c>Number<T></c> by subtracting it from <c>Zero</c>
        /// via the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static Number<T> operator -(Number<T> n) { return calculator.Subtract((T)Zero, n.value); }
        // Nummber<T> arithmetic -----------------------------------------
        /// <summary>
        /// Addition of two <c>Number<T></c> by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator +(Number<T> a, Number<T> b) { return calculator.Add(a.value, b.value); }
        /// <summary>
        /// Substraction of two <c>Number<T></c> by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator -(Number<T> a, Number<T> b) { return calculator.Subtract(a.value, b.value); }
        /// <summary>
        /// Multiplication of two <c>Number<T></c> by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator *(Number<T> a, Number<T> b) { return calculator.Multiply(a.value, b.value); }
        /// <summary>
        /// Division of two <c>Number<T></c> by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator /(Number<T> a, Number<T> b) { return calculator.Divide(a.value, b.value); }
        // T arithmetic ----------------------------------------------
        /// <summary>
        /// Addition of <c>Number<T></c> and  a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator +(Number<T> a, T b) { return calculator.Add(a.value, b); }
        /// <summary>
        /// Substraction of <c>Number<T></c> and a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator -(Number<T> a, T b) { return calculator.Subtract(a.value, b); }
        /// <summary>
        /// Multiplication of <c>Number<T></c> and a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator *(Number<T> a, T b) { return calculator.Multiply(a.value, b); }
        /// <summary>
        /// Division of <c>Number<T></c> and a generic value of type <c>T</c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator /(Number<T> a, T b) { return calculator.Divide(a.value, b); }
        // T/Number<T>-arithmetic -------------------------------------------
        /// <summary>
        /// Addition of a generic value of type <c>T</c> and <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator +(T a, Number<T> b) { return calculator.Add(a, b.value); }
        /// <summary>
        /// Subtraction of a generic value of type <c>T</c> and <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator -(T a, Number<T> b) { return calculator.Subtract(a, b.value); }
        /// <summary>
        /// Multiplication of a generic value of type <c>T</c> and <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator *(T a, Number<T> b) { return calculator.Multiply(a, b.value); }
        /// <summary>
        /// Division of a generic value of type <c>T</c> and <c>Number<T></c>
        /// by calling the underlying <c>ICalculator</c>.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Number<T> operator /(T a, Number<T> b) { return calculator.Divide(a, b.value); }
        #endregion
        // End arithmetic """=================================================
        #endregion
        // End operators
        //----------------------------------------------------------------------
        //  Class constants etc.
        //----------------------------------------------------------------------
        #region constants
        /// <summary>
        /// Zero
        /// </summary>
        public static Number<T> Zero { get { return zero; } }
        #endregion
        //----------------------------------------------------------------------
        //  Fields
        //----------------------------------------------------------------------
        #region fields
        private readonly T value;
        #endregion
        //----------------------------------------------------------------------
        //  Constructors
        //----------------------------------------------------------------------
        #region constructors
        private Number(T value)
        {
            // This is the only place value is assigned, and the field is readonly, so a Number<T>
            // never changes after construction. Every public constructor first converts its
            // argument through the calculator and then ends here. A raw T enters through the
            // implicit cast instead.
            this.value = value;
        }
        /// <summary>
        /// Casting of <c>sbyte</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(sbyte a)
            : this(calculator.ConvertFrom(a))
        { }
        /// <summary>
        /// Casting of <c>byte</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(byte a)
            : this(calculator.ConvertFrom(a))
        { }
        /// <summary>
        /// Casting of <c>short</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(short a)
            : this(calculator.ConvertFrom(a))
        { }
        /// <summary>
        /// Casting of <c>ushort</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(ushort a)
            : this(calculator.ConvertFrom(a))
        { }
        /// <summary>
        /// Casting of <c>int</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(int a)
            : this(calculator.ConvertFrom(a))
        { }
        /// <summary>
        /// Casting of <c>uint</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(uint a)
            : this(calculator.ConvertFrom(a))
        { }
        /// <summary>
        /// Casting of <c>long</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(long a)
            : this(calculator.ConvertFrom(a))
        { }
        /// <summary>
        /// Casting of <c>ulong</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(ulong a)
            : this(calculator.ConvertFrom(a))
        { }
        /// <summary>
        /// Casting of <c>float</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(float a)
            : this(calculator.ConvertFrom(a))
        { }
        /// <summary>
        /// Casting of <c>double</c> to <c>Nummber<T></c>.
        /// </summary>
        /// <param name="a"></param>
        public Number(double a)
            : this(calculator.ConvertFrom(a))
        { }
        #endregion
        //----------------------------------------------------------------------
        //  Properties
        //----------------------------------------------------------------------
        #region properties
        /// <summary>
        /// Tells whether the generic number type is a signed type.
        /// </summary>
        public bool IsSigned { get { return calculator.IsSigned; } }
        #endregion
        //----------------------------------------------------------------------
        //  Methods
        //   by interface
        //----------------------------------------------------------------------
        #region `IComparable<Number<T>>´ members
        /// <summary>
        /// Implementation of <c>IComparable<Number<T>></c> member <c>CompareTo(T)</c>.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(Number<T> other)
        {
            // The casts to T use the implicit operator to unwrap value. Ordering therefore follows
            // the calculator's Compare, which is the same source the <, >, <= and >= operators
            // use.
            return calculator.Compare((T)this, (T)other);
        }
        #endregion
        //----------------------------------------------------------------------
        #region `IComparable´ members
        /// <summary>
        /// Implementation of <c>IComparable</c> member <c>CompareTo(T)</c>.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Both a boxed Number<T> and a boxed raw T are accepted, and a raw T is wrapped first.
            // The "is" tests are false for null, so null also reaches the NotSupportedException,
            // as does any other type.
            if (obj is Number<T>)
                return CompareTo((Number<T>)obj);
            else if (obj is T)
                return CompareTo(new Number<T>((T)obj));
            else
                throw new NotSupportedException();
            
        }
        #endregion
        //----------------------------------------------------------------------
        #region `IEquatable<Number<T>>´ members
        /// <summary>
        /// Implementation of <c>IEquatable<Number<T>></c> member <c>Equals(T)</c>.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(Number<T> other)
        {
            // Equality is T's own, the same test operator == uses, so Equals and == always agree.
            // Compare orders complex values by magnitude, so it cannot tell 3+4i from 4+3i.
            return value.Equals(other.value);
        }
        #endregion
        //----------------------------------------------------------------------
        //  Methods
        //   by inheritance
        //----------------------------------------------------------------------
        #region inherited from `System.Object´
        /// <summary>
        /// Overrides <c>System.Object</c>&apos;s function.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A raw T is compared the same way. Any other object, including
            // null, goes to ValueType.Equals, which returns false when the runtime types differ.
            if (obj is Number<T>)
                return Equals((Number<T>)obj);
            else if (obj is T)
                return Equals(new Number<T>((T)obj));
            else
                return base.Equals(obj);
        }
        /// <summary>
        /// Overrides <c>System.Object</c>&apos;s function.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash comes from T's own GetHashCode, as equality comes from T's Equals. For a
            // reference type T, the default
            // instance holds null, and this call then throws a NullReferenceException.
            return ((T)value).GetHashCode();
        }
        /// <summary>
        /// Overrides <c>System.Object</c>&apos;s function.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The doubled braces are string.Format escapes. A Number<double> holding 2.5 prints
            // "{Number<Double>: 2.5}". The value is formatted with the current culture, so a
            // comma-decimal culture prints "2,5".
            return string.Format("{{Number<{0}>: {1}}}", typeof(T).Name, value);
        }
        #endregion
        //----------------------------------------------------------------------
    }
}
