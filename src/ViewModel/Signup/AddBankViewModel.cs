/*
 * Supplies the add-bank signup step with its display text, one read-only property per button or
 * label, each read from DisplayStringResources. It also tells the base class that moving in either
 * direction is not allowed from this step.
 */
using OLB_Center.WPF.Resources;

namespace OLB_Center.WPF.ViewModel.Signup
{
    public class AddBankViewModel : SignupViewModelBase
    {
        private bool _canMoveNext;

        /// <summary>
        /// Returns false in every case, so this step never reports it can advance.
        /// </summary>
        public override bool CanMoveNext()
        {
            return false;
        }

        /// <summary>
        /// Also returns false in every case, so moving back is blocked too.
        /// </summary>
        public override bool CanMovePrevious()
        {
            return false;
        }

        public AddBankViewModel()
        {
            _canMoveNext = false;
        }

        /// <summary>
        /// Each text property reads its resource string anew on every get; none is cached or
        /// settable.
        /// </summary>
        public string Button1Text
        {
            get { return DisplayStringResources.AddBank_Button1Text; }
        }

        public string Button2Text
        {
            get { return DisplayStringResources.AddBank_Button2Text; }
        }

        public string HeaderLabel
        {
            get { return DisplayStringResources.AddBank_HeaderLabel; }
        }
        public string SubHeaderLabel
        {
            get { return DisplayStringResources.AddBank_SubHeaderLabel; }
        }
        public string LabelBankName
        {
            get { return DisplayStringResources.AddBank_LabelBankName; }
        }
        public string LabelUrl
        {
            get { return DisplayStringResources.AddBank_LabelUrl; }
        }
        public string LabelYourEmail
        {
            get { return DisplayStringResources.AddBank_LabelYourEmail; }
        }
        public string CommentYourEmail
        {
            get { return DisplayStringResources.AddBank_CommentYourEmail; }
        }
    }

}
