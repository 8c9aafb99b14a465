// Stand-in for the licence server's client (softworkz.DNA), which is not to be had here. There is
// no licence server: every check, trial, activation and deactivation is refused, and nothing is
// ever activated.
namespace softworkz
{
    using System.Collections.Generic;

    public static class DNA
    {
        /// <summary>
        /// The answer to every request: the licence server could not be reached.
        /// </summary>
        public const int Refused = 3;

        internal static readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

        public static void DNA_SetProperties(string name, string value)
        {
            Properties[name] = value;
        }

        public static int DNA_Validate(string productKey)
        {
            return Refused;
        }

        public static int DNA_EvaluateNow(string productKey)
        {
            return Refused;
        }

        public static int DNA_Activate(string productKey, string activationCode)
        {
            return Refused;
        }

        public static int DNA_ActivateOffNet(string productKey, string activationCode)
        {
            return Refused;
        }

        public static int DNA_Deactivate(string productKey, string password)
        {
            return Refused;
        }

        public static int DNA_DeactivateOffNet(string productKey, string password)
        {
            return Refused;
        }

        public static string DNA_Param(string name)
        {
            return "";
        }

        public static string DNA_Error(int code)
        {
            switch (code)
            {
                case Refused:
                    return "The licence server could not be reached.";
                case 98:
                    return "Cancelled by the user.";
                default:
                    return "Unknown response code.";
            }
        }
    }
}
