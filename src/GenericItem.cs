/*
 * Item window that forwards Close and Discontinue to the target's GenericScript. SetTarget must
 * run first, and Discontinue also closes the window.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GenericItem : MonoBehaviour
{
    public GameObject target;

    GenericScript theScript;

    public Dropdown dropdown;

    public void SetTarget(GameObject targetObject)
    {
        target = targetObject;
        theScript = targetObject.GetComponent<GenericScript>();
    }

    public void Close()
    {
        theScript.Close();
    }

    public void Discontinue()
    {
        theScript.Discontinue();
        dropdown.CloseItemWindow();

    }
}
