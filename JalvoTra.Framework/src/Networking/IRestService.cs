using JalvoTra.Framework.Networking;

namespace JalvoTra.Framework.Networking
{
	public interface IRestService
	{
		/// <summary>
		///     Rest service endpoint for example https://mydomain.example/api/
		/// </summary>
		string Endpoint { get; set; }

		/// <summary>
		/// Post a string request to the endpoint with the specified action 
		/// </summary>
		/// <param name="action">Action to call on the rest endpoint for example POST https://mydomain.example/api/{action}</param>
		/// <param name="request">Request body to post to endpoint</param>
		RestResponse PostString(string action, string request);
	}

	public enum Status
	{
		Success,
		NoNetwork,
		Exception
	}
}
