/*
 * A contract for an FI search engine that is built from a string-keyed sorted list of FI records
 * and can be rebuilt from one.
 */
using System.Collections.Generic;

namespace OLB_Center.WPF.Model.FIDIRParser
{
    public interface IQBFISearch
    {
        void Init(SortedList<string, IFIRecord> fiList);
        void RefreshEngine(SortedList<string, IFIRecord> fiList);
        List<string> GetMostCommonResults(string searchText);
        List<string> GetSearchResults(string searchText);
    }
}
