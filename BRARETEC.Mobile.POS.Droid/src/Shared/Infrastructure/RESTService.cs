/*
 * Binds a base URL and an optional header object to REST calls and hands each call to a new
 * ServiceCaller. Action names can come from the calling member's name, and Call<T> picks GET or
 * POST from that name's leading verb. A non-null header object is sent with every request made
 * through the instance.
 */
using System.Threading.Tasks;
using RestSharp;
using BRARETEC.Mobile.POS.Infrastructure;
using BRARETEC.Mobile.POS.Core;
using BRARETEC.Mobile.POS.Exceptions;
using BRARETEC.Mobile.POS.Configuration;
using System.Runtime.CompilerServices;

namespace BRARETEC.Mobile.POS.Shared.Infrastructure
{
	public class RESTService : IRESTService
	{
        private object m_headers;
        private string m_baseUrl;

        public RESTService(string baseUrl, object headers = null)
		{
			m_baseUrl = baseUrl;
            m_headers = headers;

		}
		/// <summary>
		/// A null token leaves m_headers null, so requests carry no extra headers; otherwise every
		/// call sends the properties of an AuthenticationHeader built from the token.
		/// </summary>
		public RESTService(string baseUrl, string authToken)
		{
            m_baseUrl = baseUrl;
            if (authToken != null)
            {
                m_headers = new AuthenticationHeader(authToken);
            }
        }

		public Task<T> CallPost<T>(string action, object parameters = null) where T : new()
		{			
			var svcCaller = new ServiceCaller();
			return svcCaller.Post<T>(m_baseUrl, action, parameters, m_headers);			
		}


		public Task CallPost(string action, object parameters = null) 
		{			
			var svcCaller = new ServiceCaller();
			return svcCaller.Post(m_baseUrl, action, parameters, m_headers);			
		}


		/// <summary>
		/// With no action argument, the compiler supplies the calling member's name, so a wrapper
		/// method named GetStatus requests the GetStatus resource.
		/// </summary>
		public Task<T> CallGet<T>(object parameters = null, [CallerMemberName]string action = null) where T : new()
		{			
            var svcCaller = new ServiceCaller();
            return svcCaller.Get<T>(m_baseUrl, action, parameters, m_headers);			
		}

        private static readonly string[] ValidGetVerbs = { "Get", "Query", "Verify", "Check", "Retrieve", "Report"};

        public Task<T> Call<T>([CallerMemberName]string action = null, object parameters = null) where T : new()
        {
            // Example: "QueryTotals" matches "Query" and goes out as GET with parameters added per
            // member, while "SaveTotals" matches no verb and goes out as POST with parameters as
            // the JSON body.
            if (IsGetVerb(action))
            {
                var svcCaller = new ServiceCaller();
                return svcCaller.Get<T>(m_baseUrl, action, parameters, m_headers);
            }
            else
            {
                var svcCaller = new ServiceCaller();
                return svcCaller.Post<T>(m_baseUrl, action, parameters, m_headers);
            }
        }

        private bool IsGetVerb(string action)
        {
            foreach (var verb in ValidGetVerbs)
            {
                // StartsWith is case-sensitive and checks only the prefix: "Reporting" counts as
                // GET but "getItems" does not, and a null action throws here.
                if (action.StartsWith (verb))
                    return true;
            }
            return false;
        }
   }
}
