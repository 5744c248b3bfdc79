/*
 * Numeric tags for JSON node kinds, starting at 1, so no kind is zero.
 */
namespace EasyGameData
{
    public enum JsonBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7
    }
}
