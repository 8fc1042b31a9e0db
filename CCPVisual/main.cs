using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using GARNEVIA.Forms;
using GARNEVIA.Settings;
using GARNEVIA.Settings.Special;


namespace CCPVisual
{
	/// <summary>
	/// Main window: training and forecasting.
	/// </summary>
	public class fMain : Form
	{
		#region Controls
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox tbLog;
		private System.Windows.Forms.TabControl tcMode;
		private System.Windows.Forms.TabPage tpTraining;
		private System.Windows.Forms.TabPage tpForecasting;
		private System.Windows.Forms.Button bTrain;
		private System.Windows.Forms.Button bForecast;
		private GARNEVIA.Forms.LoaderDisplay ldTraining;
		private GARNEVIA.Forms.LoaderDisplay ldForecasting;
		private System.Windows.Forms.RadioButton bCCP;
		private System.Windows.Forms.RadioButton bCCPCC;
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			this.tbLog = new System.Windows.Forms.TextBox();
			this.tcMode = new System.Windows.Forms.TabControl();
			this.tpTraining = new System.Windows.Forms.TabPage();
			this.bCCPCC = new System.Windows.Forms.RadioButton();
			this.bCCP = new System.Windows.Forms.RadioButton();
			this.ldTraining = new GARNEVIA.Forms.LoaderDisplay();
			this.bTrain = new System.Windows.Forms.Button();
			this.tpForecasting = new System.Windows.Forms.TabPage();
			this.ldForecasting = new GARNEVIA.Forms.LoaderDisplay();
			this.bForecast = new System.Windows.Forms.Button();
			this.tcMode.SuspendLayout();
			this.tpTraining.SuspendLayout();
			this.tpForecasting.SuspendLayout();
			this.SuspendLayout();
			//
			// tbLog
			//
			this.tbLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | 
				System.Windows.Forms.AnchorStyles.Right)));
			this.tbLog.Location = new System.Drawing.Point(12, 411);
			this.tbLog.Multiline = true;
			this.tbLog.Name = "tbLog";
			this.tbLog.ReadOnly = true;
			this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbLog.Size = new System.Drawing.Size(658, 109);
			this.tbLog.TabIndex = 5;
			//
			// tcMode
			//
			this.tcMode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tcMode.Controls.Add(this.tpTraining);
			this.tcMode.Controls.Add(this.tpForecasting);
			this.tcMode.Location = new System.Drawing.Point(12, 12);
			this.tcMode.Name = "tcMode";
			this.tcMode.SelectedIndex = 0;
			this.tcMode.Size = new System.Drawing.Size(658, 393);
			this.tcMode.TabIndex = 6;
			//
			// tpTraining
			//
			this.tpTraining.Controls.Add(this.bCCPCC);
			this.tpTraining.Controls.Add(this.bCCP);
			this.tpTraining.Controls.Add(this.ldTraining);
			this.tpTraining.Controls.Add(this.bTrain);
			this.tpTraining.Location = new System.Drawing.Point(4, 22);
			this.tpTraining.Name = "tpTraining";
			this.tpTraining.Padding = new System.Windows.Forms.Padding(3);
			this.tpTraining.Size = new System.Drawing.Size(650, 367);
			this.tpTraining.TabIndex = 0;
			this.tpTraining.Text = "Training";
			this.tpTraining.UseVisualStyleBackColor = true;
			//
			// bCCPCC
			//
			this.bCCPCC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bCCPCC.AutoSize = true;
			this.bCCPCC.Enabled = false;
			this.bCCPCC.Location = new System.Drawing.Point(134, 341);
			this.bCCPCC.Name = "bCCPCC";
			this.bCCPCC.Size = new System.Drawing.Size(99, 17);
			this.bCCPCC.TabIndex = 8;
			this.bCCPCC.TabStop = true;
			this.bCCPCC.Text = "CCP Correlation";
			this.bCCPCC.UseVisualStyleBackColor = true;
			this.bCCPCC.CheckedChanged += new System.EventHandler(this.bCCP_CheckedChanged);
			//
			// bCCP
			//
			this.bCCP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bCCP.AutoSize = true;
			this.bCCP.Checked = true;
			this.bCCP.Location = new System.Drawing.Point(81, 341);
			this.bCCP.Name = "bCCP";
			this.bCCP.Size = new System.Drawing.Size(46, 17);
			this.bCCP.TabIndex = 7;
			this.bCCP.TabStop = true;
			this.bCCP.Text = "CCP";
			this.bCCP.UseVisualStyleBackColor = true;
			//
			// ldTraining
			//
			this.ldTraining.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ldTraining.Location = new System.Drawing.Point(0, 0);
			this.ldTraining.MinimumSize = new System.Drawing.Size(500, 300);
			this.ldTraining.Name = "ldTraining";
			this.ldTraining.Size = new System.Drawing.Size(648, 332);
			this.ldTraining.TabIndex = 6;
			this.ldTraining.DataChanged += new GARNEVIA.Forms.DataChangedHandler(this.ldTraining_DataChanged);
			this.ldTraining.Success += new GARNEVIA.Forms.SuccessHandler(this.ldTraining_Success);
			//
			// bTrain
			//
			this.bTrain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bTrain.Enabled = false;
			this.bTrain.Location = new System.Drawing.Point(0, 338);
			this.bTrain.Name = "bTrain";
			this.bTrain.Size = new System.Drawing.Size(75, 23);
			this.bTrain.TabIndex = 5;
			this.bTrain.Text = "Train";
			this.bTrain.UseVisualStyleBackColor = true;
			this.bTrain.Click += new System.EventHandler(this.bTrain_Click);
			//
			// tpForecasting
			//
			this.tpForecasting.Controls.Add(this.ldForecasting);
			this.tpForecasting.Controls.Add(this.bForecast);
			this.tpForecasting.Location = new System.Drawing.Point(4, 22);
			this.tpForecasting.Name = "tpForecasting";
			this.tpForecasting.Padding = new System.Windows.Forms.Padding(3);
			this.tpForecasting.Size = new System.Drawing.Size(650, 367);
			this.tpForecasting.TabIndex = 1;
			this.tpForecasting.Text = "Forecasting";
			this.tpForecasting.UseVisualStyleBackColor = true;
			//
			// ldForecasting
			//
			this.ldForecasting.Location = new System.Drawing.Point(0, 0);
			this.ldForecasting.MinimumSize = new System.Drawing.Size(500, 300);
			this.ldForecasting.Name = "ldForecasting";
			this.ldForecasting.Size = new System.Drawing.Size(648, 332);
			this.ldForecasting.TabIndex = 1;
			this.ldForecasting.DataChanged += new GARNEVIA.Forms.DataChangedHandler(this.ldForecasting_DataChanged);
			this.ldForecasting.Success += new GARNEVIA.Forms.SuccessHandler(this.ldForecasting_Success);
			//
			// bForecast
			//
			this.bForecast.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bForecast.Enabled = false;
			this.bForecast.Location = new System.Drawing.Point(0, 338);
			this.bForecast.Name = "bForecast";
			this.bForecast.Size = new System.Drawing.Size(75, 23);
			this.bForecast.TabIndex = 0;
			this.bForecast.Text = "Forecast";
			this.bForecast.UseVisualStyleBackColor = true;
			this.bForecast.Click += new System.EventHandler(this.bForecast_Click);
			//
			// fMain
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(682, 532);
			this.Controls.Add(this.tcMode);
			this.Controls.Add(this.tbLog);
			this.MinimumSize = new System.Drawing.Size(698, 568);
			this.Name = "fMain";
			this.Text = "CCP Main Window";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.fMain_FormClosed);
			this.tcMode.ResumeLayout(false);
			this.tpTraining.ResumeLayout(false);
			this.tpTraining.PerformLayout();
			this.tpForecasting.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Variables
		private Container<bool> _trained = new Container<bool>();
		private Logger log;
		private SettingManager settings;
		private ITrainer trainer;
		#endregion

		#region Properties
		/// <summary>
		/// Means that it is possible to train on current data (but training could be already done on this data).
		/// </summary>
		private bool readyForTraining {
			get { return bTrain.Enabled; }
			set { bTrain.Enabled = value; }
		}
		/// <summary>
		/// Means that training was done, and now it is possible to forecast without any problems.
		/// </summary>
		private bool trained {
			get { return _trained.value; }
			// Clearing the trained flag always disables forecasting; setting it enables
			// forecasting only if a forecast table is already loaded.
			set {
				_trained.value = value;
				if (!value)
					readyForForecasting = false;
				else
					if (ldForecasting.table != null)
						readyForForecasting = true;
			}
		}
		/// <summary>
		/// Means that settings were loaded, training was done (maybe not now), and we are ready for forecasting.
		/// </summary>
		private bool readyForForecasting {
			get { return bForecast.Enabled; }
			set { bForecast.Enabled = value; }
		}
		#endregion

		#region Constructor
		public fMain()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();
			
			log = new Logger(tbLog);
			
			settings = new SettingManager();
			
			settings.Add(new LoaderSetting("Training"));
			(settings["Training"] as LoaderSetting).Assign(ldTraining);
			settings.Add(new CCPSetting("Trainer"));
			trainer = new Trainer();
			(settings["Trainer"] as CCPSetting).Assign(trainer);
			
			// _trained is shared by reference with the setting, so the trained flag is saved and
			// restored along with the trainer state.
			settings.Add(new BoolRefSetting("Trained")); (settings["Trained"] as BoolRefSetting).Assign(_trained);
			settings.Add(new LoaderSetting("Forecasting"));
			(settings["Forecasting"] as LoaderSetting).Assign(ldForecasting);
			
			// A missing or unreadable settings file only produces a warning; the form still opens
			// in its default state.
			try {
				settings.Load(Path.GetDirectoryName(Application.ExecutablePath) + "\\setup.xml"); 
			}
			catch (Exception ex) {
				MessageBox.Show(this, "No default settings found\r\n\r\n" + ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		#endregion
		
		#region Event handling
		/// <summary>
		/// Event handler for training loader. Allows training on the loaded data.
		/// </summary>
		/// <param name="sender"></param>
		void ldTraining_Success(object sender)
		{
			readyForTraining = true;
		}
		/// <summary>
		/// Event handler for training loader. Disables training and resets the trained state.
		/// </summary>
		/// <param name="sender"></param>
		void ldTraining_DataChanged(object sender)
		{
			readyForTraining = false;
			// New training data invalidates any earlier solution.
			trained = false;
		}
		/// <summary>
		/// Event handler for forecasting loader. Allows forecasting if training was done.
		/// </summary>
		/// <param name="sender"></param>
		void ldForecasting_Success(object sender)
		{
			// A freshly loaded forecast table becomes usable only once training has been done.
			readyForForecasting = trained;
		}
		/// <summary>
		/// Event handler for forecasting loader. Disables forecasting.
		/// </summary>
		/// <param name="sender"></param>
		void ldForecasting_DataChanged(object sender)
		{
			readyForForecasting = false;
		}
		
		/// <summary>
		/// Button event handler for training button. Executes training on training data and remembers solution.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bTrain_Click(object sender, EventArgs e)
		{
			if (!readyForTraining) return;
			
			log.LogLine("--Training--");
			
			// Retraining replaces the stored coefficients, so the user confirms first; cancelling
			// leaves the earlier solution in place.
			if (trained) {
				if (MessageBox.Show(this, "Previous training data will be lost, continue?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
					return;
				else
					trained = false;
			}
			
			trainer.Train(ldTraining, log);
			trained = true;
			
			// Saved straight after training so the new coefficients survive even if the program
			// does not close normally.
			settings.Save(Path.GetDirectoryName(Application.ExecutablePath) + "\\setup.xml");
		}
		/// <summary>
		/// Button event handler for forecasting button. Executes forecasting on training data and forecasting data, then logs forecasting error and covariance.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void bForecast_Click(object sender, EventArgs e)
		{
			if (!readyForForecasting) return;
			
			log.LogLine("--Forecasting--");
			
			// The forecast table's known outcomes are copied because Forecast takes them by ref;
			// the copy keeps the loader's own array out of reach of anything Forecast assigns
			// through that parameter.
			Nullable<double>[] buffer = (Nullable<double>[])ldForecasting.result.Clone();
			
			Results res = trainer.Forecast(ldTraining.features, ldTraining.objects, ldTraining.table, ldTraining.result,
			                               ldForecasting.objects, ldForecasting.table, ref buffer, log);
			
			log.LogLine("Forecasting error: " + res.error);
			log.LogLine("Forecasting covariance: " + res.correlation);
			log.LogLine("");
			log.LogLine("");
		}
		
		void fMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			settings.Save(Path.GetDirectoryName(Application.ExecutablePath) + "\\setup.xml");
		}
		
		/// <summary>
		/// Both radio buttons route here, but only bCCPCC's CheckedChanged is wired. It fires on
		/// each switch because the pair toggles together.
		/// </summary>
		void bCCP_CheckedChanged(object sender, EventArgs e)
		{
			if (bCCP.Checked)
				trainer = new Trainer();
			else
				trainer = new CorrelationTrainer();
			// Switching mode makes a fresh trainer with no coefficients, so the trained state has
			// to be cleared as well.
			trained = false;
		}
		#endregion
	}
	/// <summary>
	/// Container to hold results of forecasting
	/// </summary>
	public class Results
	{
		public double error;
		public double correlation;
		
		public Results()
		{}
	}
	
	/// <summary>
	/// Binary coding training class.
	/// </summary>
	public class Trainer : ITrainer
	{
		#region Variables
		private double[] Cs;
		#endregion
		
		#region Interface implementation
		/// <summary>
		/// Solution to training problem - array of weight coefficients
		/// </summary>
		public double[] coefficients {
			get { return Cs; }
			set { Cs = value; }
		}
		
		/// <summary>
		/// Executes pairwise check on training data and remembers best solution.
		/// </summary>
		/// <param name="loader">Training data.</param>
		/// <param name="log">Logging interface.</param>
		public void Train(ISample loader, Logger log)
		{			
			Inspector insp = new Inspector(loader.features, loader.objects, loader.table, loader.result);
			
			var numFeatures = loader.features;
			var numJudges = loader.objects;
			
			int[] classifier = null;
			double[] coefficients = null;

			#region Stepwise "best pair" method
			
			//set-up
			int[][] neighbours = new int[numFeatures-1][];
			var currentlyBest = new List<int[]>();
			double best = double.MaxValue;
			
			//error minimization - single
			for (int k = 0; k < numFeatures; k++) {
				var buffer = new [] {k};
				currentlyBest.Add(buffer);
				if (best > insp.error(k)) {
					best = insp.error(k);
					classifier = buffer;
					coefficients = new [] { 1.0 };
				}
			}
			
			log.LogLine("Best error (1): " + best);
			
			//discrepancy precalculation
			for (int j = 0; j < numFeatures-1; j++) {
				var temp = new List<int>();
				for (int i = j+1; i < numFeatures; i++) {
					if (insp.Check(new [] { j, i }) != null) {
						temp.Add(i);
					}
				}
				neighbours[j] = temp.ToArray();
			}
			
			//add stage
			for (int count = 1; count < numFeatures; count++) {
				var nextstage = new List<int[]>();
				
				for (int j = 0; j < currentlyBest.Count; j++) {
					var currentbest = currentlyBest[j];
					
					// Candidates are kept in ascending column order, so only the last index needs
					// extending; a candidate ending on the final column has no larger neighbour
					// and is skipped.
					var last = currentbest[count-1];
					if (last == (numFeatures-1))
						continue;
					var nbest = neighbours[last];
					foreach (var new_cand in nbest) {
						var candidate = new int[count+1];
						currentbest.CopyTo(candidate, 0);
						candidate[count] = new_cand;
						
						var buffer = insp.Check(candidate);
						if (buffer != null) {
							nextstage.Add(candidate);
							
							// Estimated error of the weighted combination: the weighted sum of
							// single-column errors minus half the weighted pairwise discrepancies.
							// For two columns with weights 0.5 and 0.5, errors 4 and 6 and
							// discrepancy 2 each way, this gives 5 - 0.5 = 4.5.
							double maybe = 0; int i, k;
							for (i = 0; i < candidate.Length; i++) {
								maybe = maybe + buffer[i]*insp.error(candidate[i]);
							}
							for (i = 0; i < candidate.Length; i++) {
								for (k = 0; k < candidate.Length; k++) {
									maybe = maybe - buffer[i]*buffer[k]*insp.discrepancy(candidate[i], candidate[k])/2;
								}
							}
							
							if (maybe < best) {
								best = maybe;
								classifier = candidate;
								coefficients = buffer;
							}
						}
					}
				}
				
				// Stops when no candidate survives this size; a single one can still be extended
				// by its last column's neighbours.
				if (nextstage.Count == 0)
					break;
				
				currentlyBest = nextstage;
				
				log.LogLine("Best error (" + (count+1) + "): " + best);
			}
			#endregion
			
			#region Forecast
			log.LogLine("Best error: " + best);
			log.Log("Best combination: ");
			foreach (var item in classifier) {
				log.Log("\"" + loader.GetColumnName(item) + "\" ");
			}
			log.Break();
			log.Log("Weights: ");
			foreach (var item in coefficients) {
				log.Log(item + " ");
			}
			log.Break(); log.Break();
			// Expands the chosen subset into a full-width weight vector, zero for unused columns,
			// so Classify can be called with every column of a row.
			this.coefficients = new double[numFeatures];
			for (int j = 0; j < classifier.Length; j++) {
				this.coefficients[classifier[j]] = coefficients[j];
			}
			log.LogLine("-Results comparison (forecasted - known)-");
			for (int i = 0; i < numJudges; i++)
			{
				var temp = new Nullable<double>[numFeatures];
				for (int j = 0; j < numFeatures; j++)
					temp[j] = loader.table[i, j];
				log.LogLine(insp.Classifier.Classify(this.coefficients, temp) + " - " + loader.result[i]);
			}
			#endregion
		}
		#endregion
		/// <summary>
		/// Executes forecasting given training data and sample data.
		/// </summary>
		/// <param name="numFeatures">Number of features in training and sample sets.</param>
		/// <param name="numObjects">Number of objects in training set.</param>
		/// <param name="P">Training preference table.</param>
		/// <param name="C">Training results.</param>
		/// <param name="numObjects2">Number of objects in sample set.</param>
		/// <param name="P2">Sample preference table.</param>
		/// <param name="C2">Sample results.</param>
		/// <param name="log">Logging interface.</param>
		/// <returns></returns>
		public Results Forecast(int numFeatures, int numObjects, Nullable<double>[,] P,
		                        Nullable<double>[] C, int numObjects2, Nullable<double>[,] P2,
		                        ref Nullable<double>[] C2, Logger log)
		{			
			//forecasting:
			if (coefficients == null)
				throw new Exception("Method not trained");
			
			Classificator Cl = new Classificator(P, C);
			
			double error = 0;
			double result = 0;
			double middle = 0;
			
			//forecast
			
			for (int objno = 0; objno < numObjects2; objno++) {
				var temp = new Nullable<double>[numFeatures];
				for (int j = 0; j < numFeatures; j++)
					temp[j] = P2[objno, j];
				double dif = Cl.Classify(coefficients, temp);
				// Value throws if a known outcome in the forecast table is missing, so every row
				// of that table must have an outcome.
				error += (C2[objno].Value - dif) * (C2[objno].Value - dif);
				result += dif/numObjects2;
				middle += C2[objno].Value/numObjects2;
			}
			
			//covariance
			
			double corr = 0, corr1 = 0, corr2 = 0;
			for (int objno = 0; objno < numObjects2; objno++) {
				var temp = new Nullable<double>[numFeatures];
				for (int j = 0; j < numFeatures; j++)
					temp[j] = P2[objno, j];
				double dif = Cl.Classify(coefficients, temp);
				// Pearson correlation between forecast and known outcome, built from the means
				// found in the first pass. If every forecast, or every known outcome, is equal,
				// one sum is zero and the result is NaN.
				corr  += (C2[objno].Value - middle) * (        dif - result);
				corr1 += (               dif - result) * (        dif - result);
				corr2 += (C2[objno].Value - middle) * (C2[objno].Value - middle);
			}
			
			// Mean squared error over the forecast rows; with zero rows both results become NaN.
			return new Results(){
				error = (error/numObjects2),
				correlation = (corr / Math.Sqrt(corr1 * corr2))
			};
		}
	}
	/// <summary>
	/// Correlation coding training class
	/// </summary>
	public class CorrelationTrainer : ITrainer
	{
		#region Variables
		private double[] Cs;
		#endregion
		
		#region Methods
		/// <summary>
		/// Solution to training problem - array of weight coefficients
		/// </summary>
		public double[] coefficients {
			get { return Cs; }
			set { Cs = value; }
		}
		
		/// <summary>
		/// Executes pairwise check on training data and remembers best solution.
		/// </summary>
		/// <param name="loader">Training data.</param>
		/// <param name="log">Logging interface.</param>
		public void Train(ISample loader, Logger log)
		{			
			CorrelationInspector insp = new CorrelationInspector(loader.features, loader.objects, loader.table, loader.result);
			
			var numFeatures = loader.features;
			var numJudges = loader.objects;
			
			int[] classifier = null;
			double[] coefficients = null;

			#region Stepwise "best pair" method
			
			//set-up
			int[][] neighbours = new int[numFeatures-1][];
			var currentlyBest = new List<int[]>();
			double best = double.MaxValue;
			
			//error minimization - single
			for (int k = 0; k < numFeatures; k++) {
				var buffer = new [] {k};
				currentlyBest.Add(buffer);
				if (best > insp.error(k)) {
					best = insp.error(k);
					classifier = buffer;
					coefficients = new [] { 1.0 };
				}
			}
			
			log.LogLine("Best error (1): " + best);
			
			//discrepancy precalculation
			for (int j = 0; j < numFeatures-1; j++) {
				var temp = new List<int>();
				for (int i = j+1; i < numFeatures; i++) {
					if (insp.Check(new [] { j, i }) != null) {
						temp.Add(i);
					}
				}
				neighbours[j] = temp.ToArray();
			}
			
			//add stage
			for (int count = 1; count < numFeatures; count++) {
				var nextstage = new List<int[]>();
				
				for (int j = 0; j < currentlyBest.Count; j++) {
					var currentbest = currentlyBest[j];
					
					var last = currentbest[count-1];
					if (last == (numFeatures-1))
						continue;
					var nbest = neighbours[last];
					foreach (var new_cand in nbest) {
						var candidate = new int[count+1];
						currentbest.CopyTo(candidate, 0);
						candidate[count] = new_cand;
						
						var buffer = insp.Check(candidate);
						if (buffer != null) {
							nextstage.Add(candidate);
						}
					}
				}
				
				// This trainer only enumerates larger combinations and never scores them, so its
				// reported best is always the best single column.
				if (nextstage.Count == 0)
					break;
				
				currentlyBest = nextstage;
				
				log.LogLine("Best error (" + (count+1) + "): " + best);
			}
			#endregion
			
			#region Forecast
			log.LogLine("Best error: " + best);
			log.Log("Best combination: ");
			foreach (var item in classifier) {
				log.Log(item + " ");
			}
			log.Break();
			log.Log("Weights: ");
			foreach (var item in coefficients) {
				log.Log(item + " ");
			}
			log.Break(); log.Break();
			this.coefficients = new double[numFeatures];
			for (int j = 0; j < classifier.Length; j++) {
				this.coefficients[classifier[j]] = coefficients[j];
			}
			for (int i = 0; i < numJudges; i++)
			{
				var temp = new Nullable<double>[numFeatures];
				for (int j = 0; j < numFeatures; j++)
					temp[j] = loader.table[i, j];
				log.LogLine(insp.Classifier.Classify(this.coefficients, temp) + " - " + loader.result[i]);
			}
			#endregion
		}
		#endregion
		
		/// <summary>
		/// Executes forecasting given training data and sample data.
		/// </summary>
		/// <param name="numFeatures">Number of features in training and sample sets.</param>
		/// <param name="numObjects">Number of objects in training set.</param>
		/// <param name="P">Training preference table.</param>
		/// <param name="C">Training results.</param>
		/// <param name="numObjects2">Number of objects in sample set.</param>
		/// <param name="P2">Sample preference table.</param>
		/// <param name="C2">Sample results.</param>
		/// <param name="log">Logging interface.</param>
		/// <returns></returns>
		public Results Forecast(int numFeatures, int numObjects, Nullable<double>[,] P,
		                        Nullable<double>[] C, int numObjects2, Nullable<double>[,] P2,
		                        ref Nullable<double>[] C2, Logger log)
		{			
			//forecasting:
			if (coefficients == null)
				throw new Exception("Method not trained");
			
			Classificator Cl = new Classificator(P, C);
			
			double error = 0;
			double result = 0;
			double middle = 0;
			
			//forecast
			
			for (int objno = 0; objno < numObjects2; objno++) {
				var temp = new Nullable<double>[numFeatures];
				for (int j = 0; j < numFeatures; j++)
					temp[j] = P2[objno, j];
				double dif = Cl.Classify(coefficients, temp);
				error += (C2[objno].Value - dif) * (C2[objno].Value - dif);
				result += dif/numObjects2;
				middle += C2[objno].Value/numObjects2;
			}
			
			//covariance
			
			double corr = 0, corr1 = 0, corr2 = 0;
			for (int objno = 0; objno < numObjects2; objno++) {
				var temp = new Nullable<double>[numFeatures];
				for (int j = 0; j < numFeatures; j++)
					temp[j] = P2[objno, j];
				double dif = Cl.Classify(coefficients, temp);
				corr  += (C2[objno].Value - middle) * (        dif - result);
				corr1 += (               dif - result) * (        dif - result);
				corr2 += (C2[objno].Value - middle) * (C2[objno].Value - middle);
			}
			
			return new Results(){
				error = (error/numObjects2),
				correlation = (corr / Math.Sqrt(corr1 * corr2))
			};
		}
	}
}
