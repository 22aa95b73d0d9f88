// Stand-in for the Scintilla.Net editor control, a native editing component that can't be had
// here. It is a plain multi-line text box with Scintilla's positions, lines, indentation, selection,
// clipboard, undo and redo, and its CharAdded and TextDeleted events. The styling and display
// settings it is given are kept, not drawn: the text shows without colours.
using System;
using System.Collections;
using System.Windows.Forms;

namespace Scintilla
{
	public delegate void CharAddedHandler(ScintillaControl pSender, int ch);
	public delegate void TextDeletedHandler(ScintillaControl pSender, int position, int length, int linesAdded);

	public class ScintillaControl : TextBox
	{
		private Stack undoStack = new Stack();
		private Stack redoStack = new Stack();
		private string lastText = "";
		private bool restoring = false;
		private char typedChar = '\0';

		public event CharAddedHandler CharAdded;
		public event TextDeletedHandler TextDeleted;

		public ScintillaControl()
		{
			Multiline = true;
			AcceptsTab = true;
			AcceptsReturn = true;
			WordWrap = false;
			HideSelection = false;
			ScrollBars = ScrollBars.Both;
		}

		#region Settings kept, not drawn
		public Configuration.Scintilla Configuration { get; set; }
		public int AnchorPosition { get; set; }
		public int AutoCSeparator { get; set; }
		public int AutoCTypeSeparator { get; set; }
		public int CaretFore { get; set; }
		public int CaretLineBack { get; set; }
		public int CaretPeriod { get; set; }
		public int CaretWidth { get; set; }
		public int CodePage { get; set; }
		public int ControlCharSymbol { get; set; }
		public int CursorType { get; set; }
		public int DocPointer { get; set; }
		public int EdgeColour { get; set; }
		public int EdgeColumn { get; set; }
		public int EdgeMode { get; set; }
		public int EndAtLastLine { get; set; }
		public Enums.EndOfLine EndOfLineMode { get; set; }
		public int EOLMode { get; set; }
		public int HighlightGuide { get; set; }
		public int Indent { get; set; }
		public bool IsAutoCGetAutoHide { get; set; }
		public bool IsAutoCGetCancelAtStart { get; set; }
		public bool IsAutoCGetChooseSingle { get; set; }
		public bool IsAutoCGetDropRestOfWord { get; set; }
		public bool IsAutoCGetIgnoreCase { get; set; }
		public bool IsBackSpaceUnIndents { get; set; }
		public bool IsBufferedDraw { get; set; }
		public bool IsCaretLineVisible { get; set; }
		public bool IsFocus { get; set; }
		public bool IsHScrollBar { get; set; }
		public bool IsIndentationGuides { get; set; }
		public bool IsMouseDownCaptures { get; set; }
		public bool IsOvertype { get; set; }
		public bool IsReadOnly { get { return ReadOnly; } set { ReadOnly = value; } }
		public bool IsTabIndents { get; set; }
		public bool IsTwoPhaseDraw { get; set; }
		public bool IsUndoCollection { get; set; }
		public bool IsUsePalette { get; set; }
		public bool IsUseTabs { get; set; }
		public bool IsViewEOL { get; set; }
		public bool IsVScrollBar { get; set; }
		public int LayoutCache { get; set; }
		public int Lexer { get; set; }
		public int MarginLeft { get; set; }
		public int MarginRight { get; set; }
		public int ModEventMask { get; set; }
		public int MouseDwellTime { get; set; }
		public int PrintColourMode { get; set; }
		public int PrintMagnification { get; set; }
		public int PrintWrapMode { get; set; }
		public int ScrollWidth { get; set; }
		public int SearchFlags { get; set; }
		public int SelectionMode { get; set; }
		public int Status { get; set; }
		public int StyleBits { get; set; }
		public int TabWidth { get; set; }
		public int TargetEnd { get; set; }
		public int TargetStart { get; set; }
		public Enums.WhiteSpace ViewWhitespace { get; set; }
		public int ViewWS { get; set; }
		public int WrapMode { get; set; }
		public int WrapStartIndent { get; set; }
		public int WrapVisualFlags { get; set; }
		public int WrapVisualFlagsLocation { get; set; }
		public int XOffset { get; set; }
		public int ZoomLevel { get; set; }

		/// <summary>
		/// The language of the text; C# selects the C-like lexer.
		/// </summary>
		public string ConfigurationLanguage
		{
			get { return configurationLanguage; }
			set
			{
				configurationLanguage = value;
				Lexer = (int)(value == "C#" ? global::Scintilla.Configuration.SciLexer.Lexers.Cpp : global::Scintilla.Configuration.SciLexer.Lexers.Null);
			}
		}
		private string configurationLanguage = "";

		public void StyleClearAll() {}
		public void StyleResetDefault() {}
		public void ClearDocumentStyle() {}
		public void Colourise(int start, int end) {}
		#endregion

		#region Selection and positions
		/// <summary>
		/// The whole text; the selection is cleared first, as Mono's text box selects wrongly
		/// after its text is replaced under a selection.
		/// </summary>
		public override string Text
		{
			get { return base.Text; }
			set { Select(0, 0); base.Text = value; }
		}

		public new int SelectionStart
		{
			get { return base.SelectionStart; }
			set { base.SelectionStart = Math.Max(0, Math.Min(value, TextLength)); }
		}

		/// <summary>
		/// The length of the selection; Mono's text box miscounts it across lines, so it is read
		/// from the selected text.
		/// </summary>
		public new int SelectionLength
		{
			get { return SelectedText.Length; }
			set { base.SelectionLength = value; }
		}

		public int SelectionEnd
		{
			get { return SelectionStart + SelectionLength; }
			set { SelectionLength = Math.Max(0, value - SelectionStart); }
		}

