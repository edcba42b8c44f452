/*
 * Transport choice popup: Cancel hides it by scaling it to zero, and the other two buttons send
 * "routine" or "emergent" to the patient's Physiology.TransferAmbulance.
 */
using UnityEngine;

public class TransportPopUp : MonoBehaviour
{
    Physiology phys;
    // Start is called before the first frame update
    void Start()
    {
        phys = PatientParts.patient.GetComponent<Physiology>();
    }

    
    public void Cancel()
    {
        transform.localScale = new Vector3(0, 0, 0);
    }

    public void Routine()
    {
        phys.TransferAmbulance("routine");
    }

    public void Emergent()
    {
        phys.TransferAmbulance("emergent");
    }
}
