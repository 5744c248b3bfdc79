/*
 * Stores a Color as four bytes so it can be serialized.
 */
using UnityEngine;
[System.Serializable]
public class SerializableColor
{
    /// <summary>
    /// Stores four bytes (channel × 255) in r, g, b, a order.
    /// </summary>
    [SerializeField] private byte[] _myColor = new byte[4];

    public Color MyColor
    {
        // Each byte is divided by 255, so 128 reads back as about 0.502.
        get => new Color(_myColor[0] / 255f, _myColor[1] / 255f, _myColor[2] / 255f, _myColor[3] / 255f);
        set
        {
            // Channels from 0 to 1 map to 0 to 255 with rounding, so 0.5 becomes 128.
            _myColor[0] = (byte)Mathf.RoundToInt(value.r * 255);
            _myColor[1] = (byte)Mathf.RoundToInt(value.g * 255);
            _myColor[2] = (byte)Mathf.RoundToInt(value.b * 255);
            _myColor[3] = (byte)Mathf.RoundToInt(value.a * 255);
        }
    }
}
