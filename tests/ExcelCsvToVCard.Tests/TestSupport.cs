/*
 * Helpers shared by the tests: the static constructor points XDG_CONFIG_HOME at a fresh temporary
 * folder, Reset puts the program's static state back to defaults, and the reflection helpers reach
 * members by name. Parallel tests are turned off because every test shares those static fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExcelCsvToVCard.Tests
{
    /// <summary>Temporary folders, the program's private members, and a clean program state for each test.</summary>
    internal static class TestSupport
    {
        /// <summary>
        /// Covers instance and static, public and non-public members, so Call, Get and Set can
        /// reach any of them by name.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static TestSupport()
        {
            // The user's defaults and log go to a folder of the tests' own.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewTempDir());
        }

        /// <summary>
        /// Called at the start of a test so that sheets, mappings and loaded language dictionaries
        /// from an earlier test do not carry over.
        /// </summary>
        public static void Reset()
        {
            Program.dtt = new DataTable();
            Program.lstMapping.Clear();
            Program.sheetNames = new List<string>();
            Program.selectedSheet = string.Empty;
            Program.ExcelFileName = string.Empty;
            Program.language_Text = "english";
            Program.pickFromTag = false;
            Program.tempFromText = false;
            LanguageLoader.languageDictionaries.Clear();
            Program.isDemo = true;
            Program.CsvUseAutoDelimiterDetect = true;
            ExportPreferences.Current.ApplyFactoryDefaults();
        }

        public static string NewTempDir()
        {
            // The GUID's "N" format gives 32 hex digits with no hyphens, so each call makes a new
            // folder.
            string dir = Path.Combine(Path.GetTempPath(), "vcard-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        public static object Call(object target, string method, params object[] args)
        {
            // Passing a Type means a static method, so Invoke gets a null instance.
            Type type = target as Type ?? target.GetType();
            try
            {
                return type.GetMethod(method, Members).Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the invoked method's own exception, so tests can assert on its type
                // rather than on the reflection wrapper.
                throw ex.InnerException;
            }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Members).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }
    }
}
