using System.Collections.Generic;

/// <summary>
/// A scenario script on the patient. Physiology finds it with GetComponent(typeof(IScenario)) and
/// asks it for answers, item outcomes, rhythm data and the final evaluation.
/// </summary>
public interface IScenario
{
    void InitializeScenario();
    string GetDispatch();
    void SimulatePhysiology();

    // History questions: the text answer, and the "|"-separated PatientVoice tokens for it.
    string Question(string theQuestion);
    string QuestionVoice(string theQuestion);

    void MedicationGiven(string medication, string route, float currentDose, float metabolized);
    void PumpMedication(string medication, float dose);

    void Defibrillate(float joules);
    void Cardiovert(float joules);
    void Pacing(bool isPacing);
    void PulseCheck();
    string GetECGData(string ecgRhythm);

    string Palpate(string bodyPart);
    string Inspect(string bodyPart);

    bool DeepSuction();
    void Vagal();
    string Magill();
    void Yankauer();
    bool IGel();
    bool ETT();
    bool IO(string location);
    bool IV(string location);

    void EvaluateScenario(List<RecordedEvent> eventsList);

    // Rhythm changes forced from the development console and the monitor tutorial.
    void VTach();
    void FineVF();
    void Asystole();
    void SVT();
    void NSR();
    void CoarseVF();
}
