/*
 * Builds a search engine over the active FI records and answers text queries with FI names. Init
 * and RefreshEngine both discard the old engine and build a new one from the list given. One of
 * them must run before either query method, since the engine field is unset until then. Results
 * keep the order that Find returns them in.
 */
using System.Collections.Generic;

namespace OLB_Center.WPF.Model.FIDIRParser
{
    public class QBFISearch : IQBFISearch
    {
        private SearchEngine _searchEngine;

        private void BuildSearch(SortedList<string, IFIRecord> fiList)
        {
            _searchEngine = new SearchEngine();

            foreach (KeyValuePair<string, IFIRecord> entry in fiList)
            {
                if (entry.Value.IsActiveFi)
                {
                    long bankId = -1;
                    // TryParse sets its out value to 0 on failure, so a non-numeric BankId is
                    // stored as 0, not -1.
                    long.TryParse(entry.Value.BankId, out bankId);
                    FISearchResult r = new FISearchResult(entry.Value.IsActiveFi, bankId, SearchType.CONTENT_SERVICE_NAME, bankId, entry.Value.FiName);
                    // Each result is indexed under its key in the sorted list.
                    _searchEngine.Insert(entry.Key, r);
                }
            }
        }

        public void Init(SortedList<string, IFIRecord> fiList)
        {
            RefreshEngine(fiList);
        }

        public void RefreshEngine(SortedList<string, IFIRecord> fiList)
        {
            BuildSearch(fiList);
        }

        public List<string> GetMostCommonResults(string searchText)
        {
            List<FISearchResult> searchResults = _searchEngine.Find(searchText);
            List<string> fiList = new List<string>();
            int i = 0;
            foreach (FISearchResult r in searchResults)
            {
                // Stops once four popular results are collected; results that are not popular are
                // skipped and do not count toward the four.
                if (i >= 4)
                {
                    break;
                }
                IFIRecord fi = FIListFileImpl.FIListFileImplStatic.FIRecordList[r.FIName];
                if (fi.IsPopularFi)
                {
                    fiList.Add(r.FIName);
                    i++;
                }
            }
            return fiList;
        }

        public List<string> GetSearchResults(string searchText)
        {
            List<FISearchResult> searchResults = _searchEngine.Find(searchText);
            List<string> fiList = new List<string>();
            foreach (FISearchResult r in searchResults)
            {
                fiList.Add(r.FIName);
            }
            return fiList;
        }
    }
}
