/*
 * Holds the export options that a confirmation window binds to: the input files, a translation and
 * rotation, an attribute CSV with its key column, a parameter rule file, a settings file compiled
 * into text, and a combined output target. The constructor restores each option from the
 * application's user settings, and the setters write changes back, so choices carry over to the
 * next run. Each Select_ method asks for a file and accepts it only if its headers can be read as
 * CSV. validate_vm_data gates the export and returns the first problem as a message.
 */
using System.IO;

using Telvotro_Lib;

namespace Revit_Converter_2020_V2
{
    public class confirm_view_model : base_vm
    {
        #region attributes
        /// <summary>
        /// Backs Is_Transform_Checked; it is set from the saved setting when the view model is
        /// built.
        /// </summary>
        private bool _is_tranform_checked;

        // other needed properties
        private string[] files;
        private double rotation;
        private double trans_x;
        private double trans_y;
        private double trans_z;


        // additional info attachment related
        private bool _is_info_attach_checked;
        private bool _is_settings_checked;
        /// <summary>
        /// Always stored trimmed, because the Key_Attribute setter trims before saving.
        /// </summary>
        private string key_attribute;
        private string attribute_path;
        private string params_rule_path;


        /// <summary>
        /// Path of the settings file that Load_Settings hands to the compiler.
        /// </summary>
        private string settings_path;
        /// <summary>
        /// Text produced by the compiler on the last successful load, or empty after a failed load
        /// or a clear.
        /// </summary>
        private string settings_content;
        #endregion

        /// <summary>
        /// One compiler instance is reused for every Load_Settings call; its rules are filled in by
        /// the constructor before any file is compiled.
        /// </summary>
        public settings_compiler compiler = new settings_compiler();
        public confirm_view_model(string[] fs)
        {
            // Rules must be in place before Load_Settings runs, so they are populated before any
            // property is restored.
            Custom_Functions.populate_compiler_rules(compiler);
            // Assigning through the properties rather than the fields raises change notifications,
            // and most of these setters also save the settings again.
            Files = fs;
            Trans_X = Properties.Settings.Default.Trans_X;
            Trans_Y = Properties.Settings.Default.Trans_Y;
            Trans_Z = Properties.Settings.Default.Trans_Z;
            Rotation = Properties.Settings.Default.Rotation;
            // The Key_Attribute setter calls Trim, so this saved value must not be null.
            Key_Attribute = Properties.Settings.Default.Key_Attribute;
            Attribute_File_Path = Properties.Settings.Default.Information_Sheet_Path;
            Param_Rule_Path = Properties.Settings.Default.Param_Rule_Path;
            Is_Transform_Checked = Properties.Settings.Default.Is_Transform_Checked;
            Is_Info_Attach_Checked = Properties.Settings.Default.Is_Info_Attach_Checked;
            Is_Settings_Checked = Properties.Settings.Default.Is_Settings_Checked;
            Settings_Path = Properties.Settings.Default.Settings_Path;
            Settings_Content = Properties.Settings.Default.Settings_Content;
        }

        public bool validate_vm_data(out string msg)
        {
            // Starts empty so that a successful validation returns an empty message.
            msg = "";

            if (this.Is_Info_Attach_Checked)
            {
                // A blank key is rejected before the CSV is opened, so this message takes
                // precedence over a bad file.
                if (string.IsNullOrWhiteSpace(this.Key_Attribute))
                {
                    msg = "Please provide a key attribute";
                    return false;
                }

                // A null header result is treated as an unreadable or invalid CSV.
                if (Csv_Handler.get_headers(this.Attribute_File_Path) is null)
                {
                    msg = "csv file is invalid, information cannot be attached";
                    return false;
                }
            }

            if (this.Is_Combination_Checked)
            {
                // Each message is assigned before its check, so whichever check fails returns with
                // the matching text already in msg.
                msg = "Output Directory is not valid.";
                if (!Directory.Exists(this.OutputDirectory))
                {
                    return false;
                }

                msg = "Output File name is not valid";
                if (string.IsNullOrWhiteSpace(this.OutputFilename))
                {
                    return false;
                }

                // Building the combined path is the last check: illegal characters or an overlong
                // path throw here and are reported with the filename message that is still in msg.
                // For example, an existing folder with the name "a|b" fails here, but "out.csv"
                // passes.
                try
                {
                    
                    new FileInfo(Path.Combine(this.OutputDirectory, this.OutputFilename));
                }
                catch (System.Exception)
                {
                    return false;
                }
               
            }

            // Reached when neither option is checked, or when every check for each checked option
            // has passed.
            return true;
        }


