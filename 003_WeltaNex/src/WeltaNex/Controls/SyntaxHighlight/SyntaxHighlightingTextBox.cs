using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WeltaNex.Controls.SyntaxHighlight
{
	/// <summary>
	/// Rich text box that colours its text as it changes: each descriptor names a token (a whole
	/// word, a start, a part of a word, or a regular expression) and how far its colour reaches
	/// (the word, the end of the line, the close token, or the end of the word). Words end at the
	/// separators.
	/// </summary>
	internal class SyntaxHighlightingTextBox : RichTextBox
	{
		private class HighlightDescriptor
		{
			public DescriptorRecognition Recognition;
			public DescriptorType Type;
			public string Token;
			public string CloseToken;
			public Color Color;
			public Font Font;
			public bool UseForAutoComplete;
		}

		private readonly List<HighlightDescriptor> m_pDescriptors = new List<HighlightDescriptor>();
		private readonly List<char> m_pSeperators = new List<char>();
		private bool m_bParsing;

		/// <summary>
		/// Whether a list of the auto-complete tokens may pop up while typing.
		/// </summary>
		public bool EnableAutoCompleteForm { get; set; }

		public List<char> Seperators
		{
			get { return m_pSeperators; }
		}

		public void AddHighlightDescriptor(DescriptorRecognition nRecognition, string sToken, DescriptorType nType, Color pColor, Font pFont, bool bUseForAutoComplete)
		{
			AddHighlightDescriptor(nRecognition, sToken, nType, null, pColor, pFont, bUseForAutoComplete);
		}

		public void AddHighlightDescriptor(DescriptorRecognition nRecognition, string sToken, DescriptorType nType, string sCloseToken, Color pColor, Font pFont, bool bUseForAutoComplete)
		{
			m_pDescriptors.Add(new HighlightDescriptor
			{
				Recognition = nRecognition,
				Token = sToken,
				Type = nType,
				CloseToken = sCloseToken,
				Color = pColor,
				Font = pFont,
				UseForAutoComplete = bUseForAutoComplete
			});
			Highlight();
		}

		protected override void OnTextChanged(System.EventArgs e)
		{
			if (!m_bParsing)
				Highlight();
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Colours the text: spans found first keep their colour.
		/// </summary>
		private void Highlight()
		{
			string sText = Text;
			if (m_bParsing || sText.Length == 0)
				return;
			m_bParsing = true;
			int nSelectionStart = SelectionStart, nSelectionLength = SelectionLength;
			try
			{
				var pColoured = new bool[sText.Length];
				SelectAll();
				SelectionColor = ForeColor;
				SelectionFont = Font;
				for (int nPos = 0; nPos < sText.Length; nPos++)
				{
					if (pColoured[nPos])
						continue;
					foreach (HighlightDescriptor pDescriptor in m_pDescriptors)
					{
						int nLength = Match(pDescriptor, sText, nPos);
						if (nLength <= 0)
							continue;
						Select(nPos, nLength);
						SelectionColor = pDescriptor.Color;
						if (pDescriptor.Font != null)
							SelectionFont = pDescriptor.Font;
						for (int i = nPos; i < nPos + nLength; i++)
							pColoured[i] = true;
						break;
					}
				}
			}
			finally
			{
				Select(nSelectionStart, nSelectionLength);
				m_bParsing = false;
			}
		}

		private bool IsWordStart(string sText, int nPos)
		{
			return nPos == 0 || m_pSeperators.Contains(sText[nPos - 1]);
		}

		private int WordEnd(string sText, int nPos)
		{
			while (nPos < sText.Length && !m_pSeperators.Contains(sText[nPos]))
				nPos++;
			return nPos;
		}

		/// <summary>
		/// Length of the span the descriptor colours at this position, or 0.
		/// </summary>
		private int Match(HighlightDescriptor pDescriptor, string sText, int nPos)
		{
			int nTokenLength;
			switch (pDescriptor.Recognition)
			{
				case DescriptorRecognition.RegEx:
					if (!IsWordStart(sText, nPos))
						return 0;
					var pMatch = new Regex(pDescriptor.Token).Match(sText, nPos);
					if (!pMatch.Success || pMatch.Index != nPos)
						return 0;
					nTokenLength = pMatch.Length;
					break;
				case DescriptorRecognition.WholeWord:
					if (!IsWordStart(sText, nPos) || WordEnd(sText, nPos) - nPos != pDescriptor.Token.Length ||
						string.Compare(sText, nPos, pDescriptor.Token, 0, pDescriptor.Token.Length, true) != 0)
						return 0;
					nTokenLength = pDescriptor.Token.Length;
					break;
				case DescriptorRecognition.StartsWith:
					if (string.Compare(sText, nPos, pDescriptor.Token, 0, pDescriptor.Token.Length, true) != 0)
						return 0;
					nTokenLength = pDescriptor.Token.Length;
					break;
				default:
					if (string.Compare(sText, nPos, pDescriptor.Token, 0, pDescriptor.Token.Length, true) != 0)
						return 0;
					int nStart = nPos;
					while (nStart > 0 && !m_pSeperators.Contains(sText[nStart - 1]))
						nStart--;
					if (nStart != nPos)
						return 0;
					nTokenLength = pDescriptor.Token.Length;
					break;
			}
			switch (pDescriptor.Type)
			{
				case DescriptorType.ToEOL:
					int nEol = sText.IndexOf('\n', nPos);
					return (nEol < 0 ? sText.Length : nEol) - nPos;
				case DescriptorType.ToCloseToken:
					int nClose = sText.IndexOf(pDescriptor.CloseToken, nPos + nTokenLength);
					return (nClose < 0 ? sText.Length : nClose + pDescriptor.CloseToken.Length) - nPos;
				case DescriptorType.ToEOW:
					return WordEnd(sText, nPos + nTokenLength) - nPos;
				default:
					return nTokenLength;
			}
		}
	}
}
