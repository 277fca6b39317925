// Replacement for the framework's growable list (kairo.unity.util.FastVector), a look-alike of Java's
// Vector whose storage is public: elementData holds the elements at 0 to elementCount - 1.
// FastVector is FastVector<object>, so code may name it either way.
using System;

namespace kairo.unity.util
{
	public class FastVector<T>
	{
		private const int INITIAL_CAPACITY = 10;

		public T[] elementData = new T[INITIAL_CAPACITY];
		public int elementCount;

		public int Size() { return elementCount; }

		public T ElementAt(int index)
		{
			if (index >= elementCount)
			{
				throw new IndexOutOfRangeException(index + " >= " + elementCount);
			}
			return elementData[index];
		}

		/// <summary>The first index holding an element equal to obj, or -1.</summary>
		public int IndexOf(T obj)
		{
			for (int i = 0; i < elementCount; i++)
			{
				if (Equals(obj, elementData[i]))
				{
					return i;
				}
			}
			return -1;
		}

		private void EnsureCapacity(int capacity)
		{
			if (capacity > elementData.Length)
			{
				T[] data = new T[Math.Max(capacity, elementData.Length * 2)];
				Array.Copy(elementData, data, elementCount);
				elementData = data;
			}
		}

		public void AddElement(T obj)
		{
			EnsureCapacity(elementCount + 1);
			elementData[elementCount++] = obj;
		}

		/// <summary>Puts obj at index, moving the elements from index on one place up.</summary>
		public void InsertElementAt(T obj, int index)
		{
			if (index > elementCount)
			{
				throw new IndexOutOfRangeException(index + " > " + elementCount);
			}
			EnsureCapacity(elementCount + 1);
			Array.Copy(elementData, index, elementData, index + 1, elementCount - index);
			elementData[index] = obj;
			elementCount++;
		}

		public void RemoveElementAt(int index)
		{
			if (index >= elementCount)
			{
				throw new IndexOutOfRangeException(index + " >= " + elementCount);
			}
			elementCount--;
			Array.Copy(elementData, index + 1, elementData, index, elementCount - index);
			elementData[elementCount] = default(T);
		}

		/// <summary>Removes the first element equal to obj; false when there is none.</summary>
		public bool RemoveElement(T obj)
		{
			int index = IndexOf(obj);
			if (index < 0)
			{
				return false;
			}
			RemoveElementAt(index);
			return true;
		}

		/// <summary>Empties the list and lets go of the elements.</summary>
		public void RemoveAllElements()
		{
			Array.Clear(elementData, 0, elementCount);
			elementCount = 0;
		}

		/// <summary>Empties the list by its count only: the old elements stay in elementData, to be
		/// overwritten by the next additions, so nothing is cleared.</summary>
		public void RemoveAllElementsKeep()
		{
			elementCount = 0;
		}
	}

	public class FastVector : FastVector<object>
	{
	}
}
