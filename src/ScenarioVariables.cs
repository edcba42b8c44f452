/// <summary>
/// Values that must outlive scene loads: who is signed in, which class and assignment, and which
/// scenario the next scene runs. Static fields are not reset when a scene is replaced.
/// </summary>
public static class ScenarioVariables
{
    // Set true by MainMenu; SettingsWindow sets it false when the licence key is removed.
    public static bool fullVersion;

    public static string user_email;
    // Kept as the text the class service returns; parsed to int when sent back.
    public static string class_id;
    public static int assignment_id;

    // scenarioName picks the component ScenarioAttacher adds; scenarioScene is the scene to load.
    public static string scenarioName;
    public static string scenarioScene;
    // Display title, set by ScenarioAttacher.
    public static string scenarioFullName;
}
