/*
 * Turns a list of raw cells into one text and back. ToText writes a first line
 * '#!flame/0/<separator>' and then, for each cell, the separator joined to the cell's header,
 * followed by its code. FromText takes the separator from that first line, or uses '--' without
 * one, and cuts the lines into cells at each line that starts with the separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Flame.Dlr
{
	public static class CellManager
	{
		//* HEADER
		//* #!flame/VERSION/SEPARATOR
		//* SEPARATORTYPEOFSCRIPT;SPECIFIC1;SPECIFIC2
		//* Script

		//* * Identifiant de l'entête
		private const string Header = "#!flame";
		private const int Version = 0;
		private const char SpecialChar = '-';
		private const char SeparatorChar = '/';

		public static string ToText(IEnumerable<ScriptBrute> scripts)
		{
			StringBuilder sb = new StringBuilder();
			string separator = new string(SpecialChar, 1);

			// Grows the separator until no line of any cell, its first line included, starts with
			// it, then adds one more dash, so it is always at least "--". If some code holds a line
			// starting "--" but none "---", the result is "----".
			bool isIn = true;
			while (isIn)
			{
				isIn = false;
				foreach (var cell in scripts)
				{
					isIn = (Environment.NewLine + cell.Code).Contains(Environment.NewLine + separator);
					if (isIn)
						break;
				}
				separator += SpecialChar;
			}

			sb.Append(Header + SeparatorChar + Version + SeparatorChar + separator);
			sb.Append(Environment.NewLine);

			foreach (var cell in scripts)
			{
				// Empty code still writes an empty line, which FromText reads back as an empty
				// code string.
				sb.Append(separator + cell.Header);
				sb.Append(Environment.NewLine);
				sb.Append(cell.Code);
				sb.Append(Environment.NewLine);
			}

			return sb.ToString();
		}

		private static bool match(string line, string separator)
		{
			return line.Length >= separator.Length && line.Substring(0, separator.Length) == separator;
		}

		public static IEnumerable<ScriptBrute> FromText(string[] lines, bool headerMandatory = false)
		{
			string separator = new string(SpecialChar, 2);

			int i = -1;

			// The header line is recognised only when there are at least two lines;
			// '#!flame/0/---' splits into '#!flame', '0' and '---', giving version 0 and separator
			// '---'.
			if (lines.Length > 1 && lines[0].Length >= Header.Length && lines[0].Substring(0, Header.Length) == Header)
			{
				string[] entete = lines[0].Split(SeparatorChar);

				if (entete.Length < 2)
					throw new ScriptException();
				int version;
				if (!int.TryParse(entete[1], out version))
					throw new ScriptException();
				// Text written by a newer format version is refused.
				if (version > Version)
					throw new ScriptException();
				if (entete.Length >= 3 && entete[2] != "")
				{
					separator = entete[2];
				}
			}
			else if (headerMandatory)
				throw new ScriptException();

			var scripts = new List<ScriptBrute>();

			int count = lines.Length;

			// Lines before the first separator line belong to no cell and are dropped.
			while (i < count - 1)
			{
				i++;
				bool isSeparator = match(lines[i], separator);

				if (isSeparator)
				{
					string header = lines[i].Substring(separator.Length);

					i++;
					// A separator on the last line has no code line after it.
					if (i >= count)
					{
						throw new Exception("Bad Formatted file");
					}

					StringBuilder sb = new StringBuilder();

					bool isSep = match(lines[i], separator);
					if (!isSep)
					{
						sb.Append(lines[i]);
						do
						{
							i++;
							if (i < count)
							{
								isSep = match(lines[i], separator);
								if (!isSep)
								{
									sb.Append(Environment.NewLine + lines[i]);
								}
							}
						} while (i < count && !isSep);
					}

					scripts.Add(new ScriptBrute() { Header = header, Code = sb.ToString() });
					// Steps back onto the separator that ended this cell so the next pass reads it
					// again; past the last line it makes the loop stop.
					i--;
				}
			}

			return scripts;
		}
	}
}
