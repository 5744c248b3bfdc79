/*
 * Editor-made asset, created from the Progress menu, holding one integer array of points.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Progress/Progress")]
public class ProgressScriptable : ScriptableObject
{
    public int[] points;
}
