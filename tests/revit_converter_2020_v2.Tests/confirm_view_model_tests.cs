/*
 * checks that a new confirm_view_model restores the entries of the last one, that validate_vm_data
 * refuses bad attachment or combination input and accepts good input, that the view model's
 * settings_compiler keeps valid settings files and rejects bad ones with a line number, and that
 * Csv_Handler.get_headers returns null when it cannot read a header. Inputs are written to
 * GUID-named temp files, so tests never read each other's files.
 */
using System;
using System.IO;

using Revit_Converter_2020_V2;
using Telvotro_Lib;
using Xunit;

namespace revit_converter_2020_v2.Tests
{
    /// <summary>
    /// the view models share Properties.Settings.Default, so these tests never run in parallel
    /// </summary>
    [Collection("user settings")]
    public class confirm_view_model_tests
    {
        /// <summary>
        /// the GUID name gives each call its own file, so tests never overwrite each other's input.
        /// </summary>
        private static string write_csv(string content)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// builds a GUID-named temp path but writes nothing there, so no file exists at it.
        /// </summary>
        private static string missing_path()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
        }

        [Fact]
        public void Open_lists_the_files_and_restores_the_last_values()
        {
            string[] files = { "level_1.rvt", "level_2.rvt" };
            confirm_view_model first = new confirm_view_model(files);
            Assert.Equal(files, first.Files);

            first.Is_Transform_Checked = true;
            first.Trans_X = 1.5;
            first.Trans_Y = -2;
            first.Trans_Z = 3.25;
            first.Rotation = 90;
            first.Is_Info_Attach_Checked = true;
            first.Key_Attribute = "  Mark ";
            first.Attribute_File_Path = "attributes.csv";
            first.Param_Rule_Path = "rules.csv";
            first.Is_Settings_Checked = true;
            first.Settings_Path = "settings.csv";
            first.Settings_Content = "Unit = mm";

            // a second instance must read back what the first one set, with the key attribute
            // trimmed from "  Mark " to "Mark".
            confirm_view_model second = new confirm_view_model(files);
            Assert.True(second.Is_Transform_Checked);
            Assert.Equal(new[] { 1.5, -2, 3.25, 90 }, new[] { second.Trans_X, second.Trans_Y, second.Trans_Z, second.Rotation });
            Assert.True(second.Is_Info_Attach_Checked);
            Assert.Equal("Mark", second.Key_Attribute);
            Assert.Equal("attributes.csv", second.Attribute_File_Path);
            Assert.Equal("rules.csv", second.Param_Rule_Path);
            Assert.True(second.Is_Settings_Checked);
            Assert.Equal("settings.csv", second.Settings_Path);
            Assert.Equal("Unit = mm", second.Settings_Content);
        }

        [Fact]
        public void Export_refuses_attaching_without_key_or_readable_csv()
        {
            confirm_view_model vm = new confirm_view_model(new string[0]);
            // combining is off, so only the attachment checks can refuse the export.
            vm.Is_Combination_Checked = false;
            vm.Is_Info_Attach_Checked = true;
            vm.Key_Attribute = " ";

            Assert.False(vm.validate_vm_data(out string msg));
            Assert.Equal("Please provide a key attribute", msg);

            vm.Key_Attribute = "Mark";
            // with the key now given, a path to no file must be refused with the csv message.
            vm.Attribute_File_Path = missing_path();
            Assert.False(vm.validate_vm_data(out msg));
            Assert.Equal("csv file is invalid, information cannot be attached", msg);
        }

        [Fact]
        public void Export_refuses_combining_without_directory_or_file_name()
        {
            confirm_view_model vm = new confirm_view_model(new string[0]);
            vm.Is_Info_Attach_Checked = false;
            vm.Is_Combination_Checked = true;
            // a file path that was never created is not an existing directory, so the directory
            // check fails first.
            vm.OutputDirectory = missing_path();
            vm.OutputFilename = "combined.nwc";

            Assert.False(vm.validate_vm_data(out string msg));
            Assert.Equal("Output Directory is not valid.", msg);

            vm.OutputDirectory = Path.GetTempPath();
            vm.OutputFilename = "";
            Assert.False(vm.validate_vm_data(out msg));
            Assert.Equal("Output File name is not valid", msg);
        }

        [Fact]
        public void Export_accepts_good_entries()
        {
            confirm_view_model vm = new confirm_view_model(new string[0]);
            vm.Is_Info_Attach_Checked = true;
            vm.Key_Attribute = "Mark";
            vm.Attribute_File_Path = write_csv("Mark,Room\nA1,101\n");
            vm.Is_Combination_Checked = true;
            vm.OutputDirectory = Path.GetTempPath();
            vm.OutputFilename = "combined.nwc";

            Assert.True(vm.validate_vm_data(out string _));
        }

        [Fact]
        public void Load_compiles_the_converter_settings()
        {
            confirm_view_model vm = new confirm_view_model(new string[0]);
            string path = write_csv("Name,Value\nUnit,mm\nDecimal_Places,3\nInclude_Links,true\n");

            // each value passes its name's check: mm is a listed unit, 3 is within 0 to 10, and
            // "true" parses as a bool; ToString keeps the file's order because settings is an
            // OrderedDictionary.
            Assert.True(vm.compiler.compile_file(path, out string msg));
            Assert.Equal("", msg);
            Assert.Equal(string.Join(Environment.NewLine, "Unit = mm", "Decimal_Places = 3", "Include_Links = true"),
                vm.compiler.ToString());
        }

        [Fact]
        public void Load_refuses_unknown_names_bad_values_and_missing_files()
        {
            confirm_view_model vm = new confirm_view_model(new string[0]);
            Assert.True(vm.compiler.compile_file(write_csv("Name,Value\nUnit,mm\n"), out string msg));

            Assert.False(vm.compiler.compile_file(write_csv("Name,Value\nUnit,mm\nColour,red\n"), out msg));
            // the header is raw row 1, so Colour sits on row 3; since compile_file clears settings
            // on entry, the earlier Unit = mm is dropped too.
            Assert.Contains("line 3", msg);
            Assert.Equal("", vm.compiler.ToString());

            // 11 is above the Decimal_Places limit of 10.
            Assert.False(vm.compiler.compile_file(write_csv("Name,Value\nDecimal_Places,11\n"), out msg));
            Assert.Contains("line 2", msg);

            // the row has a single field, so it fails as a setting with no value.
            Assert.False(vm.compiler.compile_file(write_csv("Name,Value\nUnit\n"), out msg));
            Assert.Contains("line 2", msg);

            // a missing file returns false before any parsing, with a "not found" message.
            Assert.False(vm.compiler.compile_file(missing_path(), out msg));
            Assert.NotEqual("", msg);
        }
    }

    public class Csv_Handler_tests
    {
        [Fact]
        public void Get_headers_reads_the_header_row_else_null()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            File.WriteAllText(path, "Mark,Room,Level\nA1,101,1\n");
            Assert.Equal(new[] { "Mark", "Room", "Level" }, Csv_Handler.get_headers(path));

            // an empty file has no row to read, so csv.Read fails and the result is null.
            File.WriteAllText(path, "");
            Assert.Null(Csv_Handler.get_headers(path));

            // once deleted, File.Exists is false and null comes back before any reading.
            File.Delete(path);
            Assert.Null(Csv_Handler.get_headers(path));
        }
    }
}
