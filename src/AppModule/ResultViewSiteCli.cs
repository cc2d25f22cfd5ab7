/*
 * Forwards list items and history list items to the privacy view held by the EvraRixApp instance,
 * looking that view up again on every call.
 */
namespace EvraRix.AppModule
{
    class ResultViewSiteCli : IResultViewSiteCli
    {
        public EvraRixView GetPrivacyView()
        {
            return EvraRixApp.Instance.privacyView;
        }

        public void AddListItem(PrivacyListViewContentsCli contents)
        {
            GetPrivacyView().AddListItem(contents);
        }

        public void AddHistoryListItem(PrivacyHistoryListViewContentsCli contents)
        {
            GetPrivacyView().AddHistoryListItem(contents);
        }
    }
}