        public string Settings_Content
        {
            get { return settings_content; }
            // Assigning an empty string, as Load_Settings and Clear_Settings do, also saves that
            // empty value to the user settings.
            set
            {
                settings_content = value;
                // Set C# user settings
                Properties.Settings.Default.Settings_Content = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("Settings_Content");
            }
        }

        public bool Is_Settings_Checked
        {
            get { return _is_settings_checked; }
            set
            {
                _is_settings_checked = value;

                Properties.Settings.Default.Is_Settings_Checked = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("Is_Settings_Checked");
            }
        }

        public string Settings_Path
        {
            get { return settings_path; }
            set
            {
                settings_path = value;
                // Set C# user settings
                Properties.Settings.Default.Settings_Path = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("Settings_Path");
            }
        }

        public bool Is_Info_Attach_Checked
        {
            get { return _is_info_attach_checked; }
            set
            {
                _is_info_attach_checked = value;

                Properties.Settings.Default.Is_Info_Attach_Checked = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("Is_Info_Attach_Checked");
            }
        }

        public string Key_Attribute
        {
            get { return key_attribute; }
            set
            {
                // Trimming means " Id " and "Id" are stored and checked as the same key, and a key
                // made only of spaces becomes empty and fails validation.
                key_attribute = value.Trim();
                Properties.Settings.Default.Key_Attribute = key_attribute;
                Properties.Settings.Default.Save();
                OnPropertyChanged("Key_Attribute");
            }
        }


        public double Trans_X
        {
            get
            {
                return trans_x;
            }

            // Unlike the checkbox and path setters, the translation and rotation setters update
            // the setting without calling Save, so these values are written to disk only when a
            // later setter saves.
            set
            {
                trans_x = value;
                Properties.Settings.Default.Trans_X = trans_x;
                OnPropertyChanged("Trans_X");
            }
        }

        public double Trans_Y
        {
            get
            {
                return trans_y;
            }
            set
            {
                trans_y = value;
                Properties.Settings.Default.Trans_Y = trans_y;
                OnPropertyChanged("Trans_Y");
            }
        }

        public double Trans_Z
        {
            get
            {
                return trans_z;
            }
            set
            {
                trans_z = value;
                Properties.Settings.Default.Trans_Z = trans_z;
                OnPropertyChanged("Trans_Z");
            }
        }

        public string[] Files
        {
            get
            {
                return files;
            }

            // The file list comes from the constructor argument and is not saved to the user
            // settings.
            set
            {
                files = value;
                OnPropertyChanged("Files");
            }
        }

        public double Rotation
        {
            get
            {
                return rotation;
            }

            set
            {
                rotation = value;
                Properties.Settings.Default.Rotation = rotation;
                OnPropertyChanged("Rotation");
            }
        }

        public bool Is_Transform_Checked
        {
            get
            {
                return _is_tranform_checked;
            }

            set
            {
                _is_tranform_checked = value;

                Properties.Settings.Default.Is_Transform_Checked = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("Is_Transform_Checked");
            }
        }

        

        /// <summary>
        /// now should be able to get attributes to attach 
        /// </summary>
        public string Attribute_File_Path
        {
            get
            {
                return this.attribute_path;
            }
            set
            {
                this.attribute_path = value;

                Properties.Settings.Default.Information_Sheet_Path = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("Attribute_File_Path");
            }
        }

        public string Param_Rule_Path
        {
            get
            {
                return this.params_rule_path;
            }
            set
            {
                this.params_rule_path = value;

                Properties.Settings.Default.Param_Rule_Path = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("Param_Rule_Path");
            }
        }

