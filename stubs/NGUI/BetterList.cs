// Stand-in for NGUI 3's BetterList<T>: a growable array with a public size.
public class BetterList<T>
{
	T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			T[] newList = new T[buffer == null ? 32 : buffer.Length * 2];
			if (buffer != null && size > 0) System.Array.Copy(buffer, newList, size);
			buffer = newList;
		}
		buffer[size++] = item;
	}

	public void Clear()
	{
		size = 0;
	}
}
