// Stand-in for the host's script engine (LDE.Script). Eval evaluates one VBScript-style expression:
// numbers, "strings" (with "" inside), #dates#, [field] references to the Record set on the script,
// the operators ^ * / \ Mod + - & = <> < > <= >= Not And Or Xor, and the functions Abs, Asc, CBool,
// CByte, CDate, CDbl, Chr, CInt, CLng, CStr, Date, DateAdd, DateDiff, DatePart, DateSerial, Day, Fix,
// Hour, IIf, InStr, Int, LBound, LCase, Left, Len, LTrim, Mid, Minute, Month, Now, Replace, Right,
// Round, RTrim, Second, Split, StrComp, Time, Trim, UBound, UCase, Weekday, Year.
// A bad expression throws a COMException, as the engine's error does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace LDE
{
	public class Script
	{
		/// <summary>The record that [field] references are read from.</summary>
		public Record Record { get; set; }

		public object Eval(string Expression)
		{
			try
			{
				var parser = new Parser(Expression ?? "", Record);
				var result = parser.ParseExpression();
				parser.ExpectEnd();
				return result;
			}
			catch (COMException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new COMException(string.Format("Script error in \"{0}\": {1}", Expression, e.Message), unchecked((int)0x800A03EA));
			}
		}

		class Parser
		{
			readonly string m_sText;
			readonly Record m_pRecord;
			int m_nPos;
			static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

			public Parser(string text, Record record) { m_sText = text; m_pRecord = record; }

			void SkipBlanks() { while (m_nPos < m_sText.Length && char.IsWhiteSpace(m_sText[m_nPos])) m_nPos++; }

			bool Take(string token)
			{
				SkipBlanks();
				if (string.Compare(m_sText, m_nPos, token, 0, token.Length, StringComparison.OrdinalIgnoreCase) != 0)
					return false;
				int end = m_nPos + token.Length;
				// A keyword must not run on into a name.
				if (char.IsLetter(token[0]) && end < m_sText.Length && (char.IsLetterOrDigit(m_sText[end]) || m_sText[end] == '_'))
					return false;
				m_nPos = end;
				return true;
			}

			public void ExpectEnd()
			{
				SkipBlanks();
				if (m_nPos < m_sText.Length)
					throw new FormatException("Unexpected '" + m_sText.Substring(m_nPos) + "'");
			}

			public object ParseExpression() => ParseOr();

			object ParseOr()
			{
				var left = ParseAnd();
				while (true)
				{
					// Or and Xor share one level here and bind left to right, so a Xor b Or c
					// gives (a Xor b) Or c; VBScript ranks Xor below Or and reads it as a Xor (b
					// Or c).
					if (Take("Or")) { var r = ParseAnd(); left = Logic(left, r, (a, b) => a | b); }
					else if (Take("Xor")) { var r = ParseAnd(); left = Logic(left, r, (a, b) => a ^ b); }
					else return left;
				}
			}

			object ParseAnd()
			{
				var left = ParseNot();
				while (Take("And"))
				{
					var r = ParseNot();
					left = Logic(left, r, (a, b) => a & b);
				}
				return left;
			}

			static object Logic(object a, object b, Func<long, long, long> op)
			{
				if (a is bool x && b is bool y)
					return op(x ? 1 : 0, y ? 1 : 0) != 0;
				return (int)op(ToLong(a), ToLong(b));
			}

			static long ToLong(object v) => v is bool b ? (b ? -1 : 0) : Convert.ToInt64(ToDouble(v));

			object ParseNot()
			{
				if (Take("Not"))
				{
					var v = ParseNot();
					return v is bool b ? (object)!b : (int)~ToLong(v);
				}
				return ParseCompare();
			}

			object ParseCompare()
			{
				var left = ParseConcat();
				while (true)
				{
					string op = null;
					foreach (var candidate in new[] { "<>", "<=", ">=", "=", "<", ">" })
						if (Take(candidate)) { op = candidate; break; }
					if (op == null)
						return left;
					var right = ParseConcat();
					int c = Compare(left, right);
					switch (op)
					{
						case "=": left = c == 0; break;
						case "<>": left = c != 0; break;
						case "<": left = c < 0; break;
						case ">": left = c > 0; break;
						case "<=": left = c <= 0; break;
						default: left = c >= 0; break;
					}
				}
			}

			static int Compare(object a, object b)
			{
				if (IsNumeric(a) && IsNumeric(b))
					return ToDouble(a).CompareTo(ToDouble(b));
				if (a is DateTime || b is DateTime)
					return ToDate(a).CompareTo(ToDate(b));
				return string.CompareOrdinal(ToText(a), ToText(b));
			}

			object ParseConcat()
			{
				var left = ParseAdd();
				while (Take("&"))
					left = ToText(left) + ToText(ParseAdd());
				return left;
			}

			object ParseAdd()
			{
				var left = ParseMod();
				while (true)
				{
					if (Take("+"))
					{
						var r = ParseMod();
						if (left is string && r is string)
							left = (string)left + (string)r;
						else if (left is DateTime d)
							left = d.AddDays(ToDouble(r));
						else
							left = Number(ToDouble(left) + ToDouble(r), left, r);
					}
					else if (Take("-"))
					{
						var r = ParseMod();
						if (left is DateTime d && r is DateTime e)
							left = (d - e).TotalDays;
						else if (left is DateTime d2)
							left = d2.AddDays(-ToDouble(r));
						else
							left = Number(ToDouble(left) - ToDouble(r), left, r);
					}
					else return left;
				}
			}

			object ParseMod()
			{
				var left = ParseIntDiv();
				while (Take("Mod"))
				{
					long r = (long)Math.Round(ToDouble(ParseIntDiv()));
					left = (int)((long)Math.Round(ToDouble(left)) % r);
				}
				return left;
			}

			object ParseIntDiv()
			{
				var left = ParseMul();
				while (Take("\\"))
				{
					long r = (long)Math.Round(ToDouble(ParseMul()));
					left = (int)((long)Math.Round(ToDouble(left)) / r);
				}
				return left;
			}

			object ParseMul()
			{
				var left = ParseUnary();
				while (true)
				{
					if (Take("*")) { var r = ParseUnary(); left = Number(ToDouble(left) * ToDouble(r), left, r); }
					else if (Take("/"))
					{
						double r = ToDouble(ParseUnary());
						if (r == 0)
							throw new DivideByZeroException("Division by zero");
						left = ToDouble(left) / r;
					}
					else return left;
				}
			}

			object ParseUnary()
			{
				if (Take("-"))
				{
					var v = ParseUnary();
					return Number(-ToDouble(v), v, v);
				}
				if (Take("+"))
					return ParseUnary();
				return ParsePower();
			}

			object ParsePower()
			{
				var left = ParsePrimary();
				while (Take("^"))
					left = Math.Pow(ToDouble(left), ToDouble(ParseUnary()));
				return left;
			}

			static object Number(double value, object a, object b)
			{
				if (IsWhole(a) && IsWhole(b) && value >= int.MinValue && value <= int.MaxValue)
					return (int)value;
				return value;
			}

			static bool IsWhole(object v) => v is int || v is short || v is long || v is byte || v is bool;

			object ParsePrimary()
			{
				SkipBlanks();
				if (m_nPos >= m_sText.Length)
					throw new FormatException("Expression ends too early");
				char c = m_sText[m_nPos];
				if (c == '(')
				{
					m_nPos++;
					var v = ParseExpression();
					if (!Take(")"))
						throw new FormatException("Missing )");
					return v;
				}
				if (c == '"')
				{
					var sb = new StringBuilder();
					m_nPos++;
					while (true)
					{
						if (m_nPos >= m_sText.Length)
							throw new FormatException("Unterminated string");
						if (m_sText[m_nPos] == '"')
						{
							if (m_nPos + 1 < m_sText.Length && m_sText[m_nPos + 1] == '"') { sb.Append('"'); m_nPos += 2; continue; }
							m_nPos++;
							return sb.ToString();
						}
						sb.Append(m_sText[m_nPos++]);
					}
				}
				if (c == '#')
				{
					int end = m_sText.IndexOf('#', m_nPos + 1);
					if (end < 0)
						throw new FormatException("Unterminated date");
					var text = m_sText.Substring(m_nPos + 1, end - m_nPos - 1);
					m_nPos = end + 1;
					return DateTime.Parse(text, Inv);
				}
				if (c == '[')
				{
					int end = m_sText.IndexOf(']', m_nPos + 1);
					if (end < 0)
						throw new FormatException("Missing ]");
					var name = m_sText.Substring(m_nPos + 1, end - m_nPos - 1);
					m_nPos = end + 1;
					if (m_pRecord == null)
						throw new InvalidOperationException("No record for the field [" + name + "]");
					return m_pRecord.GetValue(name);
				}
				if (char.IsDigit(c) || c == '.')
				{
					int start = m_nPos;
					while (m_nPos < m_sText.Length && (char.IsDigit(m_sText[m_nPos]) || m_sText[m_nPos] == '.'))
						m_nPos++;
					if (m_nPos < m_sText.Length && (m_sText[m_nPos] == 'E' || m_sText[m_nPos] == 'e'))
					{
						m_nPos++;
						if (m_nPos < m_sText.Length && (m_sText[m_nPos] == '+' || m_sText[m_nPos] == '-'))
							m_nPos++;
						while (m_nPos < m_sText.Length && char.IsDigit(m_sText[m_nPos]))
							m_nPos++;
					}
					var number = m_sText.Substring(start, m_nPos - start);
					double value = double.Parse(number, NumberStyles.Float, Inv);
					if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && value <= int.MaxValue)
						return (int)value;
					return value;
				}
				if (char.IsLetter(c))
				{
					int start = m_nPos;
					while (m_nPos < m_sText.Length && (char.IsLetterOrDigit(m_sText[m_nPos]) || m_sText[m_nPos] == '_'))
						m_nPos++;
					var name = m_sText.Substring(start, m_nPos - start);
					var args = new List<object>();
					if (Take("("))
					{
						if (!Take(")"))
						{
							do { args.Add(ParseExpression()); } while (Take(","));
							if (!Take(")"))
								throw new FormatException("Missing ) after the arguments of " + name);
						}
					}
					return Call(name, args);
				}
				throw new FormatException("Unexpected '" + c + "'");
			}

			static object Arg(List<object> a, int i, object def = null) => i < a.Count ? a[i] : def;

			static object Call(string name, List<object> a)
			{
				switch (name.ToLowerInvariant())
				{
					case "true": return true;
					case "false": return false;
					case "null":
					case "empty": return null;
					case "abs": return Number(Math.Abs(ToDouble(a[0])), a[0], a[0]);
					case "asc": return (int)ToText(a[0])[0];
					case "cbool": return ToDouble(a[0]) != 0;
					case "cbyte": return (byte)Math.Round(ToDouble(a[0]), MidpointRounding.ToEven);
					case "cdate": return ToDate(a[0]);
					case "cdbl": return ToDouble(a[0]);
					case "chr": return ((char)(int)ToDouble(a[0])).ToString();
					// CInt and CLng both give a 32-bit int here, so CInt(40000) gives 40000;
					// VBScript's CInt makes a 16-bit Integer and raises an overflow past 32767.
					case "cint":
					case "clng": return (int)Math.Round(ToDouble(a[0]), MidpointRounding.ToEven);
					case "cstr": return ToText(a[0]);
					case "date": return DateTime.Today;
					case "now": return DateTime.Now;
					case "time": return new DateTime(1899, 12, 30) + DateTime.Now.TimeOfDay;
					case "dateadd": return DateAdd(ToText(a[0]), ToDouble(a[1]), ToDate(a[2]));
					case "datediff": return DateDiff(ToText(a[0]), ToDate(a[1]), ToDate(a[2]));
					case "datepart": return DatePart(ToText(a[0]), ToDate(a[1]));
					case "dateserial": return new DateTime((int)ToDouble(a[0]), 1, 1).AddMonths((int)ToDouble(a[1]) - 1).AddDays(ToDouble(a[2]) - 1);
					case "day": return ToDate(a[0]).Day;
					case "month": return ToDate(a[0]).Month;
					case "year": return ToDate(a[0]).Year;
					case "hour": return ToDate(a[0]).Hour;
					case "minute": return ToDate(a[0]).Minute;
					case "second": return ToDate(a[0]).Second;
					case "weekday": return (int)ToDate(a[0]).DayOfWeek + 1;
					case "fix": return Number(Math.Truncate(ToDouble(a[0])), 0, 0);
					case "int": return Number(Math.Floor(ToDouble(a[0])), 0, 0);
					case "round": return Math.Round(ToDouble(a[0]), (int)ToDouble(Arg(a, 1, 0)), MidpointRounding.ToEven);
					case "iif": return ToDouble(a[0]) != 0 ? a[1] : a[2];
					case "instr":
						// A start more than one past the end of the text makes IndexOf throw here,
						// where VBScript's InStr gives 0.
						if (a.Count >= 3)
							return ToText(a[1]).IndexOf(ToText(a[2]), (int)ToDouble(a[0]) - 1, StringComparison.Ordinal) + 1;
						return ToText(a[0]).IndexOf(ToText(a[1]), StringComparison.Ordinal) + 1;
					case "lcase": return ToText(a[0]).ToLowerInvariant();
					case "ucase": return ToText(a[0]).ToUpperInvariant();
					case "left": { var s = ToText(a[0]); return s.Substring(0, Math.Min(s.Length, (int)ToDouble(a[1]))); }
					case "right": { var s = ToText(a[0]); int n = Math.Min(s.Length, (int)ToDouble(a[1])); return s.Substring(s.Length - n); }
					case "mid":
						{
							var s = ToText(a[0]);
							int start = Math.Min(s.Length, (int)ToDouble(a[1]) - 1);
							int len = a.Count > 2 ? Math.Min(s.Length - start, (int)ToDouble(a[2])) : s.Length - start;
							return s.Substring(start, len);
						}
					case "len": return ToText(a[0]).Length;
					case "trim": return ToText(a[0]).Trim(' ');
					case "ltrim": return ToText(a[0]).TrimStart(' ');
					case "rtrim": return ToText(a[0]).TrimEnd(' ');
					case "replace": return ToText(a[0]).Replace(ToText(a[1]), ToText(a[2]));
					case "split": return ToText(a[0]).Split(new[] { ToText(Arg(a, 1, " ")) }, StringSplitOptions.None);
					case "lbound": return 0;
					case "ubound": return ((Array)a[0]).Length - 1;
					case "strcomp": return Math.Sign(ToDouble(Arg(a, 2, 0)) == 1 ? string.Compare(ToText(a[0]), ToText(a[1]), StringComparison.OrdinalIgnoreCase) : string.CompareOrdinal(ToText(a[0]), ToText(a[1])));
					default: throw new MissingMemberException("Unknown name: " + name);
				}
			}

			static int Interval(string unit, DateTime a, DateTime b)
			{
				switch (unit.ToLowerInvariant())
				{
					case "yyyy": return b.Year - a.Year;
					case "q": return (b.Year * 4 + (b.Month - 1) / 3) - (a.Year * 4 + (a.Month - 1) / 3);
					case "m": return (b.Year * 12 + b.Month) - (a.Year * 12 + a.Month);
					case "ww":
					case "w": return (int)Math.Floor((b.Date - a.Date).TotalDays / 7);
					// Hours, minutes and seconds count whole elapsed units here, so 10:59 to 11:01
					// gives 0 hours; VBScript's DateDiff counts the boundaries crossed and gives
					// 1.
					case "h": return (int)Math.Floor((b - a).TotalHours);
					case "n": return (int)Math.Floor((b - a).TotalMinutes);
					case "s": return (int)Math.Floor((b - a).TotalSeconds);
					// Any unit not matched above, an unknown one included, counts days here;
					// VBScript's DateDiff raises an error for an invalid interval.
					default: return (int)(b.Date - a.Date).TotalDays;
				}
			}

			static object DateDiff(string unit, DateTime a, DateTime b) => Interval(unit, a, b);

			static object DateAdd(string unit, double n, DateTime d)
			{
				switch (unit.ToLowerInvariant())
				{
					case "yyyy": return d.AddYears((int)n);
					case "q": return d.AddMonths((int)n * 3);
					case "m": return d.AddMonths((int)n);
					case "ww": return d.AddDays(n * 7);
					case "h": return d.AddHours(n);
					case "n": return d.AddMinutes(n);
					case "s": return d.AddSeconds(n);
					// Any unit not matched above, an unknown one included, adds days here;
					// VBScript's DateAdd raises an error for an invalid interval.
					default: return d.AddDays(n);
				}
			}

			static object DatePart(string unit, DateTime d)
			{
				switch (unit.ToLowerInvariant())
				{
					case "yyyy": return d.Year;
					case "q": return (d.Month - 1) / 3 + 1;
					case "m": return d.Month;
					case "y": return d.DayOfYear;
					case "d": return d.Day;
					case "w": return (int)d.DayOfWeek + 1;
					case "ww": return Inv.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
					case "h": return d.Hour;
					case "n": return d.Minute;
					case "s": return d.Second;
					default: throw new ArgumentException("Unknown interval: " + unit);
				}
			}

			static bool IsNumeric(object v)
			{
				if (v is string s)
					return double.TryParse(s, NumberStyles.Float, Inv, out _);
				return v is int || v is long || v is short || v is byte || v is double || v is float || v is decimal || v is bool;
			}

			static double ToDouble(object v)
			{
				if (v == null) return 0;
				if (v is bool b) return b ? -1 : 0;
				if (v is DateTime d) return d.ToOADate();
				if (v is string s)
				{
					double result;
					if (double.TryParse(s, NumberStyles.Float, Inv, out result) || double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
						return result;
					throw new InvalidCastException("Type mismatch: \"" + s + "\"");
				}
				return Convert.ToDouble(v, Inv);
			}

			static DateTime ToDate(object v)
			{
				if (v is DateTime d) return d;
				if (v is string s)
				{
					DateTime result;
					if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out result) || DateTime.TryParse(s, Inv, DateTimeStyles.None, out result))
						return result;
					throw new InvalidCastException("Type mismatch: \"" + s + "\"");
				}
				return DateTime.FromOADate(ToDouble(v));
			}

			static string ToText(object v)
			{
				if (v == null) return "";
				if (v is bool b) return b ? "True" : "False";
				return Convert.ToString(v, CultureInfo.CurrentCulture);
			}
		}
	}
}
