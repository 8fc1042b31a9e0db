/*
 * xUnit tests that load the training and forecasting spreadsheets through Sheet, run Trainer or
 * CorrelationTrainer with a Logger writing into a TextBox, and check the fitted weights, the
 * forecast quality and Classificator's handling of null values. Several checks read numbers back
 * out of the TextBox text, so they depend on the exact labels the trainer logs. Train must run
 * before Forecast, which throws otherwise.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace CCPVisual.Tests
{
    public class TrainerTests
    {
        /// <summary>
        /// Returns the number after the first "label: " in the log. Escaping the label makes "(1)"
        /// match literally. "Best error" does not match the "Best error (1): " line, because a
        /// colon must follow the label directly.
        /// </summary>
        private static double Logged(string log, string label)
        {
            Match match = Regex.Match(log, Regex.Escape(label) + ": (\\S+)");
            Assert.True(match.Success, label + " is not in the log");
            // Parsed with the current culture, so this matches numbers logged with the same
            // culture.
            return double.Parse(match.Groups[1].Value, CultureInfo.CurrentCulture);
        }

        [Fact]
        public void TrainPicksAWeightedCombinationBetterThanAnySingleColumn()
        {
            var box = new TextBox();
            var trainer = new Trainer();
            trainer.Train(new Sheet("training.xls", "Training", "Note"), new Logger(box));

            // The combination weights must total 1 to nine decimals. At least two must be
            // non-zero, so a blend was chosen over a single column.
            Assert.Equal(4, trainer.coefficients.Length);
            Assert.True(trainer.coefficients.Count(c => c != 0) > 1);
            Assert.Equal(1.0, trainer.coefficients.Sum(), 9);
            // The blended error must beat the best single-column error logged under the "(1)"
            // label.
            Assert.True(Logged(box.Text, "Best error") < Logged(box.Text, "Best error (1)"));
            Assert.Contains("Best combination: \"Plus\" ", box.Text);
            Assert.Contains("-Results comparison (forecasted - known)-", box.Text);
        }

        private static Results TrainAndForecast(ITrainer trainer)
        {
            var training = new Sheet("training.xls", "Training", "Note");
            var forecasting = new Sheet("forecasting.xls", "Forecasting", "Note");
            var log = new Logger(new TextBox());
            trainer.Train(training, log);

            // known is passed by ref, so Forecast may replace it. The clone keeps
            // forecasting.result unchanged.
            double?[] known = (double?[])forecasting.result.Clone();
            return trainer.Forecast(training.features, training.objects, training.table, training.result,
                forecasting.objects, forecasting.table, ref known, log);
        }

        [Fact]
        public void ForecastOfASheetFromTheSameRuleIsClose()
        {
            Results res = TrainAndForecast(new Trainer());
            // Both sheets come from one rule, so the forecast should track the known values
            // closely.
            Assert.InRange(res.error, 0, 1.5);
            Assert.InRange(res.correlation, 0.95, 1);
        }

        [Fact]
        public void CorrelationTrainerTrainsAndForecasts()
        {
            Results res = TrainAndForecast(new CorrelationTrainer());
            Assert.False(double.IsNaN(res.error) || double.IsInfinity(res.error));
            Assert.False(double.IsNaN(res.correlation) || double.IsInfinity(res.correlation));

            // Three columns: the weights stay within Check's bounds (none negative, summing to 1),
            // at the end of the range with the larger ratio; the other end is 0.85, 0, 0.15.
            var sheet = new Sheet("training.xls", "Training", "Note");
            double[] weights = new CorrelationInspector(sheet.features, sheet.objects, sheet.table, sheet.result).Check(new[] { 0, 1, 3 });
            Assert.Equal(0, weights[0], 6);
            Assert.Equal(0.565180, weights[1], 6);
            Assert.Equal(0.434820, weights[2], 6);
        }

        [Fact]
        public void TrainingRules()
        {
            // Forecasting needs a trained method.
            var sheet = new Sheet("training.xls", "Training", "Note", "Double", "Noise", "Minus");
            var box = new TextBox();
            var trainer = new Trainer();
            double?[] known = (double?[])sheet.result.Clone();
            // Calling Forecast before Train must fail with this exact message.
            Assert.Equal("Method not trained", Assert.Throws<Exception>(() =>
                trainer.Forecast(sheet.features, sheet.objects, sheet.table, sheet.result, sheet.objects, sheet.table, ref known, new Logger(box))).Message);

            // A single column, which is also the last one, is a candidate on its own.
            trainer.Train(sheet, new Logger(box));
            Assert.Equal(new[] { 1.0 }, trainer.coefficients);
            // With only one column, the overall best error equals the single-column best.
            Assert.Equal(Logged(box.Text, "Best error (1)"), Logged(box.Text, "Best error"));
        }

        [Fact]
        public void ClassifierSkipsUnknownValues()
        {
            // Feature 0 predicts the class as x, feature 1 as x / 2.
            var classifier = new Classificator(new double?[,] { { 1, 2 }, { 2, 4 }, { 3, 6 }, { null, 8 } }, new double?[] { 1, 2, 3, 4 });

            // Feature 0 predicts the class as x, so 5 maps to 5. The null in feature 1 is ignored.
            Assert.Equal(5, classifier.Classify(0, new double?[] { 5, null }).Value, 9);
            Assert.Null(classifier.Classify(0, new double?[] { null, 10 }));
            // Feature 0 predicts 3 and feature 1 predicts 2 / 2 = 1. The expected 4 equals (3 −
            // 1)².
            Assert.Equal(4, classifier.GetDiscrepancy(0, 1, new double?[] { 3, 2 }).Value, 9);
            Assert.Null(classifier.GetDiscrepancy(0, 1, new double?[] { null, 2 }));
            // The predictions 1 and 4 / 2 = 2 are weighted 0.5 each, giving 1.5.
            Assert.Equal(1.5, classifier.Classify(new[] { 0.5, 0.5 }, new double?[] { 1, 4 }), 9);
            // The null feature is dropped and the remaining weight counts in full, so the result
            // is feature 1's prediction, 2.
            Assert.Equal(2, classifier.Classify(new[] { 0.5, 0.5 }, new double?[] { null, 4 }), 9);
            // The only weighted feature is null and the other has weight 0, so no weight remains
            // and the result is NaN.
            Assert.True(double.IsNaN(classifier.Classify(new[] { 1.0, 0 }, new double?[] { null, 4 })));
        }
    }
}
