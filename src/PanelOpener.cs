/*
 * Spawns a copy of the panel prefab as a child of the given parent.
 */
using UnityEngine;

public class PanelOpener : MonoBehaviour
{
    [SerializeField] private Panel panel;
    [SerializeField] private Transform parent;
     
    public void OpenPanel()
    {
        Instantiate(panel, parent);
    }
}
