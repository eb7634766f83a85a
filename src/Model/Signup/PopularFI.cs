/*
 * Bindable item that pairs a display name with a logo image. Each setter raises
 * NotifyPropertyChanged only when the new value differs, so assigning the same value again does
 * not notify bindings.
 */
using ManagedCommon.BusienssObjects;
using System.Windows.Media;

namespace OLB_Center.WPF.Model.Signup
{
	public class PopularFI : BusinessBase
	{
		private ImageSource _fiLogoSource;

		private string _fiName;

		public ImageSource FILogoSource
		{
			get
			{
				return this._fiLogoSource;
			}
			set
			{
				if (value != this._fiLogoSource)
				{
					this._fiLogoSource = value;
					NotifyPropertyChanged("FILogoSource");
				}
			}
		}

		public string FIName
		{
			get
			{
				return this._fiName;
			}
			set
			{
				if (value != this._fiName)
				{
					this._fiName = value;
					NotifyPropertyChanged("FIName");
				}
			}
		}

		public PopularFI(string fiName, ImageSource fiLogoSource)
		{
			this.FILogoSource = fiLogoSource;
			this.FIName = fiName;
		}

		/// <summary>
		/// Returns the name so that controls showing the object as text display it. The result is
		/// null if no name was set.
		/// </summary>
		public override string ToString()
		{
			return this._fiName;
		}
	}
}
