using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon dealer's stats panel: the weapon's names, its stats on the upgrade bars and the names
/// of the scope and muzzle chosen for it.
/// </summary>
public class WeaponStats : MonoBehaviour
{
    public Text WeaponName;
    public Text WeaponSubname;
    public Text ScopeName;
    public Text MuzzleName;

    public UpgradeSlider FireRate;
    public UpgradeSlider Recoil;
    public UpgradeSlider Sway;
    public UpgradeSlider ClipSize;

    private Weapon curWeapon;

    public void SetWeapon(Weapon weapon)
    {
        curWeapon = weapon;
        WeaponName.text = weapon.NameIngame;
        WeaponSubname.text = weapon.SubnameIngame;

        FireRate.SetNewValue(weapon.FireRate);
        Recoil.SetNewValue(weapon.RecoilPower);
        Sway.SetNewValue(weapon.SwaySpeed);
        ClipSize.SetNewValue(weapon.ClipSize);

        SetScope(weapon.equipedScope);
        SetMuzzle(weapon.equipedMuzzle);
    }

    public void SetScope(int index)
    {
        ScopeName.text = curWeapon.allmyScopes[index].name;
    }

    public void SetMuzzle(int index)
    {
        MuzzleName.text = curWeapon.allmyMuzzles[index].name;
    }
}
