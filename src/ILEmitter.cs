public partial class ILEmitter {
    private sealed partial class Int64Value : ILEmitter.ValueBase {
        /// <summary>
        /// Returns the low 64 bits of the product and stores status bits on it through SetInt32.
        /// Bit 4 and bit 1 come from sign tests on bit 31 of the operands and product, and bit 1
        /// can also be set by the high-word check when the right operand's Int32 view has bit 8
        /// set.
        /// </summary>
        public static ILEmitter.StackValue Multiply(ILEmitter.StackValue left, ILEmitter.StackValue right) {
            ulong leftValue = left.AsUInt64();
            ulong rightValue = right.AsUInt64();
            ulong product = leftValue * rightValue;
            ILEmitter.Int64Value result = new ILEmitter.Int64Value((long)product);
            int flags = 0;
            // Bit 4 is set when bit 31 of the product differs from bit 31 of both operands.
            if (((leftValue ^ product) & (rightValue ^ product) & 0x80000000ul) != 0ul) {
                flags |= 4;
            }
            if (((leftValue ^ ((leftValue ^ rightValue) & (rightValue ^ product))) & 0x80000000ul) != 0ul) {
                flags |= 1;
            }
            // Bit 8 on the right operand selects the unsigned path, which rebuilds the upper 64
            // bits of the full 128-bit product from 32-bit halves.
            if ((right.AsInt32() & 8) != 0) {
                ulong leftLow = leftValue & 0xFFFFFFFFul;
                ulong leftHigh = leftValue >> 32;
                ulong rightLow = rightValue & 0xFFFFFFFFul;
                ulong rightHigh = rightValue >> 32;
                // For example, with left = right = 2^32 the wrapped product is 0, leftHigh and
                // rightHigh are 1, every partial sum is 0, and high becomes 1, so bit 1 is set.
                ulong partial = leftLow * rightLow;
                partial = leftHigh * rightLow + (partial >> 32);
                // The carry out of the first cross term is kept here because the next line
                // overwrites partial with only its low half.
                ulong carry = partial >> 32;
                partial = (partial & 0xFFFFFFFFul) + leftLow * rightHigh;
                ulong high = carry + leftHigh * rightHigh + (partial >> 32);
                if (high != 0ul) {
                    flags |= 1;
                }
            }
            result.SetInt32(flags);
            return result;
        }
        public override uint AsUInt32() {
            return (uint)longValue;
        }
        public override object AsObject() {
            return longValue;
        }
        public override long AsInt64() {
            return longValue;
        }
        public override sbyte AsSByte() {
            return (sbyte)longValue;
        }
        public override ushort AsUInt16() {
            return (ushort)longValue;
        }
        public override short AsInt16() {
            return (short)longValue;
        }
        /// <summary>
        /// Drops the upper 32 bits. For example, 0x1_0000_0005 becomes 5.
        /// </summary>
        public override int ConvertToInt32() {
            return (int)longValue;
        }
        public override System.UIntPtr AsNativeUInt() {
            // On a 4-byte platform only the low 32 bits are kept; otherwise the full bit pattern
            // is wrapped.
            if (System.UIntPtr.Size != 4) {
                return new System.UIntPtr((ulong)longValue);
            }
            return new System.UIntPtr((uint)longValue);
        }
        /// <summary>
        /// The copy also carries the status bits read through AsInt32, so flags set by an
        /// arithmetic result survive cloning.
        /// </summary>
        public override ILEmitter.StackValue Clone() {
            ILEmitter.Int64Value clone = new ILEmitter.Int64Value(longValue);
            clone.SetInt32(AsInt32());
            return clone;
        }
        /// <summary>
        /// Values above 2^53 in magnitude may round to the nearest representable double.
        /// </summary>
        public override double AsDouble() {
            return longValue;
        }
        /// <summary>
        /// Bit 32 means equal and bit 64 means less than; a greater left value returns 0. The right
        /// operand's bit 8 picks unsigned ordering, so -1 compared to 1 gives 0 unsigned but 64
        /// signed.
        /// </summary>
        public static ILEmitter.StackValue Compare(ILEmitter.StackValue left, ILEmitter.StackValue right) {
            int flags = 0;
            if ((right.AsInt32() & 8) != 0) {
                ulong leftValue = left.AsUInt64();
                ulong rightValue = right.AsUInt64();
                if (leftValue == rightValue) {
                    flags |= 32;
                } else if (leftValue < rightValue) {
                    flags |= 64;
                }
            } else {
                long leftValue = left.AsInt64();
                long rightValue = right.AsInt64();
                if (leftValue == rightValue) {
                    flags |= 32;
                } else if (leftValue < rightValue) {
                    flags |= 64;
                }
            }
            // The result is an Int32Value holding only flags, not an Int64Value.
            return new ILEmitter.Int32Value(flags);
        }
        public override bool AsBool() {
            return longValue != 0L;
        }
        public override System.IntPtr ToIntPtr() {
            if (System.IntPtr.Size != 4) {
                return new System.IntPtr(longValue);
            }
            return new System.IntPtr((int)longValue);
        }
        public override char AsChar() {
            return (char)longValue;
        }
        /// <summary>
        /// Keeps the bit pattern unchanged, so ulong.MaxValue becomes -1.
        /// </summary>
        public static ILEmitter.StackValue FromUInt64(ILEmitter.StackValue value) {
            return new ILEmitter.Int64Value((long)value.AsUInt64());
        }
        /// <summary>
        /// Convert.ToInt64 throws OverflowException when the value is out of range, and rounds
        /// floating-point input to the nearest integer.
        /// </summary>
        public override void SetValue(object value) {
            longValue = System.Convert.ToInt64(value);
        }
        public override float AsSingle() {
            return longValue;
        }
        public static ILEmitter.StackValue BitwiseNor(ILEmitter.StackValue left, ILEmitter.StackValue right) {
            // Equal to the complement of left OR right.
            ulong value = ~left.AsUInt64() & ~right.AsUInt64();
            ILEmitter.Int64Value result = new ILEmitter.Int64Value((long)value);
            int flags = 0;
            // Bit 32 marks a zero result and bit 64 a result with bit 63 set; the two never occur
            // together.
            if (value == 0ul) {
                flags |= 32;
            } else if ((value >> 63) != 0ul) {
                flags |= 64;
            }
            result.SetInt32(flags);
            return result;
        }
        public static ILEmitter.StackValue BitwiseNand(ILEmitter.StackValue left, ILEmitter.StackValue right) {
            // Equal to the complement of left AND right, so it is zero only when both operands are
            // all ones.
            ulong value = ~left.AsUInt64() | ~right.AsUInt64();
            ILEmitter.Int64Value result = new ILEmitter.Int64Value((long)value);
            int flags = 0;
            if (value == 0ul) {
                flags |= 32;
            } else if ((value >> 63) != 0ul) {
                flags |= 64;
            }
            result.SetInt32(flags);
            return result;
        }
        /// <summary>
        /// A zero divisor throws DivideByZeroException on either path. Unlike Add and Multiply, no
        /// flags are stored on the result.
        /// </summary>
        public static ILEmitter.StackValue Divide(ILEmitter.StackValue left, ILEmitter.StackValue right) {
            long quotient;
            if ((right.AsInt32() & 8) != 0) {
                quotient = (long)(left.AsUInt64() / right.AsUInt64());
            } else {
                quotient = left.AsInt64() / right.AsInt64();
            }
            return new ILEmitter.Int64Value(quotient);
        }
        /// <summary>
        /// Only the low 6 bits of the shift count are used, so a count of 65 shifts by 1. The
        /// unsigned path fills with zeros, so -8 shifted by 1 gives 0x7FFFFFFFFFFFFFFC; the signed
        /// path gives -4.
        /// </summary>
        public static ILEmitter.StackValue ShiftRight(ILEmitter.StackValue value, ILEmitter.StackValue shift) {
            if ((shift.AsInt32() & 8) != 0) {
                return new ILEmitter.Int64Value((long)(value.AsUInt64() >> (shift.ConvertToInt32() & 63)));
            }
            return new ILEmitter.Int64Value(value.AsInt64() >> (shift.ConvertToInt32() & 63));
        }
        public override byte AsByte() {
            return (byte)longValue;
        }
        public override ulong AsUInt64() {
            return (ulong)longValue;
        }
        /// <summary>
        /// Uses the same bit-31 sign tests as Multiply, with bit 4 and bit 1 set on the wrapped
        /// 64-bit sum. There is no separate high-word check.
        /// </summary>
        public static ILEmitter.StackValue Add(ILEmitter.StackValue left, ILEmitter.StackValue right) {
            ulong leftValue = left.AsUInt64();
            ulong rightValue = right.AsUInt64();
            ulong sum = leftValue + rightValue;
            ILEmitter.Int64Value result = new ILEmitter.Int64Value((long)sum);
            int flags = 0;
            if (((leftValue ^ sum) & (rightValue ^ sum) & 0x80000000ul) != 0ul) {
                flags |= 4;
            }
            if (((leftValue ^ ((leftValue ^ rightValue) & (rightValue ^ sum))) & 0x80000000ul) != 0ul) {
                flags |= 1;
            }
            result.SetInt32(flags);
            return result;
        }
        /// <summary>
        /// The remainder takes the sign of the dividend on the signed path, so -7 % 2 gives -1. A
        /// zero divisor throws.
        /// </summary>
        public static ILEmitter.StackValue Remainder(ILEmitter.StackValue left, ILEmitter.StackValue right) {
            if ((right.AsInt32() & 8) != 0) {
                return new ILEmitter.Int64Value((long)(left.AsUInt64() % right.AsUInt64()));
            }
            return new ILEmitter.Int64Value(left.AsInt64() % right.AsInt64());
        }
        /// <summary>
        /// No unsigned variant is needed because a left shift produces the same bits either way.
        /// The count is masked to 0..63.
        /// </summary>
        public static ILEmitter.StackValue ShiftLeft(ILEmitter.StackValue value, ILEmitter.StackValue shift) {
            return new ILEmitter.Int64Value(value.AsInt64() << (shift.ConvertToInt32() & 63));
        }
        public Int64Value(long value) {
            longValue = value;
        }
    }
    private sealed partial class TypedHandle : ILEmitter.DefaultHolderBase {
        private System.Type TargetType;
        private System.IntPtr Address;
        /// <summary>
        /// Each accessor reads memory at Address on every call, so Address must point to readable
        /// memory at least as wide as the requested type.
        /// </summary>
        public override long AsInt64() {
            return System.Runtime.InteropServices.Marshal.ReadInt64(Address);
        }
        public override byte AsByte() {
            return System.Runtime.InteropServices.Marshal.ReadByte(Address);
        }
        /// <summary>
        /// On 32-bit platforms the value is read as 4 bytes and zero-extended through uint, so
        /// 0xFFFFFFFF stays positive.
        /// </summary>
        public override System.UIntPtr AsNativeUInt() {
            long value;
            if (System.IntPtr.Size == 4) {
                value = (uint)System.Runtime.InteropServices.Marshal.ReadInt32(Address);
            } else {
                value = System.Runtime.InteropServices.Marshal.ReadInt64(Address);
            }
            return new System.UIntPtr((ulong)value);
        }
        public override short AsInt16() {
            return System.Runtime.InteropServices.Marshal.ReadInt16(Address);
        }
        public override sbyte AsSByte() {
            // Reinterprets the byte's bits, so 0xFF becomes -1.
            return (sbyte)System.Runtime.InteropServices.Marshal.ReadByte(Address);
        }
        public override ushort AsUInt16() {
            return (ushort)System.Runtime.InteropServices.Marshal.ReadInt16(Address);
        }
        /// <summary>
        /// The clone points at the same address and type, so both handles read the same memory, and
        /// changes there are seen by both.
        /// </summary>
        public override ILEmitter.StackValue Clone() {
            return new ILEmitter.TypedHandle(Address, TargetType);
        }
    }
}
