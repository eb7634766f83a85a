/*
 * Abstract base that holds a single FISearchResult and raises a change notification when Value is
 * replaced. ToString forwards to the wrapped result.
 */
using ManagedCommon.BusienssObjects;
using System.Web.UI;

namespace OLB_Center.WPF.Model.FIDIRParser
{
    public abstract class ValueWrapper : BusinessBase
    {
        protected FISearchResult _value;
        public FISearchResult Value 
        {
            get
            {
                return _value;
            }
            set
            {
                if (this._value != value)
                {
                    this._value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Sets the field directly, so constructing an instance raises no change notification.
        /// </summary>
        public ValueWrapper(FISearchResult value)
        {
            this._value = value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }

        private static long serialVersionUID = 1L;
    }

}
