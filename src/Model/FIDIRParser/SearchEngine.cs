using System;
using System.Collections.Generic;
using System.Linq;

namespace OLB_Center.WPF.Model.FIDIRParser
{
    /// <summary>
    /// Indexes the words of each inserted name. A query finds an entry when every word of the
    /// query matches one of the entry's words within the fuzzy settings; the results come with
    /// the fewest mismatched characters first, then the earliest match, then by name.
    /// </summary>
    public class SearchEngine : IStringDictionary
    {
        private readonly Dictionary<string, List<SearchToken>> _index = new Dictionary<string, List<SearchToken>>();
        private int _size;
        private bool _isCompact = true;

        public CharacterSet DefaultCharSet { get; set; } = CharacterSet.ALPHA_NUMERIC_LC;

        /// <summary>
        /// One mismatch in five characters, a prefix of any word (the last one as typed) of at
        /// most two words.
        /// </summary>
        public FuzzyMatchSettings DefaultFuzzyMatchSettings { get; set; } = new FuzzyMatchSettings
        {
            MisMatchPercent = 0.2,
            PrefixMatching = true,
            ForcePrefixMatching = true,
            MaxPrefixMatches = 2
        };

        public int Size()
        {
            return _size;
        }

        public void Insert(string key, FISearchResult value)
        {
            foreach (KeyValuePair<int, string> word in Words(key))
            {
                List<SearchToken> tokens;
                if (!_index.TryGetValue(word.Value, out tokens))
                {
                    _index[word.Value] = tokens = new List<SearchToken>();
                }
                tokens.Add(new SearchToken(word.Key, word.Value.Length, value));
            }
            _size++;
            _isCompact = false;
        }

        /// <summary>
        /// Orders each word's tokens by id and frees the lists' spare room.
        /// </summary>
        public void Compact()
        {
            foreach (List<SearchToken> tokens in _index.Values)
            {
                tokens.Sort();
                tokens.TrimExcess();
            }
            _isCompact = true;
        }

        public bool IsCompact()
        {
            return _isCompact;
        }

        /// <summary>
        /// Default settings match whole words with no mismatch.
        /// </summary>
        public List<FISearchResult> FindExact(string key)
        {
            return Find(key, new FuzzyMatchSettings());
        }

        public List<FISearchResult> Find(string key)
        {
            return Find(key, DefaultFuzzyMatchSettings);
        }

        public List<FISearchResult> Find(string query, FuzzyMatchSettings fuzzy)
        {
            List<string> queryWords = Words(query).Select(word => word.Value).ToList();
            Dictionary<FISearchResult, Candidate> candidates = new Dictionary<FISearchResult, Candidate>();
            for (int i = 0; i < queryWords.Count; i++)
            {
                // The last word may still be being typed, so a forced prefix match counts for it.
                bool forcePrefix = fuzzy.ForcePrefixMatching && i == queryWords.Count - 1;
                foreach (KeyValuePair<string, List<SearchToken>> entry in _index)
                {
                    bool isPrefix;
                    int mismatches = MatchWord(queryWords[i], entry.Key, fuzzy, forcePrefix, out isPrefix);
                    if (mismatches < 0)
                    {
                        continue;
                    }
                    foreach (SearchToken token in entry.Value)
                    {
                        Candidate candidate;
                        if (!candidates.TryGetValue(token.Value, out candidate))
                        {
                            candidates[token.Value] = candidate = new Candidate(queryWords.Count);
                        }
                        candidate.Add(i, mismatches, isPrefix && !forcePrefix, token.getTokenPosition());
                    }
                }
            }
            return candidates.Where(c => c.Value.IsMatch(fuzzy.MaxPrefixMatches))
                             .OrderBy(c => c.Value.Mismatches)
                             .ThenBy(c => c.Value.Position)
                             .ThenBy(c => c.Key.FIName, StringComparer.Ordinal)
                             .Select(c => c.Key)
                             .ToList();
        }

