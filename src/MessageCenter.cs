/// <summary>
/// Showing texts that will stack and then die off as the stack grows
/// </summary>
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Spawns text messages at this object's position, stacks them in slots downward from it, and
/// destroys each once its lifetime has passed.
/// </summary>
public class MessageCenter : MonoBehaviour {

    public GameObject messageGO;

    public Color MessageColor;

    /// <summary>
    /// A message's index in this list is its slot: the newest is added last, so it takes the lowest
    /// slot.
    /// </summary>
    private List<Transform> spawnedMessages = new List<Transform>();

    /// <summary>
    /// Vertical gap between slots; with the default 20, slot 2 sits 40 units below this object.
    /// </summary>
    public float spaceBetween = 20;

    /// <summary>
    /// Shows the feedback messages
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="length">Length.</param>
    /// <param name="moveUp">If set to <c>true</c> move up.</param>
    public void ShowFeedbackMessage(string message, float length, bool moveUp = false)
    {

        GameObject newMessage = GameObject.Instantiate(messageGO);

        spawnedMessages.Add(newMessage.transform);

        newMessage.transform.SetParent( transform);

        // The spawned prefab must carry a Text and a RectTransform.
        newMessage.GetComponent<Text>().text = message;



        RectTransform tempTextRect = newMessage.GetComponent<RectTransform>();

        tempTextRect.position = transform.position;

        if (moveUp)
        {
            // The message rises 5 local units over its whole lifetime.
            tempTextRect.DOLocalMoveY(tempTextRect.localPosition.y + 5, length);
        }
       
        FadeIn(length, newMessage);


        StartCoroutine(waitandFade(length, newMessage));

        StartCoroutine(waitandDie(length, newMessage));

        // Tweens the new message down to the last slot.
        SetOrder();
    }




    void FadeIn(float length, GameObject freshText)
    {
        float aLittle = length / 8;


        freshText.transform.localScale = new Vector3(2, 2, 2);


        // The message shrinks from double size to normal over an eighth of its lifetime; a length
        // of 4 gives a 0.5-second pop.
        freshText.transform.DOScale(new Vector3(1, 1, 1), aLittle);
    }

    IEnumerator waitandFade(float length, GameObject freshText )
    {

        float aLittle = length / 4;


        yield return new WaitForSeconds(aLittle * 3);
      
    }

    IEnumerator waitandDie(float length, GameObject freshText)
    {

        yield return new WaitForSeconds(length);
        // Removing the message first lets SetOrder move the remaining messages up one slot each.
        spawnedMessages.Remove(freshText.transform);
        Destroy(freshText );

        SetOrder();


    }


    public void ClearAll()
    {
        // Hidden now; each one's own waitandDie still destroys it.
        for(int i = 0; i < spawnedMessages.Count; i++)
        {
            spawnedMessages[i].gameObject.SetActive(false);
        }
        spawnedMessages.Clear();
    }



    void SetOrder()
    {
        for(int i = 0; i < spawnedMessages.Count; i++)
        {

            // Slot 0 sits at this object's own height, and each later slot is spaceBetween lower.
            spawnedMessages[i].transform.DOMoveY(transform.position.y - (spaceBetween * i), 0.2f);


        }

    }
}
