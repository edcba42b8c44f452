// The tutorial scene's own parts: the classroom whiteboard, the tutorial bar the Tutorial* classes add their
// TutorialBar* to (outside "New UI", which the end of a scenario hides), and the dropdown's menu pages the bars
// read by name.
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
    static partial class ScenarioScene
    {
        static readonly string[] TutorialMenuPages = { "Airway", "Breathing", "Circulation", "IV/IO", "Medications", "Other" };

        static partial void TutorialParts(Built b)
        {
            Text("Text", Ui("Canvas", Go("Whiteboard", null).transform).transform);

            // The bar: its text first (the bars take the first text in their children), then its arrows, which call
            // the bar's ArrowButton by message as the scene's button events do, whichever TutorialBar* is added.
            var bar = Ui("Tutorial Bar", b.canvas.transform, typeof(Animator)).AddComponent<TutorialBar>();
            Text("Text", Ui("TutorialContent", bar.transform).transform);
            Ui("TutorialGlow", Ui("TutorialDropDown", bar.transform).transform);
            Ui("Glow", Ui("TextDropDown", bar.transform).transform);
            Ui("Content", bar.transform);
            Button("Arrow Button", bar.transform, () => bar.SendMessage("ArrowButton"), "v");
            Button("Flipped Arrow Button", bar.transform, () => bar.SendMessage("ArrowButton"), "^");
            var anim = bar.GetComponent<Animator>();
            anim.AddEvent("Correct", 1f, "UpdateMessage");
            anim.AddEvent("Incorrect", 1f, "UpdateMessageIncorrect");

            // The menu pages beside Assessment, and the dropdown's list of them.
            var d = b.dropdown;
            var options = Ui("Menu Options", d.transform).transform;
            foreach (var page in TutorialMenuPages.Prepend("Assessment"))
            {
                var w = page == "Assessment" ? d.windowAssessment : Ui(page, d.dropdownContent).transform;
                w.localScale = page == "Assessment" ? Vector3.one : Vector3.zero;
                Button(page, options, () => d.OptionClick(w));
            }
            // The stopwatch dialog's X (step 16 of the basics closes it).
            var sw = b.canvas.GetComponentInChildren<InGameStopwatch>();
            Button("Close", sw.transform, sw.Close, "X");
            // The names the tutorials compare, as the art has them: the syringe-at-site window (9) is "Medication
            // Administration", the bench (10) the "Medication Manager"; the vials' prefabs ("Normal Saline(Clone)").
            b.dropdown.itemWindows[9].name = "Medication Administration";
            b.dropdown.itemWindows[10].name = "Medication Manager";
            // The pump window's settings panel is its second child, after the window's header.
            var pump = b.dropdown.itemWindows[8];
            if (pump.childCount > 1 && pump.GetChild(1).name != "Pump Settings") Ui("Header", pump).transform.SetAsFirstSibling();
            var med = b.dropdown.itemWindows[10].GetComponent<MedAdminWindow>();
            if (med.normalsaline != null) { med.normalsaline.name = "Normal Saline"; med.magsulfate.name = "Magnesium Sulfate Vial"; }
            FillArt(bar.gameObject);
            // The bar's checks run before other scripts' Update, as in a frame where the click was taken first: a
            // Reset of the running stopwatch reads 0 before the stopwatch counts on.
            Player.ExecutionOrder[typeof(TutorialBarBasics)] = -1;
        }
    }
}
