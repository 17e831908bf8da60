using System;
using System.Collections.Generic;
using UnityEngine;
using Melsatra;
using IXNETEC.Services;

namespace IXNETEC.Views {
	/// <summary>
	/// Base of every view: the services from SC and the subscriptions the view holds.
	/// </summary>
	public class BaseView : MonoBehaviour {
		private readonly List<IDisposable> _disposables = new List<IDisposable>();

		public UserService UserService {
			get { return SC.Resolve<UserService>(); }
		}
		public ViewManager ViewManager {
			get { return SC.Resolve<ViewManager>(); }
		}
		public TapjoyManager TapjoyManager {
			get { return SC.Resolve<TapjoyManager>(); }
		}

		public void AddDisposable(IDisposable disposable) {
			_disposables.Add(disposable);
		}
		public void RemoveDisposable(IDisposable disposable) {
			if (_disposables.Remove(disposable)) {
				disposable.Dispose();
			}
		}
		public void ClearDisposables() {
			foreach (IDisposable d in _disposables) {
				d.Dispose();
			}
			_disposables.Clear();
		}
		/// <summary>Hook: views set their labels' translated text here.</summary>
		public virtual void UpdateTranslateText() {
		}
		public void InvokeCommitDatabase() {
			UserService.CommitDatabase();
		}
		private void OnDestroy() {
			ClearDisposables();
		}
	}
}
