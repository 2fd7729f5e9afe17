/*
 * Checks that the menu stage camera reaches each state's anchor and that the guard's skin and
 * visible gun follow the selection. It also checks that ambient lighting switches between menu and
 * game settings, reading private loading flags by reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class StageTests
{
    [Fact]
    public void TheMenuStageMovesToEachStateAndDressesTheGuard()
    {
        Play.Start();
        MenuStage stage = MenuStage.instance;
        foreach (MenuStage.MenuState state in new[] { MenuStage.MenuState.Customize, MenuStage.MenuState.LevelSelect, MenuStage.MenuState.Main })
        {
            Play.Run("MenuStage.SwitchState " + state);
            Transform anchor = stage.MenuPositions[(int)state];
            Assert.Equal(anchor.position, stage.stageCam.position);
            // Rotations are compared by angle within 0.1 degrees, since quaternions for the same
            // rotation can differ slightly in value.
            Assert.True(Quaternion.Angle(anchor.rotation, stage.stageCam.rotation) < 0.1f);
        }

        Play.Run("MenuStage.UpdateCharacter 2", "MenuStage.UpdateGun 3");
        Assert.Same(MenuManager.instance.PlayerCustomization.Skins[2], stage.menuGuard.material.mainTexture);
        Assert.True(stage.menuGuardGuns[3].activeSelf);
        // Showing gun 4 hides gun 3, so only one guard gun is active at a time.
        Play.Run("MenuStage.UpdateGun 4");
        Assert.False(stage.menuGuardGuns[3].activeSelf);
        Assert.True(stage.menuGuardGuns[4].activeSelf);
    }

    [Fact]
    public void TheEnvironmentLightsTheMenuAndTheGameAndLoadsTheMenuOnce()
    {
        Play.Start();
        EnvironmentManager environment = EnvironmentManager.instance;
        Assert.Equal(environment.menuSettings.skyColor, RenderSettings.ambientSkyColor);
        Assert.True(Flag(environment, "menuLoaded"));

        Play.Room(1);
        Assert.Equal(environment.gameSettings.skyColor, RenderSettings.ambientSkyColor);
        // In a room the ambient intensity is 0.6, and loading the menu sets it back to 1.
        Assert.Equal(0.6f, RenderSettings.ambientIntensity);

        environment.LoadMenu();
        // menuInLoad is false again after LoadMenu, so the load has finished.
        Assert.False(Flag(environment, "menuInLoad"));
        Assert.Equal(1f, RenderSettings.ambientIntensity);
    }

    static bool Flag(object owner, string field)
    {
        // GetField returns null if the private field is renamed, which makes this throw, and the
        // cast fails if the field is not a bool.
        return (bool)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }
}
