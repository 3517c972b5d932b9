/*
 * Runs Int64Value's static operations and the conversions of Int64Value and TypedHandle through
 * the Values helpers, checking each 64-bit result and its flags word; the second argument of Int64
 * sets an operand's flags, and 8 there selects unsigned mode.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using static Values;

public class ILEmitterTests
{
    [Fact]
    public void AddAndMultiplySetCarryAndOverflowFlags()
    {
        // 0x7FFFFFFF + 1 is exact in 64 bits, yet the flags hold 4, overflow past the 32-bit
        // signed limit; 0xFFFFFFFF + 1 sets 1, a carry out of 32 bits.
        object overflow = Call("Add", Int64(0x7FFFFFFF), Int64(1));
        Assert.Equal(0x80000000L, Long(overflow));
        Assert.Equal(4, Flags(overflow));
        object carry = Call("Add", Int64(0xFFFFFFFF), Int64(1));
        Assert.Equal(0x100000000L, Long(carry));
        Assert.Equal(1, Flags(carry));

        Assert.Equal(12L, Long(Call("Multiply", Int64(3), Int64(4))));
        // 2^32 × 2^32 = 2^64 wraps to 0: signed mode reports no flags, while unsigned mode on the
        // second operand reports carry (1).
        object signedProduct = Call("Multiply", Int64(1L << 32), Int64(1L << 32));
        Assert.Equal(0L, Long(signedProduct));
        Assert.Equal(0, Flags(signedProduct));
        object unsignedProduct = Call("Multiply", Int64(1L << 32), Int64(1L << 32, 8));
        Assert.Equal(0L, Long(unsignedProduct));
        Assert.Equal(1, Flags(unsignedProduct));
    }

    [Fact]
    public void DivideAndRemainderFollowTheSignMode()
    {
        // Unsigned mode reads -7 as 2^64 − 7, so dividing by 2 gives 2^63 − 4 = long.MaxValue − 3
        // with remainder 1, against −3 and −1 when signed.
        Assert.Equal(-3L, Long(Call("Divide", Int64(-7), Int64(2))));
        Assert.Equal(long.MaxValue - 3, Long(Call("Divide", Int64(-7), Int64(2, 8))));
        Assert.Equal(-1L, Long(Call("Remainder", Int64(-7), Int64(2))));
        Assert.Equal(1L, Long(Call("Remainder", Int64(-7), Int64(2, 8))));

        // A zero divisor throws in either mode; long.MinValue by -1, whose quotient 2^63 does not
        // fit, throws OverflowException for both operations.
        Assert.Throws<DivideByZeroException>(() => Call("Divide", Int64(1), Int64(0)));
        Assert.Throws<DivideByZeroException>(() => Call("Remainder", Int64(1), Int64(0, 8)));
        Assert.Throws<OverflowException>(() => Call("Divide", Int64(long.MinValue), Int64(-1)));
        Assert.Throws<OverflowException>(() => Call("Remainder", Int64(long.MinValue), Int64(-1)));
    }

    [Fact]
    public void ShiftsAreArithmeticOrLogicalAndMaskTheCount()
    {
        // A count of 65 acts as 1: -8 shifts arithmetically to -4, logically to long.MaxValue − 3
        // in unsigned mode.
        Assert.Equal(-4L, Long(Call("ShiftRight", Int64(-8), Int64(65))));
        Assert.Equal(long.MaxValue - 3, Long(Call("ShiftRight", Int64(-8), Int64(1, 8))));
        Assert.Equal(2L, Long(Call("ShiftLeft", Int64(1), Int64(65))));
    }

    [Fact]
    public void NorAndNandFlagZeroAndHighBit()
    {
        // Nor of zeros is all ones, so flag 64; Nand of all ones is 0, so flag 32; Nand of
        // long.MinValue with -1 is long.MaxValue, so no flag.
        object allOnes = Call("BitwiseNor", Int64(0), Int64(0));
        Assert.Equal(-1L, Long(allOnes));
        Assert.Equal(64, Flags(allOnes));
        object zero = Call("BitwiseNand", Int64(-1), Int64(-1));
        Assert.Equal(0L, Long(zero));
        Assert.Equal(32, Flags(zero));
        object positive = Call("BitwiseNand", Int64(long.MinValue), Int64(-1));
        Assert.Equal(long.MaxValue, Long(positive));
        Assert.Equal(0, Flags(positive));
    }

    [Fact]
    public void CompareOrdersSignedOrUnsigned()
    {
        // Compare returns the flags word as its value too; in unsigned mode -1 becomes
        // ulong.MaxValue and is no longer less than 1.
        object signedLess = Call("Compare", Int64(-1), Int64(1));
        Assert.Equal(64, Flags(signedLess));
        Assert.Equal(64L, Long(signedLess));
        Assert.Equal(0, Flags(Call("Compare", Int64(-1), Int64(1, 8))));
        Assert.Equal(32, Flags(Call("Compare", Int64(5), Int64(5))));
    }

    [Fact]
    public void ConversionsNarrowAndCloneKeepsFlags()
    {
        // Narrowing keeps the low bits whatever the mode: byte 0x80 reads as 128 or -128, and
        // 0xFF80 as -128 or 0xFF80.
        object value = Int64(0x1234FF80, 8);
        Assert.Equal((byte)0x80, Get(value, "AsByte"));
        Assert.Equal((sbyte)-128, Get(value, "AsSByte"));
        Assert.Equal((short)-128, Get(value, "AsInt16"));
        Assert.Equal((ushort)0xFF80, Get(value, "AsUInt16"));
        Assert.Equal((char)0xFF80, Get(value, "AsChar"));
        Assert.Equal(0x1234FF80, Get(value, "ConvertToInt32"));
        Assert.Equal(ulong.MaxValue, Get(Call("FromUInt64", Int64(-1)), "AsUInt64"));

        object clone = Get(value, "Clone");
        Get(clone, "SetValue", "42");
        Assert.Equal(42L, Long(clone));
        Assert.Equal(8, Flags(clone));
        Assert.Equal(0x1234FF80L, Long(value));
    }

    [Fact]
    public void TypedHandleReadsMemoryAndSharesItWithClones()
    {
        IntPtr address = Marshal.AllocHGlobal(8);
        try
        {
            Marshal.WriteInt64(address, 0x1122334455667F80);
            object handle = Handle(address);
            Assert.Equal(0x1122334455667F80L, Long(handle));
            Assert.Equal((byte)0x80, Get(handle, "AsByte"));
            Assert.Equal((sbyte)-128, Get(handle, "AsSByte"));
            Assert.Equal((short)0x7F80, Get(handle, "AsInt16"));
            Assert.Equal((ushort)0x7F80, Get(handle, "AsUInt16"));
            Assert.Equal(new UIntPtr(0x1122334455667F80), Get(handle, "AsNativeUInt"));

            // Clones read the same memory, so after writing 41 both the clone and the original see
            // 41, and Add returns 42.
            object clone = Get(handle, "Clone");
            Marshal.WriteInt64(address, 41);
            Assert.Equal(41L, Long(clone));
            Assert.Equal(42L, Long(Call("Add", handle, Int64(1))));
        }
        finally
        {
            Marshal.FreeHGlobal(address);
        }
    }
}
