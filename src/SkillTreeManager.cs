using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wires the tree's nodes to their buttons and connectors, loads their levels from the save and
/// puts each node's value on the Stat its UpgradeType names.
/// </summary>
public class SkillTreeManager : MonoBehaviour
{
    public static SkillTreeManager Instance;

    [SerializeField] private List<SkillNode> nodes;
    [SerializeField] private SkillTreeConnector connectorPrefab;
    [SerializeField] private Transform connectorsParent;

    private void Awake()
    {
        if (!Instance) Instance = this;
    }

    private void Start()
    {
        foreach (var node in nodes)
        {
            node.AssignNode();
            if (node.SkillToUnlockBtn == null) continue;

            // Connectors start hidden; Refresh shows them once their node unlocks.
            var connector = Instantiate(connectorPrefab, connectorsParent);
            connector.SetData(node.SkillToUnlockBtn.Rect, node.Btn.Rect);
            connector.gameObject.SetActive(false);
            node.Btn.AssignConnector(connector);
        }

        // Parents come first in the list, so a bug's unlock check sees its parent's saved level.
        foreach (var node in nodes)
        {
            node.GetLevelFromSave();
        }

        RefreshTree();
    }

    public void RefreshTree()
    {
        foreach (var node in nodes)
        {
            node.Btn.Refresh();
        }
    }

    /// <summary>
    /// The node is the modifier's source, so each call replaces its previous value.
    /// </summary>
    public void ApplyEffect(SkillNode node)
    {
        node.Data.UpgradeType.GetStat()?.Add(node.GetCurrentLvlValue(), node.Data.ModifierType, node, true);
    }
}
