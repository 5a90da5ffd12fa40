/*
 * Stands in for a unit base during deserialization: it holds only a character key, and through
 * IObjectReference the formatter swaps it for the shared entry in UnitBase.Units, so each unit
 * base stays a single instance.
 */
using System;

namespace BrivaVik.Units
{
    /// <summary>
    /// Used to maintain a single refence to a unitbase
    /// </summary>
    [Serializable]
    class UnitBaseSerializationHelper : System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IObjectReference
    {
        private readonly char saveID;

        private UnitBaseSerializationHelper(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // SerializationInfo.GetChar throws if "SaveID" is absent, so the serialized data must
            // carry that entry for resolution to work.
            saveID = info.GetChar("SaveID");
        }
        #region ISerializable Members

        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            
        }

        #endregion

        #region IObjectReference Members

        object System.Runtime.Serialization.IObjectReference.GetRealObject(System.Runtime.Serialization.StreamingContext context)
        {
            return UnitBase.Units[saveID];
        }

        #endregion
    }
}
