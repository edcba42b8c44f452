/*
 * Hides an albuterol or salbutamol button at start when its PlayerPrefs scope flag is 0, which is
 * also what GetInt returns for a missing key.
 */
using UnityEngine;

public class Americanizer : MonoBehaviour
{
    private void Start() 
    {
        ButtonScript thisButton = GetComponent<ButtonScript>();
        if(thisButton.buttonString == "albuterol" && PlayerPrefs.GetInt("scope_albuterol_inhaled") == 0)
        {
            gameObject.SetActive(false);
        }
        if(thisButton.buttonString == "salbutamol" && PlayerPrefs.GetInt("scope_salbutamol_inhaled") == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
