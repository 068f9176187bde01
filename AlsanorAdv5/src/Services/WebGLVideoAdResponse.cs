/*
 * Shapes for JSON replies about WebGL video ads; JsonProperty maps the lowercase keys to the
 * fields, and a missing key leaves its bool false.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
  public class WebGLVideoAdRequestResponse
  {
    [ JsonProperty( "available" ) ]
    public bool IsAvailable;

    [ JsonProperty( "adblocker" ) ]
    public bool IsAdBlockerActive;
  }

  public class WebGLVideoAdShowResponse
  {
    [ JsonProperty( "success" ) ]
    public bool IsSuccess;

    [ JsonProperty( "available" ) ]
    public bool IsAvailable;
  }
}
