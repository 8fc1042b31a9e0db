using System;
using GARNEVIA.Forms;

namespace CCPVisual
{
	/// <summary>
	/// A training method: trains weight coefficients on a sample and forecasts another with them.
	/// </summary>
	public interface ITrainer
	{
		/// <summary>
		/// Solution to training problem - array of weight coefficients
		/// </summary>
		double[] coefficients { get; set; }
		
		void Train(ISample loader, Logger log);
		
		Results Forecast(int numFeatures, int numObjects, Nullable<double>[,] P,
		                 Nullable<double>[] C, int numObjects2, Nullable<double>[,] P2,
		                 ref Nullable<double>[] C2, Logger log);
	}
}
