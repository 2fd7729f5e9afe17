/*
 * One level button on the selection screen. Its state methods set a sprite, a colour and the
 * locked flag. Clicks are forwarded to the owning LevelSelectionMenu, which then restyles all
 * buttons. A locked campaign button ignores clicks, but daily clicks are not gated here.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButton : MonoBehaviour {

	public LevelSelectionMenu ML;
	public Text CampaignNumberText;
	public int CampaignNumber = 1;
	public Sprite Selected, Played, Locked, Unlocked;
	public Image Background;
	public Color SelectedColor, PlayedColor, LockedColor, UnlockedColor;
	public bool locked;
	public bool isDaily;

	void Start () {
		if(ML==null)
		{
			Debug.LogError("Level Selection Menu not assigned! | "+gameObject.name);
		}
	}

	public void UpdateButton()
	{
		// CampaignNumber is zero-based, so button 0 shows "1".
		CampaignNumberText.text=(CampaignNumber+1).ToString();
	}

	public void ButtonClick()
	{
		if (locked)
			return;

		ML.SelectedCampaign(CampaignNumber);
		ML.UpdateLevelSelectionMenu();
	}

	public void DailyButtonClick()
	{
		ML.SelectDaily(CampaignNumber);
		ML.UpdateLevelSelectionMenu();
	}

	public void SetUnlocked()
	{
		Background.sprite=Unlocked;
		Background.color=UnlockedColor;
		CampaignNumberText.text=(CampaignNumber+1).ToString();
		locked=false;
	}

	public void SetLocked()
	{
		Background.sprite=Locked;
		Background.color=LockedColor;
		// Locked daily buttons keep their number; locked campaign buttons show no text.
		if(!isDaily)
		{
		CampaignNumberText.text=string.Empty;
		}
		locked=true;
	}

    /// <summary>
    /// Only the sprite changes, so the colour set by an earlier SetPlayed or SetUnlocked remains.
    /// The menu is looked up if it was never assigned, and its Play button is enabled.
    /// </summary>
    public void SetSelected()
	{
		if( ML == null)
			ML = FindObjectOfType(typeof(LevelSelectionMenu)) as LevelSelectionMenu;
		
		Background.sprite=Selected;
		ML.PlayButton.interactable=true;
	}

	public void SetPlayed()
	{
		Background.sprite=Played;
		Background.color=PlayedColor;
		locked=false;
	}
}
