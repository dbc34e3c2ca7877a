// Stand-in for the localization plugin: reads Key=Value lines from Localization/CODE.txt beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SmartLocalization
{
	public class LanguageManager
	{
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance {
			get {
				if (instance == null) {
					instance = new LanguageManager();
					instance.ChangeLanguage("en");
				}
				return instance;
			}
		}

		public void ChangeLanguage(string code)
		{
			// Reads a text file, not the plugin's bundled language data; a missing file keeps the
			// current texts.
			string path = Path.Combine(AppContext.BaseDirectory, "Localization", code + ".txt");
			if (!File.Exists(path))
				return;
			Dictionary<string, string> loaded = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
				int eq = line.IndexOf('=');
				if (eq > 0)
					loaded[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
			texts = loaded;
		}

		public string GetTextValue(string key)
		{
			string value;
			return texts.TryGetValue(key, out value) ? value : null;
		}
	}
}