		public int CurrentPos
		{
			get { return SelectionEnd; }
			set { GotoPos(value); }
		}

		public string SelText
		{
			get { return SelectedText; }
		}

		public int SelTextSize
		{
			get { return SelectionLength; }
		}

		/// <summary>
		/// Selects from one position to another; -1 as the end stands for the end of the text.
		/// </summary>
		public void SetSel(int start, int end)
		{
			if(end < 0)
				end = TextLength;
			start = Math.Max(0, Math.Min(start, TextLength));
			end = Math.Max(0, Math.Min(end, TextLength));
			Select(Math.Min(start, end), Math.Abs(end - start));
		}

		public void GotoPos(int position)
		{
			SetSel(position, position);
			ScrollToCaret();
		}

		public void EnsureVisible(int line)
		{
			ScrollToCaret();
		}

		public void ReplaceSel(string text)
		{
			SelectedText = text;
		}

		/// <summary>
		/// Inserts the text at the position; a selection after it moves with the text.
		/// </summary>
		public void InsertText(int position, string text)
		{
			int start = SelectionStart, length = SelectionLength;
			Text = Text.Insert(position, text);
			Select(start >= position ? start + text.Length : start, length);
		}

		/// <summary>
		/// Deletes the selected text.
		/// </summary>
		public new void Clear()
		{
			SelectedText = "";
		}
		#endregion

		#region Lines
		public int LineFromPosition(int position)
		{
			string text = Text;
			int line = 0;
			for(int i = 0; i < position && i < text.Length; i++)
			{
				if(text[i] == '\n')
					line++;
			}
			return line;
		}

		public int PositionFromLine(int line)
		{
			string text = Text;
			int position = 0;
			for(int i = 0; i < line; i++)
			{
				int next = text.IndexOf('\n', position);
				if(next < 0)
					return text.Length;
				position = next + 1;
			}
			return position;
		}

		/// <summary>
		/// The length of the line, its line end included.
		/// </summary>
		public int LineLength(int line)
		{
			return PositionFromLine(line + 1) - PositionFromLine(line);
		}

		public int LineEndPosition(int line)
		{
			string text = Text;
			int end = PositionFromLine(line) + LineLength(line);
			while(end > PositionFromLine(line) && (text[end - 1] == '\n' || text[end - 1] == '\r'))
				end--;
			return end;
		}

		/// <summary>
		/// The indentation of the line in columns, a tab reaching the next tab stop.
		/// </summary>
		public int GetLineIndentation(int line)
		{
			string text = Text;
			int columns = 0;
			for(int i = PositionFromLine(line); i < text.Length && (text[i] == ' ' || text[i] == '\t'); i++)
				columns = text[i] == '\t' ? (columns / tabWidth + 1) * tabWidth : columns + 1;
			return columns;
		}

		/// <summary>
		/// Replaces the line's leading white space with the given number of columns, as tabs and
		/// spaces when tabs are used.
		/// </summary>
		public void SetLineIndentation(int line, int indentation)
		{
			string text = Text;
			int start = PositionFromLine(line), end = start;
			while(end < text.Length && (text[end] == ' ' || text[end] == '\t'))
				end++;
			string indent = IsUseTabs ? new string('\t', indentation / tabWidth) + new string(' ', indentation % tabWidth) : new string(' ', indentation);
			int selectionStart = SelectionStart, selectionEnd = SelectionEnd, delta = indent.Length - (end - start);
			Text = text.Substring(0, start) + indent + text.Substring(end);
			SetSel(selectionStart > start ? Math.Max(start, selectionStart + delta) : selectionStart, selectionEnd > start ? Math.Max(start, selectionEnd + delta) : selectionEnd);
		}

		private int tabWidth
		{
			get { return TabWidth > 0 ? TabWidth : 8; }
		}
		#endregion

		#region Undo, redo and events
		public new bool CanUndo
		{
			get { return undoStack.Count > 0; }
		}

		public bool CanRedo
		{
			get { return redoStack.Count > 0; }
		}

		public new void Undo()
		{
			if(CanUndo)
				restore(undoStack, redoStack);
		}

		public void Redo()
		{
			if(CanRedo)
				restore(redoStack, undoStack);
		}

		private void restore(Stack from, Stack to)
		{
			int caret = SelectionStart;
			to.Push(lastText);
			restoring = true;
			Text = (string)from.Pop();
			restoring = false;
			GotoPos(caret);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			typedChar = e.KeyChar;
			base.OnKeyPress(e);
		}

		/// <summary>
		/// Records each change for undo, and raises TextDeleted for text that went and CharAdded
		/// for a typed character.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			string previous = lastText, text = Text;
			lastText = text;
			if(!restoring && previous != text)
			{
				undoStack.Push(previous);
				redoStack.Clear();
			}
			base.OnTextChanged(e);

			// The text between the common start and end of the two texts was replaced.
			int prefix = 0, suffix = 0;
			while(prefix < previous.Length && prefix < text.Length && previous[prefix] == text[prefix])
				prefix++;
			while(suffix < previous.Length - prefix && suffix < text.Length - prefix && previous[previous.Length - 1 - suffix] == text[text.Length - 1 - suffix])
				suffix++;
			int deleted = previous.Length - prefix - suffix;
			if(deleted > 0 && TextDeleted != null)
				TextDeleted(this, prefix, deleted, countLines(text) - countLines(previous));

			char ch = typedChar;
			typedChar = '\0';
			if(ch != '\0' && !char.IsControl(ch) || ch == '\r' || ch == '\t')
			{
				if(CharAdded != null)
					CharAdded(this, ch == '\r' ? '\n' : ch);
			}
		}

		private static int countLines(string text)
		{
			return text.Split('\n').Length - 1;
		}
		#endregion
	}
}
