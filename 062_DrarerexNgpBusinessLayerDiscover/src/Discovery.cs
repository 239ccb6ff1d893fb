/*
 * Finds devices of one fixed service type through an external device discovery object and a
 * trading service. Search starts a discovery run, SearchProgress polls that run and maps its state
 * to the local progress enum, and Devices reads the trading offers it produces. Autodetect probes
 * one connection string directly. Both offer paths turn each offer into a DeviceInfo by copying
 * its properties by name. All four operations use the same type constant.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using garvito.ngp.Application;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using garvito.ngp.Component;
using omg.org.CosTrading;

namespace Drarerex.Ngp.BusinessLayer.DiscoveryImpl
{
  public interface IDiscovery {
    void Search();  // throws Exception
    SearchProgress SearchProgress { get; }
    IEnumerable<IDeviceInfo> Devices { get; }

    IEnumerable<IDeviceInfo> Autodetect(string connectInfo);  // throws Exception
    IEnumerable<IDeviceInfo> Autodetect(string connectInfo, string brand);
  }

  public class Discovery : IDiscovery
  {
    /// <summary>
    /// Used for Discover, GetDiscoveryProgress, Probe and FindOffers alike, so progress and results
    /// refer to the same discovery run.
    /// </summary>
    private const string TYPE = "IPINT30_IP_MMSS_Device";
    private Trading _trading;

    public Discovery(IContainer container, Trading trading)
    {
      _container = container;
      _trading = trading;

      // The lookup is passed as a factory rather than done here; the `as` cast gives null when the
      // found object is not a DeviceDiscovery.
      _deviceDiscovery = new Robust<garvito.ru.Discovery.DeviceDiscovery>(() => _container.FindExternalObject("Discovery/Discovery") as garvito.ru.Discovery.DeviceDiscovery);
    }

    public void Search()
    {
      // The error handler wraps the failure in an InvalidOperationException that names the type.
      _deviceDiscovery.ExecuteMethod(deviceDiscovery => deviceDiscovery.Discover(TYPE), e => { string message = string.Format("deviceDiscovery.Discover(\"{0}\") failed.", TYPE); throw new InvalidOperationException(message, e); });
    }

    public SearchProgress SearchProgress
    {
      get
      {
        var info = new SearchProgress();
        // Stays kUnknown when the call throws or the discriminator matches no case.
        info.Progress = SearchProgressState.kUnknown;

        try
        {
          var progress = _deviceDiscovery.Ref.GetDiscoveryProgress(TYPE);
          switch(progress.Discriminator)
          {
            case garvito.ru.Discovery.EProgress.kProgressIdle:
              info.Progress = SearchProgressState.kIdle;
              break;
            case garvito.ru.Discovery.EProgress.kProgressWorking:
              info.Progress = SearchProgressState.kSearching;
              info.ProgressPromille = progress.Getpromille();
              break;
            case garvito.ru.Discovery.EProgress.kProgressCompleted:
              info.Progress = SearchProgressState.kFinish;
              info.WhenCompleted = progress.Getcompleted();
              break;
            case garvito.ru.Discovery.EProgress.kProgressInterrupted:
              info.Progress = SearchProgressState.kError;
              info.WhenInterrupted = progress.Getinterrupted();
              break;
          }
        }
        catch {}

        return info;
      }
    }

    public IEnumerable<IDeviceInfo> Devices
    {
      get { return offers2DeviceInfoList(Offers); }
    }



    public IEnumerable<IDeviceInfo>  Autodetect(string connectInfo)
    {
      return Autodetect(connectInfo, string.Empty);
    }
    /// <summary>
    /// With a brand, the brand is appended after a pipe, for example "cam1" and "brandX" give
    /// "cam1|brandX".
    /// </summary>
    public IEnumerable<IDeviceInfo>  Autodetect(string connectInfo, string brand)
    {
      if (!string.IsNullOrEmpty(brand))
        connectInfo = connectInfo + '|' + brand;
      Offer[] offers = null;
      // offers is set inside the lambda; if Probe fails the handler throws, so no partial result
      // is returned.
      this._deviceDiscovery.ExecuteMethod(deviceDiscovery => offers = deviceDiscovery.Probe(TYPE, connectInfo), e => {string message = string.Format("deviceDiscovery.Probe(\"{0}\",\"{1}\") failed.", TYPE, connectInfo); throw new InvalidOperationException(message, e); });
      return offers2DeviceInfoList(offers);
    }

    private Offer[] Offers
    {
      get
      {
        try
        {
          return this._trading.FindOffers(TYPE, "TRUE", true);
        }
        catch
        {
          // An empty array makes a trading failure look the same as finding no devices.
          return new Offer[] {};
        }
      }
    }

    /// <summary>
    /// An iterator, so conversion runs during enumeration. Null or empty input yields an empty
    /// sequence, and a non-string property value throws on its cast at that point.
    /// </summary>
    private IEnumerable<IDeviceInfo> offers2DeviceInfoList(Offer[] offers)
    {
      if (offers != null && 0 < offers.Length)
      {
        foreach (var offer in offers)
        {
          var deviceInfo = new DeviceInfo();
          foreach (var _property in offer.properties)
            deviceInfo.SetValue(_property.name, (string)_property.value.Value);
          yield return deviceInfo;
        }
      }
    }

    private IContainer _container;
    private Robust<garvito.ru.Discovery.DeviceDiscovery> _deviceDiscovery;
  }
}
