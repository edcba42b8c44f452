using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one administered dose: the constructor sets per-route, per-drug rates; the rest of the
/// dose handling is done by callers.
/// </summary>
public class Drug
{
    public string drugName;

    /// <summary>
    /// Oral, IM, IV, Pump
    /// </summary>
    public string route;

    /// <summary>
    /// Portion of the dose not yet absorbed; starts equal to the full amount given.
    /// </summary>
    public float amountToBeAbsorbed;
    /// <summary>
    /// Never set here; starts at zero and is cleared with amountToBeAbsorbed when the destruction
    /// timer expires.
    /// </summary>
    public float currentDose;

    public float absorptionRate;
    public float metabolismRate;

    public int destructionTimer;

    /// <summary>
    /// Kept at the amount given so the original dose is still known after amountToBeAbsorbed
    /// changes.
    /// </summary>
    public float totalDose;

    /// <summary>
    /// Route and drug name are matched as exact, case-sensitive strings; any other spelling keeps
    /// both rates at zero.
    /// </summary>
    public Drug(string drugName, string route, float amount)
    {
        // Read before the branches because only Norepinephrine uses it, for weight scaling;
        // PatientParts.patient must already exist.
        Physiology physiology = PatientParts.patient.GetComponent<Physiology>();

        this.drugName = drugName;
        this.route = route;

        amountToBeAbsorbed = amount;

        totalDose = amount;

        // Every matched drug returns at once, so only one pair of rates is set. A drug without a
        // metabolismRate line keeps the default of zero.
        if (route == "Oral")
        {
            if (drugName == "Albuterol")
            {
                absorptionRate = 0.5f; //per second
                metabolismRate = 0.02f;//per second
                return;
            }
            if (drugName == "Atrovent")
            {
                absorptionRate = 0.02f; //per second
                metabolismRate = 0.002f;//per second
                return;
            }
            if (drugName == "Dextrose")
            {
                absorptionRate = 0.065f; //per second
                metabolismRate = 0.065f;//per second
                return;
            }
            if (drugName == "Fentanyl")
            {
                absorptionRate = 1f; //per second
                return;
            }
            if(drugName == "Lorazepam")
            {
                absorptionRate = 0.1f;
                return;
            }
            if (drugName == "NitroSpray")
            {
                absorptionRate = 0.016f; //per second
                metabolismRate = 0.006f;//per second
                return;
            }
            if (drugName == "Salbutamol")
            {
                absorptionRate = 0.5f; //per second
                metabolismRate = 0.02f;//per second
                return;
            }
        }
        else if (route == "IM")
        {
            if(drugName == "Lorazepam")
            {
                absorptionRate = 0.1f;
                return;
            }
            if (drugName == "Epinephrine")
            {
                absorptionRate = 0.2f; //per second
                metabolismRate = 0.02f;//per second
                return;
            }
            // Zero absorption means an IM dextrose dose is recorded but never absorbed.
            if (drugName == "Dextrose")
            {
                absorptionRate = 0f; //per second

                return;
            }
            if (drugName == "Glucagon")
            {
                absorptionRate = 0.001f; //per second
                metabolismRate = 0.0083f;//per second, which is roughly a 70 pound child waking up after 15 minutes
                return;
            }
            if (drugName == "Morphine")
            {
                absorptionRate = 0.05f; //per second
                //liver half-life of 20 to 30 minutes, the elimination half-life for morphine is 2 to 3 hours and is reduced in patients with hepatic cirrhosis.
                return;
            }
            if (drugName == "Fentanyl")
            {
                absorptionRate = 0.0005f; //per second
                return;
            }
            if (drugName == "Ceftriaxone")
            {
                absorptionRate = 1; //per second
                return;
            }
            if (drugName == "Dimenhydrinate")
            {
                absorptionRate = 0.3f;
                return;
            }
            if (drugName == "Diphenhydramine")
            {
                absorptionRate = 0.3f;
                return;
            }
            if (drugName == "Haloperidol")
            {
                absorptionRate = 0.1f;
                return;
            }
            if(drugName == "Midazolam")
            {
                absorptionRate = 0.125f;
                metabolismRate = 0.025f;//per second
                return;
            }
            if (drugName == "Ketamine")
            {
                absorptionRate = 2; //per second
                return;
            }
            if (drugName == "Methylprednisolone")
            {
                absorptionRate = 2; //per second
                return;
            }
            if (drugName == "Naloxone")
            {
                absorptionRate = 0.03f; //per second
                metabolismRate = 0.002f;//0.5mg of naloxone IM has a half-life of about an hour
                return;
            }
            if (drugName == "Oxytocin")
            {
                absorptionRate = 1f;
                return;
            }
            if (drugName == "TXA")
            {
                absorptionRate = 10; //per second
                return;
            }
            else
            {
                absorptionRate = 0f; //per second
                return;
            }
        }
        else if (route == "IV")
        {
            if (drugName == "Adenosine")
            {
                absorptionRate = 12; //per second. Very quick (1 second to exert effect)
                return;
            }
            if (drugName == "Amiodarone")
            {
                absorptionRate = 50f; //per second. Dose collection done outside of this script
                metabolismRate = 0f; //per second;
                return;
            }
            if (drugName == "Atropine")
            {
                absorptionRate = 1f; //per second
                metabolismRate = 0f; //slight discrepency between half life and onset, so we will neglect this
                return;
            }
            if (drugName == "Calcium Chloride")
            {
                absorptionRate = 100f; //per second
                return;
            }
            if (drugName == "Ceftriaxone")
            {
                absorptionRate = 100f; //per second
                return;
            }
            if (drugName == "Dimenhydrinate")
            {
                absorptionRate = 5f;
                return;
            }
            if (drugName == "Diphenhydramine")
            {
                absorptionRate = 5f;
                return;
            }
            if (drugName == "Dopamine")
            {
                absorptionRate = 10; //per second
                return;
            }
            if (drugName == "Dextrose")
            {
                absorptionRate = 0.065f; //per second
                metabolismRate = 0.065f; //per second
                return;
            }
            if (drugName == "Epinephrine")
            {
                absorptionRate = 0.001f; //per second. Since this is not immediate, like Adenosine, just a minute rate like Dimenhydrinate
                metabolismRate = 0.0002f; //per second
                return;
            }
            if (drugName == "Fentanyl")
            {
                absorptionRate = 0.005f; //per second
                metabolismRate = 0.00015f; //per second
                return;
            }
            if (drugName == "Haloperidol")
            {
                absorptionRate = 1f;
                return;
            }
            if(drugName == "Ketamine")
            {
                absorptionRate = 20f;
                return;
            }
            if (drugName == "Mag Sulfate")
            {
                absorptionRate = 5000; //per second
                return;
            }
            if (drugName == "Midazolam")
            {
                absorptionRate = 1f;
                metabolismRate = 0.025f;//per second
                return;
            }
            if (drugName == "Morphine")
            {
                absorptionRate = 0.5f; //per second
                metabolismRate = 0.015f;//per second
                return;
            }
            if (drugName == "Naloxone")
            {
                absorptionRate = 0.15f; //per second. ~45 seconds to take effect
                                        //The large dose has a duration of 30-50 minutes, the consensus is 45 minutes. To maintain the effect for that time, there needs to 
                                        //be an infusion of the drug
                return;
            }
            if (drugName == "Norepinephrine")
            {
                // Scales with weight; at weight 60 both rates come out to 0.001 * 60 / 6 = 0.01
                // per second.
                absorptionRate = 0.001f * physiology.weight / 6.0f; //per second
                metabolismRate = 0.001f * physiology.weight / 6.0f; //per second
                return;
            }
            if (drugName == "Rocuronium")
            {
                absorptionRate = 6f; //per second. ~10 seconds to work
                metabolismRate = 0.02f; //per second, half life ~3 hours. 0.6 gives minutes of paralysis
                return;
            }
            if (drugName == "Sodium Bicarbonate")
            {
                absorptionRate = 5; //per second
                return;
            }
            if (drugName == "Methylprednisolone")
            {
                absorptionRate = 20; //per second. Dose collection done outside of this script
                return;
            }
            if (drugName == "Succinylcholine")
            {
                absorptionRate = 9f; //per second. Dose collection done outside of this script
                metabolismRate = 0.8f; //per second. Half-life of 2 to 3 minutes
                return;
            }
            if (drugName == "TXA")
            {
                absorptionRate = 100; //per second. Dose collection done outside of this script
                return;
            }
            if(drugName == "Thiamine")
            {
                absorptionRate = 10f;
                return;
			}
            else
            {
                absorptionRate = 0f; //per second
                return;
            }
        }
        else if (route == "Pump")
        {
            if (drugName == "Epinephrine")
            {
            }
        }
    }

    /// <summary>
    /// Counts destructionTimer down once per scaled second and zeroes the dose on the tick that
    /// reaches zero. If the timer starts at zero or below, the loop never runs and the dose is left
    /// unchanged.
    /// </summary>
    public IEnumerator DestructionCountdown()
	{
        while (destructionTimer > 0)
		{
            yield return new WaitForSeconds(1);
            destructionTimer -= 1;
            if (destructionTimer == 0)
			{
                amountToBeAbsorbed = 0;
                currentDose = 0;
			}
		}
	}
}
