using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;

/// <summary>
/// The patient monitor/defibrillator. It draws the ECG, pleth and CO2 sweeps one sample every
/// 0.02 s from the scenario's one-beat templates, shows the vitals, and runs the operator's
/// controls: speed dial and menus (HR, NIBP), PRINT, 12 LEAD, ENERGY SELECT, CHARGE, SHOCK, SYNC
/// and PACER with RATE, CURRENT and PAUSE.
/// Physiology renames every child to "Lifepak Monitor" before InitializeLifepak, so the parts it
/// drives are serialized references, never looked up by name.
/// </summary>
public class LifePakApplied : MonoBehaviour
{
    [Header("Traces")]
    public MonitorRenderer ecgTrace;
    public MonitorRenderer plethTrace;
    public MonitorRenderer co2Trace;

    [Header("Screen texts")]
    public TextMeshProUGUI hrText;
    public TextMeshProUGUI spo2Text;
    public TextMeshProUGUI etco2Text;
    public TextMeshProUGUI rrText;
    public TextMeshProUGUI nibpText;
    public TextMeshProUGUI nibpInfoText;
    public TextMeshProUGUI energyText;
    public TextMeshProUGUI modeText;
    public TextMeshProUGUI messageText;

    [Header("Menus")]
    // Home-screen boxes in speed-dial order (0 ECG, 1 HR, 2 SpO2, 3 EtCO2, 4 NIBP) and, at the
    // same index, the menu each one opens (null for none).
    public UISelectable[] homeBoxes;
    public GameObject[] homeMenus;
    // The NIBP interval list opened by the NIBP menu's "interval" entry.
    public GameObject intervalMenu;

    [Header("Printouts")]
    public TwelveLeadDraw printout;
    public LifePakWindow lifePakWindow;

    [Header("Sounds")]
    public AudioClip qrsClip;
    public AudioClip chargeClip;
    public AudioClip shockClip;

    // Written by the scenarios and Physiology.
    public string currentRhythm;
    public string nextRhythm;
    public bool thirdDegreeBlock;
    public string etco2Waveform = "normal";
    public bool twelveLeadAttached;
    public bool defibPadsAttached;
    public bool bpcuffAttached;

    // Read by the scenarios and tutorials.
    public int calculatedHR;
    public int knobValue;
    public GameObject menu;
    public string mode;
    public int energyLevel;
    public bool sync;
    public bool pacing;
    public int pacingRate = 60;
    public int pacingCurrent;
    public bool pacingPause;
    public bool bpCycling;
    public int bpInterval;
    public bool obtainThreeLead;
    public bool obtainTwelveLead;

    const float SampleTime = 0.02f;
    const int StripSamples = 500;
    const int LeadColumnSamples = 125;
    const float NibpTime = 20f;
    const float PrintTime = 3f;
    const float AcquireTime = 10f;
    const float AtrialRate = 75f;
    // Samples between the independent P waves of third degree block.
    static readonly int atrialPeriod = Mathf.RoundToInt(60f / AtrialRate / SampleTime);
    const float MessageTime = 5f;

