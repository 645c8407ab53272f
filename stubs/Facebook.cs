// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service that is not rebuilt: only what FB_Utils calls.
// Log-in succeeds at once as this machine's account; "me" answers its name; a photo post succeeds while logged in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IGraphResult : IResult { }

	class Result : ILoginResult, IGraphResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
	}

	public static class FB
	{
		public static bool IsLoggedIn { get; private set; }

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			// The real SDK shows a log-in dialog and answers later; this ignores the permissions
			// and succeeds at once.
			IsLoggedIn = true;
			Debug.Log("FB: logged in as " + Environment.UserName);
			callback(new Result { ResultDictionary = new Dictionary<string, object>() });
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
			Debug.Log("FB: logged out");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
		{
			Result result = new Result { ResultDictionary = new Dictionary<string, object>() };
			if (!IsLoggedIn)
				result.Error = "not logged in";
			else if (method == HttpMethod.GET && query.StartsWith("me"))
				result.ResultDictionary["name"] = Environment.UserName;
			else if (method == HttpMethod.POST && query == "me/photos" && formData != null && formData.files.Count > 0)
			{
				foreach (KeyValuePair<string, byte[]> file in formData.files)
					Debug.Log("FB: photo posted, " + file.Value.Length + " bytes");
				result.ResultDictionary["id"] = DateTime.Now.Ticks.ToString();
			}
			else
				result.Error = "unsupported request: " + method + " " + query;
			callback(result);
		}
	}
}
