/*
 * Adds a SequenceEqual extension for arrays of unmanaged elements that compares their raw bytes
 * through ntdll's RtlCompareMemory.
 */
namespace System
{
	internal static class ArrayOperation
	{
		/// <summary>
		/// <paramref name="Source1"/>と<paramref name="Source2"/>で<paramref name="Length"/>バイト分を比較して、一致したバイト数を返す。
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ntdll.dll", EntryPoint = "RtlCompareMemory", ExactSpelling = false)]
		private static extern unsafe nuint RtlCompareMemory(
			void* Source1,
			void* Source2,
			nuint Length
		);

		public static unsafe bool SequenceEqual<T>(this T[] self, T[] other) where T : unmanaged
		{
			// Covers the same array, and two nulls as well.
			if (self == other) return true;
			if (self == null || other == null) return false;

			var length = (nuint)self.Length;

			if (length != (nuint)other.Length) return false;
			// Empty arrays of equal length count as equal; this early return also avoids taking
			// &self[0] of an empty array, which would throw.
			if ((nint)length == 0) return true;

			checked
			{
				// Converts the element count to bytes, throwing OverflowException instead of
				// wrapping. For example, 3 ints give 12 bytes.
				length *= (nuint)sizeof(T);
			}

			fixed (void* p = &self[0], q = &other[0])
			{
				// RtlCompareMemory returns how many leading bytes match, so the arrays are equal
				// only when that count equals the full byte length.
				return RtlCompareMemory(p, q, length) == length;
			}
		}
	}
}
