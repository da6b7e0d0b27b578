/*
 * Turns a sequence of (latitude, longitude, altitude) points into KML line paths, sends them to
 * the Google Earth view, and records the bounding ranges and a progress percentage. Both overloads
 * walk the sequence once, keep a thinned subset of points for drawing, and track the minimum and
 * maximum on each axis. LookAtPath reads these ranges to frame the path. Each KML batch is built
 * in memory and handed to the map through Invoke on the stored control, so
 * LoadIntoGoogleEarth(geMap, control) must have run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TorteDex.Maths;
using TorteDex.Maths.LinearAlgebra;

namespace TorteDex.Gis.GoogleEarth
{
    public class GeLargePath : GeBaseElement, IPath, ILongOperationStatus
    {
        public double LongOperationPercentStatus { get; private set; }

        /// <summary>
        /// With an empty sequence every range is built from NaN bounds, because no point ever
        /// replaces the start values.
        /// </summary>
        public Range LatitudeRange { get; private set; }

        public Range LongitudeRange { get; private set; }

        public Range AltitudeRange { get; private set; }

        /// <summary>
        /// Sends a batch every 1000 records holding every 100th point, each batch starting at the
        /// point the one before it ended with; the points left after the loop go as a last batch.
        /// </summary>
        public void LoadIntoGoogleEarth(IEnumerable<Vector3> locationPoints, int estimatedNumOfRecords)
        {
            LongOperationPercentStatus = 0;
            // NaN means "no value yet", so the first point sets every bound.
            double northMax = double.NaN;
            double southMin = double.NaN;
            double eastMax = double.NaN;
            double westMin = double.NaN;
            double altitudeMax = double.NaN;
            double altitudeMin = double.NaN;
            IEnumerator<Vector3> iterator = locationPoints.GetEnumerator();
            int currentRecord = 0;
            List<Vector3> pointsToPlot = new List<Vector3>();
            while (iterator.MoveNext())
            {
                // Computed before the record is counted, so it never reaches 100 for an exact
                // estimate. With an estimate of 200 and 200 records the last value is 99.5. An
                // estimate that is too low is capped at 100.
                double percent = currentRecord * 100.0 / estimatedNumOfRecords;
                LongOperationPercentStatus = percent > 100 ? 100 : percent;

                // Example: at record 2000 the batch holds records 900, 1000 ... 1900, which is 11
                // points.
                if (currentRecord % 1000 == 0 && currentRecord != 0)
                {
                    // Sent before the current record's point is added, so a batch ends on the
                    // point kept 100 records earlier.
                    LoadPointsIntoGoogleEarth(pointsToPlot);
                    // The last point sent starts the next batch, so the batches join.
                    pointsToPlot.RemoveRange(0, pointsToPlot.Count - 1);
                }

                // Every 100th record is kept for drawing, record 0 included. The other records
                // only update the bounds.
                if (currentRecord % 100 == 0)
                {
                    pointsToPlot.Add(iterator.Current);
                }

                Vector3 current = iterator.Current;
                if (double.IsNaN(northMax) || current.X > northMax)
                {
                    northMax = current.X;
                }
                if (double.IsNaN(southMin) || current.X < southMin)
                {
                    southMin = current.X;
                }

                if (double.IsNaN(eastMax) || current.Y > eastMax)
                {
                    eastMax = current.Y;
                }
                if (double.IsNaN(westMin) || current.Y < westMin)
                {
                    westMin = current.Y;
                }

                if (double.IsNaN(altitudeMax) || current.Z > altitudeMax)
                {
                    altitudeMax = current.Z;
                }
                if (double.IsNaN(altitudeMin) || current.Z < altitudeMin)
                {
                    altitudeMin = current.Z;
                }
                currentRecord++;
            }
            // Sends the tail batch, which holds at least the carried-over point. Empty input sends
            // nothing.
            if (pointsToPlot.Count > 0)
            {
                LoadPointsIntoGoogleEarth(pointsToPlot);
            }
            // X feeds latitude and Y feeds longitude, matching how LookAtPath reads these ranges.
            LatitudeRange = new Range(southMin, northMax);
            LongitudeRange = new Range(westMin, eastMax);
            AltitudeRange = new Range(altitudeMin, altitudeMax);
        }

        public void LoadIntoGoogleEarth(IEnumerable<Vector3> locationPoints, int estimatedNumOfRecords, int numberOfPointsToPlot)
        {
            // The stride comes from the estimate: an estimate of 10000 with 500 points wanted
            // gives 20, so records 0, 20, 40 and so on are kept. Math.Max keeps the stride at 1
            // when more points are asked for than estimated.
            int plottingSkipAmount = Math.Max(1, estimatedNumOfRecords / numberOfPointsToPlot);

            LongOperationPercentStatus = 0;
            double northMax = double.NaN;
            double southMin = double.NaN;
            double eastMax = double.NaN;
            double westMin = double.NaN;
            double altitudeMax = double.NaN;
            double altitudeMin = double.NaN;
            IEnumerator<Vector3> iterator = locationPoints.GetEnumerator();
            int currentRecord = 0;
            List<Vector3> pointsToPlot = new List<Vector3>();
            // Holds the final record so the drawn line reaches the true end even when that record
            // falls between strides.
            Vector3 last = null;
            while (iterator.MoveNext())
            {
                last = iterator.Current;
                double percent = currentRecord * 100.0 / estimatedNumOfRecords;
                LongOperationPercentStatus = percent > 100 ? 100 : percent;

                if (currentRecord % plottingSkipAmount == 0)
                {
                    pointsToPlot.Add(iterator.Current);
                }

                Vector3 current = iterator.Current;
                if (double.IsNaN(northMax) || current.X > northMax)
                {
                    northMax = current.X;
                }
                if (double.IsNaN(southMin) || current.X < southMin)
                {
                    southMin = current.X;
                }

                if (double.IsNaN(eastMax) || current.Y > eastMax)
                {
                    eastMax = current.Y;
                }
                if (double.IsNaN(westMin) || current.Y < westMin)
                {
                    westMin = current.Y;
                }

                if (double.IsNaN(altitudeMax) || current.Z > altitudeMax)
                {
                    altitudeMax = current.Z;
                }
                if (double.IsNaN(altitudeMin) || current.Z < altitudeMin)
                {
                    altitudeMin = current.Z;
                }
                currentRecord++;
            }

            pointsToPlot.Add(last);
            // All kept points go in a single batch, so numberOfPointsToPlot rather than the input
            // length limits the KML size.
            LoadPointsIntoGoogleEarth(pointsToPlot);

            LatitudeRange = new Range(southMin, northMax);
            LongitudeRange = new Range(westMin, eastMax);
            AltitudeRange = new Range(altitudeMin, altitudeMax);
        }

        /// <summary>
        /// Writes the KML into a MemoryStream, rewinds it to read the text back, and runs
        /// GeMap.LoadPath on the stored control's thread. Invoke waits until that call returns.
        /// </summary>
        private void LoadPointsIntoGoogleEarth(List<Vector3> pointsToPlot)
        {
            MemoryStream kmlMemoryStream = new MemoryStream();
            KmlGenerator.GenerateKmlPath(pointsToPlot, kmlMemoryStream);
            kmlMemoryStream.Seek(0, SeekOrigin.Begin);
            StreamReader kmlStreamReader = new StreamReader(kmlMemoryStream);
            string asString = kmlStreamReader.ReadToEnd();
            InvokableControl.Invoke(new Action<string>(GeMap.LoadPath), new object[] { asString });
        }
    }
}