    // Energy steps of the ENERGY SELECT buttons, the same table as the settings window.
    static readonly int[] energySteps = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 15, 20, 30, 50, 70, 100, 125, 150, 175, 200, 225, 250, 275, 300, 325, 360 };
    static readonly float[] pacerSpike = { 1.5f, -1.5f };
    // One finger-probe pulse, 0.5 s long, on a 0..1 scale.
    static readonly float[] plethWave = { 0.02f, 0.1f, 0.3f, 0.55f, 0.75f, 0.88f, 0.93f, 0.9f, 0.82f, 0.72f, 0.62f, 0.55f, 0.52f, 0.53f, 0.52f, 0.48f, 0.42f, 0.35f, 0.28f, 0.22f, 0.16f, 0.11f, 0.07f, 0.04f, 0.02f };
    static readonly string[] leadNames = { "LeadI", "LeadII", "LeadIII", "aVR", "aVL", "aVF", "V1", "V2", "V3", "V4", "V5", "V6" };

    Physiology phys;
    IScenario scenario;
    AudioSource audioSource;
    Animator anim;
    readonly List<UISelectable> buttons = new List<UISelectable>();

    // Sweep state: the beat being drawn and the countdowns, in samples.
    float sampleTimer;
    int sampleCount;
    List<float> beat = new List<float>();
    int beatIndex;
    int beatQRS = -1;
    bool beatPaced;
    float beatFill;
    string artifact;
    string lastPhysRhythm;
    bool rhythmHasQRS;
    int intrinsicCountdown;
    int intrinsicPeriod = 50;
    int pacerCountdown;
    int pWaveCountdown;
    readonly List<float> ecgOverlay = new List<float>();
    readonly List<float> plethOverlay = new List<float>();
    float co2;
    float co2Target;
    float co2Rise = 1f;
    bool exhaling;
    readonly List<int> qrsSamples = new List<int>();
    bool pacingReported;

    // Last 10 s of each channel, for the rhythm strip.
    readonly List<float> ecgHistory = new List<float>();
    readonly List<float> plethHistory = new List<float>();
    readonly List<float> co2History = new List<float>();

    bool ecgAttached, pulseOxAttached, capnoAttached;
    int displayedEtco2, displayedRR;

    // Controls.
    UISelectable2ndLevel[] menuEntries;
    GameObject intervalReturn;
    int menuIndex;
    bool editingVolume;
    string dialTarget;
    int qrsVolume;
    int age = 40;
    string sex = "Male";
    bool charged;
    bool shockHeld;
    Coroutine chargeRoutine;
    Coroutine nibpRoutine;
    bool nibpMeasuring;
    bool nibpRepeat;
    float nibpCountdown;
    string nibpValue = "---/---";
    float messageStamp;
    int twelveLeadCount;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        energyLevel = PlayerPrefs.GetInt("defaultDefibEnergy", 200);
        qrsVolume = PlayerPrefs.GetInt("defaultQRSVolume", 0);
    }

    /// <summary>
    /// Called by Physiology after the scenario has initialised, so the scenario's rhythm and
    /// thirdDegreeBlock are already set.
    /// </summary>
    public void InitializeLifepak(Physiology p)
    {
        phys = p;
        scenario = phys.GetComponent(typeof(IScenario)) as IScenario;
        if (string.IsNullOrEmpty(currentRhythm))
        {
            currentRhythm = phys.currentRhythm;
        }
        if (string.IsNullOrEmpty(nextRhythm))
        {
            nextRhythm = currentRhythm;
        }
        lastPhysRhythm = phys.currentRhythm;
        intrinsicCountdown = 0;
        pWaveCountdown = atrialPeriod;

        // Lookup by type, which the renaming does not affect.
        buttons.Clear();
        buttons.AddRange(GetComponentsInChildren<UISelectable>(true));
        foreach (UISelectable button in buttons)
        {
            button.Initialize();
        }
        foreach (UISelectable box in homeBoxes)
        {
            box.Initialize();
        }
        HighlightHome();
        Lights();

        AttachECG();
        AttachPulseOx();
        AttachCapnography();
    }

    void Update()
    {
        if (phys == null)
        {
            return;
        }
        // Scaled time, so the sweep stops while paused and speeds up with fast forward.
        sampleTimer += Time.deltaTime;
        while (sampleTimer >= SampleTime)
        {
            sampleTimer -= SampleTime;
            DrawSample();
        }
        UpdateDisplay();
    }

    // ---------------------------------------------------------------- Rhythm

    /// <summary>
    /// "Shock" and "cpr" are one-shot traces drawn now, after which nextRhythm resumes. Any other
    /// name becomes the rhythm (queued behind a one-shot trace that is still being drawn).
    /// </summary>
    public void CreateECG(string rhythm)
    {
        if (rhythm == "Shock" || rhythm == "cpr")
        {
            if (phys == null)
            {
                return;
            }
            EcgTemplate template = GetTemplate(rhythm);
            if (template == null)
            {
                return;
            }
            artifact = rhythm;
            StartBeat(template, false);
            intrinsicCountdown = template.samples.Count;
            return;
        }
        currentRhythm = rhythm;
        nextRhythm = rhythm;
        if (artifact == null)
        {
            // Restarts the trace with the new rhythm on the next sample.
            intrinsicCountdown = 0;
        }
    }

    void DrawSample()
    {
        sampleCount++;

        intrinsicCountdown--;
        if (intrinsicCountdown <= 0)
        {
            StartIntrinsicBeat();
        }
        if (pacing)
        {
            pacerCountdown--;
            if (pacerCountdown <= 0)
            {
                PacerPulse();
            }
        }
        if (thirdDegreeBlock)
        {
            pWaveCountdown--;
            if (pWaveCountdown <= 0)
            {
                EcgTemplate pWave = GetTemplate("PWave");
                if (pWave != null)
                {
                    Merge(ecgOverlay, pWave.samples, 0, true);
                }
                pWaveCountdown = atrialPeriod;
            }
        }

        float ecg = beatFill;
        bool qrs = false;
        bool paced = beatPaced;
        if (beatIndex < beat.Count)
        {
            ecg = beat[beatIndex];
            qrs = beatIndex == beatQRS;
            beatIndex++;
        }
        ecg += Take(ecgOverlay);

        bool marker = false;
        if (qrs)
        {
            marker = (sync || pacing) && ecgAttached;
            OnQRS(paced);
        }
        else if (qrsSamples.Count > 0 && sampleCount - LastQRS() > QRSTimeout())
        {
            qrsSamples.Clear();
            calculatedHR = 0;
        }

        float pleth = Take(plethOverlay);
        co2 += (co2Target - co2) * Mathf.Min(1f, SampleTime / Co2TimeConstant());

        float t = sampleCount * SampleTime;
        float ecgShown = ecgAttached ? ecg : 0f;
        float plethShown = pulseOxAttached ? pleth : 0f;
        float co2Shown = capnoAttached ? co2 : 0f;
        if (marker)
        {
            ecgTrace.AddSyncPoint(t, ecgShown);
        }
        else
        {
            ecgTrace.AddPoint(t, ecgShown);
        }
        plethTrace.AddPoint(t, plethShown);
        co2Trace.AddPoint(t, co2Shown);

        Record(ecgHistory, ecgShown);
        Record(plethHistory, plethShown);
        Record(co2History, co2Shown);
    }

    /// <summary>
    /// Starts the next beat of the underlying rhythm. The scenario is asked once per beat, since
    /// some rhythms (AV blocks, AFib) build each beat afresh. A template with a QRS mark is one
    /// beat repeated at phys.heartRate; one without (VF, asystole) loops back to back.
    /// </summary>
    void StartIntrinsicBeat()
    {
        if (artifact != null)
        {
            artifact = null;
            if (!string.IsNullOrEmpty(nextRhythm))
            {
                currentRhythm = nextRhythm;
            }
        }
        // Rhythms the scenario sets only on Physiology (PEA, VTach, SinusTach...) are followed
        // when they change.
        if (phys.currentRhythm != lastPhysRhythm)
        {
            lastPhysRhythm = phys.currentRhythm;
            if (!string.IsNullOrEmpty(lastPhysRhythm))
            {
                currentRhythm = lastPhysRhythm;
                nextRhythm = lastPhysRhythm;
            }
        }

        EcgTemplate template = GetTemplate(currentRhythm);
        if (template == null)
        {
            beat = new List<float>();
            beatFill = 0f;
            beatQRS = -1;
            beatPaced = false;
            rhythmHasQRS = false;
            intrinsicCountdown = intrinsicPeriod = 50;
            return;
        }
        StartBeat(template, false);
        rhythmHasQRS = template.qrs >= 0;
        intrinsicPeriod = template.samples.Count;
        if (rhythmHasQRS && phys.heartRate > 0)
        {
            intrinsicPeriod = Mathf.Max(Mathf.RoundToInt(60f / phys.heartRate / SampleTime), template.qrs + 1);
        }
        intrinsicPeriod = Mathf.Max(intrinsicPeriod, 1);
        intrinsicCountdown = intrinsicPeriod;
    }

    void StartBeat(EcgTemplate template, bool paced)
    {
        beat = template.samples;
        beatQRS = template.qrs;
        beatIndex = 0;
        beatPaced = paced;
        beatFill = beat.Count > 0 ? beat[beat.Count - 1] : 0f;
    }

    /// <summary>
    /// A pacer output. With the pads on and current at or above the patient's threshold, it
    /// captures: a paced beat replaces the underlying one. Below threshold only the spike shows.
    /// </summary>
    void PacerPulse()
    {
        pacerCountdown = PaceInterval();
        if (!defibPadsAttached || pacingCurrent <= 0)
        {
            return;
        }
        bool capture = pacingCurrent >= phys.pacingThreshold && artifact == null;
        EcgTemplate paced = capture ? GetTemplate("PacedBeat") : null;
        if (paced != null)
        {
            StartBeat(paced, true);
            intrinsicCountdown = Mathf.Max(intrinsicPeriod, paced.samples.Count);
        }
        else
        {
            Merge(ecgOverlay, pacerSpike, 0, true);
        }
        if (scenario != null)
        {
            if (calculatedHR >= 60)
            {
                pacingReported = true;
            }
            scenario.Pacing(true);
        }
    }

    int PaceInterval()
    {
        float rate = pacingPause ? pacingRate * 0.25f : pacingRate;
        return Mathf.Max(1, Mathf.RoundToInt(60f / Mathf.Max(rate, 1f) / SampleTime));
    }

    void OnQRS(bool paced)
    {
        int last = LastQRS();
        qrsSamples.Add(sampleCount);
        if (qrsSamples.Count > 5)
        {
            qrsSamples.RemoveAt(0);
        }
        if (qrsSamples.Count >= 2)
        {
            calculatedHR = Mathf.RoundToInt(60f / (MeanInterval() * SampleTime));
        }

        // Demand pacing: a sensed beat of the patient's own resets the pacer.
        if (pacing && !paced)
        {
            pacerCountdown = PaceInterval();
        }

        phys.Heartbeat();

        if ((ecgAttached || pulseOxAttached) && qrsVolume > 0)
        {
            audioSource.PlayOneShot(qrsClip, qrsVolume / 100f);
        }
        if (Perfusing())
        {
            Merge(plethOverlay, plethWave, 10, false);
        }

        if (sync && shockHeld && charged)
        {
            DeliverShock();
        }
    }

    /// <summary>
    /// With no QRS for 1.5 of the last R-R intervals (at least 3 s) the rate reads 0.
    /// </summary>
    float QRSTimeout()
    {
        return Mathf.Max(3f / SampleTime, MeanInterval() * 1.5f);
    }

    /// <summary>
    /// The mean R-R interval of the QRS complexes kept, in samples (0 with fewer than two).
    /// </summary>
    float MeanInterval()
    {
        return qrsSamples.Count >= 2 ? (qrsSamples[qrsSamples.Count - 1] - qrsSamples[0]) / (float)(qrsSamples.Count - 1) : 0f;
    }

    int LastQRS()
    {
        return qrsSamples.Count > 0 ? qrsSamples[qrsSamples.Count - 1] : 0;
    }

    bool Perfusing()
    {
        return phys.bpSystolic > 0 && currentRhythm != "PEA";
    }

    float Co2TimeConstant()
    {
        // A normal capnogram rises steeply to its plateau; the "sharkfin" of bronchospasm rises
        // slowly over the whole exhalation.
        if (exhaling && etco2Waveform == "sharkfin")
        {
            return Mathf.Max(co2Rise / 3f, 0.1f);
        }
        return 0.08f;
    }

    // ---------------------------------------------------------------- Sensors

    public void AttachECG()
    {
        ecgAttached = phys.appliedItems.ContainsKey("3leadchest") || phys.appliedItems.ContainsKey("defibpads");
    }

    public void AttachPulseOx()
    {
        pulseOxAttached = phys.appliedItems.ContainsKey("pulse_oximeter");
    }

    public void AttachCapnography()
    {
        capnoAttached = phys.appliedItems.ContainsKey("capnography");
        if (!capnoAttached)
        {
            displayedEtco2 = 0;
            displayedRR = 0;
        }
    }

    public void BeginExhale(float etco2, float exhaleTime)
    {
        exhaling = true;
        co2Target = etco2;
        co2Rise = exhaleTime;
        displayedEtco2 = Mathf.RoundToInt(etco2);
    }

    public void EndExhale()
    {
        exhaling = false;
        co2Target = 0f;
    }

    /// <summary>
    /// Physiology counts breaths over 10 s; with none counted the EtCO2 reading falls to 0.
    /// </summary>
    public void UpdateRespRate()
    {
        displayedRR = phys.actualRespRate;
        if (displayedRR == 0)
        {
            displayedEtco2 = 0;
        }
    }

    void UpdateDisplay()
    {
        bool perfusing = Perfusing();
        if (ecgAttached || (pulseOxAttached && perfusing))
        {
            hrText.text = calculatedHR.ToString();
        }
        else
        {
            hrText.text = "---";
        }
        spo2Text.text = pulseOxAttached && perfusing ? Mathf.RoundToInt(phys.spo2).ToString() : "---";
        etco2Text.text = capnoAttached ? displayedEtco2.ToString() : "---";
        rrText.text = capnoAttached ? displayedRR.ToString() : "---";

        nibpText.text = nibpValue;
        if (nibpMeasuring)
        {
            nibpInfoText.text = "MEASURING";
        }
        else if (bpCycling && nibpRepeat)
        {
            int seconds = Mathf.CeilToInt(nibpCountdown);
            nibpInfoText.text = "NEXT " + (seconds / 60) + ":" + (seconds % 60).ToString("00");
        }
        else if (bpInterval > 0)
        {
            nibpInfoText.text = "INTERVAL " + bpInterval + " MIN";
        }
        else
        {
            nibpInfoText.text = "";
        }

        if (ChargeMode())
        {
            energyText.text = charged ? energyLevel + "J AVAILABLE" : "CHARGING " + energyLevel + "J";
        }
        else
        {
            energyText.text = "ENERGY " + energyLevel + "J";
        }

        if (pacing)
        {
            modeText.text = "PACING " + pacingRate + " PPM " + pacingCurrent + " mA" + (pacingPause ? " PAUSED" : "");
        }
        else if (sync)
        {
            modeText.text = "SYNC";
        }
        else
        {
            modeText.text = "";
        }

        if (mode == "age")
        {
            messageText.text = "AGE: " + age;
        }
        else if (mode == "sex")
        {
            messageText.text = "SEX: " + sex.ToUpper();
        }
        else if (editingVolume)
        {
            messageText.text = "QRS VOLUME: " + qrsVolume;
        }
        else if (Time.time - messageStamp > MessageTime)
        {
            messageText.text = "";
        }
    }

    void ShowMessage(string message)
    {
        messageText.text = message;
        messageStamp = Time.time;
    }

    // ---------------------------------------------------------------- Speed dial and menus

    /// <summary>
    /// One detent of the speed dial: +1 is counterclockwise, -1 clockwise. Clockwise moves the
    /// selection on and raises values.
    /// </summary>
    public void KnobTurn(float direction)
    {
        if (phys == null)
        {
            return;
        }
        int step = direction > 0 ? -1 : 1;
        if (mode == "age")
        {
            age = Mathf.Clamp(age + step, 0, 120);
        }
        else if (mode == "sex")
        {
            sex = sex == "Male" ? "Female" : "Male";
        }
        else if (editingVolume)
        {
            qrsVolume = Mathf.Clamp(qrsVolume + step * 10, 0, 100);
        }
        else if (dialTarget == "rate")
        {
            pacingRate = Mathf.Clamp(pacingRate + step * 10, 40, 170);
        }
        else if (dialTarget == "current")
        {
            pacingCurrent = Mathf.Clamp(pacingCurrent + step * 10, 0, 200);
        }
        else if (menu != null)
        {
            if (menuEntries.Length > 0)
            {
                menuIndex = (menuIndex + step + menuEntries.Length) % menuEntries.Length;
                HighlightMenu();
            }
        }
        else if (homeBoxes.Length > 0)
        {
            knobValue = (knobValue + step + homeBoxes.Length) % homeBoxes.Length;
            HighlightHome();
        }
    }

    /// <summary>
    /// Pressing the speed dial confirms: the age, then the sex (which starts the 12-lead), a value
    /// being edited, or the highlighted menu entry or home-screen box.
    /// </summary>
    public void KnobPress()
    {
        if (phys == null)
        {
            return;
        }
        if (mode == "age")
        {
            mode = "sex";
        }
        else if (mode == "sex")
        {
            mode = null;
            StartCoroutine(TwelveLead());
        }
        else if (editingVolume)
        {
            editingVolume = false;
            Arrow(false);
        }
        else if (dialTarget != null)
        {
            dialTarget = null;
        }
        else if (menu != null)
        {
            if (menuEntries.Length > 0)
            {
                Selected(menuEntries[menuIndex].pressedString);
            }
        }
        else if (knobValue < homeBoxes.Length)
        {
            Selected(homeBoxes[knobValue].pressedString);
        }
    }

    /// <summary>
    /// Every button, home-screen box and menu entry of the monitor calls this with its
    /// pressedString.
    /// </summary>
    public void Selected(string pressedString)
    {
        if (phys == null)
        {
            return;
        }
        if (pressedString != "rate" && pressedString != "current")
        {
            dialTarget = null;
        }

        for (int i = 0; i < homeBoxes.Length; i++)
        {
            if (homeBoxes[i].pressedString == pressedString)
            {
                knobValue = i;
                HighlightHome();
                if (i < homeMenus.Length && homeMenus[i] != null)
                {
                    OpenMenu(homeMenus[i]);
                }
                return;
            }
        }

        if (pressedString.StartsWith("interval_"))
        {
            bpInterval = int.Parse(pressedString.Substring("interval_".Length));
            if (intervalReturn != null)
            {
                OpenMenu(intervalReturn);
            }
            else
            {
                CloseMenu();
            }
            return;
        }

        switch (pressedString)
        {
            case "home":
                CloseMenu();
                if (ChargeMode())
                {
                    Disarm();
                }
                mode = null;
                break;
            case "qrsvolume":
                editingVolume = true;
                Arrow(true);
                break;
            case "interval":
                intervalReturn = menu;
                OpenMenu(intervalMenu);
                break;
            case "nibpstart":
                CloseMenu();
                if (bpCycling)
                {
                    StopNibp();
                }
                else
                {
                    StartNibp(true);
                }
                break;
            case "nibp":
                if (bpCycling)
                {
                    StopNibp();
                }
                else
                {
                    StartNibp(false);
                }
                break;
            case "print":
                if (!obtainThreeLead)
                {
                    StartCoroutine(PrintStrip());
                }
                break;
            case "12lead":
                if (obtainTwelveLead || ChargeMode())
                {
                    break;
                }
                if (!twelveLeadAttached)
                {
                    ShowMessage("CONNECT 12-LEAD CABLE");
                    break;
                }
                CloseMenu();
                mode = "age";
                break;
            case "energyup":
                ChangeEnergy(1);
                break;
            case "energydown":
                ChangeEnergy(-1);
                break;
            case "charge":
                Charge();
                break;
            case "sync":
                sync = !sync;
                if (mode == "charging" && sync)
                {
                    mode = "synccharging";
                }
                else if (mode == "synccharging" && !sync)
                {
                    mode = "charging";
                }
                Lights();
                break;
            case "pacer":
                if (pacing)
                {
                    StopPacing();
                }
                else
                {
                    StartPacing();
                }
                break;
            case "rate":
                if (pacing)
                {
                    dialTarget = "rate";
                    pacingRate = Mathf.Clamp(pacingRate + 10, 40, 170);
                }
                break;
            case "current":
                if (pacing)
                {
                    dialTarget = "current";
                    pacingCurrent = Mathf.Clamp(pacingCurrent + 10, 0, 200);
                }
                break;
        }
    }

    void OpenMenu(GameObject newMenu)
    {
        if (menu != null && menu != newMenu)
        {
            menu.SetActive(false);
        }
        editingVolume = false;
        menu = newMenu;
        menu.SetActive(true);
        menuEntries = menu.GetComponentsInChildren<UISelectable2ndLevel>();
        foreach (UISelectable2ndLevel entry in menuEntries)
        {
            entry.Initialize();
        }
        menuIndex = 0;
        HighlightMenu();
    }

    void CloseMenu()
    {
        if (menu != null)
        {
            menu.SetActive(false);
        }
        menu = null;
        menuEntries = null;
        editingVolume = false;
    }

    void HighlightHome()
    {
        for (int i = 0; i < homeBoxes.Length; i++)
        {
            homeBoxes[i].Highlight(i == knobValue);
        }
    }

    void HighlightMenu()
    {
        for (int i = 0; i < menuEntries.Length; i++)
        {
            menuEntries[i].Highlight(i == menuIndex);
        }
    }

    /// <summary>
    /// The arrow marks the entry whose value the dial is changing; only entries with an arrow
    /// child (two or more children) have one.
    /// </summary>
    void Arrow(bool state)
    {
        if (menuEntries != null && menuIndex < menuEntries.Length && menuEntries[menuIndex].transform.childCount > 1)
        {
            menuEntries[menuIndex].Arrow(state);
        }
    }

    /// <summary>
    /// The SYNC and PACER buttons light while their mode is on.
    /// </summary>
    void Lights()
    {
        foreach (UISelectable button in buttons)
        {
            if (button.pressedString == "sync")
            {
                button.Highlight(sync);
            }
            else if (button.pressedString == "pacer")
            {
                button.Highlight(pacing);
            }
        }
    }

    // ---------------------------------------------------------------- NIBP

    bool CuffOn()
    {
        bpcuffAttached = phys.appliedItems.ContainsKey("bpcuff_left") || phys.appliedItems.ContainsKey("bpcuff_right");
        return bpcuffAttached;
    }

    /// <summary>
    /// The NIBP button takes one STAT pressure; Start in the NIBP menu takes one now and then
    /// one every bpInterval minutes.
    /// </summary>
    void StartNibp(bool repeat)
    {
        if (!CuffOn())
        {
            ShowMessage("CONNECT NIBP CUFF");
            return;
        }
        bpCycling = true;
        nibpRepeat = repeat;
        nibpRoutine = StartCoroutine(Nibp());
    }

    void StopNibp()
    {
        if (nibpRoutine != null)
        {
            StopCoroutine(nibpRoutine);
        }
        nibpRoutine = null;
        nibpMeasuring = false;
        bpCycling = false;
    }

    IEnumerator Nibp()
    {
        while (true)
        {
            nibpMeasuring = true;
            yield return new WaitForSeconds(NibpTime);
            nibpMeasuring = false;
            if (!CuffOn())
            {
                ShowMessage("CHECK NIBP CUFF");
                break;
            }
            if (phys.bpSystolic > 0)
            {
                nibpValue = phys.bpSystolic + "/" + phys.bpDiastolic;
                phys.NewEvent("Blood pressure obtained: " + nibpValue + " mmHg", "Obtain BP", false);
            }
            else
            {
                nibpValue = "---/---";
                phys.NewEvent("Blood pressure obtained: unable to measure", "Obtain BP", false);
            }
            if (!nibpRepeat || bpInterval == 0)
            {
                break;
            }
            nibpCountdown = bpInterval * 60f;
            while (nibpCountdown > 0)
            {
                nibpCountdown -= Time.deltaTime;
                yield return null;
            }
        }
        bpCycling = false;
        nibpRoutine = null;
    }

    // ---------------------------------------------------------------- Printouts

    /// <summary>
    /// PRINT prints the last 10 s of the three traces and files it as a rhythm strip.
    /// </summary>
    IEnumerator PrintStrip()
    {
        obtainThreeLead = true;
        List<float> ecg = new List<float>(ecgHistory);
        List<float> pleth = new List<float>(plethHistory);
        List<float> co2Strip = new List<float>(co2History);
        Dictionary<string, string> data = ReportData();
        // A missing reading ("---" on the screen) is left out, so the slot marks it "--".
        if (spo2Text.text != "---") data["spo2"] = spo2Text.text;
        if (etco2Text.text != "---") data["etco2"] = etco2Text.text;
        if (rrText.text != "---") data["respRate"] = rrText.text;
        data["Age"] = "";
        data["Sex"] = "";
        data["Count"] = "";
        data["HR"] = hrText.text;

        printout.ClearPrintout();
        printout.lineList.AddRange(ecg);
        printout.PrintECG();
        anim.Play("Print 3 Lead", 0, 0f);
        yield return new WaitForSeconds(PrintTime);

        lifePakWindow.AddSlot(ecg, pleth, co2Strip, data["Time"], "3lead", data);
        phys.NewEvent("Rhythm strip printed", "Obtain 3 Lead", false);
        obtainThreeLead = false;
    }

    /// <summary>
    /// After age and sex are confirmed the 12-lead is acquired for 10 s, then printed in the
    /// usual layout: each of the three rows holds four 2.5 s columns (I aVR V1 V4, II aVL V2 V5,
    /// III aVF V3 V6).
    /// </summary>
    IEnumerator TwelveLead()
    {
        obtainTwelveLead = true;
        ShowMessage("ACQUIRING 12-LEAD");
        yield return new WaitForSeconds(AcquireTime);

        bool captured = pacing && defibPadsAttached && pacingCurrent >= phys.pacingThreshold && beatPaced;
        int period = 0;
        if (captured)
        {
            period = PaceInterval();
        }
        else if (rhythmHasQRS && phys.heartRate > 0)
        {
            period = Mathf.RoundToInt(60f / phys.heartRate / SampleTime);
        }

        Dictionary<string, List<float>> leads = new Dictionary<string, List<float>>();
        foreach (string lead in leadNames)
        {
            EcgTemplate template = captured ? GetTemplate("Paced" + lead) : null;
            if (template == null)
            {
                template = GetTemplate(lead);
            }
            EcgTemplate pWave = thirdDegreeBlock ? GetTemplate("P" + lead) : null;
            leads[lead] = LeadSeries(template, pWave, period);
        }

        List<float> printer1 = Columns(leads["LeadI"], leads["aVR"], leads["V1"], leads["V4"]);
        List<float> printer2 = Columns(leads["LeadII"], leads["aVL"], leads["V2"], leads["V5"]);
        List<float> printer3 = Columns(leads["LeadIII"], leads["aVF"], leads["V3"], leads["V6"]);

        twelveLeadCount++;
        Dictionary<string, string> data = ReportData();
        data["Age"] = age.ToString();
        data["Sex"] = sex;
        data["Count"] = " " + twelveLeadCount;
        data["HR"] = calculatedHR.ToString();

        printout.ClearPrintout();
        printout.lineList.AddRange(leads["LeadII"]);
        printout.PrintECG();
        anim.Play("Print 12 Lead", 0, 0f);
        yield return new WaitForSeconds(PrintTime);

        lifePakWindow.AddSlot(printer1, printer2, printer3, data["Time"], "12lead", data);
        phys.NewEvent("12 lead ECG obtained", "Obtain 12 Lead", false);
        obtainTwelveLead = false;
    }

    /// <summary>
    /// 10 s of one lead: the beat repeated every period samples (back to back when period is 0),
    /// with independent P waves added in third degree block.
    /// </summary>
    List<float> LeadSeries(EcgTemplate template, EcgTemplate pWave, int period)
    {
        List<float> series = new List<float>();
        for (int n = 0; n < StripSamples; n++)
        {
            float value = 0f;
            if (template != null && template.samples.Count > 0)
            {
                int step = period > 0 ? period : template.samples.Count;
                int offset = n % step;
                value = offset < template.samples.Count ? template.samples[offset] : template.samples[template.samples.Count - 1];
            }
            if (pWave != null)
            {
                int offset = n % atrialPeriod;
                if (offset < pWave.samples.Count)
                {
                    value += pWave.samples[offset];
                }
            }
            series.Add(value);
        }
        return series;
    }

    List<float> Columns(List<float> a, List<float> b, List<float> c, List<float> d)
    {
        List<float> row = new List<float>();
        List<float>[] columns = { a, b, c, d };
        for (int i = 0; i < columns.Length; i++)
        {
            row.AddRange(columns[i].GetRange(i * LeadColumnSamples, LeadColumnSamples));
        }
        return row;
    }

    /// <summary>
    /// A new dictionary each time (ECGSlot fills in missing keys of the one it is given) with the
    /// scenario's interpretation and the record's date, time and ID.
    /// </summary>
    Dictionary<string, string> ReportData()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        foreach (string key in new[] { "PR", "QRS", "QT", "Axes", "Interpretation1", "Interpretation2" })
        {
            data[key] = ECGData(key) ?? "";
        }
        System.DateTime now = phys.startTime.AddSeconds(Time.time);
        data["Date"] = now.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
        data["Time"] = now.ToString("H:mm:ss", CultureInfo.InvariantCulture);
        data["RecordID"] = phys.startTime.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture);
        return data;
    }

    /// <summary>
    /// Tears off the printed paper.
    /// </summary>
    public void RipPaper()
    {
        printout.ClearPrintout();
    }

    // ---------------------------------------------------------------- Therapy

    void ChangeEnergy(int direction)
    {
        int index = 0;
        while (index < energySteps.Length - 1 && energySteps[index] < energyLevel)
        {
            index++;
        }
        energyLevel = energySteps[Mathf.Clamp(index + direction, 0, energySteps.Length - 1)];
        // A charge is for the energy it was made at; a new energy removes it.
        if (ChargeMode())
        {
            Disarm();
            mode = null;
            ShowMessage("CHARGE REMOVED");
        }
    }

    void Charge()
    {
        if (!defibPadsAttached)
        {
            ShowMessage("CONNECT ELECTRODES");
            return;
        }
        Disarm();
        mode = sync ? "synccharging" : "charging";
        chargeRoutine = StartCoroutine(Charging());
    }

    IEnumerator Charging()
    {
        audioSource.PlayOneShot(chargeClip);
        // About 7 s to 360 J.
        yield return new WaitForSeconds(Mathf.Max(1f, energyLevel / 50f));
        charged = true;
        chargeRoutine = null;
        ShowMessage("PUSH SHOCK");
    }

    // A charge is under way or held, in either mode.
    bool ChargeMode()
    {
        return mode == "charging" || mode == "synccharging";
    }

    void Disarm()
    {
        if (chargeRoutine != null)
        {
            StopCoroutine(chargeRoutine);
        }
        chargeRoutine = null;
        charged = false;
        shockHeld = false;
    }

    /// <summary>
    /// Unsynchronised, a charged shock is delivered on press. In sync it is delivered on the next
    /// sensed QRS while the button is held.
    /// </summary>
    public void ShockButton(string state)
    {
        if (phys == null)
        {
            return;
        }
        if (state == "up")
        {
            shockHeld = false;
            return;
        }
        if (!charged)
        {
            ShowMessage(ChargeMode() ? "CHARGING" : "PRESS CHARGE");
            return;
        }
        if (sync)
        {
            shockHeld = true;
        }
        else
        {
            DeliverShock();
        }
    }

    void DeliverShock()
    {
        int joules = energyLevel;
        bool cardioversion = sync;
        charged = false;
        shockHeld = false;
        mode = null;
        audioSource.PlayOneShot(shockClip);
        ShowMessage("ENERGY DELIVERED " + joules + "J");
        if (cardioversion)
        {
            // The monitor leaves sync mode after a cardioversion.
            sync = false;
            Lights();
            phys.Cardiovert(joules);
        }
        else
        {
            phys.Defibrillate(joules, true);
        }
    }

    void StartPacing()
    {
        pacing = true;
        pacingPause = false;
        pacingReported = false;
        pacerCountdown = PaceInterval();
        if (!defibPadsAttached)
        {
            ShowMessage("CONNECT ELECTRODES");
        }
        Lights();
        phys.NewEvent("Transcutaneous pacing started", "PacingStarted", false);
    }

    void StopPacing()
    {
        pacing = false;
        pacingPause = false;
        pacingCurrent = 0;
        dialTarget = null;
        Lights();
        phys.NewEvent("Transcutaneous pacing stopped", "PacingStopped", false);
        // The scenario undoes what capture changed; without a capture there is nothing to undo.
        if (pacingReported && scenario != null)
        {
            scenario.Pacing(false);
        }
        pacingReported = false;
    }

    /// <summary>
    /// Holding PAUSE slows the pacing rate by 75% to show the underlying rhythm.
    /// </summary>
    public void PauseButton(string state)
    {
        if (phys == null)
        {
            return;
        }
        bool wasPaused = pacingPause;
        pacingPause = pacing && state == "down";
        if (pacingPause != wasPaused)
        {
            pacerCountdown = Mathf.Min(pacerCountdown, PaceInterval());
        }
    }

    // ---------------------------------------------------------------- Templates

    class EcgTemplate
    {
        public List<float> samples = new List<float>();
        // Index of the R wave, or -1.
        public int qrs = -1;
    }

    /// <summary>
    /// The scenario's string for key, or null when it has none.
    /// </summary>
    string ECGData(string key)
    {
        if (scenario == null || string.IsNullOrEmpty(key))
        {
            return null;
        }
        try
        {
            return scenario.GetECGData(key);
        }
        catch (KeyNotFoundException)
        {
            return null;
        }
    }

    /// <summary>
    /// Parses "0.00,0.044,...,1.100QRS,..." (one sample per 0.02 s, "QRS" on the R wave).
    /// </summary>
    EcgTemplate GetTemplate(string key)
    {
        string data = ECGData(key);
        if (data == null)
        {
            return null;
        }
        EcgTemplate template = new EcgTemplate();
        foreach (string part in data.Split(','))
        {
            string value = part.Trim();
            if (value.Contains("QRS"))
            {
                template.qrs = template.samples.Count;
                value = value.Replace("QRS", "").Trim();
            }
            if (value.Length == 0)
            {
                continue;
            }
            template.samples.Add(float.Parse(value, CultureInfo.InvariantCulture));
        }
        return template;
    }

    // ---------------------------------------------------------------- Sample lists

    static void Merge(List<float> overlay, IList<float> wave, int offset, bool additive)
    {
        for (int i = 0; i < wave.Count; i++)
        {
            int index = offset + i;
            while (overlay.Count <= index)
            {
                overlay.Add(0f);
            }
            overlay[index] = additive ? overlay[index] + wave[i] : Mathf.Max(overlay[index], wave[i]);
        }
    }

    static float Take(List<float> overlay)
    {
        if (overlay.Count == 0)
        {
            return 0f;
        }
        float value = overlay[0];
        overlay.RemoveAt(0);
        return value;
    }

    static void Record(List<float> history, float value)
    {
        history.Add(value);
        if (history.Count > StripSamples)
        {
            history.RemoveAt(0);
        }
    }
}
