/*
 * Plain property holders: a site response holds a list of site records, each with a name and three
 * endpoint addresses, and a token response holds an access token and a refresh token.
 */
using System.Collections.Generic;

namespace DesktopClient2021.BriroLinModels
{
  public class BriroLinSiteRecord
  {
    public string site_name { get; set; }
    public string token_url { get; set; }
	  public string authorize_url { get; set; }
	  public string jsonrpc_api_url { get; set; }
  }
  public class BriroLinSiteResponseRecord
  {
    public List<BriroLinSiteRecord> result { get; set; } = new List<BriroLinSiteRecord>();
  }
  public class BriroLinTokenResponseRecord
  {
    public string access_token { get; set; }
    public string refresh_token { get; set; }
  }
}
