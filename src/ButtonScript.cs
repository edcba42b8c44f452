using UnityEngine; 
using UnityEngine.UI; 
using UnityEngine.EventSystems;
 
/// <summary>
/// Selects or toggles off its buttonString in Physiology when clicked.
/// </summary>
public class ButtonScript : MonoBehaviour, IPointerDownHandler
{

    //The button script is placed on all of the gameObjects in the interactive models, and holds information 
    //about what object etc is known, and that object's associated functions in this script.
    //When a button is clicked, it triggers which model is currently active, and references the object that was 
    //clicked. 

	public string buttonString;
    private GameObject patient;
    private Physiology physiology;
    private Selectable myButton;
    private bool clickable = true;

    void Awake()
    {
        patient = PatientParts.patient;
        physiology = patient.GetComponent<Physiology>();
        myButton = GetComponent<Button>();
        // Buttons that start non-interactable stay unclickable until Reactivate is called.
        if(!myButton.interactable)
        {
            clickable = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData) 
    {
        // pointerId -1 is the left mouse button, so right and middle clicks are ignored.
        if(clickable && eventData.pointerId == -1)
        {
            Clicked();
        }
    }

    public void Clicked()
    {
        // Clicking the item that is already selected deselects it instead of selecting it again.
        if(physiology.selectedObject != buttonString)
        {
            myButton.Select();
            physiology.NewSelection(buttonString);
        }
        else
        {
            physiology.Deselect(buttonString);
        }
    }

          
    public void Activate()
    {
        //Set the button's state to be selected, and trigger the 'OnSelect'
        //UnityEvent() established with the button.
        myButton.Select();
    }

    public void Deactivate()
    {
        //Deactivate the Button Script
        clickable = false;
          
        //Set the button's interactable state to false
        //This prevents highlighting it, and also prevents 
        //Unity from calling UnityEvent() methods associated with
        //the button.	
        Button myButton = GetComponent<Button>();
        // Also makes the Button ignore input and highlights, beyond the clickable flag.
        myButton.interactable = false;
    }
    
    public void Reactivate()
    {  
        clickable = true;

        Button myButton = GetComponent<Button>();
        myButton.interactable = true;
    } 
}
