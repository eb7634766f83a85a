/*
 * Holds the tunable thresholds for fuzzy matching and derives limits from them: how many
 * mismatches a match of a given length may carry, and how long a suffix a prefix match may extend
 * to. Each setter stores a new value and raises a property-changed notification only when the
 * value differs from the current one. The helper methods read the fields at call time, so a
 * changed setting takes effect on the next call without any rebuild.
 */
using ManagedCommon.BusienssObjects;

namespace OLB_Center.WPF.Model.FIDIRParser
{
    public class FuzzyMatchSettings : BusinessBase
    {
        /// <summary>
        /// Defaults to 1, so by default a single matched character is enough to pass the
        /// minimum-length checks below.
        /// </summary>
        private int _minRigidMatchLength = 1;
        private int _maxPrefixMatches;
        private double _misMatchPercent;
        private double _maxPrefixExtension = 5;
        private bool _prefixMatching;
        private bool _forcePrefixMatching;

        public int MinRigidMatchLength
        {
            get { return this._minRigidMatchLength; }
            set
            {
                if (this._minRigidMatchLength != value)
                {
                    this._minRigidMatchLength = value;
                    NotifyPropertyChanged("MinRigidMatchLength");
                }
            }
        }

        public int MaxPrefixMatches
        {
            get { return this._maxPrefixMatches; }
            set
            {
                if (this._maxPrefixMatches != value)
                {
                    this._maxPrefixMatches = value;
                    NotifyPropertyChanged("MaxPrefixMatches");
                }
            }
        }

        public double MisMatchPercent
        {
            get { return this._misMatchPercent; }
            set
            {
                // Values outside 0 to 0.5 are dropped without a notification or an exception, and
                // the old value stays in place.
                if (this._misMatchPercent != value && value >= 0.0 && value <= 0.5)
                {
                    this._misMatchPercent = value;
                    NotifyPropertyChanged("MisMatchPercent");
                }
            }
        }

        public double MaxPrefixExtension
        {
            get { return this._maxPrefixExtension; }
            set
            {
                if (this._maxPrefixExtension != value)
                {
                    this._maxPrefixExtension = value;
                    NotifyPropertyChanged("MaxPrefixExtension");
                }
            }
        }

        public bool PrefixMatching
        {
            get { return this._prefixMatching; }
            set
            {
                if (this._prefixMatching != value)
                {
                    this._prefixMatching = value;
                    NotifyPropertyChanged("PrefixMatching");
                }
            }
        }

        public bool ForcePrefixMatching
        {
            get { return this._forcePrefixMatching; }
            set
            {
                if (this._forcePrefixMatching != value)
                {
                    this._forcePrefixMatching = value;
                    NotifyPropertyChanged("ForcePrefixMatching");
                }
            }
        }
        /// <summary>
        /// Scales the mismatch fraction by the count of characters seen so far and truncates toward
        /// zero. For example, 0.2 at index 9 gives 0.2 * 10 = 2, while the default of 0 allows no
        /// mismatches at all.
        /// </summary>
        public int GetMaxMismatch(int charIdx)
        {
            return (int)(this._misMatchPercent * (charIdx + 1));
        }

        /// <summary>
        /// With prefix matching off, or too few matches, no suffix is allowed. Otherwise, for
        /// example, 3 matches with extension 5 and 1 mismatch give 15 - 1 = 14, and the result can
        /// fall below zero when mismatches are many.
        /// </summary>
        public int GetMaxAllowedSuffix(int numMatches, int numMismatches)
        {
            if (!this.PrefixMatching || numMatches < this.MinRigidMatchLength )
            {
                return 0;
            }
            return (int)(numMatches * this.MaxPrefixExtension) - numMismatches;
        }

        /// <summary>
        /// Passes numMatches in as the character index, so the mismatch cap is computed for
        /// numMatches + 1 characters, and being exactly at the cap still counts as correct.
        /// </summary>
        public bool IsCorrectMismatchState(int numMatches, int numMismatches)
        {
            return numMatches >= this.MinRigidMatchLength
                && numMismatches <= this.GetMaxMismatch(numMatches);
        }

        /// <summary>
        /// Uses a strict less-than, unlike IsCorrectMismatchState, so one more mismatch added after
        /// a true result still lands within the cap.
        /// </summary>
        public bool CanAddMismatch(int numMatches, int numMismatches)
        {
            return numMatches >= this.MinRigidMatchLength && numMismatches < this.GetMaxMismatch(numMatches);
        }
    }
}
