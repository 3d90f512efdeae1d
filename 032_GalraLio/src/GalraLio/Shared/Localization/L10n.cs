/*
 * Loads a comma-separated localization table from Resources into a static dictionary and serves
 * lookups from it. PrepareLocalizationCommand calls Prepare with the device language; Prepare
 * picks that language's column, or English when absent, refills the texts and sets IsReady.
 * Localize returns the key itself when no entry exists, and its argument overload then resolves
 * plural-form constructs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GalraLio.Shared.Localization
{
    /// <summary>
    /// Pairs a font with the substitute LocalizedFontsView returns for Cyrillic languages.
    /// </summary>
    [Serializable]
    public class FontSubstitution {
        public Font Font;
        public Font CyrillicFont;
    }

	public class PrepareLocalizationCommand : strange.extensions.command.impl.Command
	{
		public override void Execute()
		{
			L10n.Prepare(Application.systemLanguage);
		}
	}

	public class L10n
	{
		const string LocKitName = "Lockit";
    
		private static IDictionary<string, string> texts = new Dictionary<string, string>();
        
		static string language;

		public static SystemLanguage Current { get; set; }
		
		public static List<SystemLanguage> Languages =>
			new List<SystemLanguage> { SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.Ukrainian };
		
		public static LocalizedFontsView Fonts { get; private set; }

		const string DefaultLanguage = "English";
		public static bool IsReady { get; private set; }

		public static void Prepare(SystemLanguage lang)
		{
			Current = lang;

			Fonts = UnityEngine.Object.FindObjectOfType<LocalizedFontsView>();

			language = lang.ToString();
            
			texts.Clear();
            
			string temp = ReadFileFromResources(LocKitName);
			// Escaped commas become a placeholder so the split on ',' keeps them in one cell, and
			// each cell restores them: a cell Hi\, there yields Hi, there.
			temp = temp.Replace(@"\,", @"\comma");
			// Splitting on both \n and \r with empties removed handles CRLF and blank lines; row 0
			// must be the header, matched against SystemLanguage names such as Russian.
			var lines = temp.Split(new[] {"\n", "\r"}, StringSplitOptions.RemoveEmptyEntries);

			List<string> columnsNames = lines[0].Split(',').ToList();

			if (!columnsNames.Contains(language))
			{
				Debug.Log($"There is no localization for {language} language in LocKit, using default {DefaultLanguage} language");
				language = DefaultLanguage;
			}

			int index = columnsNames.IndexOf(language);

			for (int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].Split(',');
        
				for (var j = 0; j < cells.Length; j++)
				{
					cells[j] = cells[j].Replace(@"\comma", ",");
				}
                
				// Column 0 holds the key; a repeated key keeps the text of its last row.
				string key = cells[0];
                
				texts[key] = cells[index];
			}
			Debug.Log($"{language} localization loaded");

			IsReady = true;
		}

		public static string Localize(string key)
        {
			// Table texts keep line breaks as a backslash followed by n, so the key is converted
			// to match and the result is converted back to real newlines.
			key = key.Replace("\n", "\\n");
			string text = texts.ContainsKey(key) ? texts[key] : key;
			return text.Replace("\\n", "\n");
        }
		
		public static List<string> GetAllWithPrefix(string prefix)
		{
			var filtered = texts.Where(pair => pair.Key.StartsWith(prefix));
			return filtered.Select(pair => pair.Key).ToList();
		}

		public static string Localize(string key, params object[] args)
        {
			string text = string.Format(texts.ContainsKey(key) ? texts[key] : key, args);

			// Matches [n|single|plural2|plural5] or [n|single|plural2], where n is one digit
			// indexing args; without the fourth part plural5 reuses plural2.
			Regex regex = new Regex(@"\[(?<ref>\d)\|(?<single>.*?)\|(?<plural2>.*?)(?:\|(?<plural5>.*?)\]|\])", RegexOptions.Singleline | RegexOptions.IgnoreCase);

			while (true)
			{
				// Each pass rewrites the first match, along with identical copies, and rescans
				// until no construct remains; a bad index, missing argument or non-integer value
				// such as 2.5 falls back to plural5.
				MatchCollection matches = regex.Matches(text);
				if (matches.Count > 0)
				{
					Match match = matches[0];
					string argRefStr = match.Groups["ref"].Value;
					string singleForStr = match.Groups["single"].Value;
					string plural2ForStr = match.Groups["plural2"].Value;
					string plural5ForStr = match.Groups["plural5"].Success ? match.Groups["plural5"].Value : plural2ForStr;

					if (!int.TryParse(argRefStr, out int refId))
					{
						Debug.LogError($"Cannot parse argument number in plural forms construction {match.Value}, {argRefStr}. Replacing with plural5 form.");
						text = text.Replace(match.Value, match.Result(plural5ForStr));
						continue;
					}
					if (args.Length <= refId)
					{
						Debug.LogError($"Not enough parameters in localized string. Number of parameters is {args.Length}, but argNumber is {refId} in plural forms construction {match.Value}. Replacing with plural5 form.");
						text = text.Replace(match.Value, match.Result(plural5ForStr));
						continue;
					}
					if (!int.TryParse(args[refId].ToString(), out int argInt))
					{
						Debug.LogError($"Cannot parse argument {refId}, which is {args[refId]}. Problem in plural forms construction {match.Value}. Replacing it with plural5 form.");
						text = text.Replace(match.Value, match.Result(plural5ForStr));
						continue;
					}

					// If n%100 is 11..19 the result is plural5 (112 gives 12); otherwise n%10 of
					// 2..4 gives plural2 (23), 1 gives single (21, 101), and everything else,
					// including 0, 5..9 and negatives, gives plural5.
					argInt %= 100;
					if(argInt > 10 && argInt < 20)
					{
						text = text.Replace(match.Value, match.Result(plural5ForStr));
						continue;
					}

					argInt %= 10;

					if (argInt > 1 && argInt < 5)
					{
						text = text.Replace(match.Value, match.Result(plural2ForStr));
					}
					else if(argInt == 1)
					{
						text = text.Replace(match.Value, match.Result(singleForStr));
					}
					else
						text = text.Replace(match.Value, match.Result(plural5ForStr));
				}
				else
					break;
			}
			
			return text;
        }

		private static string ReadFileFromResources(string name)
		{
			var textAsset = Resources.Load(name) as TextAsset;

			return textAsset?.text;
		}
	}
}
