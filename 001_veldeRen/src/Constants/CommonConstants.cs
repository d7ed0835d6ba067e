/*
 * Holds shared compile-time constants: key strings, rule identifier strings and two integer
 * settings. Because they are const, their values are copied into every assembly that references
 * them when that assembly is compiled.
 */
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Constants
{
    [ExcludeFromCodeCoverage]
    public static class CommonConstants
    {
        /// <summary>
        /// Each of these four keys has the same PascalCase text as its constant name.
        /// </summary>
        public const string FirebaseStackTrace = "StackTrace";
        public const string FirebaseMessage = "Message";
        public const string FirebaseAdditionalMessage = "AdditionalMessage";
        public const string GoBackToPageName = "GoBackToPageName";

        public const string Url = "Url";
        public const string UrlAsyncFunction = "UrlAsyncFunction";
        public const string Html = "Html";
        public const string SkipSettingCurrentVehicle = "SkipSettingCurrentVehicle";
        public const string DoNotShowSafetyWarning = "DoNotShowSafetyWarning";
        public const string SelectVehicleCanceled = "SelectVehicleCanceled";
        public const string SelectedVehicle = "SelectedVehicle";
        /// <summary>
        /// These three values use snake_case while the keys above use PascalCase, and they must
        /// match exactly wherever they are read.
        /// </summary>
        public const string SecurityViolation = "security_violation";
        public const string BrokenRules = "broken_rules";
        public const string DeviceId = "device_id";

        /// <summary>
        /// Identifiers for individual broken rules, written in camelCase.
        /// </summary>
        public const string BrokenRuleFakeLocation = "fakeLocationDetected";
        public const string BrokenRuleAppDuplicate = "appDuplicate";
        public const string BrokenRuleAttachedDebugger = "attachedDebugger";
        public const string BrokenRuleEmulator = "emulator";
        public const string BrokenRuleJailbreak = "jailbreak";

        public const int BatteryThreshold = 50;

        public const int InfiniteScrollingPageSize = 25;
    }
}
