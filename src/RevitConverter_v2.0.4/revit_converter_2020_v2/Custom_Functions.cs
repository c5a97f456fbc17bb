using System.Linq;

using Telvotro_Lib;

namespace Revit_Converter_2020_V2
{
    public static class Custom_Functions
    {
        /// <summary>
        /// registers the converter's additional settings with the checks of their values
        /// </summary>
        public static void populate_compiler_rules(settings_compiler compiler)
        {
            // Unit names must match exactly, so "MM" or " mm " fails.
            compiler.add_rule("Unit", value => new[] { "mm", "cm", "m", "ft", "in" }.Contains(value));
            // Places must be a whole number from 0 to 10; "11", "-1" and "3.5" all fail.
            compiler.add_rule("Decimal_Places", value => int.TryParse(value, out int places) && places >= 0 && places <= 10);
            compiler.add_rule("Include_Links", value => bool.TryParse(value, out bool _));
        }
    }
}
