/*
 * Window for viewing an applied tube and stepping its depth by one centimetre, passing each change
 * to the target's ETTApplied. SetTarget must run before any other method, since it is what
 * supplies tubeScript.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ETTWindow : MonoBehaviour
{
    public GameObject target;

    public TextMeshProUGUI depthText;
    public TextMeshProUGUI sizeText;

    public Button insertDepth;
    public Button withdrawDepth;
    ETTApplied tubeScript;

    public Dropdown dropdown;

    GameObject tubeDepth;

	void Start()
	{
        // The second child holds the depth controls, which are hidden for a surgical airway.
        tubeDepth = transform.GetChild(1).gameObject;
    }

	public void WithdrawTube()
	{
        // Keeps the depth within 18–30 cm. Each step is only taken when the result stays in range,
        // so half-centimetre depths are handled too.
        if (tubeScript.tubeDepth - 1 >= 18) // cur - 1 >= 18
        {
            tubeScript.ChangeDepth(-1);
            depthText.text = tubeScript.tubeDepth.ToString();
            insertDepth.interactable = true;
        }

        // After a step, withdraw is disabled once the next step would go below 18; for example,
        // going from 19 to 18 disables it.
        if(tubeScript.tubeDepth - 1 < 18)
		{
            withdrawDepth.interactable = false;
		}
    }

    public void InsertTube()
	{
        if (tubeScript.tubeDepth + 1 <= 30)// cur + 1 <= 30
        {
            tubeScript.ChangeDepth(1);
            depthText.text = tubeScript.tubeDepth.ToString();
            withdrawDepth.interactable = true;
        }

        if(tubeScript.tubeDepth + 1 > 30)
		{
            insertDepth.interactable = false;
		}
    }

    public void SetTarget(GameObject targetObject)
    {
        target = targetObject;
        tubeScript = target.GetComponent<ETTApplied>();
        if (tubeScript.isCric)
		{
            tubeDepth.SetActive(false);
		}
		else
		{
            tubeDepth.SetActive(true);
		}
        depthText.text = tubeScript.tubeDepth.ToString();
        sizeText.text = tubeScript.tubeSize.ToString("F1");
    }
    public void Close()
    {
        tubeScript.Close();
    }
    public void Discontinue()
    {
        tubeScript.Discontinue();
        // Discontinue also closes the item window through dropdown.
        dropdown.CloseItemWindow();

    }
}
