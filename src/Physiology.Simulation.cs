/*
 * Runs the simulated patient over time. A five-second loop metabolizes and then absorbs drug
 * doses, lets the scenario script update physiology, and checks for gagging. A separate Breathing
 * coroutine fires a breath every 60/respRate seconds. Each breath animates the chest and the
 * applied items that move with it, then schedules an exhale; exhales record breath intervals that
 * BreathCount averages every ten seconds. The CPR coroutines drive compression animations, and
 * 30:2 hands off to the BVM for ventilations. Nearly every method reads the shared appliedItems
 * dictionary, so items should be added and removed through AddAppliedItem and RemoveAppliedItem to
 * keep raycast targets and monitor flags in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Physiology : MonoBehaviour
{
    /// <summary>
    /// Metabolism runs before absorption, so an amount absorbed on this tick is not reduced until
    /// the next one. The scenario script then sees the updated doses. The five-second wait sets the
    /// time unit: metabolismRate and absorptionRate are amounts per tick, not per second.
    /// </summary>
    private IEnumerator SimulatePhysiology()  //Controls simulations of killing the patient or keeping patient alive
    {
        while (true)
        {
            MetabolizeMedications();    
            AbsorbMedications();

            scenarioScript.SimulatePhysiology();

            CheckGag();

            yield return new WaitForSeconds(5.0f);
        }
    }

    private void MetabolizeMedications()
    {
        foreach (Drug d in drugsList)
        {
            if (d.currentDose > 0)
            {
                // Doses are clamped at zero. Example: currentDose 3 with metabolismRate 2 leaves 1
                // and reports 2 metabolized. A currentDose of 1.5 with the same rate takes the
                // else branch, reports 1.5 and zeroes the dose.
                if (d.currentDose >= d.metabolismRate)
                {
                    d.currentDose -= d.metabolismRate;
                    scenarioScript.MedicationGiven(d.drugName, d.route, d.currentDose, d.metabolismRate);
                }
                else
                {
                    // The remaining dose is passed as the metabolized amount, so the call must
                    // come before currentDose is zeroed.
                    scenarioScript.MedicationGiven(d.drugName, d.route, 0.0f, d.currentDose);
                    d.currentDose = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Only the four named drugs become pump infusions; any other name falls through to an IV dose.
    /// A pump entry's currentDose is replaced, not added to, and it skips the absorption queue. The
    /// only work is done before the single yield, so starting this as a coroutine completes it in
    /// the same frame.
    /// </summary>
    public IEnumerator PumpMedication(string medication, float dose)
    {
        // The name checks are exact, case-sensitive string matches.
        if (medication == "Epinephrine" || medication == "Norepinephrine" || medication == "Dopamine" || medication == "Amiodarone")
        {
            bool found = false;
            foreach (Drug d in drugsList)
            {
                // There is no break, so every pump entry with this name is updated.
                if (d.drugName == medication && d.route == "Pump")
                {
                    d.currentDose = dose;
                    // A countdown coroutine starts only when the timer reads 0. Otherwise the
                    // running one just has its timer reset to 15, so repeated pumping refreshes
                    // one countdown instead of stacking several.
                    if (d.destructionTimer == 0)
                    {
                        d.destructionTimer = 15;
                        StartCoroutine(d.DestructionCountdown());
                    }
                    else
                    {
                        d.destructionTimer = 15;
                    }
                    found = true;
                }
            }
            if (!found)
            {
                // The constructor's dose argument is 0 here; currentDose is set directly
                // afterwards instead.
                Drug newDrug = new Drug(medication, "Pump", 0);
                newDrug.destructionTimer = 15;
                newDrug.currentDose = dose;
                drugsList.Add(newDrug);
                StartCoroutine(newDrug.DestructionCountdown());
            }
        }
        else
        {
            AddMedicationIV(medication, dose);
        }
        
        // The scenario script is told about the call on both the pump path and the IV path.
        scenarioScript.PumpMedication(medication, dose);

        yield return null;
    }

    /// <summary>
    /// Moves queued amounts into currentDose at absorptionRate per tick. Example:
    /// amountToBeAbsorbed 5 with rate 2 adds 2, then 2, then 1 over three ticks, after which the
    /// entry is skipped.
    /// </summary>
    private void AbsorbMedications()
    {
        foreach (Drug d in drugsList)
        {
            if (d.amountToBeAbsorbed > 0)
            {
                if (d.amountToBeAbsorbed >= d.absorptionRate)
                {
                    d.currentDose += d.absorptionRate;
                    d.amountToBeAbsorbed -= d.absorptionRate;
                }
                else
                {
                    d.currentDose += d.amountToBeAbsorbed;
                    d.amountToBeAbsorbed = 0.0f;
                }
            }
        }
    }


    //Changes the level of consciousness and animates it
    public void ChangeLOC(string newLOC)
    { 
        // LOC is captured before either branch changes it, so the breathing and event checks below
        // compare against the value on entry.
        string oldLOC = LOC;
        // Blink is started by name so that the string StopCoroutine below can stop it.
        if (newLOC == "Alert" && LOC != "Alert")
        {
            LOC = newLOC;
            anim.Play("Eyes Open");
            anim.SetBool("unconscious", false);
            StartCoroutine("Blink");
        }
        
        // Any change to a non-Alert state closes the eyes and stops blinking, including a move
        // between two non-Alert states such as Verbal to Pain.
        if (newLOC != "Alert" && newLOC != LOC)
        {
            LOC = newLOC;
            StopCoroutine("Blink");
            anim.Play("Eyes Closed");
            anim.SetBool("unconscious", true);
        }

        // Example: an Unresponsive patient with respRate 0 who moves to Pain gets respRate back
        // from patientData. A move to Unresponsive never restarts breathing.
        if (newLOC != "Unresponsive" && newLOC != oldLOC && respRate == 0)       //If we haven't been breathing...
        {
            respRate = patientData["respRate"];   //...then resume breathing
        }

        // Setting the same LOC again logs nothing.
        if (newLOC != oldLOC)
        {
            NewStealthEvent("Patient LOC Change: " + newLOC, "LOCChange");
        }
    }

    /// <summary>
    /// Runs on every five-second tick, so Gag repeats each tick while all three conditions hold.
    /// The conditions are: an opa, ett or igel is applied; LOC is Alert, Pain or Verbal; and
    /// sedationLevel is below fullSedation. An npa or cric alone never triggers it.
    /// </summary>
    private void CheckGag()  //Controls whether the patient gags or not
    {
        if (appliedItems.ContainsKey("opa") || appliedItems.ContainsKey("ett") || appliedItems.ContainsKey("igel"))
        {
            if (LOC == "Alert" || LOC == "Pain" || LOC == "Verbal")
            {
                if (sedationLevel < patientData["fullSedation"])
                {
                    Gag();
                }
            }
        }
    }

    /// <summary>
    /// LOC is re-checked after each wait, so the loop ends by itself within one wait of the patient
    /// leaving Alert. The trigger fires first, then a random 4 to 10 second wait follows.
    /// </summary>
    private IEnumerator Blink()  //animation coroutine to simulate blinking
    {
        while (LOC == "Alert")
        {
            float waitTime = Random.Range(4.0f, 10.0f);
            anim.SetTrigger("blinkTrigger");
            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// Each route keeps its own entry, so the same drug given orally and by IV is tracked twice.
    /// Later oral doses add to the existing entry's absorption queue and total; the first dose is
    /// handed to the constructor.
    /// </summary>
    public void AddMedication(string med, float dose)
    {
        bool found = false;
        foreach (Drug d in drugsList)
        {
            if (d.drugName == med && d.route == "Oral")
            {
                d.amountToBeAbsorbed += dose;
                d.totalDose += dose;
                found = true;
            }
        }
        if (!found)
        {
            Drug newMed = new Drug(med, "Oral", dose);
            drugsList.Add(newMed);
        }
    }

    /// <summary>
    /// Same accumulation rule as AddMedication, keyed to the IM route.
    /// </summary>
    public void AddMedicationIM(string med, float dose)
    {
        bool found = false;
        foreach (Drug d in drugsList)
        {
            if (d.drugName == med && d.route == "IM")
            {
                d.amountToBeAbsorbed += dose;
                d.totalDose += dose;
                found = true;
            }
        }
        if (!found)
        {
            Drug newMed = new Drug(med, "IM", dose);
            drugsList.Add(newMed);
        }
    }

    /// <summary>
    /// IV doses also pass through the absorption queue rather than going straight into currentDose.
    /// PumpMedication uses this for drugs it does not run as infusions.
    /// </summary>
    public void AddMedicationIV(string med, float dose)
    {
        bool found = false;
        foreach (Drug d in drugsList)
        {
            if (d.drugName == med && d.route == "IV")
            {
                d.amountToBeAbsorbed += dose;
                d.totalDose += dose;
                found = true;
            }
        }
        if (!found)
        {
            Drug newMed = new Drug(med, "IV", dose);
            drugsList.Add(newMed);
        }
    }

    /// <summary>
    /// Used to bring a newly shown item into step with the patient's chest.
    /// </summary>
    private void SynchronizeBreathing(GameObject item)     //This function makes sure items that displace based on breathing are on the right frame based on where the torso currently is in the breath cycle
    {
        float animTime = 0;
        // Layer 1 is the patient's breathing layer. normalizedTime keeps growing past 1 while a
        // state loops, so only its fractional part is used below.
        animTime = anim.GetCurrentAnimatorStateInfo(1).normalizedTime;

        Animator anim2 = item.GetComponent<Animator>();

        // Applies the same 10 / time conversion that Breath uses, so the item's animator gets
        // matching values. Example: iTime 2 gives 5.
        anim2.SetFloat("iTime", (10 / iTime));
        anim2.SetFloat("eTime", (10 / eTime));

        if (anim.GetCurrentAnimatorStateInfo(1).IsName("Male Inspiration"))
        {
            // Example: normalizedTime 2.3 plays the item from 0.3. If the patient is in neither
            // state, the item is left as it was.
            anim2.Play("Inspiration", -1, animTime - Mathf.Floor(animTime));
        }
        else if (anim.GetCurrentAnimatorStateInfo(1).IsName("Male Expiration"))
        {
            anim2.Play("Expiration", -1, animTime - Mathf.Floor(animTime));
        }
    }

    /// <summary>
    /// Manual and AED shocks differ only in event text and key; both pass the energy to the
    /// scenario script and trigger a pain response.
    /// </summary>
    public void Defibrillate(int joules, bool manual)
    {
        if (manual)
        {
            NewEvent("Defibrillation shock delivered: ", "Defibrillate", joules, "J");
        }
        else
        {
            NewEvent("AED Defibrillation shock delivered: ", "AEDDefibrillate", joules, "J");
        }

        scenarioScript.Defibrillate(joules);

        Pain();
    }

    /// <summary>
    /// Mirrors Defibrillate: the event is logged, the energy goes to the scenario script, and a
    /// pain response is triggered.
    /// </summary>
    public void Cardiovert(int joules)
    {
        NewEvent("Cardioversion: ", "Cardioversion", joules, "J");

        scenarioScript.Cardiovert(joules);

        Pain();
    }

    /// <summary>
    /// Releases standClear after ten seconds whether or not anything else has cleared it.
    /// </summary>
    public IEnumerator StandClearTimer()
    {
        yield return new WaitForSeconds(10);
        standClear = false;
    }

    /// <summary>
    /// BVMPause and CPRPause are called only when the bvmPause or cprPause flag shows the state
    /// needs to change. The pausing branch checks that a flag is not already set, and the resuming
    /// branch checks that it is.
    /// </summary>
    public void StandClear(bool isStandClear)   //Controls whether or not CPR is interuped with a standclear
    {
        if(isStandClear == true)
        {
            standClear = true;
            NewEvent("Stand Clear!", "StandClear", false);
            if (appliedItems.ContainsKey("bvm"))
            {
                BVMApplied myBVM = appliedItems["bvm"].GetComponent<BVMApplied>();
                if (!myBVM.bvmPause)
                {
                    myBVM.BVMPause();
                }

                appliedItems["bvm"].SetActive(false);
            }
            // Only one CPR mode is handled; if both are applied, 30:2 takes precedence.
            if (appliedItems.ContainsKey("cpr_thirtytotwo")) //if 30 to 2 is applied
            {
                if (!appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().cprPause)
                {
                    appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().CPRPause();
                }
                appliedItems["cpr_thirtytotwo"].SetActive(false);
            }
            else if (appliedItems.ContainsKey("cpr_continuous")) //if continuous is applied
            {
                if (!appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause)
                {
                    appliedItems["cpr_continuous"].GetComponent<CPRHands>().CPRPause();
                }
                appliedItems["cpr_continuous"].SetActive(false);
            }
            // The timer runs only when nothing needs to be resumed. Otherwise standClear stays
            // true until StandClear(false) is called.
            if(!appliedItems.ContainsKey("cpr_thirtytotwo") && !appliedItems.ContainsKey("bvm") && !appliedItems.ContainsKey("cpr_continuous"))
            {
                //this is to set a time limit in case they forget to say the "after the shock" line
                StartCoroutine(StandClearTimer());
            }
        }
        else
        {
            standClear = false;
            // Resetting the count means a 30:2 cycle resumes from its first compression.
            compressionCount = 0;

            if (appliedItems.ContainsKey("bvm"))
            {
                appliedItems["bvm"].SetActive(true);
                BVMApplied myBVM = appliedItems["bvm"].GetComponent<BVMApplied>();
                if (myBVM.bvmPause)
                {
                    myBVM.BVMPause();
                }
            }
            if (appliedItems.ContainsKey("cpr_thirtytotwo")) //if 30 to 2 is applied
            {
                appliedItems["cpr_thirtytotwo"].SetActive(true);
                if (appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().cprPause)
                {
                    appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().CPRPause();
                }
            }
            else if (appliedItems.ContainsKey("cpr_continuous")) //if continuous is applied
            {
                appliedItems["cpr_continuous"].SetActive(true);
                if (appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprPause)
                {
                    appliedItems["cpr_continuous"].GetComponent<CPRHands>().CPRPause();
                }
            }
        }
    }

    /// <summary>
    /// Each pass of the loop is one step. Counts 1 to 30 are compressions 0.53 s apart, 31 and 32
    /// are BVM squeezes followed by 2.0 s and 1.5 s waits, and 33 resets the count. The loop
    /// expects appliedItems to hold "cpr_thirtytotwo" for as long as it runs.
    /// </summary>
    private IEnumerator CPR_ThirtyToTwo()  //Controls automatic chest compressions
    {
        while (true)      //loop to run as long as this coroutine is applied-- CPR_ThirtyToTwo, CPR_Continuous
        {
            BVMApplied myBVM = null;
            
            float cprWait = 0;
            
            // SetThirtyToTwo is called on every pass, so a BVM applied in the middle of CPR is
            // picked up.
            if (appliedItems.ContainsKey("bvm"))
            {
                myBVM = appliedItems["bvm"].GetComponent<BVMApplied>();
                myBVM.SetThirtyToTwo();
            }
            
            compressionCount++;
            if (compressionCount <= 30)
            {
                anim.Play("CPR", 1, 0f);

                if (intShirt != -1)
                {
                    anim.Play("Shirt CPR", 2, 0f);
                }

                lifepakObject.CreateECG("cpr");
                CPRHeartbeat();
                // Set after the CPR trace is drawn, so the monitor has the patient's current
                // rhythm queued.
                lifepakObject.nextRhythm = currentRhythm;

                appliedItems["cpr_thirtytotwo"].GetComponent<Animator>().Play("CPR", -1, 0f);

                if (appliedItems.ContainsKey("defibpads"))
                {
                    appliedItems["defibpads"].transform.GetChild(0).GetComponent<Animator>().Play("Defib Pad CPR", -1, 0f);
                }

                if (appliedItems.ContainsKey("12lead"))
                {
                    appliedItems["12lead"].gameObject.GetComponent<Animator>().Play("12 Lead CPR", -1, 0f);
                }
                if (appliedItems.ContainsKey("needle_d_right"))
                {
                    appliedItems["needle_d_right"].gameObject.GetComponent<Animator>().Play("Needle D Right CPR", -1, 0f);
                }
                if (appliedItems.ContainsKey("needle_d_left"))
                {
                    appliedItems["needle_d_left"].gameObject.GetComponent<Animator>().Play("Needle D Left CPR", -1, 0f);
                }

                // The counting voice plays only at normal time scale.
                if (Time.timeScale == 1.0f)
                {
                    appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().PlayVoice(compressionCount);
                }
                // Thirty compressions at 0.53 s each take 30 × 0.53 = 15.9 s.
                cprWait = 0.53f;    //this is an approximate timing of 120 bpm; 60 seconds divided by 120 beats per minute, which makes each compression to be 0.5 seconds
                
            }
            // Clearing cprOngoing lets Breath run, because Breath returns early while cprOngoing
            // is true for non-mechVent breaths.
            if (compressionCount == 31)
            {
                CPRHands cprHands = appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>();
                cprHands.AddCycle();

                if (appliedItems.ContainsKey("bvm"))
                {
                    cprHands.cprOngoing = false;
                    myBVM.SqueezeOnce();
                    cprWait = 2.0f;   //Takes about 2 seconds for two breaths to be delivered during CPR, thus we stop cpr here. 0.53 * 30 = 15.9s (2s*2)
                }
                else
                {
                    notification.OpenNotification("CPR 30:2", "30:2 CPR ventilations are not possible when the manual resuscitator is not applied to the patient.", "error", 10f);
                    // With no BVM, the count returns to 0 and cprWait stays 0, so the next pass
                    // starts a fresh set of 30 compressions.
                    compressionCount = 0;
                    yield return null;
                }
            }
            if (compressionCount == 32)
            {
                if (appliedItems.ContainsKey("bvm"))
                {
                    myBVM.SqueezeOnce();
                    cprWait = 1.5f;   //Takes about 1.5 seconds for two breaths to be delivered during CPR, thus we stop cpr here.
                }
                else
                {
                    notification.OpenNotification("CPR 30:2", "30:2 CPR ventilations are not possible when the manual resuscitator is not applied to the patient.", "error", 10f);
                    compressionCount = 0;
                    yield return null;
                }
            }
            // Compressions resume after a one-frame yield, and cprWait stays 0 for the rest of
            // this pass.
            if (compressionCount == 33)
            {
                appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().cprOngoing = true;
                compressionCount = 0;
                yield return null;
            }


            yield return new WaitForSeconds(cprWait);
            // Cleared so the next pass looks the BVM up again.
            myBVM = null;
        }
    }

    /// <summary>
    /// Compressions never stop for breaths. The check comes before the increment, so the 30th
    /// compression finishes before the counter wraps. Example: counts run 1 to 30; the next pass
    /// sees 30, records a cycle, resets, and counts 1.
    /// </summary>
    private IEnumerator CPR_Continuous()     //Controls continuous compressions when patient has an advanced airway
    {
        if (appliedItems.ContainsKey("bvm"))
        {
            appliedItems["bvm"].GetComponent<BVMApplied>().SetContinuous();
        }

        while (true)
        {
            if (compressionCount == 30)
            {
                compressionCount = 0;
                appliedItems["cpr_continuous"].GetComponent<CPRHands>().AddCycle();
            }

            compressionCount++;
            anim.Play("CPR", 1, 0f);
            if (intShirt != -1)
            {
                anim.Play("Shirt CPR", 2, 0f);
            }

            lifepakObject.CreateECG("cpr");
            CPRHeartbeat();
            lifepakObject.nextRhythm = currentRhythm;

            appliedItems["cpr_continuous"].GetComponent<Animator>().Play("CPR", -1, 0f);
            if (appliedItems.ContainsKey("defibpads"))
            {
                appliedItems["defibpads"].transform.GetChild(0).GetComponent<Animator>().Play("Defib Pad CPR", -1, 0f);
            }
            if (appliedItems.ContainsKey("12lead"))
            {
                appliedItems["12lead"].gameObject.GetComponent<Animator>().Play("12 Lead CPR", -1, 0f);
            }
            if (appliedItems.ContainsKey("needle_d_right"))
            {
                appliedItems["needle_d_right"].gameObject.GetComponent<Animator>().Play("Needle D Right CPR", -1, 0f);
            }
            if (appliedItems.ContainsKey("needle_d_left"))
            {
                appliedItems["needle_d_left"].gameObject.GetComponent<Animator>().Play("Needle D Left CPR", -1, 0f);
            }
            // Unlike 30:2, the voice plays at any time scale.
            appliedItems["cpr_continuous"].GetComponent<CPRHands>().PlayVoice(compressionCount);
            yield return new WaitForSeconds(0.53f);   //this is an approximate timing of 120 bpm; 60 seconds divided by 120 beats per minute, which makes each compression to be 0.5 seconds

        }
    }
    
    /// <summary>
    /// The period is 60/respRate; for example, respRate 12 gives a breath every 5 s. While respRate
    /// is 0 the loop polls every 2 s, so breathing resumes once something like ChangeLOC restores
    /// the rate.
    /// </summary>
    public IEnumerator Breathing()  //Controls breathing rate
    {
        while (true)
        {
            if (respRate != 0)
            {
                // This only logs; the breath still happens.
                if (iTime + eTime > (60 / respRate))
                {
                    Debug.LogError("Inspiration time and expiration time exceeds the patient's breath cycle time.  iTime: " + iTime + " eTime: " + eTime + " CycleTime: " + (60 / respRate));
                }
                Breath(iTime, eTime, false);
                yield return new WaitForSeconds((60 / respRate));
                
            }
            else
            {
                yield return new WaitForSeconds(2f);
            }
        }
    }
    
    /// <summary>
    /// Works in this order: suppress the breath for ongoing CPR, reject ventilation without an
    /// advanced airway, compute breathEffectiveness, check ETT depth, then animate. Example: a base
    /// of 10, −5 for a soiled airway and −3 for an unresponsive patient without an adjunct gives 2;
    /// a PEEP of 5 with a multiplier of 0.4 adds 2, for 4.
    /// </summary>
    public void Breath(float myiTime, float myeTime, bool mechVent)
    {
        int peepLevel = 0;
        if (appliedItems.ContainsKey("cpr_thirtytotwo"))
        {
            CPRHands cprHands = appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>();    //if 30 to 2 CPR is ongoing, then there won't be a breath
            if (cprHands.cprOngoing && !mechVent)
            {
                return;
            }
        }
        if (appliedItems.ContainsKey("cpr_continuous"))
        {
            if (appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprOngoing && !mechVent)
            {
                return;
            }
        }
        
        // Reaching this point with cprOngoing true means mechVent is true, because non-mechVent
        // breaths returned above. Such a ventilation without an ett, cric or igel plays the
        // pop-off sound and is discarded.
        if (appliedItems.ContainsKey("cpr_continuous")) //checks if continuous is applied along with an advanced airway
        {
            if ((!appliedItems.ContainsKey("ett")) && (!appliedItems.ContainsKey("cric")) && (!appliedItems.ContainsKey("igel")) && appliedItems["cpr_continuous"].GetComponent<CPRHands>().cprOngoing)
            {
                aud.PlayOneShot(clip_PopOff);
                return;
            }
        }
        else if (appliedItems.ContainsKey("cpr_thirtytotwo"))  //checks if 30 to 2 is applied along with an advanced airway 
        {
            if ((!appliedItems.ContainsKey("ett")) && (!appliedItems.ContainsKey("cric")) && (!appliedItems.ContainsKey("igel")) && appliedItems["cpr_thirtytotwo"].GetComponent<CPRHands>().cprOngoing)
            {
                aud.PlayOneShot(clip_PopOff);
                return;
            }
        }

        if (mechVent)
        {
            breathEffectiveness = Mathf.RoundToInt(patientData["bvmEffectiveness"]);   //patient data dictionary contains some values. if mechVent true is passed in, then use bvmEffectiveness, if it is false std breathEffectiveness will be passed in.
            peepLevel = appliedItems["bvm"].GetComponent<BVMApplied>().peepLevel;
        }
        else
        {
            breathEffectiveness = Mathf.RoundToInt(patientData["breathEffectiveness"]);     //"normal" breath
        }
        if (soiledAirway == true)
        {
            breathEffectiveness -= 5;
            // Random.Range with ints excludes the maximum, so this picks 1 to 4, one per choking
            // clip.
            int choking = Random.Range(1, 5);
            if (choking == 1)
            {
                aud.PlayOneShot(clip_Choking1);
            }
            if (choking == 2)
            {
                aud.PlayOneShot(clip_Choking2);
            }
            if (choking == 3)
            {
                aud.PlayOneShot(clip_Choking3);
            }
            if (choking == 4)
            {
                aud.PlayOneShot(clip_Choking4);
            }
        }
        
        // Without any airway adjunct, an unresponsive patient snores on spontaneous breaths, and
        // BVM breaths pop off. Either way the breath still proceeds with a 3-point penalty.
        if (LOC == "Unresponsive" && !appliedItems.ContainsKey("npa") && !appliedItems.ContainsKey("opa") && !appliedItems.ContainsKey("igel") && !appliedItems.ContainsKey("ett") && !appliedItems.ContainsKey("cric"))
        {
            breathEffectiveness -= 3;
            if (!mechVent)
            {
                aud.PlayOneShot(clip_Snore);
            }
            else
            {
                aud.PlayOneShot(clip_PopOff);
            }
        }
        // A CPAP's PEEP replaces the BVM's value when both are applied.
        if (appliedItems.ContainsKey("cpap"))
        {
            peepLevel = appliedItems["cpap"].GetComponent<CPAPApplied>().peepLevel;
        }
        if (peepLevel > 0)
        {
            breathEffectiveness += (Mathf.RoundToInt(peepLevel * patientData["peepMultiplier"]));
        }

        if (selectedObject == "stethoscope" && intShirt == -1)
        {
            appliedItems["stethoscope_landmarks"].GetComponent<StethoscopeLandmarks>().Inspiration(iTime);
        }

        if (appliedItems.ContainsKey("ett"))
        {
            // A tube at or beyond maxTubeDepth halves effectiveness. A tube at or above the
            // patient's minTubeDepth zeroes it and returns before animating, so no chest rise
            // happens and no exhale is scheduled.
            if (appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth >= patientData["maxTubeDepth"])
            {
                breathEffectiveness = Mathf.RoundToInt(breathEffectiveness * 0.5f);
            }
            if (appliedItems["ett"].GetComponent<ETTApplied>().tubeDepth <= patientData["minTubeDepth"])
            {
                breathEffectiveness = 0;
                return;
            }            
        }

        // Stored for BeginExhale, which passes it to the monitor.
        currenteTime = myeTime;                          //Store len as temp variable for time patient holds their breath
        // The exhale is scheduled with myiTime in seconds, before it is converted below.
        StartCoroutine(ExhaleTimer(myiTime));            //Make patient exhale after this much time
        // Converts the times into animator parameters: for example, 1.5 s becomes 6.67.
        myiTime = 10 / myiTime;
        myeTime = 10 / myeTime;
        anim.SetFloat("iTime", myiTime);
        anim.SetFloat("eTime", myeTime);

        float animTime = 0;
        
        // Picks where the inhale starts so the chest does not jump. Mid-inhale continues from the
        // current progress; mid-exhale mirrors it, so 30% through expiration starts inspiration at
        // 0.7. Both cases end the monitor's exhale first.
        if(anim.GetCurrentAnimatorStateInfo(1).IsName("Male Inspiration"))
        {
            animTime = anim.GetCurrentAnimatorStateInfo(1).normalizedTime;
            appliedItems["lifepak"].GetComponent<LifePakApplied>().EndExhale();
        }
        else if(anim.GetCurrentAnimatorStateInfo(1).IsName("Male Expiration"))
        {
            animTime = 1 - anim.GetCurrentAnimatorStateInfo(1).normalizedTime;
            appliedItems["lifepak"].GetComponent<LifePakApplied>().EndExhale();
        }
        else
        {
            animTime = 0;
        }

        // With a shirt on, layer 2 plays the shirt animation and layer 1's weight is set to 0.
        if(intShirt != -1)
        {
            anim.Play("Male Shirt Inspiration", 2, animTime);
            anim.SetLayerWeight(1, 0);
        }
        else
        {
            anim.SetLayerWeight(1, 1);
        }

        anim.Play("Male Inspiration", 1, animTime);  //Patient breaths in and then holds the breath

        //All these animations are breathing animations.
        //All of these animations are driven by the animation parameter iTime and eTime.
        if (appliedItems.ContainsKey("12lead"))
        {
            // Each item that moves with the chest gets the same parameters and start point as the
            // patient.
            Animator twelveLeadAnimator = appliedItems["12lead"].GetComponent<Animator>();
            twelveLeadAnimator.SetFloat("iTime", myiTime);
            twelveLeadAnimator.SetFloat("eTime", myeTime);
            twelveLeadAnimator.Play("Inspiration", 0, animTime);
        }
        if (appliedItems.ContainsKey("defibpads"))
        {
            Animator defibPadsAnimator = appliedItems["defibpads"].transform.GetChild(0).GetComponent<Animator>();
            defibPadsAnimator.SetFloat("iTime", myiTime);
            defibPadsAnimator.SetFloat("eTime", myeTime);
            defibPadsAnimator.Play("Inspiration", 0, animTime);
        }
        if (appliedItems.ContainsKey("decompression_landmarks"))
        {
            Animator anim1 = appliedItems["decompression_landmarks"].GetComponent<Animator>();
            anim1.SetFloat("iTime", myiTime);
            anim1.SetFloat("eTime", myeTime);
            anim1.Play("Inspiration", 0, animTime);
        }
        if (appliedItems.ContainsKey("needle_d_left"))
        {
            Animator _anim = appliedItems["needle_d_left"].GetComponent<Animator>();
            _anim.SetFloat("iTime", myiTime);
            _anim.SetFloat("eTime", myeTime);
            _anim.Play("Left Needle Inspiration", 0, animTime);
        }
        if (appliedItems.ContainsKey("needle_d_right"))
        {
            Animator _anim = appliedItems["needle_d_right"].GetComponent<Animator>();
            _anim.SetFloat("iTime", myiTime);
            _anim.SetFloat("eTime", myeTime);
            _anim.Play("Right Needle Inspiration", 0, animTime);
        }
        if (appliedItems.ContainsKey("needle_d_lower_left"))
        {
            Animator _anim = appliedItems["needle_d_lower_left"].GetComponent<Animator>();
            _anim.SetFloat("iTime", myiTime);
            _anim.SetFloat("eTime", myeTime);
            _anim.Play("Lower Left Needle Inspiration", 0, animTime);
        }
        if (appliedItems.ContainsKey("needle_d_lower_right"))
        {
            Animator _anim = appliedItems["needle_d_lower_right"].GetComponent<Animator>();
            _anim.SetFloat("iTime", myiTime);
            _anim.SetFloat("eTime", myeTime);
            _anim.Play("Lower Right Needle Inspiration", 0, animTime);
        }
        if (appliedItems.ContainsKey("nrb"))
        {
            Animator anim1 = appliedItems["nrb"].GetComponent<Animator>();
            anim1.SetFloat("iTime", myiTime);
            anim1.SetFloat("eTime", myeTime);
            anim1.Play("Inspiration", 0, animTime);
        }
    }

    private IEnumerator ExhaleTimer(float waitTime)    //Basic coroutine (timer) to make the patient exhale after waitTime seconds
    {
        // Calls BeginExhale, which records the breath interval and signals the monitor.
        yield return new WaitForSeconds(waitTime);
        BeginExhale();
    }
    /// <summary>
    /// Every ten seconds, averages the intervals that BeginExhale recorded. Example: intervals of 5
    /// and 5 average to 5, and 60 / 5 gives 12. An empty window gives 0. The list is cleared each
    /// window, so each reading covers only the last ten seconds.
    /// </summary>
    private IEnumerator BreathCount()
    {
        while(true)
        {
            yield return new WaitForSeconds(10f);
            float average = 0;
            for(int i = 0; i<breathList.Count; i++)
            {
                average += breathList[i];
            }
            if(breathList.Count == 0)
            {
                actualRespRate = 0;
            }
            else
            {
                actualRespRate = Mathf.RoundToInt(60 / (average / (float)breathList.Count));
            }
            
            breathList.Clear();

            appliedItems["lifepak"].GetComponent<LifePakApplied>().UpdateRespRate();
        }
    }
    public void BeginExhale()
    {
        // Measures the time from the previous exhale; the first interval is measured from
        // lastBreath's starting value.
        breathList.Add(Time.time - lastBreath);
        lastBreath = Time.time;
        appliedItems["lifepak"].GetComponent<LifePakApplied>().BeginExhale(etco2, currenteTime);

        if (selectedObject == "stethoscope" && intShirt == -1)
        {
            //normally, we don't have to do the synchronization stuff because on the exhale the anim will always be 0
            //we'd only have to do it if we changed the exhale waittime, making it sync up at different times with the inhale
            appliedItems["stethoscope_landmarks"].GetComponent<StethoscopeLandmarks>().Expiration(eTime);
        }
    }

    public void PulseCheck()
    {
        scenarioScript.PulseCheck();
    }

    /// <summary>
    /// Routes the beat to whichever tool is selected; the stethoscope is used only when intShirt is
    /// -1.
    /// </summary>
    public void Heartbeat()
    {
        if (selectedObject == "stethoscope" && intShirt == -1)
        {
            appliedItems["stethoscope_landmarks"].GetComponent<StethoscopeLandmarks>().Heartbeat();
        }
        if (selectedObject == "pulse")
        {
            activeObject.GetComponent<PulseCheck>().Heartbeat();
        }
    }

    /// <summary>
    /// The CPR beat reaches only the pulse tool; the stethoscope is not called here.
    /// </summary>
    private void CPRHeartbeat()
    {
        if (selectedObject == "pulse")
        {
            activeObject.GetComponent<PulseCheck>().CPRHeartbeat();
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each name can be applied only once until it is
    /// removed.
    /// </summary>
    public void AddAppliedItem(string name, GameObject item = null)
    {
        appliedItems.Add(name, item);
        raycastProto.UpdateArray();
    }
    public void RemoveAppliedItem(string name)
    {
        // The indexer throws KeyNotFoundException for a name that is not applied.
        GameObject tempObject = appliedItems[name];
        tempObject.transform.parent = null;         //Unparent before destroying so the item does not linger attached to the parent.
        Destroy(tempObject);
        appliedItems.Remove(name);
        raycastProto.UpdateArray();
        
        // The checks below update the monitor and the other items that depended on the removed
        // one.
        if(name == "3leadchest")
        {
            appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachECG();
        }
        if (name == "12lead")
        {
            appliedItems["lifepak"].GetComponent<LifePakApplied>().twelveLeadAttached = false;
        }
        if (name == "pulse_oximeter")
        {
            appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachPulseOx();
        }
        if (name == "spineboard")
        {
            anim.Play("Supine", 0, 0f);
        }
        if (name == "bpcuff_left" || name == "bpcuff_right")
        {
            appliedItems["lifepak"].GetComponent<LifePakApplied>().bpcuffAttached = false;
        }
        if (name == "defibpads")
        {
            appliedItems["lifepak"].GetComponent<LifePakApplied>().defibPadsAttached = false;
            appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachECG();
        }
        if (name == "igel")
        {
            if (appliedItems.ContainsKey("bvm"))
            {
                appliedItems["bvm"].GetComponent<BVMApplied>().Discontinue();
            }
        }
        if (name == "capnography")
        {
            appliedItems["lifepak"].GetComponent<LifePakApplied>().AttachCapnography();
            canvasButtons["capnography"].Reactivate();
        }
        if (name.Contains("iv") || name.Contains("io"))
        {
            // Drops the first three characters to get the site: for example, "iv_arm" gives "arm",
            // which then matches "bag_arm" and a pump whose pumpLocation is "arm".
            string locationTag = name.Substring(3, name.Length - 3);
            if (appliedItems.ContainsKey("bag_" + locationTag))
            {
                appliedItems["bag_" + locationTag].GetComponent<IVBag_Applied>().Discontinue();
            }
            if(appliedItems.ContainsKey("pump"))
            {
                if(appliedItems["pump"].GetComponent<IVPump>().pumpLocation == locationTag)
                {
                    appliedItems["pump"].GetComponent<IVPump>().Discontinue();
                }
            }
        }

        if(name.Contains("tourniquet"))
        {
            Tourniquet();
        }
    }

    private void CheckShirt()
    {
        // Shows an error notice; it returns nothing, so callers still check intShirt themselves.
        if(intShirt != -1)
        {
            notification.OpenNotification("Clothing", "This action cannot be performed while the patient is wearing a shirt.", "error", 10f);
        }
    }
}
