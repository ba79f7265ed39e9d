/*
 * Reads the service's policy settings from the HKLM policy key once, at construction, and exposes
 * them read-only. When a value is absent, the field initializers supply the fallback: shared SPN
 * off, "Svc/AdmPwd", and null lists.
 */
using Microsoft.Win32;

namespace AdmPwd.PDSUtils
{
	class Config
	{

		/// <summary>
		/// Each initial value is passed as the fallback to GetValue, so it stays in force when the
		/// registry has no such value.
		/// </summary>
		protected int _useSharedSPN = 0;
		protected string _sharedSPN = "Svc/AdmPwd";

		protected string _regConfigPath = @"HKEY_LOCAL_MACHINE\Software\Policies\Microsoft Services\AdmPwd";

		protected string _regUseSharedSPN = "UseSharedSPN";
		protected string _regSharedSPN = "SharedSPN";
		protected string _regPDSList = "PDSList";
		protected string _regSupportedForests = "SupportedForests";

		protected string[] _pdsList = null;
		protected string[] _supportedForests = null;

		public Config()
		{
			// Values are read only here, so later registry changes are not seen by an existing
			// instance.
			_useSharedSPN = GetValue<int>(_regConfigPath, _regUseSharedSPN, _useSharedSPN);
			_sharedSPN = GetValue<string>(_regConfigPath, _regSharedSPN, _sharedSPN);
			_pdsList = GetValue<string[]>(_regConfigPath, _regPDSList, _pdsList);
			_supportedForests = GetValue<string[]>(_regConfigPath, _regSupportedForests, _supportedForests);
		}

		public bool UseSharedSPN
		{
			get
			{
				// Any nonzero DWORD counts as enabled.
				return _useSharedSPN != 0;
			}
		}

		public string SharedSPN
		{
			get
			{
				return _sharedSPN;
			}
		}

		public string[] PDSList
		{
			get
			{
				return _pdsList;
			}
		}

		public string[] SupportedForests
		{
			get
			{
				return _supportedForests;
			}
		}

		/// <summary>
		/// Registry.GetValue returns defaultValue when the value is missing and null when the key
		/// is missing; both end as defaultValue. The cast throws InvalidCastException if the stored
		/// type differs from T: REG_DWORD arrives as int and REG_MULTI_SZ as string[].
		/// </summary>
		protected T GetValue<T>(string registryKeyPath, string valueName, T defaultValue = default(T))
		{
			T result = default(T);
			object obj =  Registry.GetValue(registryKeyPath, valueName, defaultValue);
			if (obj != null)
			{
				result = (T)obj;
			}
			else
			{
				result = defaultValue;
			};
			return result;
		}

	}
}
