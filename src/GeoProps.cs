/// <summary>
/// Holds the result of one address lookup as plain get/set properties that GeoInfo fills and
/// callers read. Available tells whether the current values came from a finished, successful parse,
/// and GeoResponse keeps the raw reply text. Each Short property holds a component's short_name,
/// and its partner property holds the long_name. Until the first reset all strings are null; after
/// that, unmatched ones are empty.
/// </summary>
public class GeoProps
{
    private bool available;
    private string geoResponse;
    private double latitude;
    private double longitude;
    private string fullAddress;
    private string country;
    private string countryShort;
    private string locality;
    private string localityShort;
    private string subLocality;
    private string subLocalityShort;
    /// <summary>
    /// Postal code and street number keep only the long_name, so they have no Short variant.
    /// </summary>
    private string postalCode;
    private string street;
    private string streetShort;
    private string streetNumber;
    private string state;
    private string stateShort;

    public bool Available
    {
        get { return available; }
        set { available = value; }
    }

    public string GeoResponse
    {
        get { return geoResponse; }
        set { geoResponse = value; }
    }

    /// <summary>
    /// Set at the start of a refresh, before any reply arrives, so it shows the requested
    /// coordinate even while Available is false.
    /// </summary>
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

    public string FullAddress
    {
        get { return fullAddress; }
        set { fullAddress = value; }
    }

    public string Country
    {
        get { return country; }
        set { country = value; }
    }

    public string CountryShort
    {
        get { return countryShort; }
        set { countryShort = value; }
    }

    public string Locality
    {
        get { return locality; }
        set { locality = value; }
    }

    public string LocalityShort
    {
        get { return localityShort; }
        set { localityShort = value; }
    }

    public string SubLocality
    {
        get { return subLocality; }
        set { subLocality = value; }
    }

    public string SubLocalityShort
    {
        get { return subLocalityShort; }
        set { subLocalityShort = value; }
    }

    public string PostalCode
    {
        get { return postalCode; }
        set { postalCode = value; }
    }

    public string Street
    {
        get { return street; }
        set { street = value; }
    }

    public string StreetShort
    {
        get { return streetShort; }
        set { streetShort = value; }
    }

    public string StreetNumber
    {
        get { return streetNumber; }
        set { streetNumber = value; }
    }

    public string State
    {
        get { return state; }
        set { state = value; }
    }

    public string StateShort
    {
        get { return stateShort; }
        set { stateShort = value; }
    }
}