        public bool IsValidSearch(string key)
        {
            return Words(key).Count > 0;
        }

        /// <summary>
        /// The number of mismatched characters when the word matches the query word, else -1. A
        /// longer word matches as a prefix within the allowed suffix, or always when forced.
        /// </summary>
        private static int MatchWord(string queryWord, string word, FuzzyMatchSettings fuzzy, bool forcePrefix, out bool isPrefix)
        {
            isPrefix = word.Length > queryWord.Length;
            if (word.Length < queryWord.Length)
            {
                return -1;
            }
            int matches = 0;
            int mismatches = 0;
            for (int i = 0; i < queryWord.Length; i++)
            {
                if (queryWord[i] == word[i])
                {
                    matches++;
                }
                else if (fuzzy.CanAddMismatch(matches, mismatches))
                {
                    mismatches++;
                }
                else
                {
                    return -1;
                }
            }
            if (isPrefix && !forcePrefix && word.Length - queryWord.Length > fuzzy.GetMaxAllowedSuffix(matches, mismatches))
            {
                return -1;
            }
            return mismatches;
        }

        /// <summary>
        /// The words of the text and their positions, as the character set reads them.
        /// </summary>
        private List<KeyValuePair<int, string>> Words(string text)
        {
            List<KeyValuePair<int, string>> words = new List<KeyValuePair<int, string>>();
            int start = -1;
            for (int i = 0; text != null && i <= text.Length; i++)
            {
                bool inWord = i < text.Length && IsWordChar(text[i]);
                if (inWord && start < 0)
                {
                    start = i;
                }
                else if (!inWord && start >= 0)
                {
                    words.Add(new KeyValuePair<int, string>(start, FoldCase(text.Substring(start, i - start))));
                    start = -1;
                }
            }
            return words;
        }

        private bool IsWordChar(char c)
        {
            switch (DefaultCharSet)
            {
                case CharacterSet.ALPHA:
                case CharacterSet.ALPHA_LC:
                case CharacterSet.ALPHA_UC:
                    return char.IsLetter(c);
                case CharacterSet.WORD_CHAR:
                    return char.IsLetterOrDigit(c) || c == '_';
                case CharacterSet.ASCII:
                    return c > ' ' && c < 128;
                case CharacterSet.EXTENDED_ASCII:
                    return c > ' ' && c < 256;
                default:
                    return char.IsLetterOrDigit(c);
            }
        }

        private string FoldCase(string word)
        {
            switch (DefaultCharSet)
            {
                case CharacterSet.ALPHA_UC:
                case CharacterSet.ALPHA_NUMERIC_UC:
                    return word.ToUpperInvariant();
                case CharacterSet.ALPHA:
                case CharacterSet.ALPHA_NUMERIC:
                    return word;
                default:
                    return word.ToLowerInvariant();
            }
        }

        /// <summary>
        /// The best match found so far for each query word of one entry.
        /// </summary>
        private class Candidate
        {
            private readonly int[] _mismatches;
            private readonly bool[] _isPrefix;

            public Candidate(int queryWords)
            {
                _mismatches = Enumerable.Repeat(-1, queryWords).ToArray();
                _isPrefix = new bool[queryWords];
            }

            public int Position { get; private set; } = int.MaxValue;

            public int Mismatches
            {
                get { return _mismatches.Sum(); }
            }

            public void Add(int queryWord, int mismatches, bool isPrefix, int position)
            {
                int best = _mismatches[queryWord];
                if (best < 0 || mismatches < best || (mismatches == best && !isPrefix))
                {
                    _mismatches[queryWord] = mismatches;
                    _isPrefix[queryWord] = isPrefix;
                }
                if (queryWord == 0)
                {
                    Position = Math.Min(Position, position);
                }
            }

            public bool IsMatch(int maxPrefixMatches)
            {
                return _mismatches.All(m => m >= 0) && _isPrefix.Count(p => p) <= maxPrefixMatches;
            }
        }
    }
}
