/*
 * A level-up popup that shows the new level and reward. On close it refreshes the menu and, below
 * the maximum level, passes the experience list entry for the current level to
 * Account.CheckExperience.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelUpScreen : MonoBehaviour {

    public Text LevelText;
    public Text RewardText;

    public Text IAPLeft;


    public void ShowLevelUp(int level, int reward)
    {
        gameObject.SetActive(true);
        LevelText.text = "Level " + level;
        RewardText.text = "+" + reward;
    }

    public void CloseLevelUp()
    {
        gameObject.SetActive(false);
        MenuManager.instance.UpdateTopbar();
        MenuManager.instance.menuBar.CheckNewContent();
        
        if (Account.instance.PlayerLevel < Account.instance.MaxLevel)
        {
            // ExperienceList is zero-based by level, so level 3 reads entry 2.
            int addExperience = Database.instance.ExperienceList[Account.instance.PlayerLevel - 1];
            Account.instance.CheckExperience(addExperience);
        }
    }
}
