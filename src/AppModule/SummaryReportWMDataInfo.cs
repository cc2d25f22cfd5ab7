namespace EvraRix.AppModule
{
    using System.Collections.Generic;

    /// <summary>
    /// What the report dialog asks for: the report's folder and name, the history records to
    /// summarize, and whether their rows are listed too.
    /// </summary>
    class SummaryReportWMDataInfo
    {
        public string fileName;
        public string filePath;
        public List<string> historyList;
        public bool detailCheck;
    }
}
