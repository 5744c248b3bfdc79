using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Scripts.Extensions
{
    public static class Extensions
    {
        // Fixed point factor of the short conversions: two decimals, range ±327.67.
        private const float Factor = 100f;

        public static void Populate<T>(this T[] arr, T value)
        {
            for (int i = 0; i < arr.Length; i++) arr[i] = value;
        }

        // Same contract as CustomSerializableVector2.CheckArray.
        public static T[] CheckArray<T>(this T[] savedArray, T[] fixedArray, T defaultValue)
        {
            if (savedArray == null) savedArray = new T[0];
            if (savedArray.Length == fixedArray.Length) return savedArray;
            var temp = new T[fixedArray.Length];
            temp.Populate(defaultValue);
            Array.Copy(savedArray, temp, Math.Min(temp.Length, savedArray.Length));
            return temp;
        }

        public static short ConvertToMultipliedShort(this float value) =>
            (short)Math.Clamp(Math.Round(value * Factor), short.MinValue, short.MaxValue);

        public static float ConvertToDividedFloat(this short value) => value / Factor;

        // A point in the square of half-size range around pos.
        public static Vector2 RandomizePosAround(this Vector2 pos, float range) =>
            pos + new Vector2(Random.Range(-range, range), Random.Range(-range, range));

        // A point at a random direction and a distance between minRange and maxRange from pos.
        public static Vector2 RandomizePosAround(this Vector2 pos, float minRange, float maxRange)
        {
            float angle = Random.Range(0f, 2f * MathF.PI), dist = Random.Range(minRange, maxRange);
            return pos + new Vector2(MathF.Cos(angle) * dist, MathF.Sin(angle) * dist);
        }
    }
}
