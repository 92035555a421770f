// Stand-in of the Plugin.Geolocator plug-in (no registry serves it here): the device's position (its
// `gps LAT LNG` command); without one, location is off and a request times out. After `gps nofix`
// location is on but no fix comes, so a request times out too.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }
}

namespace Plugin.Geolocator
{
    public class CrossGeolocator
    {
        public static CrossGeolocator Current { get; } = new CrossGeolocator();

        /// <summary>The device's position, null while it has none.</summary>
        public Position DevicePosition { get; set; }

        /// <summary>Location is on but no fix comes (indoors, say).</summary>
        public bool NoFix { get; set; }

        public bool IsGeolocationEnabled => DevicePosition != null || NoFix;

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null)
        {
            var position = NoFix ? null : DevicePosition;
            if (position == null)
            {
                return Task.FromException<Position>(new TaskCanceledException("No position within the timeout"));
            }
            return Task.FromResult(position);
        }
    }
}
