using System;
using System.Globalization;
using System.IO;

using CsvHelper;

namespace Telvotro_Lib
{
    public static class Csv_Handler
    {
        /// <summary>
        /// the header row of a csv file; null when the file is missing, cannot be
        /// read as csv or has no header row
        /// </summary>
        public static string[] get_headers(string file_path)
        {
            if (!File.Exists(file_path))
            {
                return null;
            }

            try
            {
                using (StreamReader reader = new StreamReader(file_path))
                using (CsvReader csv = new CsvReader(reader, CultureInfo.InvariantCulture))
                {
                    // Read moves to the first row and ReadHeader takes it as the header; an empty
                    // file makes Read false, so null.
                    if (!csv.Read() || !csv.ReadHeader())
                    {
                        return null;
                    }

                    return csv.HeaderRecord;
                }
            }
            catch (Exception)
            {
                // Any read or parse failure gives null, so callers only need to check for null.
                return null;
            }
        }
    }
}
