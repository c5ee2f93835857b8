/*
 * Builds a fixed sample OxyPlot line chart with three series and exposes it through a Model
 * property that raises change notification. Nothing is read from elsewhere; all points are
 * hard-coded.
 */
using OxyPlot;
using OxyPlot.Series;

namespace TorriNia
{
    public class MainViewModel : Observable
    {
        private PlotModel model;

        public MainViewModel()
        {
            var myModel = new PlotModel { Title = "Simple example", Subtitle = "using OxyPlot" };

            // Each series has five points at x = 0, 10, 20, 30 and 40; only the marker shape and
            // the y values differ between them.
            var lineSerie1 = new LineSeries
            {
                Title = "Series 1",
                MarkerType = MarkerType.Circle,
            };
            lineSerie1.Points.Add(new DataPoint(0, 0));
            lineSerie1.Points.Add(new DataPoint(10, 18));
            lineSerie1.Points.Add(new DataPoint(20, 12));
            lineSerie1.Points.Add(new DataPoint(30, 8));
            lineSerie1.Points.Add(new DataPoint(40, 15));

            var lineSerie2 = new LineSeries
            {
                Title = "Series 2",
                MarkerType = MarkerType.Square,
            };
            lineSerie2.Points.Add(new DataPoint(0, 4));
            lineSerie2.Points.Add(new DataPoint(10, 12));
            lineSerie2.Points.Add(new DataPoint(20, 16));
            lineSerie2.Points.Add(new DataPoint(30, 25));
            lineSerie2.Points.Add(new DataPoint(40, 5));

            var lineSerie3 = new LineSeries
            {
                Title = "Series 3",
                MarkerType = MarkerType.Diamond,
            };
            lineSerie3.Points.Add(new DataPoint(0, 1));
            lineSerie3.Points.Add(new DataPoint(10, 7));
            lineSerie3.Points.Add(new DataPoint(20, 13));
            lineSerie3.Points.Add(new DataPoint(30, 25));
            lineSerie3.Points.Add(new DataPoint(40, 50));

            // Series are rendered in the order they are added, so Series 3 sits on top where lines
            // cross.
            myModel.Series.Add(lineSerie1);
            myModel.Series.Add(lineSerie2);
            myModel.Series.Add(lineSerie3);

            // Assigning through the property rather than the field lets a bound view pick up the
            // model.
            Model = myModel;
        }

        public PlotModel Model
        {
            get { return model; }
            set
            {
                // Skips the notification when the same instance is assigned again.
                if (model != value)
                {
                    model = value;
                    RaisePropertyChanged(()=>Model);
                }
            }
        }
    }
}
