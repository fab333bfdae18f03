/*
 * Stores typed settings in the application's default SharedPreferences, mapping each supported
 * .NET type to a native preference type. Strings, booleans, ints, longs and floats are stored
 * directly; decimal and double are stored as invariant-culture strings; DateTime is stored as a
 * tick count in a long. Nullable types use the storage of their underlying type. Every public call
 * holds one lock per instance, and each write commits synchronously before returning. A value must
 * be read back with the same type it was written with, because the stored form differs by type.
 */
namespace BRARETEC.Mobile.POS.Droid.Infrastructure
{
  using System;
  using System.Globalization;
  using Android.App;
  using Android.Content;
  using Android.Preferences;
  using Mobile.POS.Infrastructure;

  /// <summary>
  /// Android implementation of Mobile.POS.Infrastructure.ISettings
  /// </summary>
  public class Settings : ISettings
	{
		/// <summary>
		/// Serializes access within this instance; StartupManager registers Settings as a single
		/// instance, so consumers resolved from the container share this lock.
		/// </summary>
		private readonly object m_locker = new object();

		public bool AddOrUpdateValue<T>(string key, T value)
		{
			lock (m_locker)
			{
				var valueType = typeof (T);
				// Type.GetTypeCode of int? itself is Object, which would hit the unsupported
				// branch. Unwrapping it gives Int32, so int? is stored exactly like int.
				if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof (Nullable<>))
				{
					valueType = Nullable.GetUnderlyingType(valueType);
				}

				// A null nullable value passes through Convert, which turns it into 0, false, an
				// empty string or DateTime.MinValue. The key is not removed.
				return InternalAddOrUpdateValue(key, value, Type.GetTypeCode(valueType));
			}
		}

		public void Remove(string key)
		{
			lock (m_locker)
			{
				using (var preferences = PreferenceManager.GetDefaultSharedPreferences(Application.Context))
				using (var editor = preferences.Edit())
				{
					editor.Remove(key);
					// Commit writes synchronously and returns success, unlike Apply, which writes
					// in the background.
					editor.Commit();
				}
			}
		}

		public T GetValueOrDefault<T>(string key, T defaultValue = default(T))
		{
			lock (m_locker)
			{
				using (var preferences = PreferenceManager.GetDefaultSharedPreferences(Application.Context))
				{
					return InternalGetValueOrDefault(preferences, key, defaultValue);
				}
			}
		}

		private T InternalGetValueOrDefault<T>(ISharedPreferences sharedPreferences, string key, T defaultValue)
		{
			var valueType = typeof(T);
			if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				valueType = Nullable.GetUnderlyingType(valueType);
			}

			object value = null;

			switch (Type.GetTypeCode(valueType))
			{
				case TypeCode.String:
					// The default goes through Convert.ToString(object), so a null default makes a
					// missing key return an empty string, not null.
					value = sharedPreferences.GetString(key, Convert.ToString(defaultValue));
					break;

				case TypeCode.Decimal:
					var stringDecimal = sharedPreferences.GetString(key, String.Empty);
					// A missing or blank string falls back to the converted default. A stored
					// "12.5" parses as 12.5 in any device culture, because writes also use the
					// invariant culture.
					value = !String.IsNullOrWhiteSpace(stringDecimal)
						? Convert.ToDecimal(stringDecimal, CultureInfo.InvariantCulture)
						: Convert.ToDecimal(defaultValue, CultureInfo.InvariantCulture);
					break;

				case TypeCode.Double:
					var stringDouble = sharedPreferences.GetString(key, String.Empty);
					value = !String.IsNullOrWhiteSpace(stringDouble)
						? Convert.ToDouble(stringDouble, CultureInfo.InvariantCulture)
						: Convert.ToDouble(defaultValue, CultureInfo.InvariantCulture);
					break;

				case TypeCode.Boolean:
					value = sharedPreferences.GetBoolean(key, Convert.ToBoolean(defaultValue));
					break;

				case TypeCode.Int64:
					value = sharedPreferences.GetLong(key, Convert.ToInt64(defaultValue, CultureInfo.InvariantCulture));
					break;

				case TypeCode.Int32:
					value = sharedPreferences.GetInt(key, Convert.ToInt32(defaultValue, CultureInfo.InvariantCulture));
					break;

				case TypeCode.Single:
					value = sharedPreferences.GetFloat(key, Convert.ToSingle(defaultValue, CultureInfo.InvariantCulture));
					break;

				case TypeCode.DateTime:
					// -1 marks a missing key and returns defaultValue. Stored ticks rebuild a
					// DateTime whose Kind is Unspecified, because the original Kind is not stored.
					var ticks = sharedPreferences.GetLong(key, -1);
					if(ticks == -1) value = defaultValue;
					else value = new DateTime(ticks);
					break;

				default:
					throw new ArgumentException(String.Format("Value of type {0} is not supported.", valueType.Name));
			}

			// Only the DateTime branch can leave value null, when the key is missing and T is
			// DateTime? with a null default.
			if (value == null)
				return defaultValue;

			// A boxed int also unboxes to int?, so nullable types read back correctly.
			return (T)value;
		}

		private bool InternalAddOrUpdateValue(string key, object value, TypeCode typeCode)
		{
			using (var preferences = PreferenceManager.GetDefaultSharedPreferences(Application.Context))
			using (var editor = preferences.Edit())
			{
				switch (typeCode)
				{
					case TypeCode.Decimal:
					case TypeCode.Double:
						// The invariant culture always writes '.' as the decimal separator,
						// matching the parse in the getter.
						editor.PutString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
						break;

					case TypeCode.String:
						editor.PutString(key, Convert.ToString(value));
						break;

					case TypeCode.Boolean:
						editor.PutBoolean(key, Convert.ToBoolean(value));
						break;

					case TypeCode.Int64:
						editor.PutLong(key, Convert.ToInt64(value, CultureInfo.InvariantCulture));
						break;

					case TypeCode.Int32:
						editor.PutInt(key, Convert.ToInt32(value, CultureInfo.InvariantCulture));
						break;

					case TypeCode.Single:
						editor.PutFloat(key, Convert.ToSingle(value, CultureInfo.InvariantCulture));
						break;

					case TypeCode.DateTime:
						editor.PutLong(key, Convert.ToDateTime(value).Ticks);
						break;

					default:
						// Types such as byte, short, char or any reference type other than string
						// end up here.
						throw new ArgumentException(String.Format("Value of type {0} is not supported.", value.GetType().Name));
				}

				editor.Commit();
				return true;
			}
		}
	}
}
