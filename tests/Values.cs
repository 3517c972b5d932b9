/*
 * Int64 creates a value and then stores its flags with SetInt32, Handle wraps an address read as a
 * long, Call runs a static operation of Int64Value, and Get runs an instance method of the
 * object's runtime type.
 */
using System;
using System.Reflection;

/// <summary>
/// Reaches the private nested value classes of ILEmitter by reflection.
/// </summary>
internal static class Values
{
    private static readonly Type Int64Type = typeof(ILEmitter).GetNestedType("Int64Value", BindingFlags.NonPublic);
    private static readonly Type HandleType = typeof(ILEmitter).GetNestedType("TypedHandle", BindingFlags.NonPublic);

    public static object Int64(long value, int flags = 0)
    {
        object result = Activator.CreateInstance(Int64Type, value);
        Get(result, "SetInt32", flags);
        return result;
    }

    public static object Handle(IntPtr address)
    {
        return Activator.CreateInstance(HandleType, address, typeof(long));
    }

    public static object Call(string operation, params object[] operands)
    {
        // DoNotWrapExceptions lets an operation's own exception, such as DivideByZeroException,
        // reach Assert.Throws instead of a TargetInvocationException.
        return Int64Type.GetMethod(operation, BindingFlags.Public | BindingFlags.Static)
            .Invoke(null, BindingFlags.DoNotWrapExceptions, null, operands, null);
    }

    public static object Get(object value, string member, params object[] arguments)
    {
        return value.GetType().GetMethod(member, BindingFlags.Public | BindingFlags.Instance)
            .Invoke(value, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    public static long Long(object value)
    {
        return (long)Get(value, "AsInt64");
    }

    public static int Flags(object value)
    {
        // For an Int64Value the int slot read here is its flags word.
        return (int)Get(value, "AsInt32");
    }
}
