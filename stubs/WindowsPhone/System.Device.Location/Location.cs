// Stand-in for the phone's GPS (System.Device.Location): a device, so its position comes from the
// PHONE_GPS setting (environment variable, "latitude,longitude"). Without it the watcher gets no
// fix: TryStart returns false and the position is unknown.
using System;
using System.Globalization;

namespace System.Device.Location
{
    public enum GeoPositionAccuracy { Default, High }
    public enum GeoPositionStatus { Ready, Initializing, NoData, Disabled }

    public class GeoCoordinate
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate { Latitude = double.NaN, Longitude = double.NaN };

        public GeoCoordinate()
        {
        }

        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool IsUnknown { get { return double.IsNaN(Latitude) || double.IsNaN(Longitude); } }
    }

    public class GeoPosition<T>
    {
        public GeoPosition(DateTimeOffset timestamp, T position)
        {
            Timestamp = timestamp;
            Location = position;
        }

        public DateTimeOffset Timestamp { get; set; }
        public T Location { get; set; }
    }

    public class GeoCoordinateWatcher : IDisposable
    {
        public GeoCoordinateWatcher() : this(GeoPositionAccuracy.Default)
        {
        }

        public GeoCoordinateWatcher(GeoPositionAccuracy desiredAccuracy)
        {
            DesiredAccuracy = desiredAccuracy;
            Status = GeoPositionStatus.NoData;
            Position = new GeoPosition<GeoCoordinate>(DateTimeOffset.MinValue, GeoCoordinate.Unknown);
        }

        public GeoPositionAccuracy DesiredAccuracy { get; private set; }
        public GeoPositionStatus Status { get; private set; }
        public GeoPosition<GeoCoordinate> Position { get; private set; }
        public double MovementThreshold { get; set; }

        /// <summary>Starts the GPS; true when it has a fix (the PHONE_GPS setting).</summary>
        public bool TryStart(bool suppressPermissionPrompt, TimeSpan timeout)
        {
            var setting = Environment.GetEnvironmentVariable("PHONE_GPS");
            var parts = (setting ?? "").Split(',');
            double lat, lon;
            if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon))
                return false;
            Position = new GeoPosition<GeoCoordinate>(DateTimeOffset.Now, new GeoCoordinate(lat, lon));
            Status = GeoPositionStatus.Ready;
            return true;
        }

        public void Stop()
        {
            Status = GeoPositionStatus.Disabled;
        }

        public void Dispose()
        {
        }
    }
}
