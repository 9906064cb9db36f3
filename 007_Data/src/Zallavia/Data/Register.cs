/*
 * Holds a process-wide registration flag that DataProvider checks before doing work. DoRegister
 * sets the flag when the key equals a string decoded at runtime and counts each mismatch. After
 * more than three failures, the flag is cleared and later keys are ignored, correct ones included.
 */
using System;
using System.ComponentModel;
using Zallavia.Data;

namespace Zallavia.Data
{
    public class Register : System.ComponentModel.Component
    {
        private static int failedAttempts;

        private static bool registered;

        public static void DoRegister(String _key)
        {
            if (failedAttempts > 3)
            {
                registered = false;
                return;
            }
            if (
                _key ==
                StringHelper.DecodeBase64Unicode(
                    "SgBTAEgAJgBAACMAKgYnBk8GIgZIAFMASABCAHcAMwA1AEAAVQAqACYAKAAjAEgARwAvBk8GIwYlBlwAIwBMBiYATgBqAE4AQgBVAEUAQgAqACYAIwBTAEcAIgZSBk0GXAAjACoAKgAiBiIGUgY="))
            {
                registered = true;
                return;
            }
            failedAttempts++;
        }

        public static bool Registered
        {
            get { return registered; }
        }

        static Register()
        {
            failedAttempts = 0;
            registered = false;
        }
    }
}
