/*
 * Read-only view of a loaded sample: objects-by-features values, one class value per object, the
 * source file and sheet, and the column choices.
 */
using System;
using System.Collections.Generic;

namespace GARNEVIA.Forms
{
	public delegate void DataChangedHandler(Object sender);
	public delegate void SuccessHandler(Object sender);

	public interface ISample
	{
		Nullable<Double>[,] table { get; }
		Nullable<Double>[] result { get; }
		String filename { get; }
		String tablename { get; }
		List<LoaderColumn> columns { get; }
		Int32 features { get; }
		Int32 objects { get; }
		String GetColumnName(Int32 i);
	}
}
