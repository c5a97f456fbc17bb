using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;

using CsvHelper;

namespace Telvotro_Lib
{
    /// <summary>
    /// reads a settings csv (a header row, then a name and a value a row) and keeps
    /// the settings that pass the rules registered for their names.
    /// </summary>
    public class settings_compiler
    {
        private Dictionary<string, Func<string, bool>> rules = new Dictionary<string, Func<string, bool>>();
        private OrderedDictionary settings = new OrderedDictionary();

        /// <summary>
        /// registers a setting's name with the check that its value must pass
        /// </summary>
        public void add_rule(string name, Func<string, bool> rule)
        {
            // Registering a name again replaces its earlier rule.
            rules[name] = rule;
        }

        /// <summary>
        /// compiles the settings file; false, with msg telling what is wrong and no
        /// settings kept, when it is missing, cannot be read or holds a setting that
        /// breaks the rules
        /// </summary>
        public bool compile_file(string file_path, out string msg)
        {
            // Cleared first, so a failed compile leaves no settings rather than the previous ones.
            settings.Clear();
            // Rows collect here and replace settings only when every row passes.
            OrderedDictionary compiled = new OrderedDictionary();
            if (!File.Exists(file_path))
            {
                msg = $"settings file {file_path} is not found";
                return false;
            }

            try
            {
                using (StreamReader reader = new StreamReader(file_path))
                using (CsvReader csv = new CsvReader(reader, CultureInfo.InvariantCulture))
                {
                    // The first row is taken as the header and skipped; its names are never
                    // checked.
                    csv.Read();
                    csv.ReadHeader();
                    while (csv.Read())
                    {
                        // Only the first two fields are used; any further columns are ignored.
                        string[] row = csv.Parser.Record;
                        string line = $"line {csv.Parser.RawRow}: ";
                        // A row with only a name, such as "Unit", fails here.
                        if (row.Length < 2 || string.IsNullOrWhiteSpace(row[1]))
                        {
                            msg = line + $"setting {row[0]} has no value";
                            return false;
                        }

                        if (!rules.ContainsKey(row[0]))
                        {
                            msg = line + $"{row[0]} is not a known setting";
                            return false;
                        }

                        if (!rules[row[0]](row[1]))
                        {
                            msg = line + $"{row[1]} is not a valid value of {row[0]}";
                            return false;
                        }

                        // A repeated name keeps its first position but takes the last value.
                        compiled[row[0]] = row[1];
                    }
                }
            }
            catch (Exception ex)
            {
                msg = "settings file cannot be read: " + ex.Message;
                return false;
            }

            settings = compiled;
            msg = "";
            return true;
        }

        /// <summary>
        /// the compiled settings, a "name = value" line each
        /// </summary>
        public override string ToString()
        {
            // Entries follow the order in which names first appear in the file; the result is
            // empty when nothing is compiled.
            return string.Join(Environment.NewLine, settings.Cast<DictionaryEntry>().Select(s => $"{s.Key} = {s.Value}"));
        }
    }
}
