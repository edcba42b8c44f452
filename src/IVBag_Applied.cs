/*
 * Models an IV or IO fluid bag hung on the patient. SetType sets the fluid's volume, medication
 * and material, then either leaves the bag idle on a pump or links it to an access site with a
 * spawned luer lock and two rope lines and starts Drip. Each Drip tick or PumpDrip call removes a
 * slice of volume, gives Physiology each medication's proportional share and adds the volume to
 * Physiology.ivFluid. ToggleFlow, Discontinue and RefreshBag use the route and location stored by
 * SetupBag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obi;

public class IVBag_Applied : MonoBehaviour
{
    public Material saline;
    public Material d5w;
    public Material ringers;
    public Material dopamine;

    ParticleSystem myParticleSystem;
    ParticleSystem.EmissionModule myEmissionModule;

    GameObject obiSolver;
    public GameObject ropeObject;
    private Physiology physiology;

    /// <summary>
    /// Drops per minute; Drip reads it on every tick, so a new rate from SetDripRate applies from
    /// the next tick.
    /// </summary>
    public float gttPerMin = 60f;
    public float volumeRemaining;
    /// <summary>
    /// Amount of each medication still in the bag; every removal takes the same fraction as the
    /// volume removed, so the concentration stays constant until the bag empties.
    /// </summary>
    public Dictionary<string, float> medicationContents = new Dictionary<string, float>();
    public string fluidType;
    public string originalMedication;
    public float originalMedicationAmount;

    /// <summary>
    /// Access-site suffix such as forearm_left, or pump; joined with ivRoute (iv_ or io_) it forms
    /// the Physiology.appliedItems keys that RefreshBag looks up.
    /// </summary>
    public string ivLocation;
    public string ivRoute;
    public bool ivRunning;

    GameObject rope1;
    GameObject rope2;
    public GameObject luerLock;
    public GameObject luerLockObj;
    public string medLabel;

    public CustomRenderTexture rt;
    public Camera myCamera;

    /// <summary>
    /// Each medication's share is displacedVolume times its current concentration: 2 from a 500 bag
    /// holding 800 Dopamine sends 3.2 through PumpMedication, which runs as a coroutine on
    /// Physiology.
    /// </summary>
    public void PumpDrip(float displacedVolume)
    {
        myParticleSystem.Emit(1);
        Dictionary<string, float> dropContents = new Dictionary<string, float>();
        foreach (KeyValuePair<string, float> med in medicationContents)
        {
            dropContents[med.Key] = (displacedVolume * (medicationContents[med.Key] / volumeRemaining));
            physiology.StartCoroutine(physiology.PumpMedication(med.Key, dropContents[med.Key]));
        }

        // Amounts are subtracted in a second pass so medicationContents is not changed while it is
        // being enumerated.
        foreach (KeyValuePair<string, float> med in dropContents)
        {
            if (medicationContents.ContainsKey(med.Key))
            {
                medicationContents[med.Key] -= dropContents[med.Key];
            }
        }
        volumeRemaining -= displacedVolume;
        physiology.ivFluid += displacedVolume;
    }

    /// <summary>
    /// Ticks once per second of scaled time until the bag is empty. At 60 gtt/min a tick removes
    /// (60/60)/15 = 1/15, so a 1000 bag lasts 15000 seconds, and a D5W bag (500, Dextrose 25) sends
    /// 1/15 × 25/500 ≈ 0.0033 Dextrose per tick.
    /// </summary>
    IEnumerator Drip()
    {
        while (volumeRemaining > 0)
        {
            float displacedVolume = ((gttPerMin / 60) / 15);

            if ((volumeRemaining - displacedVolume) >= 0)
            {
                myEmissionModule.enabled = true;
                Dictionary<string, float> dropContents = new Dictionary<string, float>();
                foreach (KeyValuePair<string, float> med in medicationContents)
                {
                    dropContents[med.Key] = (displacedVolume * (medicationContents[med.Key] / volumeRemaining));
                    physiology.AddMedicationIV(med.Key, dropContents[med.Key]);
                }

                foreach (KeyValuePair<string, float> med in dropContents)
                {
                    if (medicationContents.ContainsKey(med.Key))
                    {
                        medicationContents[med.Key] -= dropContents[med.Key];
                    }
                }
                volumeRemaining -= displacedVolume;
                physiology.ivFluid += displacedVolume;
            }
            else
            {
                // Less than one tick's volume is left, so the rest of the fluid and every
                // medication goes at once; volumeRemaining at 0 ends the loop after this wait.
                foreach (KeyValuePair<string, float> med in medicationContents) { physiology.AddMedicationIV(med.Key, medicationContents[med.Key]); }
                medicationContents.Clear();
                physiology.ivFluid += volumeRemaining;
                volumeRemaining = 0;
                myEmissionModule.enabled = false;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Awake runs during Instantiate, so originalMedication holds the value serialized on the
    /// prefab, not one a caller sets afterwards.
    /// </summary>
    void Awake()
    {
        ivRunning = true;
        obiSolver = GameObject.Find("Obi Solver");
        physiology = PatientParts.patient.GetComponent<Physiology>();
        myParticleSystem = transform.GetChild(3).GetChild(3).GetComponent<ParticleSystem>();
        myEmissionModule = myParticleSystem.emission;

        if(originalMedication != "")
        {
            medicationContents.Add(originalMedication, originalMedicationAmount);
        }
    }

    /// <summary>
    /// Keeps the particle rate matched to the drip: 60 gtt/min gives 1 particle per second.
    /// </summary>
    public void SetDripRate(float dripRate)
    {
        gttPerMin = dripRate;
        myEmissionModule.rateOverTime = dripRate / 60;
    }

    /// <summary>
    /// StopCoroutine by name only stops coroutines started by name, which is how Drip is started
    /// here and in SetType. Restarting does not enable emission here; Drip does that on its next
    /// full tick.
    /// </summary>
    public void ToggleFlow()
    {
        if (ivRunning)
        {
            StopCoroutine("Drip");
            myEmissionModule.enabled = false;
            ivRunning = false;
            physiology.NewEvent(fluidType + " infusion stopped", "Stop IV Bag", true);
        }
        else
        {
            StartCoroutine("Drip");
            ivRunning = true;
            physiology.NewEvent(fluidType + " infusion started", "Start IV Bag", true);
        }
    }

    public void Close()
    {
        GetComponent<HighlightingSystem.Highlighter>().TweenStop();
        transform.GetChild(5).gameObject.SetActive(false);
    }

    /// <summary>
    /// A pump-mounted bag is handed to the IVPump; otherwise the bag and luer lock entries for
    /// ivLocation are unregistered and both rope lines destroyed.
    /// </summary>
    public void Discontinue()
    {
        if (ivLocation == "pump")
        {
            physiology.appliedItems["pump"].GetComponent<IVPump>().DiscontinueFluid();
        }
        else
        {
            physiology.RemoveAppliedItem("bag_" + ivLocation);
            physiology.RemoveAppliedItem("luerlock_" + ivLocation);
            Destroy(rope1);
            Destroy(rope2);
        }
        physiology.NewEvent(fluidType + " infusion discontinued", "Discontinue IV Bag", true);
    }

    /// <summary>
    /// Type sets the material, volume and built-in medication; the 100 and 250 sizes keep the
    /// prefab's material. Locations map to appliedItems keys, e.g. left_tibia to io_leg_left, and
    /// SetupBag needs that access item to be registered already.
    /// </summary>
    public void SetType(string type, string location)
    {
        //choose the material based on the name
        if (type == "iv_saline")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = saline;
            volumeRemaining = 1000;
            fluidType = "Normal Saline";
        }
        if (type == "iv_d5w")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = d5w;
            volumeRemaining = 500;
            fluidType = "Dextrose 5%";
            medicationContents.Add("Dextrose", 25);
        }
        if (type == "iv_ringers")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = ringers;
            volumeRemaining = 1000;
            fluidType = "Ringers Lactate";
        }
        if (type == "iv_dopamine")
        {
            transform.GetChild(0).GetComponent<Renderer>().material = dopamine;
            volumeRemaining = 500;
            fluidType = "Dopamine";
            medicationContents.Add("Dopamine", 800);
        }
        if (type == "iv_saline_100")
        {
            volumeRemaining = 100;
            fluidType = "Normal Saline";
        }
        if (type == "iv_d5w_250")
        {
            volumeRemaining = 250;
            fluidType = "Dextrose 5%";
            medicationContents.Add("Dextrose", 12.5f);
        }

        if (location == "left_arm")
        {
            SetupBag("iv_", "forearm_left");
        }

        if (location == "right_arm")
        {
            SetupBag("iv_", "forearm_right");
        }

        if (location == "left_foot")
        {
            SetupBag("iv_", "foot_left");
        }

        if (location == "right_foot")
        {
            SetupBag("iv_", "foot_right");
        }

        if (location == "left_shoulder")
        {
            SetupBag("io_", "shoulder_left");
        }

        if (location == "right_shoulder")
        {
            SetupBag("io_", "shoulder_right");
        }

        if (location == "left_tibia")
        {
            SetupBag("io_", "leg_left");
        }

        if (location == "right_tibia")
        {
            SetupBag("io_", "leg_right");
        }

        if (location == "neck")
        {
            SetupBag("iv_", "xj");
        }

        // On a pump, Drip is not started and emission is off, so volume leaves only through
        // PumpDrip.
        if (location == "pump")
        {
            ivLocation = "pump";
            ivRunning = false;
            myEmissionModule.enabled = false;
            transform.GetChild(6).gameObject.SetActive(false);
            transform.GetChild(7).gameObject.SetActive(false);
        }
        else
        {
            transform.GetChild(6).gameObject.SetActive(false);
            transform.GetChild(7).gameObject.SetActive(false);
            StartCoroutine("Drip");

            rt = new CustomRenderTexture(320, 300);
            myCamera.targetTexture = rt;
        }
    }

    /// <summary>
    /// Places the lock on the line between the access item's child 4 and this bag's child 4, 40% of
    /// the way from the site, so a 1.0 gap puts it 0.4 from the site. rope1 joins the bag to lock
    /// child 1, rope2 joins the site to lock child 0.
    /// </summary>
    private void SetupBag(string route, string location)
    {
        float ropeDistance = (Vector3.Distance(transform.GetChild(4).position, physiology.appliedItems[(route + location)].transform.GetChild(4).position) * 0.4f);
        Vector3 shift = (transform.GetChild(4).position - physiology.appliedItems[(route + location)].transform.GetChild(4).position).normalized * ropeDistance;
        Vector3 pos = physiology.appliedItems[(route + location)].transform.GetChild(4).position + shift;

        luerLock = Instantiate(luerLockObj, pos, Quaternion.identity, physiology.transform);
        luerLock.GetComponent<LuerLock>().parentIVBag = this.gameObject;
        physiology.AddAppliedItem("luerlock_" + location, luerLock);

        rope1 = Instantiate(ropeObject, obiSolver.transform);
        rope1.GetComponent<RopeScript>().IVLine(transform.GetChild(4), luerLock.transform.GetChild(1));

        rope2 = Instantiate(ropeObject, obiSolver.transform);
        rope2.GetComponent<RopeScript>().IVLine(physiology.appliedItems[route + location].transform.GetChild(4), luerLock.transform.GetChild(0));

        ivLocation = location;
        ivRoute = route;
        luerLock.GetComponent<Rigidbody>().isKinematic = false;
        luerLock.name = "luerlock_" + location;
    }

    /// <summary>
    /// Rebuilds both ropes and a new lock from the stored ivRoute and ivLocation with the same 40%
    /// placement as SetupBag, registering the lock under the same key.
    /// </summary>
    public void RefreshBag()
    {
        Destroy(rope1);
        Destroy(rope2);
        physiology.RemoveAppliedItem("luerlock_" + ivLocation);

        float ropeDistance = (Vector3.Distance(transform.GetChild(4).position, physiology.appliedItems[ivRoute + ivLocation].transform.GetChild(4).position) * 0.4f);
        Vector3 shift = (transform.GetChild(4).position - physiology.appliedItems[ivRoute + ivLocation].transform.GetChild(4).position).normalized * ropeDistance;
        Vector3 pos = physiology.appliedItems[ivRoute + ivLocation].transform.GetChild(4).position + shift;

        luerLock = Instantiate(luerLockObj, pos, Quaternion.identity, physiology.transform);
        luerLock.GetComponent<LuerLock>().parentIVBag = this.gameObject;
        physiology.AddAppliedItem("luerlock_" + ivLocation, luerLock);

        rope1 = Instantiate(ropeObject, obiSolver.transform);
        rope1.GetComponent<RopeScript>().IVLine(transform.GetChild(4), luerLock.transform.GetChild(1));

        rope2 = Instantiate(ropeObject, obiSolver.transform);
        rope2.GetComponent<RopeScript>().IVLine(physiology.appliedItems[ivRoute + ivLocation].transform.GetChild(4), luerLock.transform.GetChild(0));

        luerLock.GetComponent<Rigidbody>().isKinematic = false;
        luerLock.name = "luerlock_" + ivLocation;
    }
}
