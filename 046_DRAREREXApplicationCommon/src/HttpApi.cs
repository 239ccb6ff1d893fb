using System.IO;
using System.ServiceModel.Web;
using System.Text;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using Newtonsoft.Json;

namespace DRAREREX.Application.Common
{
	/// <summary>
	/// Root REST API; its calls answer as the v2 API does. Holds the JSON helpers both APIs use.
	/// </summary>
	public class HttpApi : IHttpApi
	{
		public static IBusinessLayerProvider BusinessLayerProvider => ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();

		public static ILayoutManager LayoutManager => BusinessLayerProvider?.LayoutManager;

		public Stream Ping()
		{
			return new HttApiV2().Ping(null);
		}

		public Stream Authenticate(Stream stream)
		{
			return new HttApiV2().Authenticate(stream);
		}

		public static Stream ToStream(object value)
		{
			if (WebOperationContext.Current != null)
			{
				WebOperationContext.Current.OutgoingResponse.ContentType = "application/json; charset=utf-8";
			}

			return new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
		}

		public static T FromStream<T>(Stream stream)
		{
			using (var reader = new StreamReader(stream, Encoding.UTF8))
			{
				return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
			}
		}
	}
}
