// Stand-in for I2 Localization (I2.Loc): terms from Resources/I2Languages (I2's CSV), Localize and LocalizationParamsManager on UI Texts.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Reset += () => terms = null;
		}

		public static string GetTermTranslation(string Term)
		{
			if (terms == null)
			{
				Load();
			}
			string translation;
			return Term != null && terms.TryGetValue(Term, out translation) && translation.Length > 0 ? translation : null;
		}

		static void Load()
		{
			terms = new Dictionary<string, string>();
			var asset = Resources.Load<TextAsset>("I2Languages");
			if (asset == null)
			{
				return;
			}
			var rows = ParseCsv(asset.text.TrimStart('\uFEFF'));
			// Only the English column is read, or the fourth column when no header cell reads
			// English, whereas I2 reads the column of the current language.
			int column = rows.Count > 0 ? rows[0].IndexOf("English") : -1;
			if (column < 0)
			{
				column = 3;
			}
			for (int r = 1; r < rows.Count; r++)
			{
				if (rows[r].Count > column && rows[r][0].Length > 0)
				{
					terms[rows[r][0]] = rows[r][column];
				}
			}
		}

		// RFC 4180 style: quoted fields with "" escapes and commas or line breaks inside quotes.
		static List<List<string>> ParseCsv(string text)
		{
			var rows = new List<List<string>>();
			var row = new List<string>();
			var field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"')
					{
						field.Append(c);
					}
					else if (i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Clear();
				}
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					row.Add(field.ToString());
					field.Clear();
					rows.Add(row);
					row = new List<string>();
				}
				else
				{
					field.Append(c);
				}
			}
			if (field.Length > 0 || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}

	public class Localize : MonoBehaviour
	{
		public string mTerm = string.Empty;

		public string Term
		{
			get { return mTerm; }
			set { SetTerm(value); }
		}

		void OnEnable()
		{
			OnLocalize();
		}

		public void SetTerm(string primary)
		{
			mTerm = primary;
			OnLocalize();
		}

		// Puts the term's translation, with the parameters of a LocalizationParamsManager filled in, into the Text; a missing term leaves it.
		public void OnLocalize()
		{
			// Only a UI Text on the same object is updated here, while I2's Localize also drives
			// other targets, such as TextMesh and sprites.
			var text = GetComponent<Text>();
			string translation = string.IsNullOrEmpty(mTerm) ? null : LocalizationManager.GetTermTranslation(mTerm);
			if (text == null || translation == null)
			{
				return;
			}
			var parameters = GetComponent<LocalizationParamsManager>();
			text.text = parameters != null ? parameters.Apply(translation) : translation;
		}
	}

	public class LocalizationParamsManager : MonoBehaviour
	{
		[Serializable]
		public struct ParamValue
		{
			public string Name;
			public string Value;
		}

		public List<ParamValue> _Params = new List<ParamValue>();

		public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
		{
			int i = _Params.FindIndex(p => p.Name == ParamName);
			var value = new ParamValue { Name = ParamName, Value = ParamValue };
			if (i < 0)
			{
				_Params.Add(value);
			}
			else
			{
				_Params[i] = value;
			}
			var localizer = localize ? GetComponent<Localize>() : null;
			if (localizer != null)
			{
				localizer.OnLocalize();
			}
		}

		internal string Apply(string translation)
		{
			foreach (var p in _Params)
			{
				translation = translation.Replace("{[" + p.Name + "]}", p.Value);
			}
			return translation;
		}
	}
}
