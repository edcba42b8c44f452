using System.Collections.Generic;
using UnityEngine;

// The script is attached to the parent object
public class SortSiblings : MonoBehaviour
{
    private void Start() {
        // The list also holds this transform and all deeper descendants, not just the direct
        // children.
        Transform[] childrenList = GetComponentsInChildren<Transform>();
        List<Transform> myChildrenList = new List<Transform>();

        foreach (Transform child in childrenList) {
            if (child.parent == transform) {
                myChildrenList.Add(child);
            }
        }
            
        myChildrenList.Sort(SortByName);
        for (int i = 0; i < myChildrenList.Count; i++) {
            // Orders by ordinal name comparison; each direct child gets index i among its
            // siblings.
            myChildrenList[i].SetSiblingIndex(i);
        }
    }

    int SortByName(Transform name1, Transform name2) {
        return name1.name.CompareTo(name2.name);
    }
}
