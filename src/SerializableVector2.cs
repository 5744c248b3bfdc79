/*
 * Stores a Vector2 compactly as two shorts, using conversion extensions in both directions, and
 * decodes on every read. CheckArray adapts a loaded array to an expected length, padding with a
 * default or truncating, and Populate fills an array with one value.
 */
using UnityEngine;
using _Scripts.Extensions;
[System.Serializable]
public struct SerializableVector2
{
    private short _x;
    private short _y;
    public float x => _x.ConvertToDividedFloat();
    public float y => _y.ConvertToDividedFloat();
    public SerializableVector2(Vector2 vector)
    {
        _x = vector.x.ConvertToMultipliedShort();
        _y = vector.y.ConvertToMultipliedShort();
    }
    public SerializableVector2(float x, float y)
    {
        _x = x.ConvertToMultipliedShort();
        _y = y.ConvertToMultipliedShort();
    }
    public Vector2 GetVector() => new Vector2(_x.ConvertToDividedFloat(), _y.ConvertToDividedFloat());
}

public static class CustomSerializableVector2
{
    public static SerializableVector2[] CheckArray(this SerializableVector2[] _savedArray,
                                                  SerializableVector2[] _fixedArray, SerializableVector2 _defaultValue)
        {
            // A missing saved array is treated as empty, so it is fully padded.
            if (_savedArray == null)
                _savedArray = new SerializableVector2[0];
            // Only the length of _fixedArray is used, never its contents. A saved length of 2
            // against 4 keeps items 0–1 and defaults 2–3. A length of 5 against 3 keeps the first
            // three.
            if (_savedArray.Length != _fixedArray.Length)
            {
                SerializableVector2[] tempArray = new SerializableVector2[_fixedArray.Length];
                tempArray.Populate(_defaultValue);
                for (int i = 0; i < Mathf.Min(tempArray.Length, _savedArray.Length); i++)
                {
                    tempArray[i] = _savedArray[i];
                }
                return tempArray;
            }
            // With matching lengths the same array instance is returned.
            return _savedArray;
        }

    /// <summary>
    /// Every slot receives its own copy, since the element type is a struct.
    /// </summary>
    public static void Populate(this SerializableVector2[] arr, SerializableVector2 value)
    {
        int len = arr.Length;
        for (int i = 0; i < len; i++)
        {
            arr[i] = value;
        }
    }
}
