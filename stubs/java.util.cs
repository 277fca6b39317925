// Replacement for the Java-style helpers the port calls (java.util): the array helper JTool, and
// Random, the same 48-bit linear congruential generator as Java's, so a seed gives Java's sequence.
using System;

namespace java.util
{
	public static class JTool
	{
		/// <summary>A jagged array of type T (such as int[][]) with the given length at each level.</summary>
		public static T MakeArray<T>(params int[] lengths)
		{
			return (T)Make(typeof(T), lengths, 0);
		}

		private static object Make(Type type, int[] lengths, int level)
		{
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, lengths[level]);
			if (level + 1 < lengths.Length && element.IsArray)
			{
				for (int i = 0; i < lengths[level]; i++)
				{
					array.SetValue(Make(element, lengths, level + 1), i);
				}
			}
			return array;
		}
	}

	public class Random
	{
		private const long MULTIPLIER = 0x5DEECE66DL;
		private const long MASK = (1L << 48) - 1;

		private long seed_;

		/// <summary>Seeded from the clock.</summary>
		public Random() { SetSeed(DateTime.UtcNow.Ticks); }

		public void SetSeed(long seed)
		{
			seed_ = (seed ^ MULTIPLIER) & MASK;
		}

		/// <summary>The next 32 bits of the sequence, as any int.</summary>
		public int NextInt()
		{
			seed_ = (seed_ * MULTIPLIER + 0xBL) & MASK;
			return (int)((ulong)seed_ >> 16);
		}
	}
}
