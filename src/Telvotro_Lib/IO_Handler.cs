using Microsoft.Win32;

namespace Telvotro_Lib
{
    public static class IO_Handler
    {
        /// <summary>
        /// lets the user pick a csv file; false, with a null path, when the user cancels
        /// </summary>
        public static bool try_select_a_file(out string file_path)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "CSV files (*.csv)|*.csv" };
            // ShowDialog gives a nullable bool; a cancel or a close leaves file_path null.
            file_path = dialog.ShowDialog() == true ? dialog.FileName : null;
            return file_path != null;
        }
    }
}
