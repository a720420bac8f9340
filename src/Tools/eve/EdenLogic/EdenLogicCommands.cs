
/*
 * Holds the command-name strings that EdenLogicController compares in its switch statements to
 * route timer and remote-scenario messages to callbacks.
 */
namespace syvelin
{
    namespace Eden
    {
        public class EdenLogicCommands
        {
            public const string TimerGet = "timer_get";
            public const string TimerSet = "timer_set";
            public const string TimerGetAll = "timer_getall";

            public const string NavigatorChange = "navigator_change";

            public const string RemoteScenarioSet = "remotescenario_set";
            public const string RemoteScenarioValueGet = "remotescenario_value_get";
            public const string RemoteScenarioValueSet = "remotescenario_value_set";
        }
    }
}
