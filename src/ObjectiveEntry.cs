/*
 * Fills one row of the objective list: title, subtitle, a check mark shown on completion, and
 * white or grey text marking the current objective.
 */
using UnityEngine;
using UnityEngine.UI;
using KGFUtils;

public class ObjectiveEntry : MonoBehaviour 
{
    public Text Label;
    public Text SubText;
    public GameObject CheckEmpty;
    public GameObject CheckFull;
    public Text curObjectiveText;


    public void UpdateSubText(string text)
    {
        SubText.text = text;
    }

	/// <summary>
	/// Both SetEntry overloads clear the check mark, so a reused row starts unchecked.
	/// </summary>
	public void SetEntry(string text, string subtext = "")
    {
        Label.text = text;
        SubText.text = subtext;
        CheckFull.SetActive(false);
    }

    public void SetEntry(int curIndex, int maxIndex, string text, string subtext = "")
    {
        Label.text = text;
        SubText.text = subtext;
        CheckFull.SetActive(false);
        // curIndex is zero-based and shown one-based: 0 of 3 reads "1/3".
        curObjectiveText.text = (curIndex + 1) + "/" + maxIndex;
    }

    public void SetCompleted()
    {
        CheckFull.SetActive(true);
    }

    public void SetCurrent()
    {
        Label.color = Color.white;
        SubText.color = Color.white;
    }

    public void UnsetCurrent()
    {
        Label.color = Color.grey;
        SubText.color = Color.grey;
    }
}
