/*
 * Plain data record for one scenario log entry. Its three constructors fill progressively more
 * fields; fields left out keep their defaults, which is null for strings and the reference and 0
 * for eventDose. The longest constructor takes unit before target.
 */
using UnityEngine;
using TMPro;

public class RecordedEvent
{
    public string timeStamp;
    public string message;
    public string eventName;
    public float eventDose;
    public string eventTarget;
    public string eventUnit;
    public VitalSign vitalSign;

    public RecordedEvent(string timeStamp, string message, string eventName, VitalSign vitalSign)
    {
        this.timeStamp = timeStamp;
        this.message = message;
        this.eventName = eventName;
        this.vitalSign = vitalSign;
    }
    public RecordedEvent(string timeStamp, string message, string eventName, string eventTarget, VitalSign vitalSign)
    {
        this.timeStamp = timeStamp;
        this.message = message;
        this.eventName = eventName;
        this.eventTarget = eventTarget;
        this.vitalSign = vitalSign;
    }
    public RecordedEvent(string timeStamp, string message, string eventName, float eventDose, string eventUnit, string eventTarget, VitalSign vitalSign)
    {
        this.timeStamp = timeStamp;
        this.message = message;
        this.eventName = eventName;
        this.eventDose = eventDose;
        this.eventTarget = eventTarget;
        this.eventUnit = eventUnit;
        this.vitalSign = vitalSign;
    }
}
