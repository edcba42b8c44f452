// Registers a builder for each scene the game loads, in build order, and the script execution order
// that Unity's project settings would hold.
using UnityEngine;

namespace Host
{
    static class Scenes
    {
        static bool registered;

        public static void Register()
        {
            if (registered) return;
            registered = true;
            Player.ExecutionOrder[typeof(PatientParts)] = -200;
            Player.ExecutionOrder[typeof(ScenarioAttacher)] = -100;
            Player.ExecutionOrder[typeof(Physiology)] = -50;
            Player.RegisterScene("Main Menu", MainMenuScene.Create);
            Player.RegisterScene("CareHome", () => ScenarioScene.Create<Scene_CareHome>());
            Player.RegisterScene("Park", () => ScenarioScene.Create<Scene_Park>());
            Player.RegisterScene("Restaurant", () => ScenarioScene.Create<Scene_Restaurant>());
            Player.RegisterScene("Alley", () => ScenarioScene.Create<Scene_Alley>());
            Player.RegisterScene("Office", () => ScenarioScene.Create<Scene_Office>());
            Player.RegisterScene("Tutorial", () => ScenarioScene.Create<Scene_Tutorial>());
        }
    }
}
