// Replacement for the Java-style array helper the port calls (java.util.JTool).
using System;

namespace java.util
{
	public static class JTool
	{
		/// <summary>A jagged array of type T (such as int[][]) with the given length at each level.</summary>
		public static T MakeArray<T>(int[] lengths)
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
}
