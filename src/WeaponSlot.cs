/*
 * Shows one weapon slot's icon, selection, lock and new-content badges. Binding a weapon shows its
 * new-content and lock badges and clears the selection mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour
{
    public Transform camera;
    public RawImage RawIcon;
    public Image Icon, Selected,Locked, NewContent;

    public Weapon myWeapon;
    public void SetSlot(Weapon weapon)
    {
        myWeapon = weapon;
        
        NewContent.gameObject.SetActive(weapon.NewContent);
        Locked.gameObject.SetActive(!weapon.Unlocked);
        Selected.gameObject.SetActive(false);       
    }

    public void SetSlot(CustomizeItem item)
    {
        Icon.gameObject.SetActive(true);
        Icon.sprite = item.MenuIcon;
    }

    /// <summary>
    /// Selecting clears the weapon's NewContent flag, so later SetSlot calls keep that badge
    /// hidden.
    /// </summary>
    public void SetSelected()
    {
        NewContent.gameObject.SetActive(false);
        myWeapon.NewContent = false;
        Selected.gameObject.SetActive(true);
        Locked.gameObject.SetActive(!myWeapon.Unlocked);
    }

    public void SetDeselected()
    {
        Selected.gameObject.SetActive(false);
    }
}
