/*
 * Searches documents for personal data, masks or locks what it finds, and keeps the settings in
 * the current user's registry. A search picks files by extension, counts each regular expression's
 * matches in their text, and hands each file with finds to the IResultViewSiteCli as a row. It
 * then saves all the rows as a history record named by the time and hands that record to the site
 * as well. Settings move between the registry and PIConfigData by reflection, one registry value
 * per public field, named after the field. Until ReadRegistry runs, the proxy uses PIConfigData's
 * defaults.
 */
namespace EvraRix.AppModule
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using Microsoft.Win32;
    using Hnc.Filter;

    /// <summary>
    /// Finds personal data in the user's documents and protects it, and keeps the settings and
    /// passwords in the registry.
    /// </summary>
    class PrivacyManagerProxy
    {
        /// <summary>
        /// The key under HKEY_CURRENT_USER that holds the settings values.
        /// </summary>
        const string RegistryPath = "Software\\TALRETEC\\EvraRix";

        /// <summary>
        /// The search history records, one file a search, named by the time it ran.
        /// </summary>
        public static readonly string ReportFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALRETEC\\User\\EvraRix\\Report\\");

        /// <summary>
        /// One expression a data type, in the order of the count columns: account, e-mail, phone,
        /// resident, card, IP address, street address and other ID numbers.
        /// </summary>
        public static readonly Regex[] Patterns =
        {
            new Regex(@"(?<![\d-])\d{3,6}-\d{2,6}-\d{5,7}(?![\d-])"),
            new Regex(@"[\w.%+-]+@[\w-]+(\.[\w-]+)*\.[A-Za-z]{2,}"),
            new Regex(@"(?<![\d-])0\d{1,2}-\d{3,4}-\d{4}(?![\d-])"),
            new Regex(@"(?<![\d-])\d{2}(0[1-9]|1[0-2])(0[1-9]|[12]\d|3[01])-[1-4]\d{6}(?![\d-])"),
            new Regex(@"(?<![\d-])\d{4}-\d{4}-\d{4}-\d{4}(?![\d-])"),
            new Regex(@"(?<![\d.])((25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(25[0-5]|2[0-4]\d|1?\d?\d)(?![\d.])"),
            new Regex(@"[가-힣\d]+(로|길) ?\d+(-\d+)?(?![\d-])"),
            new Regex(@"(?<![\w-])(\d{2}-\d{2}-\d{6}-\d{2}|[MSRODG]\d{8})(?![\w-])"),
        };

        /// <summary>
        /// The public fields of PIConfigData; each loop below matches fields to registry values by
        /// name, so their order does not matter.
        /// </summary>
        static readonly FieldInfo[] Fields = typeof(PIConfigData).GetFields();

        IResultViewSiteCli site;
        /// <summary>
        /// Replaced by a new object on each ReadRegistry, so a reference taken earlier no longer
        /// reflects later reads.
        /// </summary>
        PIConfigData config = new PIConfigData();

        public PrivacyManagerProxy(IResultViewSiteCli site)
        {
            this.site = site;
        }

        #region Settings
        public void ReadRegistry()
        {
            // Starts from the defaults, so any value missing from the registry keeps its default
            // instead of an earlier read's value.
            config = new PIConfigData();
            // When the key does not exist, key is null, every lookup below gives null, and all
            // defaults stay.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
            {
                foreach (FieldInfo field in Fields)
                {
                    object value = key?.GetValue(field.Name);
                    // Bools are stored as DWORD 0 or 1 and read back as nonzero = true;
                    // multi-string values become the folder list; strings are set as they are.
                    if (value is int)
                        field.SetValue(config, (int)value != 0);
                    else if (value is string[])
                        field.SetValue(config, new List<string>((string[])value));
                    else if (value != null)
                        field.SetValue(config, value);
                }
            }
        }

        /// <summary>
        /// Stores every field of the given settings, then reloads the proxy's copy.
        /// </summary>
        public void WriteRegistry(PIConfigData data)
        {
            // Opens the key, or creates it when it is absent.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
            {
                foreach (FieldInfo field in Fields)
                {
                    object value = field.GetValue(data);
                    // Mirror of ReadRegistry's conversions: a bool becomes 1 or 0, the list
                    // becomes a string array (stored as a multi-string), and strings stay strings.
                    if (value is bool)
                        key.SetValue(field.Name, (bool)value ? 1 : 0);
                    else if (value is List<string>)
                        key.SetValue(field.Name, ((List<string>)value).ToArray());
                    else
                        key.SetValue(field.Name, value);
                }
            }
            // Reloads so config matches the registry; when data was config itself, config becomes
            // a fresh object.
            ReadRegistry();
        }

        public void GetNativePIData(PIConfigData data)
        {
            foreach (FieldInfo field in Fields)
            {
                object value = field.GetValue(config);
                // The folder list is copied, so editing the caller's list cannot change config;
                // bools and strings are immutable and are shared as they are.
                field.SetValue(data, value is List<string> ? new List<string>((List<string>)value) : value);
            }
        }

        public string GetPIPW()
        {
            return config.m_PIPW;
        }

        public string GetFilePW()
        {
            return config.m_FilePW;
        }

        public void WriteRegistryPIPW(string password)
        {
            // Writes the whole config, so every other setting is stored again along with the
            // password.
            config.m_PIPW = password;
            WriteRegistry(config);
        }

        public void WriteRegistryFilePW(string password)
        {
            config.m_FilePW = password;
            WriteRegistry(config);
        }

        /// <summary>
        /// A Windows library (a .library-ms file or the Libraries folder) is no folder to search.
        /// </summary>
        public bool IsLibraryPath(string path)
        {
            // The trailing separator is trimmed first, so that "...\Libraries\" gives the name
            // "Libraries" and not an empty string.
            string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));
            return name.EndsWith(".library-ms", StringComparison.OrdinalIgnoreCase) || name.Equals("Libraries", StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Search
        public void SearchQuick()
        {
            // Uses the stored settings and the stored folders.
            Search(config, config.m_SearchFolders);
        }

        public void SearchAll()
        {
            // Uses the stored settings over the root of every fixed drive.
            Search(config, DriveInfo.GetDrives().Where(drive => drive.DriveType == DriveType.Fixed).Select(drive => drive.RootDirectory.FullName));
        }

        public void SearchCust(PIConfigData data)
        {
            // Uses the given settings instead of the stored ones.
            Search(data, data.m_SearchFolders);
        }

        /// <summary>
        /// Walks the folders without following links, hands each document of the chosen types
        /// with finds of the chosen data types to the view, then stores the search's history
        /// record. What cannot be read is skipped.
        /// </summary>
        void Search(PIConfigData data, IEnumerable<string> folders)
        {
            var extensions = new List<string>();
            if (data.m_SearchHwp) extensions.AddRange(new[] { ".hwp", ".hwpx" });
            if (data.m_SearchCell) extensions.Add(".cell");
            if (data.m_SearchShow) extensions.Add(".show");
            if (data.m_SearchMS) extensions.AddRange(new[] { ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx" });
            // Indexed like Patterns; an unchosen type always counts 0.
            bool[] types = DataTypes(data);

            var rows = new List<PrivacyListViewContentsCli>();
            // Folders come off a stack, so the walk is depth-first and rows arrive in no sorted
            // order.
            var pending = new Stack<string>(folders);
            while (pending.Count > 0)
            {
                string folder = pending.Pop();
                try
                {
                    // Reparse points such as junctions and symbolic links are not entered, so the
                    // walk cannot loop or leave the tree. An unreadable child ends the rest of
                    // this folder through the outer catch.
                    foreach (string child in Directory.GetDirectories(folder))
                        if ((File.GetAttributes(child) & FileAttributes.ReparsePoint) == 0)
                            pending.Push(child);
                    foreach (string file in Directory.GetFiles(folder))
                    {
                        if (!extensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
                            continue;
                        string text;
                        try
                        {
                            // An IO or access error skips only this file; any other exception ends
                            // the search before a record is saved.
                            text = DocumentFilter.GetText(file);
                        }
                        catch (Exception e) when (Unreadable(e))
                        {
                            continue;
                        }
                        int[] counts = Enumerable.Range(0, Patterns.Length).Select(i => types[i] ? Patterns[i].Matches(text).Count : 0).ToArray();
                        // A file is listed only when some chosen type has a find; for example,
                        // counts {0,2,0,0,0,0,0,0} sum to 2 and give a row.
                        if (counts.Sum() == 0)
                            continue;
                        var row = new PrivacyListViewContentsCli(file, counts);
                        rows.Add(row);
                        // Each row reaches the view as soon as it is found, before the record is
                        // written.
                        site.AddListItem(row);
                    }
                }
                catch (Exception e) when (Unreadable(e))
                {
                }
            }

            // Named to the second, so two searches in the same second write the same file, and the
            // later one replaces the earlier.
            var record = new PrivacyHistoryListViewContentsCli(DateTime.Now.ToString("yyyyMMddHHmmss"), rows);
            record.Save(ReportFolder);
            site.AddHistoryListItem(record);
        }

        /// <summary>
        /// Lists the history records stored by earlier searches.
        /// </summary>
        public void ListHistory()
        {
            // "2*" matches the time names of years 2000 to 2999. Because the names have a fixed
            // width, ordering them as strings is also ordering them by time.
            if (Directory.Exists(ReportFolder))
                foreach (string path in Directory.GetFiles(ReportFolder, "2*").OrderBy(path => path))
                    site.AddHistoryListItem(PrivacyHistoryListViewContentsCli.Load(path));
        }

        public int CountFinds(string path, int type)
        {
            // Reads the document again; type is an index into Patterns, and read errors are not
            // caught here.
            return Patterns[type].Matches(DocumentFilter.GetText(path)).Count;
        }

        static bool Unreadable(Exception e)
        {
            // Only these two exception types count as unreadable; every other exception
            // propagates.
            return e is IOException || e is UnauthorizedAccessException;
        }

        static bool[] DataTypes(PIConfigData data)
        {
            // This order must match Patterns and the count columns.
            return new[] { data.m_Account, data.m_Email, data.m_Telephone, data.m_Resident, data.m_Credit, data.m_IPAddress, data.m_Address, data.m_IndentityNum };
        }
        #endregion

        #region Protection
        /// <summary>
        /// Replaces every letter and digit of each find of the chosen data types with the chosen
        /// character.
        /// </summary>
        public void ProtectFile(string path, PIConfigData data)
        {
            // Patterns run in order on text that is already masked; digits replaced by an earlier
            // pattern no longer match a later one. m_ProtectChar must not be empty, since only its
            // first character is used.
            bool[] types = DataTypes(data);
            string text = DocumentFilter.GetText(path);
            for (int i = 0; i < Patterns.Length; i++)
            {
                if (types[i])
                    text = Patterns[i].Replace(text, find => new string(find.Value.Select(c => char.IsLetterOrDigit(c) ? data.m_ProtectChar[0] : c).ToArray()));
            }
            // The whole masked text replaces the document's content.
            DocumentFilter.PutText(path, text);
        }

        /// <summary>
        /// Sets the stored document password as the file's open password.
        /// </summary>
        public void SetFilePassword(string path)
        {
            // Always uses the stored document password, not any settings passed to other methods.
            DocumentFilter.SetOpenPassword(path, config.m_FilePW);
        }

        /// <summary>
        /// Writes the summary of the chosen history records, with their rows when asked, as the
        /// report document.
        /// </summary>
        public void SetReportData(SummaryReportWMDataInfo data)
        {
            var report = new StringBuilder();
            foreach (string name in data.historyList)
            {
                var record = PrivacyHistoryListViewContentsCli.Load(Path.Combine(ReportFolder, name));
                // Format arguments: {0} is the record's date, {1} its row count, and {2} to {9}
                // the totals of each data type.
                object[] values = new object[] { record.date, record.rows.Count }.Concat(record.totals.Cast<object>()).ToArray();
                report.AppendLine(string.Format(EvraRixApp.StringManager.GetFormatString("IDS_ReportSummary"), values));
                if (data.detailCheck)
                    foreach (var row in record.rows)
                        report.AppendLine("\t" + row);
            }
            // The report goes to fileName inside filePath and replaces any file of that name.
            DocumentFilter.PutText(Path.Combine(data.filePath, data.fileName), report.ToString());
        }
        #endregion

        #region Information
        public string GetCommonFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
        }

        public string GetCommonDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        public string GetTempFolder()
        {
            return Path.GetTempPath();
        }

        public string GetUserDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        public string GetSharedDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
        }

        public string GetWorkFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        public string GetEvraRixVersion()
        {
            // The version of this program's own assembly.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        #endregion
    }
}
