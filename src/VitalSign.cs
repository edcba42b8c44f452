/// <summary>
/// Plain data holder for one set of patient vitals. Numbers default to 0 and strings to null.
/// </summary>
public class VitalSign
{
    public float respRate;
    public int heartRate;
    public float spo2;
    public float temperature;
    public float glucose;
    public int bpSystolic;
    public int bpDiastolic;
    public int pulsePressure;
    public float etco2;
    public string LOC;
    public string ECGRhythm;
    public float ivFluid;
    public int painScale;
    public int nausea;
}
