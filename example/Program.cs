using System;
using System.Collections.Generic;
using System.Configuration;
using StandardFCTConfigs;

namespace Example
{
    /// <summary>
    /// Does a station program's part: reads the section registered in App.config, merges the
    /// section's defaults into one model and prints that model and, if named, one fixture.
    /// Usage: example MODEL [FIXTURE_ID]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: example MODEL [FIXTURE_ID]");
                return 2;
            }
            FCTConfigSection section = (FCTConfigSection)ConfigurationManager.GetSection("FCTConfigSection");
            try
            {
                ModelDataElement model = section.ModelList.Get(args[0]);
                // The model's own values win; defaults fill only what the model leaves out.
                model.Limits.ImportDict(section.Limits.ExportDict(), importRule.addOrSkip);
                model.PropertyList.ImportDict(section.PropertyList.ExportDict(), importRule.addOrSkip);
                Print("Model " + args[0], section.ModelList.GetLimitDict(args[0]), section.ModelList.GetPropertyDict(args[0]));
                if (args.Length > 1)
                {
                    Print("Fixture " + args[1], section.FixtureList.GetLimitDict(args[1]), section.FixtureList.GetPropertyDict(args[1]));
                }
                return 0;
            }
            catch (KeyNotFoundException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }

        static void Print(string title, Dictionary<string, double> limits, Dictionary<string, string> properties)
        {
            Console.WriteLine(title);
            Console.WriteLine("  limits:");
            foreach (KeyValuePair<string, double> limit in limits)
                Console.WriteLine("    " + limit.Key + " = " + limit.Value);
            Console.WriteLine("  properties:");
            foreach (KeyValuePair<string, string> property in properties)
                Console.WriteLine("    " + property.Key + " = " + property.Value);
        }
    }
}
