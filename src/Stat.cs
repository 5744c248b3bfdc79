using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Value = (base + flat modifiers) × (1 + percent modifiers / 100). Modifiers are keyed by source.
/// </summary>
[Serializable]
public class Stat
{
    [SerializeField] private float baseValue;
    private readonly List<(float value, bool percent, object source)> modifiers = new List<(float, bool, object)>();

    public Stat(float baseValue) { this.baseValue = baseValue; }

    public float Value
    {
        get
        {
            float flat = 0, percent = 0;
            foreach (var m in modifiers)
            {
                if (m.percent) percent += m.value;
                else flat += m.value;
            }
            return (baseValue + flat) * (1f + percent / 100f);
        }
    }

    public void AddPercent(float value, object source, bool replace = false) => Add(value, StatModType.Percent, source, replace);

    public void Add(float value, StatModType type, object source, bool replace = false)
    {
        // replace drops every earlier modifier of this source first, so reapplying never stacks.
        if (replace) RemoveModifiersFromSource(source);
        modifiers.Add((value, type == StatModType.Percent, source));
    }

    public void RemoveModifiersFromSource(object source) => modifiers.RemoveAll(m => ReferenceEquals(m.source, source));
}
