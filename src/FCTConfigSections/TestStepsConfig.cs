/*
 * Keeps test step data as eight parallel lists, one per field, rather than one list of step
 * objects. The constructor makes each list empty and nothing here keeps their lengths equal, so
 * adding a step means appending to every list. Limits are stored as text, reattempt counts as
 * integers.
 */
using System.Collections.Generic;

namespace FCTConfigSections
{
    public class TestStepsConfig
    {
        public List<string> TestName { get; set; }
        public List<string> TeststepNumber { get; set; }
        public List<string> ResultUnits { get; set; }
        public List<string> Message { get; set; }
        public List<bool> IsTestSkiped { get; set; }
        public List<string> UpperLimit { get; set; }
        public List<string> LowerLimit { get; set; }
        public List<int> Reattempt { get; set; }

        public TestStepsConfig()
        {
            TestName = new List<string>();
            TeststepNumber = new List<string>();
            ResultUnits = new List<string>();
            Message = new List<string>();
            IsTestSkiped = new List<bool>();
            UpperLimit = new List<string>();
            LowerLimit = new List<string>();
            Reattempt = new List<int>();
        }
    }
}
