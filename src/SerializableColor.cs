using UnityEngine;
[System.Serializable]
public class SerializableColor
{
    /// <summary>
    /// Stores four bytes in r, g, b, a order.
    /// </summary>
    [SerializeField] private byte[] _myColor = new byte[4];

    public Color MyColor
    {
        get => new Color(_myColor[0], _myColor[1], _myColor[2], _myColor[3]);
        set
        {
            _myColor[0] = (byte)value.r;
            _myColor[1] = (byte)value.g;
            _myColor[2] = (byte)value.b;
            _myColor[3] = (byte)value.a;
        }
    }
}
