/*
 * Pairs a search result with a position and a length, both narrowed to short. Hash, equality and
 * text all forward to the wrapped result, and ordering compares the results' IDs.
 */
using System;

namespace OLB_Center.WPF.Model.FIDIRParser
{
    public class SearchToken : ValueWrapper, IComparable
    {
        protected short position = -1;
        protected short length = -1;
        /// <summary>
        /// Values above 32767 wrap when cast to short.
        /// </summary>
        public SearchToken(int position, int length, FISearchResult value) : base(value)
        {
            this.position = (short)position;
            this.length = (short)length;
        }

        public int getTokenPosition()
        {
            return position;
        }
        public int getPageLength()
        {
            return length;
        }
        public int hashCode()
        {
            return getId();
        }

        /// <summary>
        /// Compares the wrapped result against the argument exactly as it is passed in.
        /// </summary>
        public bool equals(Object other)
        {
            return _value.Equals(other);
        }

        public int getId()
        {
            return _value.GetHashCode();
        }

        public int CompareTo(Object other)
        {
            SearchToken token = other as SearchToken;
            // Returns a negative value when this token's result ID is the smaller one.
            return (int)(Value.ID - token.Value.ID);
        }
        public string ToString()
        {
            return _value.ToString();
        }

        private static long serialVersionUID = 1L;
    }
}
