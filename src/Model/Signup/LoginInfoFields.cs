namespace OLB_Center.WPF.Model.Signup
{
    /// <summary>
    /// Contains Login Information for a three-field login
    /// </summary>
    public class ThreeFieldLoginInfo : LoginInfoFieldsBase
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the ThreeFieldLoginInfo class.
        /// </summary>
        public ThreeFieldLoginInfo():base()
        {
            //Set Number of Fields
            this.NumberOfFields = 3;
        }
        #endregion

        #region Login
        /// <summary>
        /// Login
        /// </summary>
        public override void Login()
        {
            // No login steps of its own; the base class does the work, and the three fields set in
            // the constructor are what set this type apart.
            base.Login();
        }
        #endregion
    }

    /// <summary>
    /// Contains Login Information for a two-field login
    /// </summary>
    public class TwoFieldLoginInfo : LoginInfoFieldsBase
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the TwoFieldLoginInfo class.
        /// </summary>
        public TwoFieldLoginInfo():base()
        {
            //Set Number of Fields
            this.NumberOfFields = 2;
        }
        #endregion

        #region Login
        /// <summary>
        /// Login
        /// </summary>
        public override void Login()
        {
            // No login steps of its own; the base class does the work, and the two fields set in
            // the constructor are what set this type apart.
            base.Login();
        }
        #endregion
    }
}
