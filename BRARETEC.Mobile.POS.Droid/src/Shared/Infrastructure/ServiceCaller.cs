/*
 * Runs HTTP GET and POST calls with RestSharp, building a new client and request for every attempt
 * and registering JsonDeserializer for JSON responses. Bodies and header objects become request
 * data by reading their public members through reflection. Get and the generic InternalPost try up
 * to three times, one second apart, but only when HandleResponse returns false for a retryable
 * failure; the non-generic InternalPost makes a single attempt. Failures reach callers as the
 * application's exception types, not as RestSharp error responses.
 */
using System;
using System.Threading.Tasks;
using System.Net;

using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Deserializers;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using BRARETEC.Mobile.POS.Exceptions;

namespace BRARETEC.Mobile.POS.Shared.Infrastructure
{
	internal class ServiceCaller
	{
		/// <summary>
		/// Attempt limit shared by Get and the generic InternalPost; RequestTimeout is in
		/// milliseconds per request.
		/// </summary>
		private const int MaxCallRetries = 3;
		private const int RetryDelaySeconds = 1;
		private const int RequestTimeout = 5000; 

		public async Task<T> Post<T>(string url, string resource, object body = null, object headers = null) where T : new()
		{
            // Returns only the deserialized Data, which is default(T) if JsonDeserializer could
            // not parse a 200 body.
            IRestResponse<T> iRestResponse = await InternalPost<T>(url, resource, body, headers);
            return iRestResponse.Data;
        }

        public async Task Post(string url, string resource, object body = null, object headers = null)
        {
            await InternalPost(url, resource, body, headers);
        }
        
		/// <summary>
		/// No headers are sent, since the headers argument of InternalPost is left null.
		/// </summary>
		public Task<IRestResponse<T>> PostWithResponse<T>(string url, string resource, object body = null) where T : new()
        {
            return InternalPost<T>(url, resource, body);
        }

		public async Task<T> Get<T>(string url, string resource, object body = null, object headers = null)  where T : new()
	    {
			// Worst case: three attempts that each hit the 5000 ms timeout, each followed by the
			// one-second delay, take about 18 seconds before the exceptions below.
			int retries = 0;
			IRestResponse<T> response = null;
			Exception ex = null;
			while (retries < MaxCallRetries)
			{
				var request = new RestRequest(resource, Method.GET);
				request.RequestFormat = DataFormat.Json;
				request.Timeout = ServiceCaller.RequestTimeout;
				AddParameters (body, request);
				AddHeaders (request, headers);

				RestClient iRestClient = PrepareClient(url);
                  
				// Cleared on each pass so an exception from an earlier attempt is not passed to
				// HandleResponse for a later one.
				ex = null;
				try
				{					
					// If this throws, response keeps the previous attempt's value or stays null; a
					// null response makes HandleResponse throw with the caught exception as inner
					// exception.
					response = await iRestClient.ExecuteTaskAsync<T>(request);
				}
				catch (Exception e)
				{
					ex = e;
				}
	
				// True only for HTTP 200; 500, 409 and non-retryable errors throw inside
				// HandleResponse, and false means a WebException or timeout worth retrying.
				if (HandleResponse(iRestClient, response, true, ex))
					return response.Data;
		
				await Task.Delay(TimeSpan.FromSeconds(ServiceCaller.RetryDelaySeconds));
				retries++;
				iRestClient = null;
			}		

			// Reached only after every attempt returned false, so response is the last attempt's
			// result; a status code of 0, meaning no HTTP status, is reported as
			// InternalServerError.
			if (response.ResponseStatus == ResponseStatus.TimedOut)
				throw new ServiceCommunicationException("Timeout error calling REST Service", System.Net.HttpStatusCode.RequestTimeout);
			if (response.ErrorException != null)
				throw new ServiceCommunicationException("General error calling REST Service", response.ErrorException);

			throw new ServiceCommunicationException("General error calling REST Service", response.StatusCode == 0 ? HttpStatusCode.InternalServerError : response.StatusCode);
	    }

		/// <summary>
		/// Awaits the callback and passes any exception to the error callback instead of letting it
		/// propagate.
		/// </summary>
		protected async Task HandleCallTaskDispatch(Func<Task> asynchCallback, Action<Exception> asynchCallbackError)
        {
            try
            {
                await asynchCallback();
            }
            catch (Exception ex)
            {
                asynchCallbackError(ex);
            }
        }

