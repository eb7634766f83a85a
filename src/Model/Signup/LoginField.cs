using ManagedCommon.BusienssObjects;

namespace OLB_Center.WPF.Model.Signup
{
    /// <summary>
    /// Model to hold each login field
    /// </summary>
    public class LoginField : BusinessBase
    {
        private bool _isMasked;
        /// <summary>
        /// Fields start as empty strings so bindings never see null until a caller assigns it.
        /// </summary>
        private string _fieldName = string.Empty;
        private string _fieldValue = string.Empty;

        public LoginField()
        {
            _fieldName = string.Empty;
            _fieldValue = string.Empty;
            _isMasked = false;
        }

        /// <summary>
        /// User friendly field label to present to the user.  A label for entering this field's value
        /// </summary>
        public string FieldName
        {
            get => _fieldName;

            set
            {
                // Raising the notification only on a real change avoids redundant UI refreshes and
                // feedback loops when a two-way binding writes back the same value.
                if (_fieldName != value)
                {
                    _fieldName = value;
                    NotifyPropertyChanged(nameof(FieldName));
                }
            }
        }

        /// <summary>
        /// User entered value for this login field.
        /// </summary>
        public string FieldValue
        {
            get => _fieldValue;

            set
            {
                // String comparison is by value, so assigning equal text raises no notification.
                if (_fieldValue != value)
                {
                    _fieldValue = value;
                    NotifyPropertyChanged(nameof(FieldValue));
                }
            }
        }

        /// <summary>
        /// Specifies if this field value should be masked on the UI
        /// </summary>
        public bool IsMasked
        {
            get => _isMasked;

            // When IsMasked changes, the UI is notified so it can switch how the value is shown;
            // the stored FieldValue itself is unchanged.
            set
            {
                if (_isMasked != value)
                {
                    _isMasked = value;
                    NotifyPropertyChanged(nameof(IsMasked));
                }
            }
        }
    }
}