        public void Select_Attribute_File()
        {
            string file_path = null;
            // When the picker reports failure, the stored path stays as it was.
            if (!IO_Handler.try_select_a_file(out file_path))
            {
                this.Log_Message("file selection failed", false);
                return;
            }

            // The file is rejected unless its headers can be read, so a path that is not CSV is
            // never stored.
            if (Csv_Handler.get_headers(file_path) is null)
            {
                this.Log_Message("csv file is invalid", false);
                return;
            }

            // The path is assigned only after both checks pass, and the setter saves it at once.
            Attribute_File_Path = file_path;
            this.Log_Message("attributes file selected", true);
        }

        public void Select_Params_Rule()
        {
            string file_path = null;
            if (!IO_Handler.try_select_a_file(out file_path))
            {
                this.Log_Message("file selection failed", false);
                return;
            }

            // Uses the same CSV header check as the attribute file before the rule path is
            // accepted.
            if (Csv_Handler.get_headers(file_path) is null)
            {
                this.Log_Message("csv file is invalid", false);
                return;
            }

            Param_Rule_Path = file_path;
            this.Log_Message("attributes file selected", true);
        }

        public void Load_Settings()
        {
            string msg = null;
            // On success the displayed and saved content becomes the compiler's ToString output;
            // on failure the content is cleared and the compiler's own message is logged instead.
            if (compiler.compile_file(this.Settings_Path, out msg))
            {
                this.Settings_Content = compiler.ToString();
                this.Log_Message("Settings are updated successfully.", true);
                return;
            }

            // Clearing on failure keeps content from an earlier successful load from standing
            // beside a settings path that no longer compiles.
            this.Settings_Content = "";
            this.Log_Message(msg, false);

        }

        public void Clear_Settings()
        {

            // Only the compiled text is cleared; Settings_Path and Is_Settings_Checked keep their
            // values, so Load_Settings can rebuild the text from the same file.
            this.Settings_Content = "";
            this.Log_Message("Addtional Settings Cleared", true);

        }

        public void Select_Settings()
        {
            string file_path = null;
            if (!IO_Handler.try_select_a_file(out file_path))
            {
                this.Log_Message("file selection failed", false);
                return;
            }

            // A settings file must also pass the CSV header check before it is selected; picking
            // it does not compile it, which is left to Load_Settings.
            if (Csv_Handler.get_headers(file_path) is null)
            {
                this.Log_Message("csv file is invalid", false);
                return;
            }

            this.Settings_Path = file_path;
            Log_Message("settings file selected", true);

        }


        public void Clear_Parameter_Rule()
        {
            // An empty path is saved in place of the previous one, so the cleared state also
            // carries over to the next run.
            this.Param_Rule_Path = "";
            this.Log_Message("Parameter Rule Cleared.", true);
        }

        public void Select_Output_Directory()
        {
        }

        public bool Is_Combination_Checked
        {
            get
            {
                return _is_combination_checked;
            }
            // Turning this on makes validate_vm_data require an existing output directory and a
            // usable file name.
            set
            {
                _is_combination_checked = value;
                Properties.Settings.Default.Is_Combination_Checked = value;
                Properties.Settings.Default.Save();
                OnPropertyChanged("Is_Combination_Checked");
            }
        }

        private bool _is_combination_checked;
        private string _output_directory;
        private string _output_filename;

        public string OutputDirectory
        {
            get
            {
                return this._output_directory;
            }
            // This setter saves the value but raises no change notification, so a bound view is
            // not told when the directory is assigned in code.
            set
            {
                _output_directory = value;
                Properties.Settings.Default.OutputDirectory = value;
                Properties.Settings.Default.Save();
            }
        }

        public string OutputFilename
        {
            get
            {
                return this._output_filename;
            }
            // As with OutputDirectory, the value is saved immediately and no change notification
            // is raised.
            set
            {
                this._output_filename = value;
                Properties.Settings.Default.OutputFilename = value;
                Properties.Settings.Default.Save();
            }
        }
    }
}
