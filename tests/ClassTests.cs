// Log in, join a class and play its assignments, against the stand-in services.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebServices;
using Xunit;

namespace Tests
{
    public class ClassTests : WithServices
    {
        /// <summary>
        /// Two account emails used by the login tests below; each test supplies the matching
        /// password itself, and only the first account already belongs to a class in the server
        /// data.
        /// </summary>
        const string Jordan = "jordan.reyes@school.example", Sam = "sam.okafor@school.example";

        [Fact]
        public void LoginNeedsAValidFormAndTabEnterLogsInWithoutRemembering()
        {
            var s = Play.Start();
            // The email is typed without its domain part, so the form is still invalid.
            s.Do("click Join Class", "wait 4", "type Email jordan.reyes", "type Password stretcher42");
            // An invalid form is shown by the Login control being absent from the list, not merely
            // disabled.
            Assert.DoesNotContain("Join Class Window/Login", s.Do("list"));
            s.Do("type Email " + Jordan, "type Password stretch");
            Assert.DoesNotContain("Join Class Window/Login", s.Do("list"));
            // Login is never clicked here: the test expects Tab from the Email field and then
            // Return to submit the form.
            s.Do("type Password stretcher42", "click Email", "key Tab", "key Return");
            Assert.Contains("Login Successful", Until(s, "Error Popup", "Login Successful"));
            // The right button answers the remember prompt with no, so nothing may be written to
            // PlayerPrefs, as the check below asserts.
            s.Do("click Error Popup/Right Button");
            Assert.Contains("Paramedic Skills Spring", Until(s, "Assignments", "Paramedic Skills Spring"));
            Assert.False(PlayerPrefs.HasKey("login_email") || PlayerPrefs.HasKey("login_password") || PlayerPrefs.HasKey("class_id"));

            // Not remembered: Join Class asks again; the links open their pages and Back returns to the main menu.
            s.Do("click Assignments/Back", "wait 5", "click Join Class", "wait 4");
            // Console output is captured because opening a link is observed only through what it
            // writes there; the URL fragments asserted below come from that text.
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            // The finally restores the real Console.Out even if a click throws, so later output is
            // not swallowed by the StringWriter.
            try { s.Do("click Forgot Password", "click Sign Up"); } finally { Console.SetOut(console); }
            Assert.Contains("action=lostpassword", output.ToString());
            Assert.Contains("user-registration", output.ToString());
            s.Do("click Join Class Window/Back", "wait 5");
            Assert.Contains("Canvas/Main Menu/New Scenario", s.Do("list"));
        }

