namespace EvraRix.AppModule
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// The stored settings: the data types to find, the document types to search, the search
    /// folders, the masking character and the two passwords.
    /// </summary>
    class PIConfigData
    {
        public bool m_Account = true;
        public bool m_Email = true;
        public bool m_Telephone = true;
        public bool m_Resident = true;
        public bool m_Credit = true;
        public bool m_IPAddress = true;
        public bool m_Address = true;
        public bool m_IndentityNum = true;

        public bool m_SearchHwp = true;
        public bool m_SearchCell = true;
        public bool m_SearchShow = true;
        public bool m_SearchMS = true;

        public List<string> m_SearchFolders = new List<string> { Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + Path.DirectorySeparatorChar };
        public string m_ProtectChar = "*";
        public string m_PIPW = string.Empty;
        public string m_FilePW = string.Empty;
    }
}
