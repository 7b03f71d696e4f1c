/*
 * Holds the options for exporting spreadsheet rows as vCard files, with one shared session
 * instance exposed through Current. The first read of Current builds factory defaults and then
 * overlays values from a user XML file in the application data folder, if that file can be read;
 * SaveToUserDefaults writes an instance back to the same file. Clone, MergeAdvancedFrom and
 * CopyAll copy fields between instances and replace null strings with defaults as they go. The
 * mapping helpers turn stored combo-box indexes into vCard type tokens and fall back to the first
 * entry when an index is out of range.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ExcelCsvToVCard
{
    /// <summary>
    /// Export options for VCF export.
    /// Session state: <see cref="Current"/> holds the live instance.
    /// </summary>
    [Serializable]
    public sealed class ExportPreferences
    {
        #region Session

        /// <summary>
        /// Guards first creation of the session so that two threads cannot each build and load
        /// their own instance.
        /// </summary>
        private static readonly object InitLock = new object();
        /// <summary>
        /// Stays null until Current is first read, and nothing here resets it afterwards.
        /// </summary>
        private static ExportPreferences _session;

        /// <summary>Session-wide state. Starts from factory defaults + optional user file.</summary>
        public static ExportPreferences Current
        {
            get
            {
                // The lock is taken on every read, not only the first. Every caller gets the same
                // object, so a change made through Current is seen by all of them.
                lock (InitLock)
                {
                    if (_session == null)
                    {
                        _session = new ExportPreferences();
                        // The constructor has already applied factory defaults, so values from the
                        // file overlay them. If loading fails, the session silently keeps the
                        // defaults.
                        TryLoadUserDefaultsInto(_session);
                    }
                    return _session;
                }
            }
        }

        #endregion

        #region Base options

        /// <summary>
        /// Only honoured when OverrideVCardVersion is true. Otherwise GetEffectiveVCardVersion
        /// derives the version from CompatibilityFamily.
        /// </summary>
        public string VCardVersion { get; set; }
        public bool OverrideVCardVersion { get; set; }
        public VCardCompatibilityFamily CompatibilityFamily { get; set; }

        public string OutputFolder { get; set; }

        public bool FirstRowHeader { get; set; }

        #endregion

        #region Advanced options

        public bool ExportOnlyValidRows { get; set; }
        public bool RemoveEmptyContacts { get; set; }
        /// <summary>
        /// Free-form string that defaults to "Skip". Clone and CopyAll substitute "Skip" for null,
        /// while MergeAdvancedFrom keeps the current value instead.
        /// </summary>
        public string DuplicateHandling { get; set; }
        public bool SingleVcfFile { get; set; }
        /// <summary>
        /// Stored as a list position, not as a value. Nothing here reads this index; the combo
        /// indexes that the mapping helpers do read are clamped there.
        /// </summary>
        public int FileNamingIndex { get; set; }
        public string CustomNamingColumn { get; set; }
        public string FileExistsMode { get; set; }
        public int PhoneTypeComboIndex { get; set; }
        public int EmailTypeComboIndex { get; set; }
        public int AddressTypeComboIndex { get; set; }
        public int PhotoSourceIndex { get; set; }
        public string PhotoFolderPath { get; set; }
        public bool IncludePhotoInVCard { get; set; }
        public bool SplitMultiValue { get; set; }
        /// <summary>
        /// MergeAdvancedFrom and CopyAll turn both null and empty into ","; Clone replaces only
        /// null.
        /// </summary>
        public string MultiValueSeparator { get; set; }
        public bool TrimSpaces { get; set; }
        public bool FixInvalidChars { get; set; }
        public int DateFormatIndex { get; set; }
        public bool NameOrderLastFirst { get; set; }
        public bool CombineFirstLastForFullName { get; set; }
        public bool WriteEmptyVCardFields { get; set; }
        public bool GenerateExportReport { get; set; }
        public bool GenerateLogFile { get; set; }
        public bool OpenFolderAfterExport { get; set; }
        public bool VCardLineFolding { get; set; }

        public bool CsvDelimiterAutoDetect { get; set; }
        public string LastSelectedExcelSheet { get; set; }

        #endregion

        #region Constructor & factory

        /// <summary>
        /// XmlSerializer creates instances through this parameterless constructor. As a result, any
        /// element missing from the XML file keeps its factory default after deserialization.
        /// </summary>
        public ExportPreferences()
        {
            ApplyFactoryDefaults();
        }

        /// <summary>Factory defaults (same as a fresh install without user XML).</summary>
        public void ApplyFactoryDefaults()
        {
            OverrideVCardVersion = false;
            CompatibilityFamily = VCardCompatibilityFamily.GoogleContacts;
            // Must come after CompatibilityFamily is set, because the recommended version depends
            // on it.
            VCardVersion = VCardExportTargeting.RecommendedVersion(CompatibilityFamily);
            OutputFolder = string.Empty;
            FirstRowHeader = true;

            ExportOnlyValidRows = true;
            RemoveEmptyContacts = true;
            DuplicateHandling = "Skip";
            SingleVcfFile = true;
            FileNamingIndex = 0;
            CustomNamingColumn = string.Empty;
            FileExistsMode = "Overwrite";
            PhoneTypeComboIndex = 0;
            EmailTypeComboIndex = 0;
            AddressTypeComboIndex = 0;
            PhotoSourceIndex = 0;
            PhotoFolderPath = string.Empty;
            IncludePhotoInVCard = true;
            SplitMultiValue = true;
            MultiValueSeparator = ",";
            TrimSpaces = true;
            FixInvalidChars = true;
            DateFormatIndex = 0;
            NameOrderLastFirst = false;
            CombineFirstLastForFullName = true;
            WriteEmptyVCardFields = false;
            GenerateExportReport = true;
            GenerateLogFile = true;
            OpenFolderAfterExport = true;
            VCardLineFolding = true;
            CsvDelimiterAutoDetect = true;
            LastSelectedExcelSheet = string.Empty;
        }

        /// <summary>
        /// Constructing the new object first runs ApplyFactoryDefaults, and the initializer then
        /// overwrites every property. VCardVersion is copied as is, even when null.
        /// </summary>
        public ExportPreferences Clone()
        {
            return new ExportPreferences
            {
                VCardVersion = VCardVersion,
                OverrideVCardVersion = OverrideVCardVersion,
                CompatibilityFamily = CompatibilityFamily,
                OutputFolder = OutputFolder ?? string.Empty,
                FirstRowHeader = FirstRowHeader,
                ExportOnlyValidRows = ExportOnlyValidRows,
                RemoveEmptyContacts = RemoveEmptyContacts,
                DuplicateHandling = DuplicateHandling ?? "Skip",
                SingleVcfFile = SingleVcfFile,
                FileNamingIndex = FileNamingIndex,
                CustomNamingColumn = CustomNamingColumn ?? string.Empty,
                FileExistsMode = FileExistsMode ?? "Overwrite",
                PhoneTypeComboIndex = PhoneTypeComboIndex,
                EmailTypeComboIndex = EmailTypeComboIndex,
                AddressTypeComboIndex = AddressTypeComboIndex,
                PhotoSourceIndex = PhotoSourceIndex,
                PhotoFolderPath = PhotoFolderPath ?? string.Empty,
                IncludePhotoInVCard = IncludePhotoInVCard,
                SplitMultiValue = SplitMultiValue,
                MultiValueSeparator = MultiValueSeparator ?? ",",
                TrimSpaces = TrimSpaces,
                FixInvalidChars = FixInvalidChars,
                DateFormatIndex = DateFormatIndex,
                NameOrderLastFirst = NameOrderLastFirst,
                CombineFirstLastForFullName = CombineFirstLastForFullName,
                WriteEmptyVCardFields = WriteEmptyVCardFields,
                GenerateExportReport = GenerateExportReport,
                GenerateLogFile = GenerateLogFile,
                OpenFolderAfterExport = OpenFolderAfterExport,
                VCardLineFolding = VCardLineFolding,
                CsvDelimiterAutoDetect = CsvDelimiterAutoDetect,
                LastSelectedExcelSheet = LastSelectedExcelSheet ?? string.Empty
            };
        }

        /// <summary>Copies every advanced / operational field from <paramref name="w"/> into this instance.</summary>
        public void MergeAdvancedFrom(ExportPreferences w)
        {
            // A null source leaves this instance unchanged. CompatibilityFamily and OutputFolder
            // are never copied from the source, so this instance keeps its own.
            if (w == null) return;
            FirstRowHeader = w.FirstRowHeader;
            ExportOnlyValidRows = w.ExportOnlyValidRows;
            RemoveEmptyContacts = w.RemoveEmptyContacts;
            DuplicateHandling = w.DuplicateHandling ?? DuplicateHandling;
            SingleVcfFile = w.SingleVcfFile;
            FileNamingIndex = w.FileNamingIndex;
            CustomNamingColumn = w.CustomNamingColumn ?? string.Empty;
            FileExistsMode = w.FileExistsMode ?? FileExistsMode;
            PhoneTypeComboIndex = w.PhoneTypeComboIndex;
            EmailTypeComboIndex = w.EmailTypeComboIndex;
            AddressTypeComboIndex = w.AddressTypeComboIndex;
            PhotoSourceIndex = w.PhotoSourceIndex;
            PhotoFolderPath = w.PhotoFolderPath ?? string.Empty;
            IncludePhotoInVCard = w.IncludePhotoInVCard;
            SplitMultiValue = w.SplitMultiValue;
            MultiValueSeparator = string.IsNullOrEmpty(w.MultiValueSeparator) ? "," : w.MultiValueSeparator;
            TrimSpaces = w.TrimSpaces;
            FixInvalidChars = w.FixInvalidChars;
            DateFormatIndex = w.DateFormatIndex;
            NameOrderLastFirst = w.NameOrderLastFirst;
            CombineFirstLastForFullName = w.CombineFirstLastForFullName;
            WriteEmptyVCardFields = w.WriteEmptyVCardFields;
            GenerateExportReport = w.GenerateExportReport;
            GenerateLogFile = w.GenerateLogFile;
            OpenFolderAfterExport = w.OpenFolderAfterExport;
            VCardLineFolding = w.VCardLineFolding;
            CsvDelimiterAutoDetect = w.CsvDelimiterAutoDetect;
            LastSelectedExcelSheet = w.LastSelectedExcelSheet ?? string.Empty;
            // When the override is on, the version is normalized: " 4.0 " becomes "4.0", while
            // "5.0" or null both become "3.0". When it is off, the version is recomputed from this
            // instance's own family, not the source's.
            OverrideVCardVersion = w.OverrideVCardVersion;
            if (OverrideVCardVersion)
            {
                string v = (w.VCardVersion ?? "3.0").Trim();
                VCardVersion = (v == "2.1" || v == "3.0" || v == "4.0") ? v : "3.0";
            }
            else
                VCardVersion = VCardExportTargeting.RecommendedVersion(CompatibilityFamily);
        }

        /// <summary>2.1 / 3.0 / 4.0 normalized, or recommended for family when override is off.</summary>
        public string GetEffectiveVCardVersion()
        {
            // Applies the same normalization as MergeAdvancedFrom without storing the result. For
            // example, an override with "2.1 " returns "2.1", and one with "3" returns "3.0".
            if (OverrideVCardVersion)
            {
                string v = (VCardVersion ?? "3.0").Trim();
                if (v == "2.1" || v == "3.0" || v == "4.0")
                    return v;
                return "3.0";
            }

            return VCardExportTargeting.RecommendedVersion(CompatibilityFamily);
        }

        #endregion

        #region User defaults file

        public static string UserDefaultsPath
        {
            get
            {
                // Environment.GetFolderPath with ApplicationData resolves to the per-user
                // application data folder, which gets an application subfolder here.
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ExcelCsvToVCard");
                return Path.Combine(dir, "export_user_defaults.xml");
            }
        }

        public static void EnsureUserDefaultsDir()
        {
            string dir = Path.GetDirectoryName(UserDefaultsPath);
            // CreateDirectory also creates any missing parent folders. The Exists check only skips
            // a call when the folder is already there.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Returns true only when the file exists, deserializes to an ExportPreferences and is
        /// copied into target. Any exception, such as malformed XML or denied access, returns false
        /// with target left untouched.
        /// </summary>
        public static bool TryLoadUserDefaultsInto(ExportPreferences target)
        {
            try
            {
                string path = UserDefaultsPath;
                if (!File.Exists(path)) return false;
                using (FileStream fs = File.OpenRead(path))
                {
                    var s = new XmlSerializer(typeof(ExportPreferences));
                    // The as cast yields null when the root object is of another type, and that
                    // case is reported as a failed load.
                    var loaded = s.Deserialize(fs) as ExportPreferences;
                    if (loaded == null) return false;
                    CopyAll(loaded, target);
                    return true;
                }
            }
            catch { return false; }
        }

        /// <summary>
        /// Unlike loading, this lets IO and serialization exceptions reach the caller. File.Create
        /// truncates an existing file before writing.
        /// </summary>
        public static void SaveToUserDefaults(ExportPreferences p)
        {
            EnsureUserDefaultsDir();
            var s = new XmlSerializer(typeof(ExportPreferences));
            using (FileStream fs = File.Create(UserDefaultsPath))
                s.Serialize(fs, p);
        }

        /// <summary>
        /// Unlike MergeAdvancedFrom, this copies CompatibilityFamily and OutputFolder too.
        /// VCardVersion is taken without normalization, and a null source version keeps the
        /// destination's value.
        /// </summary>
        private static void CopyAll(ExportPreferences src, ExportPreferences dst)
        {
            dst.VCardVersion = src.VCardVersion ?? dst.VCardVersion;
            dst.OverrideVCardVersion = src.OverrideVCardVersion;
            dst.CompatibilityFamily = src.CompatibilityFamily;
            dst.OutputFolder = src.OutputFolder ?? string.Empty;
            dst.FirstRowHeader = src.FirstRowHeader;
            dst.ExportOnlyValidRows = src.ExportOnlyValidRows;
            dst.RemoveEmptyContacts = src.RemoveEmptyContacts;
            dst.DuplicateHandling = src.DuplicateHandling ?? "Skip";
            dst.SingleVcfFile = src.SingleVcfFile;
            dst.FileNamingIndex = src.FileNamingIndex;
            dst.CustomNamingColumn = src.CustomNamingColumn ?? string.Empty;
            dst.FileExistsMode = src.FileExistsMode ?? "Overwrite";
            dst.PhoneTypeComboIndex = src.PhoneTypeComboIndex;
            dst.EmailTypeComboIndex = src.EmailTypeComboIndex;
            dst.AddressTypeComboIndex = src.AddressTypeComboIndex;
            dst.PhotoSourceIndex = src.PhotoSourceIndex;
            dst.PhotoFolderPath = src.PhotoFolderPath ?? string.Empty;
            dst.IncludePhotoInVCard = src.IncludePhotoInVCard;
            dst.SplitMultiValue = src.SplitMultiValue;
            dst.MultiValueSeparator = string.IsNullOrEmpty(src.MultiValueSeparator) ? "," : src.MultiValueSeparator;
            dst.TrimSpaces = src.TrimSpaces;
            dst.FixInvalidChars = src.FixInvalidChars;
            dst.DateFormatIndex = src.DateFormatIndex;
            dst.NameOrderLastFirst = src.NameOrderLastFirst;
            dst.CombineFirstLastForFullName = src.CombineFirstLastForFullName;
            dst.WriteEmptyVCardFields = src.WriteEmptyVCardFields;
            dst.GenerateExportReport = src.GenerateExportReport;
            dst.GenerateLogFile = src.GenerateLogFile;
            dst.OpenFolderAfterExport = src.OpenFolderAfterExport;
            dst.VCardLineFolding = src.VCardLineFolding;
            dst.CsvDelimiterAutoDetect = src.CsvDelimiterAutoDetect;
            dst.LastSelectedExcelSheet = src.LastSelectedExcelSheet ?? string.Empty;
        }

        #endregion

        #region Mapping helpers

        public string GetPhoneTypeToken()
        {
            // Position 0 means automatic detection and maps to "AUTO". For example, index 6 gives
            // "WORK,FAX", and index 9 is clamped to 0, which also gives "AUTO".
            string[] items = { "Auto detect", "CELL", "HOME", "WORK", "IPHONE", "MAIN", "WORK,FAX" };
            int i = PhoneTypeComboIndex;
            if (i < 0 || i >= items.Length) i = 0;
            string sel = items[i];
            if (string.Equals(sel, "Auto detect", StringComparison.OrdinalIgnoreCase))
                return "AUTO";
            // Upper-cases the entry and strips spaces. The current entries are already upper case
            // and contain no spaces, so they pass through unchanged.
            return sel.Trim().ToUpperInvariant().Replace(" ", "");
        }

        public string GetEmailTypeToken()
        {
            // Index -1 or 4 is clamped to 0 and yields "INTERNET".
            string[] items = { "INTERNET", "WORK", "HOME", "OTHER" };
            int i = EmailTypeComboIndex;
            if (i < 0 || i >= items.Length) i = 0;
            return items[i].Trim().ToUpperInvariant();
        }

        public string GetAdrTypeToken()
        {
            // Any out-of-range index falls back to "WORK".
            string[] items = { "WORK", "HOME", "OTHER" };
            int i = AddressTypeComboIndex;
            if (i < 0 || i >= items.Length) i = 0;
            return items[i].Trim().ToUpperInvariant();
        }

        public string GetPhotoModeText()
        {
            // Only index 1 selects folder matching; every other value, including negative ones,
            // reports the Excel path mode.
            return PhotoSourceIndex == 1 ? "From Folder Match" : "From Excel Path";
        }

        #endregion
    }
    
    /// <summary>
    /// Pairs a fixed English key with display text that is localized when shown. A null key is
    /// stored as an empty string.
    /// </summary>
    internal sealed class LocalizedListItem
    {
        public string English { get; }
        public LocalizedListItem(string english)
        {
            English = english ?? string.Empty;
        }
        /// <summary>
        /// The text is looked up through LanguageLoader on each ToString call, so a list shows
        /// whatever that loader returns at the time it draws.
        /// </summary>
        public override string ToString() => LanguageLoader.returnLanguageText(English);
    }
}
