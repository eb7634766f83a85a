/*
 * Orders account entries first by account type using ordinal comparison, then by name ignoring
 * case under the current culture. It serves both generic and non-generic sort callers. Null
 * entries sort before non-null ones. An entry named with one of the three combo-box label strings
 * compares equal to any other entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using OLB_Center.WPF.Resources;

namespace OLB_Center.WPF.Model.Signup
{
	public class QbAccountsSort : IComparer<QBOLBAccount>, IComparer
	{
		public int Compare(object x, object y)
		{
			// Any object that is not a QBOLBAccount becomes null here and is sorted as a null.
			QBOLBAccount leftAccount = x as QBOLBAccount;
			QBOLBAccount rightAccount = y as QBOLBAccount;
			return CompareAccounts(leftAccount, rightAccount);
		}

		private int CompareAccounts(QBOLBAccount leftAccount, QBOLBAccount rightAccount)
		{
			if (leftAccount != null && rightAccount != null)
			{
				if (leftAccount.AccntName == DisplayStringResources.ChooseAccount_AddNewAccountsComboLabel || leftAccount.AccntName == DisplayStringResources.ChooseAccount_SelectExistingorAddNewComboLabel || leftAccount.AccntName == DisplayStringResources.ChooseAccount_DoNotAddToQuickBooksComboLabel)
				{
					return 0;
				}
				if (rightAccount.AccntName == DisplayStringResources.ChooseAccount_AddNewAccountsComboLabel || rightAccount.AccntName == DisplayStringResources.ChooseAccount_SelectExistingorAddNewComboLabel || rightAccount.AccntName == DisplayStringResources.ChooseAccount_DoNotAddToQuickBooksComboLabel)
				{
					return 0;
				}
			}
			if (leftAccount == null)
			{
				if (rightAccount != null)
				{
					return -1;
				}
				return 0;
			}
			if (rightAccount == null)
			{
				return 1;
			}
			// Ordinal comparison uses character codes. For example, "Bank" comes before "Credit"
			// because 'B' (66) is less than 'C' (67).
			int typeComparison = string.CompareOrdinal(leftAccount.AccountType, rightAccount.AccountType);
			if (typeComparison != 0)
			{
				return typeComparison;
			}
			return string.Compare(leftAccount.AccntName, rightAccount.AccntName, true, CultureInfo.CurrentCulture);
		}

		public int Compare(QBOLBAccount x, QBOLBAccount y)
		{
			return CompareAccounts(x, y);
		}
	}
}
