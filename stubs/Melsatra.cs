// Stands in for the maker's framework Melsatra: service container, property subscriptions, Facebook service.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Melsatra {
	// Service container: one instance per type.
	public static class SC {
		private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

		public static void Register<T>(T instance) {
			_services[typeof(T)] = instance;
		}

		public static T Resolve<T>() {
			return (T)_services[typeof(T)];
		}

		public static bool TryResolve<T>(out T value) {
			object found;
			bool ok = _services.TryGetValue(typeof(T), out found);
			value = ok ? (T)found : default(T);
			return ok;
		}

		public static void Clear() {
			_services.Clear();
		}
	}

	// Watches one property (named by the expression) of a source; disposing unsubscribes.
	public static class PropertyWeakSubscription {
		public static IDisposable Subscribe<TSource, TProp>(TSource source, Expression<Func<TProp>> prop, Action onChanged)
				where TSource : INotifyPropertyChanged {
			return Subscribe(source, prop, state => onChanged(), null);
		}

		public static IDisposable Subscribe<TSource, TProp>(TSource source, Expression<Func<TProp>> prop, Action<object> onChanged, object state)
				where TSource : INotifyPropertyChanged {
			string name = ((MemberExpression)prop.Body).Member.Name;
			PropertyChangedEventHandler handler = (sender, e) => {
				if (e.PropertyName == name) {
					onChanged(state);
				}
			};
			source.PropertyChanged += handler;
			return new Subscription(() => source.PropertyChanged -= handler);
		}

		private class Subscription : IDisposable {
			private Action _unsubscribe;

			public Subscription(Action unsubscribe) {
				_unsubscribe = unsubscribe;
			}

			public void Dispose() {
				_unsubscribe?.Invoke();
				_unsubscribe = null;
			}
		}
	}
}

namespace Melsatra.FacebookService {
	// Sign-in and share: both succeed.
	public class FacebookService {
		private bool _logined;

		public bool IsFacebookLogined() {
			return _logined;
		}

		public void FacebookLogin(Action<bool> onDone) {
			_logined = true;
			Console.WriteLine("Facebook: logged in");
			onDone(true);
		}

		public void Share(string title, string description, string caption, string link, string imageUrl, Action<bool> onDone) {
			Console.WriteLine("Facebook share: " + title + " | " + description + " | " + caption + " | " + link + " | " + imageUrl);
			onDone(true);
		}
	}
}
