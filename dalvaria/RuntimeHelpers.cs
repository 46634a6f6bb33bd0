namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The array slicing helper that C# needs for a[x..y]; net48 has no such member and no
    /// package serves it.
    /// </summary>
    internal static class RuntimeHelpers
    {
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            var (offset, length) = range.GetOffsetAndLength(array.Length);
            T[] result = new T[length];
            Array.Copy(array, offset, result, 0, length);
            return result;
        }
    }
}
