using System;
using System.Windows;

using System.Diagnostics;

namespace Revit_Converter_2020_V2
{
    public class confirm_model { }

    /// <summary>
    /// Interaction logic for confirm_view.xaml
    /// </summary>
    public partial class confirm_view : Window, IDisposable
    {
        private confirm_view_model vm;
        public bool is_canceled = false;

        /// <summary>
        /// DataContext is assigned after InitializeComponent, so the XAML bindings resolve against
        /// this view model once the visual tree exists.
        /// </summary>
        public confirm_view(confirm_view_model _vm)
        {
            vm = _vm;
            InitializeComponent();
            DataContext = vm;
        }

        /// <summary>
        /// The window closes only when validation passes. Otherwise the first failing message is
        /// logged and the window stays open for correction.
        /// </summary>
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            if (vm.validate_vm_data(out string msg))
            {
                // DialogResult can only be set on a window opened with ShowDialog. Setting it ends
                // the dialog with a true result.
                DialogResult = true;
                this.Close();
                return;
            }

            vm.Log_Message(msg, false);
            
        }

        /// <summary>
        /// DialogResult is left unset, so ShowDialog returns false for the caller.
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// goes to the tutorial page, we cannot remove this method from XAML file
        /// directly, as it is associate with the xaml file already.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Tutorial_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://docs.converter.example/tutorial");
        }

        /// <summary>
        /// goes to the info screen 
        /// </summary>
        public void Info_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://joshclose.github.io/CsvHelper/");
        }

        /// <summary>
        /// This function is in charge of open user default email app, and lead
        /// user to send us a email.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Email_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("mailto:support@converter.example?subject=TELVOTRO revit converterl&body=Enter your message : ");
        }

        /// <summary>
        /// Disposing only closes the window, so a using block around the dialog closes it on exit.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }

        private void Select_Attribute_Click(object sender, RoutedEventArgs e)
        {
            vm.Select_Attribute_File();
        }

        private void Select_Param_Rule_Click(object sender, RoutedEventArgs e)
        {
            vm.Select_Params_Rule();
        }

        private void Select_Settings_Click(object sender, RoutedEventArgs e)
        {
            vm.Select_Settings();
        }

        private void Load_Settings_Click(object sender, RoutedEventArgs e)
        {
            vm.Load_Settings();
        }

        private void Clear_Settings_Click(object sender, RoutedEventArgs e)
        {
            vm.Clear_Settings();
        }

        private void Clear_ParameterRule_Click(object sender, RoutedEventArgs e)
        {
            vm.Clear_Parameter_Rule();
        }

        private void Select_Output_Dir_Click(object sender, RoutedEventArgs e)
        {
            vm.Select_Output_Directory();
        }
    }
}
