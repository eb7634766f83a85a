/*
 * A contract for a string-keyed index of FISearchResult lists, with exact, plain and fuzzy
 * lookups, default fuzzy settings and character set, and a compaction step.
 */
using System.Collections.Generic;

namespace OLB_Center.WPF.Model.FIDIRParser
{
    public interface IStringDictionary
    {
        CharacterSet DefaultCharSet { get; set; }
        int Size();
        void Insert(string key, FISearchResult value);
        void Compact();
        bool IsCompact();
        List<FISearchResult> FindExact(string key);
        List<FISearchResult> Find(string key);
        List<FISearchResult> Find(string query, FuzzyMatchSettings fuzzy);
        FuzzyMatchSettings DefaultFuzzyMatchSettings { get; set; }
        bool IsValidSearch(string key);
    }
}
