namespace OLB_Center.WPF.Model.Signup
{
    /// <summary>
    /// Extended class to add the fields for the 4 fields set number of login field specification
    /// </summary>
    public class FourFieldLoginInfo : LoginInfoFieldsBase
    {
        public FourFieldLoginInfo()
        {
            // Fixes the field count for this specification; nothing here checks it against the
            // length of FieldList.
            NumberOfFields = 4;
        }

        /// <summary>
        /// Adds no behaviour yet and defers to the base Login, which does nothing.
        /// </summary>
        public override void Login()
        {
            base.Login();
        }
    }
}
