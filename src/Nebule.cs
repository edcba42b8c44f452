using UnityEngine;


/// <summary>
/// A held nebule carrying a medication name, concentration and volume, handed to an applied
/// nebuliser on use.
/// </summary>
public class Nebule : MonoBehaviour
{
    private Physiology phys;
    private Camera myCamera;
    private Renderer[] rendArray;
    private Vector3 newCoordinates;

    public float volume;
    public string orignialMedication;
    public float concentration;
    public Material atroventMaterial;
    public Material salbutamolMaterial;

    private void Start()
    {
        myCamera = Camera.main;
        rendArray = Camera.main.GetComponent<RayCastPrototype>().rendArray;
        phys = PatientParts.patient.GetComponent<Physiology>();
    }

    public void SetType(string medType)
    {
        orignialMedication = medType;
        // Salbutamol and Albuterol share the material and values. Any other name leaves the
        // material and the inspector values unchanged.
        if (medType == "Salbutamol")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = salbutamolMaterial;
            concentration = 2.5f;
            volume = 2.5f;
        }
        if (medType == "Albuterol")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = salbutamolMaterial;
            concentration = 2.5f;
            volume = 2.5f;
        } if (medType == "Atrovent")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = atroventMaterial;
            concentration = 0.5f;
            volume = 2.5f;
        }
    }

    void FixedUpdate()
    {
        float distFactor = Vector3.Distance(PatientParts.hips.transform.position, Camera.main.transform.position) / 4;
        if (distFactor > 1)
        {
            distFactor = 1;
        }

        if (SuperRaycast.Raycast(myCamera.ScreenPointToRay(Input.mousePosition), rendArray, out RaycastHitRenderer rendHit, float.MaxValue))
        {
            // It snaps when over the applied nebuliser, or over the mouth while "nebulizer" is
            // applied, facing into the surface.
            if (rendHit.renderer.name.StartsWith("Nebulizer Applied") || (rendHit.renderer.name == "Mouth" && phys.appliedItems.ContainsKey("nebulizer")))
            {
                Vector3 desiredForward = -rendHit.normal;
                float step = 5f * Time.deltaTime;
                Vector3 newDirection = Vector3.RotateTowards(transform.forward, desiredForward, step, 0f);
                transform.rotation = Quaternion.LookRotation(newDirection);
                // Hovers 0.2 units in front of the hit point.
                distFactor = Vector3.Distance(rendHit.point, Camera.main.transform.position) - 0.2f;
            }
        }
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = distFactor;
        newCoordinates = myCamera.ScreenToWorldPoint(mousePos);
    }

    private void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, newCoordinates, 20f * Time.deltaTime);
    }

    public void UseObject(GameObject nebulizer)
    {
        // nebulizer must carry NebulizerApplied. The nebule is destroyed only after its contents
        // are handed over.
        nebulizer.GetComponent<NebulizerApplied>().AddMedication(orignialMedication, concentration, volume);
        Destroy(gameObject);
    }
}
