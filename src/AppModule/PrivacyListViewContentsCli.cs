namespace EvraRix.AppModule
{
    using System.IO;
    using System.Linq;

    /// <summary>
    /// One document with finds: its path and the count of each data type, in the order of
    /// PrivacyManagerProxy.Patterns.
    /// </summary>
    class PrivacyListViewContentsCli
    {
        public string filePath;
        public int[] counts;

        public PrivacyListViewContentsCli(string filePath, int[] counts)
        {
            this.filePath = filePath;
            this.counts = counts;
        }

        public string fileName => Path.GetFileName(filePath);
        public string folder => Path.GetDirectoryName(filePath);

        /// <summary>
        /// A line of a history record: the path, then the counts, split by tabs.
        /// </summary>
        public override string ToString()
        {
            return filePath + "\t" + string.Join("\t", counts);
        }

        public static PrivacyListViewContentsCli Parse(string line)
        {
            string[] parts = line.Split('\t');
            return new PrivacyListViewContentsCli(parts[0], parts.Skip(1).Select(int.Parse).ToArray());
        }
    }
}
