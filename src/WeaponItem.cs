/*
 * Holds a menu weapon model's scene anchors and the attachment positions the dealer cycles
 * through.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour
{
    public Transform WeaponModel;
    public Transform TablePosition;
    public Transform SelectedPosition;

    public int shownMuzzle;
    public int shownScope;

    public Transform muzzlePos;
    public Transform ScopesPos;

    public MeshRenderer weaponMeshrender;
}
