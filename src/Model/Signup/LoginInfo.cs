using OLBCustomerCentralClient;
using ManagedCommon.BusienssObjects;
using System.Collections.Generic;

namespace OLB_Center.WPF.Model.Signup
{
    /// <summary>
    /// Base class for fields used to login into a banking institution
    /// </summary>
    public class LoginInfoBase : BusinessBase
    {
        /// <summary>
        /// Public field, not a property, so changes to it are never announced to the UI.
        /// </summary>
        public int NumberOfFields;
        protected List<InstitutionKey> _fieldList;

        /// <summary>
        /// List of field definitions and values needed to login
        /// </summary>
        public List<InstitutionKey> FieldList
        {
            get => _fieldList;

            set
            {
                // Reference comparison: mutating the same list in place raises no notification;
                // assign a new list to refresh bindings.
                if (_fieldList != value)
                {
                    _fieldList = value;
                    NotifyPropertyChanged(nameof(FieldList));
                }
            }
        }

        /// <summary>
        /// This virtual method is intended to be overridden to provide specific login implementations
        /// for the different implementations of the login info.  Questions, Fields, etc.
        /// </summary>
        public virtual void Login()
        {
        }
    }

    /// <summary>
    /// Base class for field based login info.
    /// </summary>
    public class LoginInfoFieldsBase : LoginInfoBase
    {
    }
}
