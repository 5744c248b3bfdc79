/*
 * While a collider is inside this trigger zone, raises the player's attack range and attack speed
 * by percentages from OtherStats, then refreshes the range setter.
 */
using UnityEngine;

public class LightZoneTrigger : MonoBehaviour
{


    private void OnTriggerEnter2D(Collider2D other)
    {
        // This zone is the modifier source, so exit removes exactly the bonuses it added.
        PlayerStats.Instance.AttackRange.AddPercent(OtherStats.Instance.LightMinionZoneRange.Value, this, true);
        PlayerStats.Instance.AttackSpeed.AddPercent(OtherStats.Instance.LightMinionZoneAttackSpeed.Value, this, true);
        

        PlayerRangeSetter.Instance.Refresh();
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        PlayerStats.Instance.AttackRange.RemoveModifiersFromSource(this);
        PlayerStats.Instance.AttackSpeed.RemoveModifiersFromSource(this);


        PlayerRangeSetter.Instance.Refresh();
    }



}
