/*
 * Starts the application by running the fMain window until it closes.
 */
using System;
using System.Windows.Forms;

namespace CCPVisual
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new fMain());
		}
	}
}
