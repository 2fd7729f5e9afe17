/*
 * Seeds currency and level before start and checks the main menu's top bar, where 1200 soft shows
 * with a dot separator as "1.200".
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SavedAccountShowsOnTheMainMenusTopBar()
    {
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("SoftCurrency", 1200);
            PlayerPrefs.SetInt("HardCurrency", 15);
            PlayerPrefs.SetInt("PlayerLevel", 3);
        });

        Assert.True(MenuManager.instance.MainMenu.activeInHierarchy);
        Assert.Contains("SoftCurrencyText: 1.200\n", Play.Screen);
        Assert.Contains("HardCurrencyText: 15\n", Play.Screen);
        Assert.Contains("Level: Level: 3\n", Play.Screen);
    }
}
