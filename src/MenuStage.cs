/*
 * Moves the menu stage camera between four preset viewpoints, one per MenuState, and changes the
 * skin texture and the gun shown on the menu character. MenuPositions is indexed by the enum's
 * integer value, so its order must match Main, Customize, WeaponDealer, LevelSelect. Init sets the
 * static instance, which MenuManager and TopBar use to call ShowMenu and SwitchState.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MenuStage : MonoBehaviour
{
    public enum MenuState
    {
        Main,
        Customize,
        WeaponDealer,
        LevelSelect
    }

    public static MenuStage instance;

    public Transform[] MenuPositions = new Transform[4];

    public MenuState curState = MenuState.Main;
    public Transform stageCam;

    Tween posTween;
    Tween rotTween;

    public MeshRenderer menuGuard;
    public List<GameObject> menuGuardGuns = new List<GameObject>();

    private GameObject curGun;

    public void Init()
    {
        instance = this;
    }

    public void ShowMenu()
    {
        stageCam.gameObject.SetActive(true);
        SwitchState(MenuState.Main);
    }

    public void HideMenu()
    {
        stageCam.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tweens the stage camera's field of view to zoomLevel over one second.
    /// </summary>
    public void zoomStageCam(float zoomLevel)
    {
        stageCam.GetComponent<Camera>().DOFieldOfView(zoomLevel, 1F);
    }

    public void UpdateCharacter(int index)
    {
        menuGuard.material.mainTexture = MenuManager.instance.PlayerCustomization.Skins[index];
    }

    /// <summary>
    /// Hides the previously shown gun before showing menuGuardGuns[index]. Index must be within the
    /// list.
    /// </summary>
    public void UpdateGun(int index)
    {
        if (curGun != null)
        {
            curGun.SetActive(false);
        }
        curGun = menuGuardGuns[index];
        curGun.SetActive(true);
    }

    /// <summary>
    /// Kills any running move and rotate tweens first, so that two tweens never drive stageCam at
    /// the same time. Both new tweens last one second and target the pose of
    /// MenuPositions[(int)toState].
    /// </summary>
    public void SwitchState(MenuState toState)
    {
        if (posTween != null)
        {
            posTween.Kill(false);
        }

        if (rotTween != null)
        {
            rotTween.Kill(false);
        }

        float moveDuration = 1F;

        posTween = stageCam.DOMove(MenuPositions[(int) toState].position, moveDuration).OnComplete(posComplete);
        rotTween = stageCam.DORotate(MenuPositions[(int) toState].rotation.eulerAngles, moveDuration);
    }

    private void posComplete()
    {
        posTween = null;
    }

    private void rotComplete()
    {
        rotTween = null;
    }
}
