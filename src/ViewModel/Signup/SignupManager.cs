using OLB_Center.WPF.Model.Signup;

namespace OLB_Center.WPF.ViewModel.Signup
{
    /// <summary>
    /// Builds the sign-up model for the sign-up steps.
    /// </summary>
    public abstract class SignupManager
    {
        public abstract SignupModel GetSignupModel();
    }
}
