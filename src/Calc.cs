using System;
using System.Collections;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: the members its callers use; its issue finishes it.
	public class Number
	{
		public double Value;
		public Number(double value) { Value = value; }
	}

	public class CalcEngine
	{
		public ArrayList TokenList = new ArrayList();
		public double rez;
		public void AddNumberToken(Number n) { TokenList.Add(n); }
		public void DoEvaluate() { }
		public string Render() { return ""; }
	}

	public class CalcEditBox : Control
	{
		public string EditString { get { return Text; } set { Text = value; } }
	}

	public class Calc : Form
	{
		public CalcEngine calc = new CalcEngine();
		public CalcEditBox editBox = new CalcEditBox();
	}
}
