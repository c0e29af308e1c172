/*
 * Displays one skill: SetNode fills icon, cost and description, and SetState switches between the
 * unlocked marker and a purchase button that is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillNode : MonoBehaviour
{
    [SerializeField] private Image nodeIcon;
 
    [SerializeField] private GameObject bgCost;
    [SerializeField] private Text nodeCost;

    [SerializeField] private Text nodeDescription;

    [SerializeField] private Button purchase;
    [SerializeField] private GameObject unlock;

    public void SetNode(Sprite icon, int cost, string description)
    {
        nodeIcon.sprite = icon;
        nodeCost.text = "" + cost;
        nodeDescription.text = description;
    }

    /// <param name="state">0=Unlocked;1=NotEnough;2=ReadyToPurchase</param>
    public void SetState(int state)
    {
        //Unlocked
        if (state == 0)
        {
            // Unlocked hides the cost background and the purchase button and shows the unlock
            // marker, resetting the button to interactable while hidden.
            bgCost.SetActive(false);
            purchase.interactable = true;
            purchase.gameObject.SetActive(false);
            unlock.SetActive(true);
        }
        //NotEnough
        else if (state == 1)
        {
            // States 1 and 2 differ only in whether the purchase button accepts clicks; any state
            // other than 0 to 2 changes nothing.
            bgCost.SetActive(true);
            purchase.interactable = false;
            purchase.gameObject.SetActive(true);
            unlock.SetActive(false);
        }
        //ReadyToPurchase
        else if (state == 2)
        {
            bgCost.SetActive(true);
            purchase.interactable = true;
            purchase.gameObject.SetActive(true);
            unlock.SetActive(false);
        }
    }
}
