/*
 * Reads and writes string values under a settings key in the current user's registry hive,
 * addressed as rootKeyPath, then basePath, then an optional relativePath. Writing opens each level
 * for writing and creates any missing level; reading opens each level read-only and never creates
 * anything.
 */
using System.Collections.Generic;
using Microsoft.Win32;

internal sealed class RegistryStore
{
	/// <summary>
	/// Resolved once, when the class is first used; later changes to the settings folder are not
	/// seen.
	/// </summary>
	internal static readonly string rootKeyPath = AppSettings2.GetSettingsFolder();

	internal static void WriteValues(string basePath, string relativePath, Dictionary<string, string> dictionaryToWrite)
	{
		using (RegistryKey user = Microsoft.Win32.Registry.CurrentUser)
		using (RegistryKey regkeyacu = OpenOrCreateRegistrySubKey(user, rootKeyPath))
		{
			if (regkeyacu != null)
			{
				using (RegistryKey regkeypath = OpenOrCreateRegistrySubKey(regkeyacu, basePath))
				{
					if (regkeypath != null)
					{
						// A blank relative path writes straight into the base key.
						if (string.IsNullOrWhiteSpace(relativePath))
						{
							WriteOnRegistry(dictionaryToWrite, regkeypath);
						}
						else
						{
							using (RegistryKey regkeyrelative = OpenOrCreateRegistrySubKey(regkeypath, relativePath))
							{
								if (regkeyrelative != null)
								{
									WriteOnRegistry(dictionaryToWrite, regkeyrelative);
								}
							}
						}
					}
				}
			}
		}
	}

	internal static Dictionary<string, string> ReadValues(string basePath, string relativePath)
	{
		Dictionary<string, string> newDict = new Dictionary<string, string>();
		using (RegistryKey user = Microsoft.Win32.Registry.CurrentUser)
		{
			using (RegistryKey regkeyacu = user.OpenSubKey(rootKeyPath))
			{
				// A missing key at any level returns null, while an existing key with no values
				// returns an empty dictionary.
				if (regkeyacu == null)
				{
					return null;
				}

				using (RegistryKey regkeypath = regkeyacu.OpenSubKey(basePath))
				{
					if (regkeypath == null)
					{
						return null;
					}

					using (RegistryKey regkeyrelated = string.IsNullOrWhiteSpace(relativePath) ? regkeypath : regkeypath.OpenSubKey(relativePath))
					{
						if (regkeyrelated == null)
						{
							return null;
						}

						foreach (string key in regkeyrelated.GetValueNames())
						{
							// Each value is converted with ToString, so values that are not
							// strings come back in their text form.
							newDict.Add(key, regkeyrelated.GetValue(key).ToString());
						}
					}
				}
			}
		}

		return newDict;
	}

	private static void WriteOnRegistry(Dictionary<string, string> dictionaryToWrite, RegistryKey registry)
	{
		foreach (KeyValuePair<string, string> keyValuePair in dictionaryToWrite)
		{
			// A value with the same name is overwritten; values not in the dictionary are left in
			// place.
			registry.SetValue(keyValuePair.Key, keyValuePair.Value);
		}
	}

	private static RegistryKey OpenOrCreateRegistrySubKey(RegistryKey regroot, string regkeypath)
	{
		if (regroot == null)
		{
			return null;
		}

		// Opens for writing first and creates the key only if it does not exist; a null parent
		// gives null, which callers treat as a reason to skip.
		RegistryKey regkey = regroot.OpenSubKey(regkeypath, true);
		if (regkey == null)
		{
			regkey = regroot.CreateSubKey(regkeypath, true);
		}

		return regkey;
	}
}
