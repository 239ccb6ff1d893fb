/*
 * Carries a success flag, a message and a UTC timestamp taken at construction, with a generic
 * variant adding a typed payload.
 */
using System;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.FacePlugin.Models.Api
{
  public class ApiResult
  {
    public bool Success { get; set; }
    public string Message { get; set; }
    public DateTime UtcNow { get; set; }

    public ApiResult()
    {
      UtcNow = Clock.Now.ToUniversalTime();
    }
  }
  public class ApiResult<T> : ApiResult where T : class
  {
    public T Data { get; set; }
  }
}
