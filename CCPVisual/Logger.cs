using System;
using System.Windows.Forms;

namespace CCPVisual
{
	/// <summary>
	/// Writes the training and forecasting report into the main window's log box.
	/// </summary>
	public class Logger
	{
		private TextBox box;
		
		public Logger(TextBox box)
		{
			this.box = box;
		}
		
		/// <summary>
		/// Appends the text alone.
		/// </summary>
		public void Log(string text)
		{
			box.AppendText(text);
		}
		
		/// <summary>
		/// Appends the text, then a line break.
		/// </summary>
		public void LogLine(string text)
		{
			Log(text + "\r\n");
		}
		
		/// <summary>
		/// Appends a line break.
		/// </summary>
		public void Break()
		{
			Log("\r\n");
		}
	}
}
