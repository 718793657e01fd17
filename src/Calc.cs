/*
 * Keypad buttons append characters to a label-based display, and "=" or the OK menu item passes
 * the display text to CalcEngine. The engine splits it into operator and number tokens, then
 * evaluates them by recursive descent through expression, term and factor, which share the
 * position index pos. Parse must run before DoEvaluate, because DoEvaluate only reads TokenList.
 * After a successful evaluation the token list is replaced by a single Number, so the display
 * shows the result. Any parse or evaluation error throws, and the form catches it and keeps the
 * dialog open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Calculator of an amount: the keys write an expression into editBox, "=" and OK evaluate it
	/// with calc; OK returns the result in calc.rez.
	/// </summary>
	public class Calc : System.Windows.Forms.Form
	{
		public CalcEngine calc = new CalcEngine();
		public CalcEditBox editBox;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		// what each key of the keypad types: C clears, < erases the last character
		private const string keys = "789/456*123-0.=+()C<";
		/// <summary>
		/// One button per character of keys; button i carries keys[i] in its Tag.
		/// </summary>
		private GradientFilledButton[] buttons = new GradientFilledButton[keys.Length];

		public Calc()
		{
			InitializeComponent();
		}

		private void button_Click(object sender, EventArgs e)
		{
			// Tag holds the boxed keypad character set in InitializeComponent.
			char key = (char)((Control)sender).Tag;
			string s = editBox.EditString;
			// '.' types the current culture's decimal separator so that Parse, which reads numbers
			// with the current culture, accepts it.
			if (key == 'C')
				s = "";
			else if (key == '<')
				s = (s.Length > 0 ? s.Substring(0, s.Length - 1) : s);
			else if (key == '=')
			{
				evaluate();
				return;
			}
			else if (key == '.')
				s += CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			else
				s += key;
			editBox.EditString = s;
		}

		/// <summary>
		/// Evaluates the expression and shows its result; a wrong expression is refused with a
		/// message.
		/// </summary>
		private bool evaluate()
		{
			try
			{
				// double.Parse throws FormatException and DoEvaluate throws
				// InvalidOperationException; the bare catch turns both into the same message.
				calc.Parse(editBox.EditString);
				calc.DoEvaluate();
			}
			catch
			{
				MessageBox.Show(Properties.Resources.MoneyIncorrect);
				return false;
			}
			// Swapping the tokens for the result makes Render show "2+3*4" as "14", and the next
			// key press appends to that text.
			calc.TokenList.Clear();
			calc.AddNumberToken(new Number(calc.rez));
			editBox.EditString = calc.Render();
			return true;
		}

		private void menuItem1_Click(object sender, EventArgs e)
		{
			// The dialog closes only after a successful evaluation, so calc.rez then holds the
			// result.
			if (evaluate())
				DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Calc));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.editBox = new CalcEditBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			resources.ApplyResources(this.menuItem2, "menuItem2");
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// editBox
			// 
			resources.ApplyResources(this.editBox, "editBox");
			this.editBox.Name = "editBox";
			// 
			// button0 ... button19: the keypad
			// 
			for (int i = 0; i < keys.Length; i++)
			{
				this.buttons[i] = new GradientFilledButton();
				this.buttons[i].Name = "button" + i;
				this.buttons[i].Tag = keys[i];
				resources.ApplyResources(this.buttons[i], this.buttons[i].Name);
				this.buttons[i].Click += new System.EventHandler(this.button_Click);
				this.Controls.Add(this.buttons[i]);
			}
			// 
			// Calc
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.editBox);
			this.Menu = this.mainMenu1;
			this.Name = "Calc";
			this.ResumeLayout(false);
		}
	}

	/// <summary>
	/// The display of the calculator: shows EditString right-aligned.
	/// </summary>
	public class CalcEditBox : System.Windows.Forms.Label
	{
		public CalcEditBox()
		{
			TextAlign = ContentAlignment.MiddleRight;
			BorderStyle = BorderStyle.FixedSingle;
			BackColor = SystemColors.Window;
		}

		public string EditString
		{
			get { return Text; }
			set { Text = value; }
		}
	}

	/// <summary>
	/// A token of an expression: an operator or bracket; Number is the numeric token.
	/// </summary>
	public class Token
	{
		/// <summary>
		/// Holds one of + - * / ( ); for Number tokens it stays '\0'.
		/// </summary>
		public char Op;

		public override string ToString()
		{
			return Op.ToString();
		}
	}

	public class Number : Token
	{
		public double Value;

		public Number(double value)
		{
			Value = value;
		}

		public override string ToString()
		{
			return Value.ToString();
		}
	}

	/// <summary>
	/// Evaluates + - * / with the usual precedence, brackets and unary minus, in the current
	/// culture's number format. Every error (syntax, division by zero) throws.
	/// </summary>
	public class CalcEngine
	{
		public List<Token> TokenList = new List<Token>();
		public double rez;
		private int pos;

		public void AddNumberToken(Number n)
		{
			TokenList.Add(n);
		}

		public void Parse(string s)
		{
			TokenList.Clear();
			int i = 0;
			while (i < s.Length)
			{
				if ("+-*/()".IndexOf(s[i]) >= 0)
				{
					Token t = new Token();
					t.Op = s[i++];
					TokenList.Add(t);
					continue;
				}
				int start = i;
				while (i < s.Length && "+-*/()".IndexOf(s[i]) < 0)
					i++;
				// AllowDecimalPoint permits only digits and one separator, so a run such as "1 2"
				// or "1..2" throws FormatException.
				AddNumberToken(new Number(double.Parse(s.Substring(start, i - start), NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture)));
			}
		}

		public double DoEvaluate()
		{
			pos = 0;
			double r = expression();
			// Leftover tokens are refused: "2)3" stops after 2 with ")" unconsumed. "1/0" gives
			// infinity and "0/0" gives NaN, and both are refused as well.
			if (pos != TokenList.Count || double.IsInfinity(r) || double.IsNaN(r))
				throw new InvalidOperationException("Incorrect expression.");
			rez = r;
			return rez;
		}

		public string Render()
		{
			return string.Concat(TokenList.ConvertAll<string>(delegate(Token t) { return t.ToString(); }).ToArray());
		}

		private char next()
		{
			// Numbers and the end of the list both yield '\0', which ends the operator loops in
			// expression and term.
			return (pos < TokenList.Count && !(TokenList[pos] is Number)) ? TokenList[pos].Op : '\0';
		}

		private double expression()
		{
			double r = term();
			while (next() == '+' || next() == '-')
				r = (TokenList[pos++].Op == '+') ? r + term() : r - term();
			return r;
		}

		private double term()
		{
			double r = factor();
			while (next() == '*' || next() == '/')
				r = (TokenList[pos++].Op == '*') ? r * factor() : r / factor();
			return r;
		}

		private double factor()
		{
			// Reached by an empty input or a trailing operator such as "2+".
			if (pos >= TokenList.Count)
				throw new InvalidOperationException("Incorrect expression.");
			Token t = TokenList[pos++];
			if (t is Number)
				return ((Number)t).Value;
			// Unary minus recurses, so "--2" gives 2 and "-(1+2)" gives -3.
			if (t.Op == '-')
				return -factor();
			if (t.Op != '(')
				throw new InvalidOperationException("Incorrect expression.");
			double r = expression();
			if (next() != ')')
				throw new InvalidOperationException("Incorrect expression.");
			// Consumes the ')' that next confirmed.
			pos++;
			return r;
		}
	}
}
