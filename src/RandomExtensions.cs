using System;

public static class RandomExtensions
{
    /// <summary>
    /// Fisher-Yates, in place; returns the same array.
    /// </summary>
    public static T[] Shuffle<T>(this Random random, T[] items)
    {
        for (int i = items.Length - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            T item = items[i];
            items[i] = items[j];
            items[j] = item;
        }
        return items;
    }
}
