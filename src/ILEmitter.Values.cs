public partial class ILEmitter {
    /// <summary>
    /// A 64-bit stack value. The int slot is the flags word of Int64Value results (8 selects
    /// unsigned mode, 32 equal or zero, 64 less or negative, 1 carry, 4 overflow). Members a
    /// subclass does not override are derived from AsInt64.
    /// </summary>
    private abstract class StackValue {
        private int intValue;
        public int AsInt32() {
            return intValue;
        }
        public void SetInt32(int value) {
            intValue = value;
        }
        public abstract long AsInt64();
        public abstract ILEmitter.StackValue Clone();
        public virtual ulong AsUInt64() {
            return (ulong)AsInt64();
        }
        public virtual uint AsUInt32() {
            return (uint)AsInt64();
        }
        public virtual int ConvertToInt32() {
            return (int)AsInt64();
        }
        public virtual short AsInt16() {
            return (short)AsInt64();
        }
        public virtual ushort AsUInt16() {
            return (ushort)AsInt64();
        }
        public virtual sbyte AsSByte() {
            return (sbyte)AsInt64();
        }
        public virtual byte AsByte() {
            return (byte)AsInt64();
        }
        public virtual char AsChar() {
            return (char)AsInt64();
        }
        public virtual bool AsBool() {
            return AsInt64() != 0L;
        }
        public virtual double AsDouble() {
            return AsInt64();
        }
        public virtual float AsSingle() {
            return AsInt64();
        }
        public virtual System.IntPtr ToIntPtr() {
            return new System.IntPtr(AsInt64());
        }
        public virtual System.UIntPtr AsNativeUInt() {
            return new System.UIntPtr((ulong)AsInt64());
        }
        public virtual object AsObject() {
            return AsInt64();
        }
        public virtual void SetValue(object value) {
            SetInt32(System.Convert.ToInt32(value));
        }
    }
    private abstract class ValueBase : ILEmitter.StackValue {
    }
    private abstract class DefaultHolderBase : ILEmitter.StackValue {
    }
    /// <summary>
    /// The int slot is the value itself, as for the flags word that Int64Value.Compare returns.
    /// </summary>
    private sealed class Int32Value : ILEmitter.ValueBase {
        public Int32Value(int value) {
            SetInt32(value);
        }
        public override long AsInt64() {
            return AsInt32();
        }
        public override ILEmitter.StackValue Clone() {
            return new ILEmitter.Int32Value(AsInt32());
        }
    }
    private sealed partial class Int64Value {
        private long longValue;
    }
    private sealed partial class TypedHandle {
        public TypedHandle(System.IntPtr address, System.Type targetType) {
            Address = address;
            TargetType = targetType;
        }
    }
}
