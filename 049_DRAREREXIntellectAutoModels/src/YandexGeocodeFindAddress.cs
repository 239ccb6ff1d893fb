/*
 * Holds geocoder JSON responses. Lower-case property names match the JSON keys. In the Google
 * shape, results[] carries formatted_address. In the Yandex shape, the data sits under
 * response.GeoObjectCollection.featureMember[].GeoObject, which has a name and a description.
 */
namespace DRAREREX.Intellect.Auto.Models 
{
  public class Address 
  {
    public string formatted_address { get; set; }
  }

  public class GoogleGeocodeFindAddress
  {
    public Address[] results { get; set; }
  }

  public class YandexGeocodeFindAddress 
  {
    public ResponseYandexGeocode response { get; set; }

  }

  public class GeoObjectYandex
  {
    public string name { get; set; }
    public string description { get; set; }
  }

  public class FeatureMemberYandex
  {
    public GeoObjectYandex GeoObject { get; set; }
  }

  public class GeoObjectCollectionYandex
  {
    public FeatureMemberYandex[] featureMember { get; set; }
  }

  public class ResponseYandexGeocode
  {
    public GeoObjectCollectionYandex GeoObjectCollection { get; set; }
  }
}
