/*
 * Bundles what the background load needs: the file path, sheet name, column choices and loader.
 */
using System;
using System.Collections.Generic;

namespace GARNEVIA.Forms
{
	public class LoaderDisplayWorkerParameters
	{
		public String file;
		public List<LoaderColumn> columns;
		public Loader loader;
		public String table;
	}
}
