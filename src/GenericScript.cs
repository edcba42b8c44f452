/*
 * Represents a generic item applied to the patient, along with the objects attached to it and the
 * canvas buttons to reactivate when it is removed. Discontinue unregisters any attachment that
 * Physiology lists as applied and destroys the rest. It then removes the item itself, reactivates
 * the recorded buttons and logs the event.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenericScript : MonoBehaviour
{
    Physiology physiology;

    public string itemLocation;
    public string itemName;
    private void Awake()
    {
        physiology = PatientParts.patient.GetComponent<Physiology>();
    }
    List<GameObject> attachments = new List<GameObject>();

    public void Close()
    {
        // Stops the highlight on the item and on every attachment that has a Highlighter.
        GetComponent<HighlightingSystem.Highlighter>().TweenStop();

        if(attachments != null)
		{
            foreach(GameObject attachment in attachments)
			{
                if (attachment.GetComponent<HighlightingSystem.Highlighter>() != null)
                {
                    attachment.GetComponent<HighlightingSystem.Highlighter>().TweenStop();
                }
            }
		}
    }

    List<string> toReEnable = new List<string>();

    public void Discontinue()
    {
		foreach (GameObject attachment in attachments)
		{
            if (physiology.appliedItems.ContainsValue(attachment))
            {
                // Searches for the key holding this attachment, since appliedItems is keyed by
                // location; the search ends at the first match.
                foreach(KeyValuePair<string, GameObject> item in physiology.appliedItems)
				{
                    if(attachment == item.Value)
					{
                        physiology.RemoveAppliedItem(item.Key);
                        break;
					}
				}
            }
            else
			{
                Destroy(attachment);
            }
		}
        physiology.RemoveAppliedItem(itemLocation);
        attachments.Clear();

		if (toReEnable != null)
        {
            foreach (string toEnable in toReEnable)
            {
                physiology.canvasButtons[toEnable].Reactivate();
            }
        }
        physiology.NewEvent(itemName + " discontinued", "Discontinue " + itemName, true);
    }

    public void ButtonDisable(string buttonName)
	{
        toReEnable.Add(buttonName);
	}

    public void Initialize(string loc, string itemName)
	{
        itemLocation = loc;
        this.itemName = itemName;
	}

    public void AddAttachment(GameObject toBeAdded)
	{
        attachments.Add(toBeAdded);
	}

    /// <summary>
    /// Destroys the attachments directly, without removing them from appliedItems.
    /// </summary>
    public void RemoveAttachments()
	{
		foreach(GameObject attachment in attachments)
		{
            Destroy(attachment);
		}
        attachments.Clear();
	}
}
