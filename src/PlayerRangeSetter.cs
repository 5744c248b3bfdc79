using UnityEngine;

/// <summary>
/// Scales the finder's range circle (a unit-diameter sprite) to the AttackRange radius.
/// </summary>
public class PlayerRangeSetter : MonoBehaviour
{
    public static PlayerRangeSetter Instance;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    public void Refresh()
    {
        transform.localScale = Vector3.one * (PlayerStats.Instance.AttackRange.Value * 2f);
    }
}
