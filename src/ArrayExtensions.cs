/*
 * Returns a shuffled copy of an array, leaving the input unchanged; the one-argument overload
 * makes a new Random and passes it to the overload that does the work.
 */
using System;

/// <summary>
/// [概要]  配列に対する拡張クラス
/// </summary>
public static class ArrayExtensions
{

    /// <summary>
    /// 配列をランダムで生成
    /// </summary>
    public static T[] Shuffle<T>(this T[] array)
    {
        return array.Shuffle(new Random());
    }


    /// <summary>
    /// 引数の配列をランダムにして返す
    /// </summary>
    public static T[] Shuffle<T>(this T[] array, Random random)
    {
        if (array == null) throw new ArgumentNullException("array");
        if (random == null) throw new ArgumentNullException("random");

        var result = (T[])array.Clone();

        if (result.Length < 2) return result;

        // Swaps each index i with a random index from 0 to i inclusive.
        for (int i = 1; i < result.Length; i++)
        {
            var r = random.Next(0, i + 1);
            var temp = result[i];
            result[i] = result[r];
            result[r] = temp;
        }

        return result;
    }
}
