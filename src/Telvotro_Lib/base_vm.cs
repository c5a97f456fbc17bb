using System.ComponentModel;
using System.Windows;

namespace Telvotro_Lib
{
    /// <summary>
    /// base of the view models: tells the view when a property changes, and
    /// shows messages to the user.
    /// </summary>
    public class base_vm : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string property_name)
        {
            // With no subscriber the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
        }

        /// <summary>
        /// shows msg to the user, as information when is_success, else as an error
        /// </summary>
        public void Log_Message(string msg, bool is_success)
        {
            // The box is modal, so this call blocks until the user presses OK.
            MessageBox.Show(msg, is_success ? "Information" : "Error", MessageBoxButton.OK,
                is_success ? MessageBoxImage.Information : MessageBoxImage.Error);
        }
    }
}
