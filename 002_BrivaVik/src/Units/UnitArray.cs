/*
 * Stores a run of numbers that share one unit as bare doubles plus one UnitBase, rather than one
 * Unit object per element. Reading an element builds a Unit through the base's Create. Writing
 * accepts only a Unit whose base has the same runtime type, and stores just its Value. ToString
 * prints the list in brackets, using Format when it is set.
 */
using System;
using System.IO;

namespace BrivaVik.Units {
	public class UnitArray {
		protected UnitBase unitBase;
		protected double[] array;
		protected string format;

		protected UnitBase Base {
			get{ return unitBase; }
		}

		public Unit this[int index] {
			get {
				return unitBase.Create(array[index]);
			}
			set {
				if(value.Base.GetType()==unitBase.GetType()) {
					array[index] = value.Value;
				} else {
					throw new Exception("Unit is of wrong type: "+value.Base.GetType());
				}
			}
		}

		public string Format {
			get {
				return format;
			}
			set {
				format = value;
			}
		}

		public UnitArray(UnitBase unit, int length) {
			unitBase = unit;
			array = new double[length];
		}
		
		public override string ToString() {
			if(array.Length==0)	return "[]";
			// One slot per element plus one for the closing bracket, so three values give "[a",
			// ",b", ",c" and "]".
			string[] retVal = new string[array.Length+1];
			if(format==null) {
				retVal[0] = "["+unitBase.ToString(array[0]);
				for(int i=1; i<array.Length; i++)	retVal[i] = ","+unitBase.ToString(array[i]);
			} else {
				retVal[0] = "["+unitBase.ToString(array[0], format);
				for(int i=1; i<array.Length; i++)	retVal[i] = ","+unitBase.ToString(array[i], format);
			}
			retVal[retVal.Length-1] = "]";
			return string.Concat(retVal);
		}
		public string ToString(int index) {
			if(format==null) {
				return unitBase.ToString(array[index]);
			} else {
				return unitBase.ToString(array[index], format);
			}
		}
	}
}
