/// <summary>
/// Holds the result of one elevation lookup as plain get/set properties that Elevation fills and
/// callers read. Available tells whether the values came from a finished, successful parse, and
/// ElevationResponse keeps the raw reply text.
/// </summary>
public class ElevationProps
{
    private bool available;
    private string elevationResponse;
    private double latitude;
    private double longitude;
    private double elevation;
    private double resolution;

    public bool Available
    {
        get { return available; }
        set { available = value; }
    }

    public string ElevationResponse
    {
        get { return elevationResponse; }
        set { elevationResponse = value; }
    }

    public double Latitude
    {
        get { return latitude; }
        set { latitude = value; }
    }

    public double Longitude
    {
        get { return longitude; }
        set { longitude = value; }
    }

    /// <summary>
    /// Height of the ground above sea level, in meters.
    /// </summary>
    public double Elevation
    {
        get { return elevation; }
        set { elevation = value; }
    }

    /// <summary>
    /// Distance in meters between the points the elevation was interpolated from.
    /// </summary>
    public double Resolution
    {
        get { return resolution; }
        set { resolution = value; }
    }
}
