/*
 * On start, gives the assigned font asset to every active TMP_SubMeshUI on this object and its
 * children, then marks each one dirty so it is redrawn; with no font assigned, nothing changes.
 */
using UnityEngine;
using TMPro;

public class UpdateSubMeshFont : MonoBehaviour
{
    public TMP_FontAsset newFontAsset;

    void Start()
    {
        // Get all SubMeshUI components in children
        TMP_SubMeshUI[] subMeshes = GetComponentsInChildren<TMP_SubMeshUI>();

        foreach (var subMesh in subMeshes)
        {
            if (newFontAsset != null)
            {
                subMesh.fontAsset = newFontAsset;
                subMesh.SetAllDirty(); // Force update
            }
        }
    }
}
