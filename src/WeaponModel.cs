/*
 * Shows the Muzzle object for 0.075 seconds each time FireWeapon is called; weapons without a
 * Muzzle skip the flash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//********************************************************
// Weaponmodel
// Adds a muzzle flash when firing, can be set per weapon
//********************************************************

public class WeaponModel : MonoBehaviour
{
    public Transform Muzzle;
    public ParticleSystem FireEffect;

	public void FireWeapon()
	{
        if (Muzzle == null) return;

        // Started by name, so renaming fire breaks this call.
        StartCoroutine("fire");

    }

    IEnumerator fire()
    {
        Muzzle.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.075f);

        Muzzle.gameObject.SetActive(false);

        yield return 0;
    }


}
