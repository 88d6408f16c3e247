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
        public static readonly GeoCoordinate Unknown = new GeoCoordinate(double.NaN, double.NaN);

        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public bool IsUnknown { get { return double.IsNaN(Latitude) || double.IsNaN(Longitude); } }
    }

    public class GeoPosition<T>
    {
        public GeoPosition(T position)
        {
            Location = position;
        }

        public T Location { get; private set; }
    }

    public class GeoCoordinateWatcher
    {
        public GeoCoordinateWatcher(GeoPositionAccuracy desiredAccuracy)
        {
            Status = GeoPositionStatus.NoData;
            Position = new GeoPosition<GeoCoordinate>(GeoCoordinate.Unknown);
        }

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
            Position = new GeoPosition<GeoCoordinate>(new GeoCoordinate(lat, lon));
            Status = GeoPositionStatus.Ready;
            return true;
        }

        /// <summary>Stops the GPS; the watcher reports Disabled until started again.</summary>
        public void Stop()
        {
            Status = GeoPositionStatus.Disabled;
        }

    }
}
