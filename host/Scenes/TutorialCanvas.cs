/*
 * The tutorial canvas of the main menu, kept across scenes by its TutorialController: the mask and
 * the scenarios in their order of priority, each with its messages. A message that
 * a tap moves on carries a SetTutorialStepOnClick with the step it sets (the host's `click
 * Message`); the others go when the button the scenario points at is pressed. A message hides
 * itself at the end of its "Close" clip, as its animation event does.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class TutorialCanvas
    {
        /// <summary>The length of a message's "Close" clip, whose end calls MessagePopup.DisableAfterClosing.</summary>
        const float CloseSeconds = 0.25f;

        /// <summary>A message: its text and the step a tap on it sets (0: a tap does nothing).</summary>
        struct Message
        {
            public string Text;
            public int Step;

            public Message(string text, int step = 0)
            {
                Text = text;
                Step = step;
            }
        }

        public static void Build()
        {
            var canvas = Scenes.Build.Object("TutorialCanvas");
            canvas.AddComponent<Canvas>();
            var controller = canvas.AddComponent<TutorialController>();

            var mask = Scenes.Build.Object<RectTransform>("Mask", canvas.transform);
            mask.gameObject.AddComponent<Image>();
            mask.gameObject.AddComponent<TutorialMask>();

            var scenarios = new TutorialScenarioAbstract[]
            {
                Scenario<Scenario1_Hello>(canvas.transform,
                    new Message("Welcome! Here are your games. Tap to go on.", 2),
                    new Message("Play tasks to earn gold and experience. Tap to go on.", 4)),
                Scenario<Scenario2_KeepPlaying>(canvas.transform,
                    new Message("Keep playing your tasks to open new games. Tap to go on.", 2)),
                Scenario<Scenario3_SpeedUpTimer>(canvas.transform,
                    new Message("No tasks left? Speed up a box to get new ones.")),
                // Its second message (step 3) waits for a scene click that its steps leave no room for:
                // the award's button, which it points at, ends it.
                Scenario<Scenario4_GetAchievement>(canvas.transform,
                    new Message("You have done an achievement! Open the achievements and take your award.")),
                Scenario<Scenario5_BuyTaskPack>(canvas.transform,
                    new Message("Get more tasks in the shop."),
                    new Message("Task packs give you new tasks. Tap to go on.", 4),
                    new Message("Buy a task pack.")),
                Scenario<Scenario6_buyFetaure>(canvas.transform,
                    new Message("You have gold enough for a feature. Open the features."),
                    new Message("Buy the first feature.")),
                Scenario<Scenario_SeeTask>(canvas.transform,
                    new Message("This is your task and how far you have come. Tap to go on.", 2)),
            };
            Scenes.Build.Set(controller, "m_scenarios", scenarios);
            SceneFiller.Fill(canvas);
        }

        static T Scenario<T>(Transform canvas, params Message[] messages) where T : TutorialScenarioAbstract
        {
            var scenario = Scenes.Build.Object<T>(typeof(T).Name, canvas);
            Scenes.Build.Set(scenario, "m_messages", messages.Select(m => Popup(scenario, m)).ToArray());
            return scenario;
        }

        /// <summary>A message, hidden until its scenario shows it: the popup and its text under it.</summary>
        static MessagePopup Popup(TutorialScenarioAbstract scenario, Message message)
        {
            var go = Scenes.Build.Object("Message", scenario.transform, false);
            var popup = go.AddComponent<MessagePopup>();
            Scenes.Build.Set(popup, "m_message", Scenes.Build.Label("Text", go.transform, message.Text));
            go.GetComponent<Animator>().AddClipEvent("Close", "DisableAfterClosing", CloseSeconds);
            if (message.Step > 0)
            {
                var click = go.AddComponent<SetTutorialStepOnClick>();
                Scenes.Build.Set(click, "m_setStep", message.Step);
                Scenes.Build.Set(click, "m_scenario", scenario.MyScenario);
            }
            return popup;
        }
    }
}