	    /// <summary>
	    /// Decides one attempt's outcome: true for 200, an exception for a final failure, or false
	    /// when ignoreCommErrors is set and the failure is a WebException in ErrorException or a
	    /// timeout. With ignoreCommErrors false it never returns false.
	    /// </summary>
	    private bool HandleResponse(RestClient client, IRestResponse response, bool ignoreCommErrors, Exception exception = null)
        {
			if (exception != null && (exception is WebException) && !ignoreCommErrors)
				throw new ServiceCommunicationException(String.Format("Communication error calling REST Service: {0}", client.BaseUrl), response.ErrorException);
			
            // In Get, a null response follows an exception on an attempt with no earlier response,
            // and throwing here ends the retry loop at once.
            if (response == null)
                throw new ServiceCommunicationException(String.Format("Communication error calling REST Service: {0} - Invalid service response. Check security certificates, port configuration, firewall settings", client.BaseUrl), exception);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
                return true;

			// 500 and 409 are never retried; they map to InternalServerException and
			// SessionException.
			if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
				throw new InternalServerException(String.Format("Internal server error calling REST Service: {0} - HttpCode: {1}", client.BaseUrl, response.StatusCode));

			if (response.StatusCode == System.Net.HttpStatusCode.Conflict)
				throw new SessionException(String.Format("Session error calling REST Service: {0} - HttpCode: {1}", client.BaseUrl, response.StatusCode));

            //StatusCode != 200
            //Checking if exists Raw response.                   
            if (response.ErrorException != null)
            {
                // Any ErrorException other than a WebException, or any error when ignoreCommErrors
                // is false, is thrown; only a WebException with retries on yields false.
                bool ignoreExceptionThrow = true;

                //If Aplication should handle errors differently should handle Exceptions to WebException HandleResponse
                if (response.ErrorException is WebException && ignoreCommErrors)                
                    ignoreExceptionThrow = false;                
                

                if (ignoreExceptionThrow)
                    throw new ServiceCommunicationException(String.Format("Communication error calling REST Service: {0}", client.BaseUrl), response.ErrorException);

                return false;


            }

            // Reached for a non-200 status without ErrorException: a timeout is retryable when
            // ignoreCommErrors is set, and any other status, such as 404, throws at once.
            bool ignore = true;
            if (response.ResponseStatus == ResponseStatus.TimedOut && ignoreCommErrors)
                ignore = false;


            if (ignore)
                throw new ServiceCommunicationException(String.Format("Communication error calling REST Service: {0} - HttpCode: {1}", client.BaseUrl, response.StatusCode));
            return false;
        }
        
		/// <summary>
		/// Adds each public instance field and readable property of body as a parameter named after
		/// the member, skipping nulls; new { Id = 5, Name = (string)null } adds only Id=5.
		/// </summary>
		private void AddParameters(object body, RestRequest request)
		{
			if (body != null)
			{
				Type type = body.GetType();

				//Adding fields
				var fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
				foreach (var field in fields)
				{
					var value = field.GetValue(body);

					if (value != null)
						request.AddParameter(field.Name, value);
				}

				//Adding properties
				var properties = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
				foreach (var prop in properties)
				{
					if (prop.CanRead)
					{
						var value = prop.GetGetMethod().Invoke(body, null);
						if (value != null)
							request.AddParameter(prop.Name, value);
					}
				}
			}

		}

		
        /// <summary>
        /// Retries like Get but has no try/catch, so an exception from ExecuteTaskAsync reaches the
        /// caller on the attempt where it occurs.
        /// </summary>
        public async Task<IRestResponse<T>> InternalPost<T>(string url, string resource, object body, object headers = null) where T : new()
        {
			IRestResponse<T> response = null;
 			int retries = 0;
			while (retries < MaxCallRetries)
			{
				RestRequest request = PreparePostRequest (resource, body, headers);
				RestClient iRestClient = PrepareClient(url);

				response = await iRestClient.ExecuteTaskAsync<T>(request);; 
	
				if (HandleResponse(iRestClient, response, true))
				{
		            return response;
	            }

				await Task.Delay(TimeSpan.FromSeconds(ServiceCaller.RetryDelaySeconds));
				retries++;		
				iRestClient = null;
			}
		
			if (response.ResponseStatus == ResponseStatus.TimedOut)
				throw new ServiceCommunicationException("Timeout error calling REST Service", System.Net.HttpStatusCode.RequestTimeout);
			if (response.ErrorException != null)
				throw new ServiceCommunicationException("General error calling REST Service", response.ErrorException);

			throw new ServiceCommunicationException("General error calling REST Service", response.StatusCode == 0 ? HttpStatusCode.InternalServerError : response.StatusCode);
        }
		

		/// <summary>
		/// Single attempt with ignoreCommErrors false, so HandleResponse returns true for 200 or
		/// throws; the body is not deserialized.
		/// </summary>
		public async Task<IRestResponse> InternalPost(string url, string resource, object body, object headers = null) 
		{
			
			RestRequest request = PreparePostRequest (resource, body, headers);
			RestClient iRestClient = PrepareClient(url);
			IRestResponse response = await iRestClient.ExecutePostTaskAsync(request);
			
			if (HandleResponse(iRestClient, response, false))
			{
				return response;
			}

			throw new InvalidOperationException ("Inconsistent state processing REST response");

		}

		private RestRequest PreparePostRequest(string resource, object body, object headers)
		{
			// The whole body goes through AddBody as JSON, unlike Get, where each member becomes
			// its own parameter.
			var request = new RestRequest(resource, Method.POST);
			request.RequestFormat = DataFormat.Json;
			request.Timeout = ServiceCaller.RequestTimeout;
			request.AddBody (body);
			AddHeaders (request, headers);
			return request;
		}

        private RestClient PrepareClient(string url)
        {
            // Each call builds a new client; the three handlers send responses with any of these
            // JSON content types to JsonDeserializer.
            var client = new RestClient(url);
            client.AddHandler ("application/json", new JsonDeserializer ());
			client.AddHandler ("text/json", new JsonDeserializer ());
			client.AddHandler ("text/x-json", new JsonDeserializer ());
            return client;
        }

		/// <summary>
		/// Each readable public property of headers becomes a header named after it, valued by
		/// ToString(); null values are skipped and fields are not read.
		/// </summary>
		private void AddHeaders(RestRequest request, object headers)
		{
			if (headers == null)
				return;
			
			var properties = headers.GetType ().GetProperties (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			foreach (var prop in properties) {
				if (prop.CanRead) {
					var value = prop.GetGetMethod ().Invoke (headers, null);
					if (value != null)
						request.AddHeader (prop.Name, value.ToString ());
				}
			}
		}
	}
}
