namespace EvraRix.AppModule
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// One stored search: its record's name (the time it ran, yyyyMMddHHmmss) and the rows it
    /// found. The record file holds one row a line.
    /// </summary>
    class PrivacyHistoryListViewContentsCli
    {
        public string name;
        public List<PrivacyListViewContentsCli> rows;

        public PrivacyHistoryListViewContentsCli(string name, List<PrivacyListViewContentsCli> rows)
        {
            this.name = name;
            this.rows = rows;
        }

        public DateTime date => DateTime.ParseExact(name, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

        /// <summary>
        /// The finds of each data type over all rows.
        /// </summary>
        public int[] totals => Enumerable.Range(0, PrivacyManagerProxy.Patterns.Length).Select(i => rows.Sum(row => row.counts[i])).ToArray();

        public void Save(string folder)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, name), rows.Select(row => row.ToString()));
        }

        public static PrivacyHistoryListViewContentsCli Load(string path)
        {
            return new PrivacyHistoryListViewContentsCli(Path.GetFileNameWithoutExtension(path), File.ReadAllLines(path).Select(PrivacyListViewContentsCli.Parse).ToList());
        }
    }
}
