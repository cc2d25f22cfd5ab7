namespace EvraRix.AppModule
{
    /// <summary>
    /// Where the scan hands its result rows.
    /// </summary>
    interface IResultViewSiteCli
    {
        void AddListItem(PrivacyListViewContentsCli contents);

        void AddHistoryListItem(PrivacyHistoryListViewContentsCli contents);
    }
}
