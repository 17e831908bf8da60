using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IXNETEC.Business {
	/// <summary>
	/// Base of the user classes whose properties the views watch through PropertyWeakSubscription.
	/// </summary>
	public class NotifyObject : INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;

		protected void SetProperty<T> (ref T field, T value, [CallerMemberName] string propertyName = null) {
			if (Equals (field, value)) {
				return;
			}
			field = value;
			if (PropertyChanged != null) {
				PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
			}
		}
	}
}