        [Fact]
        public void ASavedLoginIsConfirmedAndForgottenWhenRefused()
        {
            var s = LogIn(Jordan, "stretcher42");
            Until(s, "Error Popup", "Login Successful");
            // The left button accepts remembering, so the email and the class ID, stored as an
            // int, are saved.
            s.Do("click Error Popup/Left Button");
            Until(s, "Assignments", "Paramedic Skills Spring");
            Assert.Equal(Jordan, PlayerPrefs.GetString("login_email"));
            Assert.Equal(24601, PlayerPrefs.GetInt("class_id"));

            // Next run: Join Class goes straight to the class, the login window never opening.
            s = Play.Start(keepPrefs: true);
            s.Do("click Join Class");
            Assert.Contains("Cardiac Arrest", Until(s, "Assignments", "Cardiac Arrest"));
            Assert.DoesNotContain("Join Class Window/Login", s.Do("list"));

            // The password changed on the server: the saved login is refused, forgotten, and Okay opens the login window.
            string data = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(WebServicesHost).Assembly.Location), "data.json"));
            string changed = Path.GetTempFileName();
            File.WriteAllText(changed, data.Replace("stretcher42", "stretcher43"));
            Serve(changed);
            s = Play.Start(keepPrefs: true);
            s.Do("click Join Class");
            Assert.Contains("The saved username or password was not valid.", Until(s, "Error Popup", "Login Unsuccessful"));
            Assert.False(PlayerPrefs.HasKey("login_email") || PlayerPrefs.HasKey("login_password") || PlayerPrefs.HasKey("class_id"));
            // The right button is the popup's Okay; after it, the login window's Email field must
            // be listed.
            s.Do("click Error Popup/Right Button", "wait 2");
            Assert.Contains("Join Class Window/Email", s.Do("list"));
        }

        [Fact]
        public void AClassIsJoinedByItsId()
        {
            var s = LogIn(Sam, "defibrillate7");
            Until(s, "Error Popup", "Login Successful");
            // This account has no class, so the Class ID popup opens after login; with ID 1357
            // typed, Confirm is not listed.
            s.Do("click Error Popup/Right Button", "wait 2", "type ID 1357");
            Assert.DoesNotContain("Class ID Popup/Confirm", s.Do("list"));
            s.Do("type ID 99999", "click Class ID Popup/Confirm");
            Assert.Contains("does not exist", Until(s, "Error Popup", "Class ID"));
            s.Do("click Error Popup/Right Button", "wait 2", "type ID 13579", "click Class ID Popup/Confirm");
            string shown = Until(s, "Assignments", "Evening Refresher");
            Assert.Contains("There are no assignments in this class.", shown);
            // Unlike the int saved in PlayerPrefs, ScenarioVariables holds the joined class ID as
            // a string.
            Assert.Equal("13579", ScenarioVariables.class_id);
            s.Do("click Assignments/Back", "wait 5");
            // Once a class is joined, the main menu's Join Class button reads View Assignments.
            Assert.Contains("View Assignments", s.Do("show Join Class"));
        }

        [Fact]
        public void AnAssignmentStartsItsScenario()
        {
            var s = LogIn(Jordan, "stretcher42");
            Until(s, "Error Popup", "Login Successful");
            s.Do("click Error Popup/Right Button");
            string shown = Until(s, "Assignments", "Hidden Scenario Type");
            Assert.Contains("Cardiac Arrest\nDue Date: 2020-03-01 (Overdue)\nHidden Scenario Type\nDue Date: 2099-06-30\n", shown);
            // Each assignment's second child holds its due-date text; the expected colours list
            // the overdue assignment in red first, then the other in white.
            var dates = UnityEngine.Object.FindObjectsOfType<AssignedScenario>().Select(a => a.transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().color).ToList();
            Assert.Equal(new[] { Color.red, Color.white }, dates);
            Assert.DoesNotContain("Assignments/Start", s.Do("list"));

            // Both assignments are clicked and the later click is the one that counts, so Start
            // runs assignment 302, the assignment listed as Hidden Scenario Type, which must start
            // a RespiratoryAsthma scenario.
            s.Do("click Assigned Scenario(Clone)[0]", "click Assigned Scenario(Clone)[1]", "click Assignments/Start", "wait 6");
            Assert.Equal(302, ScenarioVariables.assignment_id);
            Assert.Contains(SceneManager.GetActiveScene().name, new[] { "CareHome", "Park", "Restaurant" });
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<RespiratoryAsthma>());
        }

        [Fact]
        public void LoggingOutAndLeavingTheClassForgetTheUser()
        {
            var s = LogIn(Jordan, "stretcher42");
            Until(s, "Error Popup", "Login Successful");
            s.Do("click Error Popup/Left Button");
            Until(s, "Assignments", "Paramedic Skills Spring");
            // The second assignment is selected before logging out so that the later check can
            // show the selection does not carry over to the next user.
            s.Do("click Assigned Scenario(Clone)[1]", "click Assignments/Logout", "wait 5");
            Assert.False(PlayerPrefs.HasKey("login_email") || PlayerPrefs.HasKey("login_password") || PlayerPrefs.HasKey("class_id"));
            Assert.Contains("Join Class", s.Do("show Join Class"));
            Assert.Contains("Canvas/Main Menu/New Scenario", s.Do("list"));

            // Another user, in no class, is asked for one; the class he joins lists none of the last user's assignments.
            s.Do("click Join Class", "wait 4", "type Email " + Sam, "type Password defibrillate7", "click Join Class Window/Login");
            Until(s, "Error Popup", "Login Successful");
            // Remembering is accepted, yet the Class ID popup still opens because this account has
            // no class.
            s.Do("click Error Popup/Left Button", "wait 2");
            Assert.Contains("Class ID Popup/", s.Do("list"));
            s.Do("type ID 13579", "click Class ID Popup/Confirm");
            string shown = Until(s, "Assignments", "Evening Refresher");
            Assert.Contains("There are no assignments in this class.", shown);
            Assert.DoesNotContain("Cardiac Arrest", shown);
            Assert.DoesNotContain("Assignments/Start", s.Do("list"));   // the last user's choice is gone
            // The first Leave Class prompt is answered with the left button and the second with
            // the right; only the second produces the withdrawal message.
            s.Do("click Leave Class", "wait 2", "click Error Popup/Left Button", "wait 2", "click Leave Class", "wait 2", "click Error Popup/Right Button");
            Assert.Contains("successfully withdrawn", Until(s, "Error Popup", "Leave Class"));
            // Leaving the class also drops the remembered email, not just the class ID.
            Assert.False(PlayerPrefs.HasKey("class_id") || PlayerPrefs.HasKey("login_email"));
            Assert.Null(ScenarioVariables.class_id);
            s.Do("click Error Popup/Right Button", "wait 5");
            Assert.Contains("Join Class", s.Do("show Join Class"));
            Assert.Contains("Canvas/Main Menu/New Scenario", s.Do("list"));
        }
    }
}
