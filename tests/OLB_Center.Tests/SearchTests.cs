/*
 * Tests the institution search at two levels: QBFISearch over the shipped directory loaded by the
 * mock signup manager, and SearchEngine filled directly with names. The engine tests pin down
 * fuzzy matching: how many wrong characters are tolerated and where, prefix matching and its
 * limits, whole-word exact matching, and the order of results.
 */
using System.Collections.Generic;
using System.Linq;
using OLB_Center.WPF.Model.FIDIRParser;
using OLB_Center.WPF.ViewModel.Signup;
using Xunit;

public class SearchTests
{
    private static QBFISearch ShippedSearch()
    {
        // Building the model loads the directory into FIListFileImplStatic, which Init then reads;
        // the model itself is discarded.
        new MockSignupManager().GetSignupModel();
        QBFISearch search = new QBFISearch();
        search.Init(FIListFileImpl.FIListFileImplStatic.FIRecordList);
        return search;
    }

    private static SearchEngine Engine(params string[] names)
    {
        SearchEngine engine = new SearchEngine();
        foreach (string name in names)
        {
            // Each result's FIName is the inserted name, so the tests can compare names.
            engine.Insert(name, new FISearchResult(true, 0, SearchType.CONTENT_SERVICE_NAME, 0, name));
        }
        return engine;
    }

    private static List<string> Names(List<FISearchResult> results)
    {
        return results.Select(r => r.FIName).ToList();
    }

    [Fact]
    public void QBFISearchFindsShippedInstitutionsFuzzilyAndNeverInactiveOnes()
    {
        QBFISearch search = ShippedSearch();

        // The typo in "harbr" still matches, and "old mill" gives nothing.
        Assert.Equal(new[] { "Harbor Trust Bank" }, search.GetSearchResults("harbr trust"));
        Assert.Equal(new[] { "Summit Card Services", "Summit National Bank" }, search.GetSearchResults("Summit"));
        Assert.Empty(search.GetSearchResults("old mill"));
    }

    [Fact]
    public void MostCommonResultsKeepAtMostFourPopularInstitutions()
    {
        QBFISearch search = ShippedSearch();

        // Summit Card Services is not popular, so only the bank is returned; the bank query
        // returns four, in this order.
        Assert.Equal(new[] { "Summit National Bank" }, search.GetMostCommonResults("summit"));
        Assert.Equal(new[] { "Harbor Trust Bank", "Prairie State Bank", "Summit National Bank", "Riverbend Savings Bank" },
                     search.GetMostCommonResults("bank"));
    }

    [Fact]
    public void AMismatchIsAllowedOnlyOnceEnoughCharactersMatched()
    {
        SearchEngine engine = Engine("Harbor Trust");

        // One wrong character in the fifth position matches, while the same mistake in the second
        // position, or two wrong characters, do not.
        Assert.Single(engine.Find("harbpr"));
        Assert.Empty(engine.Find("hsrbor"));
        Assert.Empty(engine.Find("harxyr"));
    }

    [Fact]
    public void FindExactMatchesWholeWordsWhileFindAlsoTakesPrefixes()
    {
        SearchEngine engine = Engine("Harbor Trust", "Harbor Federal");

        // FindExact ignores case and word order but needs whole words, so "harbo" fails there;
        // Find takes it as a prefix and returns both names, sorted.
        Assert.Equal(new[] { "Harbor Trust" }, Names(engine.FindExact("TRUST harbor")));
        Assert.Empty(engine.FindExact("harbo"));
        Assert.Equal(new[] { "Harbor Federal", "Harbor Trust" }, Names(engine.Find("harbo")));
        // A query made only of separators and a null query are invalid, and Find on null returns
        // an empty list.
        Assert.False(engine.IsValidSearch(" - "));
        Assert.False(engine.IsValidSearch(null));
        Assert.Empty(engine.Find(null));
        Assert.Equal(2, engine.Size());
    }

    [Fact]
    public void PrefixesAreLimitedBySuffixLengthAndCountButTheLastWordMayBeForced()
    {
        SearchEngine engine = Engine("Summit National Bank");
        // Under these limits "sum" still matches, but "su" does not, and the two-word prefix query
        // finds nothing.
        FuzzyMatchSettings prefixes = new FuzzyMatchSettings { PrefixMatching = true, MaxPrefixExtension = 1, MaxPrefixMatches = 1 };

        Assert.Single(engine.Find("sum", prefixes));
        Assert.Empty(engine.Find("su", prefixes));
        Assert.Empty(engine.Find("sum nat", prefixes));

        // Forced prefix matching lets the last word "n" match as a prefix, but the earlier word
        // "s" is not extended.
        FuzzyMatchSettings typing = new FuzzyMatchSettings { ForcePrefixMatching = true };
        Assert.Single(engine.Find("summit n", typing));
        Assert.Empty(engine.Find("s national", typing));
    }

    [Fact]
    public void ResultsComeWithFewestMismatchesFirstThenEarliestMatch()
    {
        SearchEngine engine = Engine("First Bank of Maple", "Maple Bank", "Maplx Trust");

        // Maple Bank matches at its first word and First Bank of Maple at a later one, both
        // exactly; Maplx Trust needs one mismatch and comes last.
        Assert.Equal(new[] { "Maple Bank", "First Bank of Maple", "Maplx Trust" }, Names(engine.Find("maple")));
    }

    [Fact]
    public void MismatchToleranceOutsideItsRangeIsIgnored()
    {
        FuzzyMatchSettings settings = new FuzzyMatchSettings { MisMatchPercent = 0.2 };
        // The out-of-range 0.9 leaves 0.2 in place, and with 0.2 a four-character word allows one
        // mismatch.
        settings.MisMatchPercent = 0.9;

        Assert.Equal(0.2, settings.MisMatchPercent);
        Assert.Equal(1, settings.GetMaxMismatch(4));
        Assert.Equal(0, settings.GetMaxAllowedSuffix(3, 0));
    }
}
